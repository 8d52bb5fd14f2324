// Stand-in for DOTween (third-party asset): the shortcut extensions src uses. ShortcutExtensions
// (Transform), ShortcutExtensions46 (the uGUI module: Image, RectTransform, Slider) and
// ShortcutExtensionsTMPText (the TextMeshPro module of DOTween Pro). Each returns a Tweener that reads
// its start value at its first update and sets the eased value each frame.
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return FloatTween.To(target, duration, endValue, () => target.localPosition.x, x =>
            {
                Vector3 pos = target.localPosition;
                pos.x = x;
                target.localPosition = pos;
            });
        }

        /// <summary>Moves by a relative amount, adding only its own change each frame so that other
        /// tweens on the same transform blend with it.</summary>
        public static Tweener DOBlendableLocalMoveBy(this Transform target, Vector3 byValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 applied = Vector3.zero;
                return p =>
                {
                    Vector3 now = byValue * p;
                    target.localPosition += now - applied;
                    applied = now;
                };
            });
        }
    }

    public static class ShortcutExtensions46
    {
        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return FloatTween.Fade(target, endValue, duration);
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration)
        {
            return FloatTween.To(target, duration, endValue, () => target.anchoredPosition.x, x =>
            {
                Vector2 pos = target.anchoredPosition;
                pos.x = x;
                target.anchoredPosition = pos;
            });
        }

        public static Tweener DOAnchorMax(this RectTransform target, Vector2 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector2 from = target.anchorMax;
                return p => target.anchorMax = from + (endValue - from) * p;
            });
        }

        public static Tweener DOAnchorMin(this RectTransform target, Vector2 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector2 from = target.anchorMin;
                return p => target.anchorMin = from + (endValue - from) * p;
            });
        }

        public static Tweener DOValue(this Slider target, float endValue, float duration)
        {
            return FloatTween.To(target, duration, endValue, () => target.value, v => target.value = v);
        }
    }

    public static class ShortcutExtensionsTMPText
    {
        public static Tweener DOFade(this TMP_Text target, float endValue, float duration)
        {
            return FloatTween.Fade(target, endValue, duration);
        }
    }

    /// <summary>The one-float tween behind the shortcuts: from the value at the first update to endValue.</summary>
    internal static class FloatTween
    {
        internal static Tweener To(object target, float duration, float endValue, Func<float> get, Action<float> set)
        {
            return new Tweener(target, duration, () =>
            {
                float from = get();
                return p => set(from + (endValue - from) * p);
            });
        }

        /// <summary>Fades a graphic's alpha, keeping its colour.</summary>
        internal static Tweener Fade(Graphic target, float endValue, float duration)
        {
            return To(target, duration, endValue, () => target.color.a, a =>
            {
                Color c = target.color;
                c.a = a;
                target.color = c;
            });
        }
    }
}
