// Stand-in for DOTween (not the library): the shortcut methods that start a tween on a Unity
// object. Each one tweens from the value the target has when the tween first runs to the given
// end value, over the given seconds, and returns the tween so settings can be chained on it.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>Tweens color.a of the graphic (an Image, a Text, ...).</summary>
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            float from = 0f;
            return new Tweener(target, duration,
                () => from = target.color.a,
                k =>
                {
                    Color c = target.color;
                    c.a = Lerp(from, endValue, k);
                    target.color = c;
                });
        }

        /// <summary>Tweens transform.localScale.</summary>
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return new Tweener(target, duration,
                () => from = target.localScale,
                k => target.localScale = new Vector3(Lerp(from.x, endValue.x, k), Lerp(from.y, endValue.y, k), Lerp(from.z, endValue.z, k)));
        }

        /// <summary>Tweens transform.localScale to the same value on all three axes.</summary>
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        /// <summary>Tweens transform.position.y (world space), leaving x and z as they are on each step.</summary>
        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            float from = 0f;
            return new Tweener(target, duration,
                () => from = target.position.y,
                k =>
                {
                    Vector3 p = target.position;
                    p.y = Lerp(from, endValue, k);
                    target.position = p;
                });
        }

        private static float Lerp(float a, float b, float k)
        {
            return a + (b - a) * k;
        }
    }
}
