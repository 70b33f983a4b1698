using UnityEngine;

namespace TC1
{
    /// <summary>
    /// The result highlight of Triple Chance, with a mark per wheel (outer, middle, inner) whose
    /// first child's Text shows that wheel's digit.
    /// </summary>
    public class Highlight : HighlightSTW
    {
        public GameObject outerHighlight;
        public GameObject midHighlight;
        public GameObject innerHighlight;

        public override void Reset()
        {
            base.Reset();
            outerHighlight.SetActive(false);
            midHighlight.SetActive(false);
            innerHighlight.SetActive(false);
        }
    }
}
