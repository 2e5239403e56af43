// Stand-in for the DOTween package (DG.Tweening): nothing is drawn, so a tween sets its end value
// at once.
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease
    {
        InSine
    }

    public class Tweener
    {
        /// <summary>
        /// The ease is ignored here, while in DOTween it shapes how the tween moves over its
        /// duration.
        /// </summary>
        public Tweener SetEase(Ease ease)
        {
            return this;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform transform, Vector3 to, float duration, bool snapping = false)
        {
            transform.position = to;
            return new Tweener();
        }

        public static Tweener DOMoveY(this Transform transform, float to, float duration, bool snapping = false)
        {
            transform.position = new Vector3(transform.position.x, to, transform.position.z);
            return new Tweener();
        }

        public static Tweener DOScale(this Transform transform, Vector3 to, float duration)
        {
            transform.localScale = to;
            return new Tweener();
        }
    }
}
