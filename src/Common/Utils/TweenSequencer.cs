using UnityEngine;

namespace Common.Utils
{
    /// <summary>
    /// Plays the tweens under its object one after another, each when the one before it has finished.
    /// </summary>
    public class TweenSequencer : MonoBehaviour
    {
        private UITweener[] tweens;
        private int next;

        public void Init()
        {
            tweens = GetComponentsInChildren<UITweener>(true);
            next = 0;
            PlayNext();
        }

        private void PlayNext()
        {
            if (next >= tweens.Length)
            {
                return;
            }
            UITweener tween = tweens[next++];
            EventDelegate step = null;
            step = new EventDelegate(() =>
            {
                tween.onFinished.Remove(step);
                PlayNext();
            });
            tween.onFinished.Add(step);
            tween.ResetToBeginning();
            tween.PlayForward();
        }
    }
}
