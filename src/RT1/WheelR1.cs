using UnityEngine;

namespace RT1
{
    /// <summary>
    /// The roulette wheel. It turns slowly while bets are open, stops when betting closes, spins
    /// the draw with the ball out, opens the win dialog when it stops on a win and is reset for the
    /// next round.
    /// </summary>
    public class WheelR1 : MonoBehaviour
    {
        public GameObject ball;
        /// <summary>
        /// Degrees per second while bets are open.
        /// </summary>
        public float idleSpeed = 30f;
        /// <summary>
        /// Degrees per second at the start of the draw; the wheel slows to a stop over spinTime.
        /// </summary>
        public float spinSpeed = 360f;
        /// <summary>
        /// Length of the draw's spin, matched to GameR's highlight (3 s and then 6 s).
        /// </summary>
        public float spinTime = 9f;

        /// <summary>
        /// The number of the last draw, set once the wheel has stopped.
        /// </summary>
        public string result { get; private set; }

        private bool idle = true;
        private float spinLeft;
        private string pending;
        private int pendingWin;

        void Update()
        {
            float speed = 0f;
            if (spinLeft > 0f)
            {
                spinLeft -= Time.deltaTime;
                speed = spinSpeed * Mathf.Max(spinLeft, 0f) / spinTime;
                if (spinLeft <= 0f)
                {
                    result = pending;
                    Debug.Log("wheel stopped on " + result);
                    if (pendingWin > 0)
                    {
                        FindObjectOfType<GameR>().ShowWindialog(pendingWin.ToString());
                    }
                }
            }
            else if (idle)
            {
                speed = idleSpeed;
            }
            transform.Rotate(0f, 0f, -speed * Time.deltaTime);
        }

        public void StopWheelSpin()
        {
            idle = false;
        }

        public void SpinWheelSeq1(string luckyNo, int totalWon)
        {
            idle = false;
            ball.SetActive(true);
            pending = luckyNo;
            pendingWin = totalWon;
            spinLeft = spinTime;
        }

        public void ResetWheel()
        {
            spinLeft = 0f;
            ball.SetActive(false);
            idle = true;
        }
    }
}
