// Stand-in for the DOTween tweening library (not on NuGet): the Transform shortcuts that the game
// calls, played by the engine stand-in's player loop.
using System.Collections;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>Moves localScale from where it is to endValue over duration seconds.</summary>
        public static void DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Engine.Run(target, Scale(target, target.localScale, endValue, duration));
        }

        private static IEnumerator Scale(Transform target, Vector3 from, Vector3 to, float duration)
        {
            for (float t = 0; t < duration;)
            {
                yield return null;
                t += Time.deltaTime;
                target.localScale = from + (to - from) * Mathf.Clamp(t / duration, 0f, 1f);
            }
        }

        /// <summary>Stops the target's tweens where they are.</summary>
        public static void DOKill(this Transform target)
        {
            Engine.StopAll(target);
        }
    }
}
