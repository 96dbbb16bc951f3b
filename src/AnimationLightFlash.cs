/*
 * Tweens a local float from 1 to 2 over two seconds, yoyoing back and forth forever.
 */
using DG.Tweening;
using UnityEngine;

public class AnimationLightFlash : MonoBehaviour
{
    void Start()
    {
        float spin = 1f;
        DOTween.To(() => spin, n =>
        {
            spin = n;
        }, 2f, 2f)
        .OnUpdate(() =>
        {
        })
        .SetLoops(-1, LoopType.Yoyo);
    }
}
