// Stand-in for DOTween: sequences of intervals that call back on the engine's scaled time, unless killed.
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public static class DOTween
    {
        public static Sequence Sequence() { return new Sequence(); }
    }

    public class Sequence
    {
        float duration;
        bool killed;

        public Sequence AppendInterval(float interval) { duration += interval; return this; }

        public Sequence OnComplete(TweenCallback action)
        {
            Engine.Schedule(null, null, duration, 0, () => { if (!killed) action(); });
            return this;
        }

        public void Kill() { killed = true; }
    }
}
