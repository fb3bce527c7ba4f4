/*
 * Animates UI values over time with coroutines run on the shared singleton: each public method
 * wraps a setter in a lambda and hands it to Animate, which applies it at t = 0, once per frame at
 * elapsed / time, and at t = 1, then calls the optional callback. Interpolate returns the target
 * itself at t >= 1, so the final value is exact.
 */
using System;
using System.Collections;
using NORTEZA.Helpers;
using UnityEngine;
using UnityEngine.UI;

namespace NORTEZA
{
    public class UIAnimationHelper : Singleton<UIAnimationHelper>
    {
        public void AnimateUIElementPosition(RectTransform element, Vector2 from, Vector2 to, float time, Action callback = null)
        {
            StartCoroutine(Animate(t => element.anchoredPosition = Interpolate(from, to, t), time, callback));
        }

        public void AnimateUIElementScale(RectTransform element, Vector2 from, Vector2 to, float time, Action callback = null)
        {
            StartCoroutine(Animate(t => element.localScale = Interpolate(from, to, t), time, callback));
        }

        /// <summary>
        /// By default from and to are screen points, converted through the main camera to viewport
        /// values from 0 to 1, and these then set both anchors, placing the element at that
        /// fraction of its parent.
        /// </summary>
        public void AnimateUIElementViewportPoint(RectTransform element, Vector2 from, Vector2 to, float time, Action callback = null, bool pointsInScreenSpace = true)
        {
            if (pointsInScreenSpace)
            {
                from = Camera.main.ScreenToViewportPoint(from);
                to = Camera.main.ScreenToViewportPoint(to);
            }

            StartCoroutine(Animate(t =>
            {
                Vector2 point = Interpolate(from, to, t);
                element.anchorMin = point;
                element.anchorMax = point;
            }, time, callback));
        }

        public void AnimateUISliderValue(Slider slider, float from, float to, float time, Action callback = null)
        {
            StartCoroutine(Animate(t => slider.value = Interpolate(from, to, t), time, callback));
        }

        private static Vector2 Interpolate(Vector2 from, Vector2 to, float t)
        {
            return t < 1f ? Vector2.Lerp(from, to, t) : to;
        }

        private static float Interpolate(float from, float to, float t)
        {
            return t < 1f ? from + (to - from) * t : to;
        }

        private IEnumerator Animate(Action<float> apply, float time, Action callback)
        {
            apply(0f);

            float elapsed = 0f;
            // With time at 0 or below the loop never runs, so apply(0), apply(1) and the callback
            // all happen before StartCoroutine returns.
            while (elapsed < time)
            {
                yield return null;

                elapsed += Time.deltaTime;
                // The last frame skips the in-loop apply and leaves the end value to apply(1f):
                // with time 0.05 and frames of 0.02 the applied values are 0, 0.4, 0.8 and then 1.
                if (elapsed < time)
                {
                    apply(elapsed / time);
                }
            }

            apply(1f);

            if (callback != null)
            {
                callback();
            }
        }
    }
}
