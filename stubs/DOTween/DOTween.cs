// Plain stand-in for DOTween (DG.Tweening), not the library itself: a value moved to its end over frames.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public class Tweener
    {
        public object id;

        public Tweener SetId(object id)
        {
            this.id = id;
            return this;
        }
    }

    public static class DOTween
    {
        public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            float start = getter(), time = 0;
            Host.tweens.Add(() =>
            {
                time += Time.deltaTime;
                setter(start + (endValue - start) * Mathf.Clamp01(time / duration));
                return time < duration;
            });
            return new Tweener();
        }
    }
}
