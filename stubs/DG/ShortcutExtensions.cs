// Stand-in for the tween library (DG.Tweening): DOLocalMoveY moves a transform's local y to a value
// over a duration, frame by frame, through a runner component that removes itself when done.
// A new tween on the same transform replaces the one still running.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static void DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            LocalMoveYTween tween = null;
            foreach (LocalMoveYTween running in target.GetComponents<LocalMoveYTween>())
            {
                if (!running.finished)
                {
                    tween = running;
                }
            }
            if (tween == null)
            {
                tween = target.gameObject.AddComponent<LocalMoveYTween>();
            }
            tween.Begin(endValue, duration);
        }
    }

    // Lerps localPosition.y from where it was at Begin to the end value in Update.
    public class LocalMoveYTween : MonoBehaviour
    {
        internal bool finished;

        float startY;

        float endY;

        float duration;

        float elapsed;

        internal void Begin(float endValue, float seconds)
        {
            startY = transform.localPosition.y;
            endY = endValue;
            duration = seconds;
            elapsed = 0f;
        }

        void Update()
        {
            elapsed += Time.deltaTime;
            float t = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
            Vector3 position = transform.localPosition;
            position.y = Mathf.Lerp(startY, endY, t);
            transform.localPosition = position;
            if (t >= 1f)
            {
                finished = true;
                Destroy(this);
            }
        }
    }
}
