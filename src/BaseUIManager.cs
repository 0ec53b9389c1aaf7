using DG.Tweening;
using UnityEngine;

/// <summary>
/// A screen that fades in: Show calls back once the fade is over.
/// </summary>
public class BaseUIManager : MonoBehaviour
{
    public float fadeTime = 0.5f;

    public void Show(TweenCallback onShown)
    {
        gameObject.SetActive(true);
        DOTween.Sequence().AppendInterval(fadeTime).OnComplete(onShown);
    }
}
