// Stand-in for HOTween: moves a transform along an HOPath's points, linear, with yoyo loops, on
// the engine's scaled time.
using UnityEngine;
using Holoville.HOTween.Core;
using Holoville.HOTween.Path;

namespace Holoville.HOTween
{
    public enum EaseType { Linear }
    public enum LoopType { Restart, Yoyo }

    public class TweenParms
    {
        internal PlugVector3Path path;
        internal int loops = 1;
        internal LoopType loopType;

        /// <summary>
        /// The property name is ignored and the plug always moves the target's position, while
        /// HOTween tweens the named property.
        /// </summary>
        public TweenParms Prop(string property, PlugVector3Path plug) { path = plug; return this; }
        /// <summary>
        /// The ease is ignored, so the motion is always linear. HOTween applies the chosen easing
        /// curve.
        /// </summary>
        public TweenParms Ease(EaseType ease) { return this; }
        public TweenParms Loops(int loops, LoopType loopType) { this.loops = loops; this.loopType = loopType; return this; }
    }

    public static class HOTween
    {
        public static Tweener To(Transform target, float duration, TweenParms parms)
        {
            return new Tweener(target, duration, parms);
        }
    }

    public class Tweener : ABSTweenComponent
    {
        readonly Transform target;
        readonly float duration;
        readonly TweenParms parms;
        float elapsed;
        bool paused;

        internal Tweener(Transform target, float duration, TweenParms parms)
        {
            this.target = target;
            this.duration = duration;
            this.parms = parms;
            Engine.Ticked += Tick;
        }

        public void Pause() { paused = true; }

        void Tick()
        {
            if (!target) { Engine.Ticked -= Tick; return; }
            if (paused) return;
            elapsed += Time.deltaTime;
            int leg = (int)(elapsed / duration);
            if (parms.loops >= 0 && leg >= parms.loops) { leg = parms.loops - 1; elapsed = duration * parms.loops; }
            float f = elapsed / duration - leg;
            if (parms.loopType == LoopType.Yoyo && leg % 2 == 1) f = 1 - f;
            target.position = parms.path.At(f);
        }
    }
}

namespace Holoville.HOTween.Core
{
    public class ABSTweenComponent { }
}

namespace Holoville.HOTween.Path
{
    public class HOPath : MonoBehaviour
    {
        public Vector3[] Points;
        public PlugVector3Path MakePlugVector3Path() { return new PlugVector3Path { points = Points }; }
    }

    public class PlugVector3Path
    {
        internal Vector3[] points;

        public PlugVector3Path Is2D(bool is2D) { return this; }

        /// <summary>The point at fraction f of the path's length.</summary>
        internal Vector3 At(float f)
        {
            float total = 0;
            for (int i = 1; i < points.Length; i++) total += Vector3.Distance(points[i - 1], points[i]);
            float left = f * total;
            for (int i = 1; i < points.Length; i++)
            {
                float d = Vector3.Distance(points[i - 1], points[i]);
                if (left <= d && d > 0) return points[i - 1] + (points[i] - points[i - 1]) * (left / d);
                left -= d;
            }
            return points[points.Length - 1];
        }
    }
}
