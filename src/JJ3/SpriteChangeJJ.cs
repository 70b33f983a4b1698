using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace JJ3
{
    /// <summary>
    /// The flip animation of a won card. It steps the card's Image through `sprites` for `duration`
    /// seconds and then gives it back its own sprite.
    /// </summary>
    public class SpriteChangeJJ : MonoBehaviour
    {
        public Sprite[] sprites;
        /// <summary>
        /// Seconds each sprite is shown.
        /// </summary>
        public float frameTime = 0.15f;
        /// <summary>
        /// Seconds the animation runs, going round `sprites` as often as it fits.
        /// </summary>
        public float duration = 3f;

        public void PlayAnimation()
        {
            StopAllCoroutines();
            StartCoroutine(Animate());
        }

        private IEnumerator Animate()
        {
            Image image = GetComponent<Image>();
            Sprite own = image.sprite;
            int frame = 0;
            for (float shown = 0f; shown < duration; shown += frameTime)
            {
                image.sprite = sprites[frame % sprites.Length];
                frame++;
                yield return new WaitForSeconds(frameTime);
            }
            image.sprite = own;
        }
    }
}
