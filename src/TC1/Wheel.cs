using UnityEngine;
using UnityEngine.UI;

namespace TC1
{
    /// <summary>
    /// The board around a game's spinning rings (the rings are SpinWheelnew components on its
    /// children). It shows the power-spin badge, plays the centre animation and throws coins on a
    /// big win. The other games' wheels derive from it.
    /// </summary>
    public class Wheel : MonoBehaviour
    {
        /// <summary>
        /// Power-spin badges: multiplier n uses sprite n - 1.
        /// </summary>
        public Sprite[] powerValSprite;
        /// <summary>
        /// The badge on the wheel that shows the round's multiplier.
        /// </summary>
        public Image powerSpinImg;
        public Animator centerWheel;
        public ParticleSystem coins;

        public void CancelTweens()
        {
            LeanTween.cancel(powerSpinImg.gameObject);
            powerSpinImg.transform.localScale = new Vector3(1, 1, 1);
        }

        public void ShowPowerModeBeforeSpin(int powerSpinValue, bool powerSpinMode)
        {
            ShowPowerMode(powerSpinValue, powerSpinMode);
        }

        public void ShowPowerModeOnReset(int powerSpinValue, bool powerSpinMode)
        {
            CancelTweens();
            ShowPowerMode(powerSpinValue, powerSpinMode);
        }

        /// <summary>
        /// The badge grows while the wheel reveals the result.
        /// </summary>
        public void ScalePowerModeOnSpin(int powerSpinValue, bool powerSpinMode)
        {
            if (powerSpinMode)
            {
                LeanTween.scale(powerSpinImg.gameObject, new Vector3(1.3f, 1.3f, 1.3f), 0.5f);
            }
        }

        public void ShowPowerModeAfterSpin(int powerSpinValue, bool powerSpinMode)
        {
            ShowPowerMode(powerSpinValue, powerSpinMode);
            LeanTween.scale(powerSpinImg.gameObject, new Vector3(1, 1, 1), 0.5f);
        }

        public void StartCenterWheelRotation(string anim)
        {
            centerWheel.Play(anim);
        }

        /// <summary>
        /// Puts the centre back to the given idle state.
        /// </summary>
        public void StopCenterWheelRotation(string anim)
        {
            centerWheel.Play(anim);
        }

        public void ThrowCoins()
        {
            coins.gameObject.SetActive(true);
            coins.Play();
        }

        // Only a power spin (multiplier above one) shows the badge.
        private void ShowPowerMode(int powerSpinValue, bool powerSpinMode)
        {
            if (powerSpinMode && powerSpinValue > 1)
            {
                powerSpinImg.sprite = powerValSprite[powerSpinValue - 1];
            }
            powerSpinImg.gameObject.SetActive(powerSpinMode && powerSpinValue > 1);
        }
    }
}
