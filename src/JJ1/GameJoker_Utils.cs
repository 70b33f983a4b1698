/*
 * Holds the random-bet generator, the seat display helpers and the spin-to-result sequence.
 * StartWheelRotation maps the two result digits to ring slots, spins both rings and starts
 * Highlight, which over about eight seconds shows the result card, the power-mode effects and the
 * win highlight, then redraws the history rows. Seat displays are found by GameObject name, so a
 * seat key passed to UpdateChipsOnSeat or OnUndo must match an active object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Galnevio;
using GameUtils;
using LitJson;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;

namespace JJ1
{
    public partial class GameJoker : MonoBehaviour, GameCentre
    {
        /// <summary>
        /// Builds random bets of curChip on chip distinct seats from the section and hands them to
        /// SendRandomBetRequest. Stakes already on the section count as spendable, since they are
        /// refunded; seats are kept while the running total fits balance plus those stakes.
        /// Example: curChip 10, balance 30, 20 already staked and 6 seats give totals 10 to 60, so
        /// five seats are sent.
        /// </summary>
        public RandomBet GenRandomBet(int section, int chip, Action<Exception> onError)
        {
            int totBetChip = 0;
            ISFSArray betArray = new SFSArray();
            int prevBet = 0;
            try
            {
                // A validation failure skips the rest and goes to onError with totBetChip still 0,
                // so with a non-negative balance the method returns FULL and RandBet adds no
                // second warning.
                ValidateRandBet(section, chip);
                List<string> slots = new List<string>();
                List<string> randSeatNoList = new List<string>();

                int idxStart = 0;
                int idxEnd = 0;
                if (section == 1)
                {
                    idxStart = 0;
                    idxEnd = this.section1Slots.Count;
                    slots = new List<string>(this.section1Slots);
                }
                else if (section == 2)
                {
                    idxStart = 0;
                    idxEnd = section2Slots.Count;
                    slots = new List<string>(section2Slots);
                }
                else if (section == 3)
                {
                    idxStart = tripleBetTabIndex * 100;
                    idxEnd = (tripleBetTabIndex + 1) * 100;
                    slots = new List<string>();
                    for (int i = idxStart; i < idxEnd; i++)
                    {
                        slots.Add(section3Slots[i] + "");
                    }
                }
                else if (section == 4)
                {
                    idxStart = 0;
                    idxEnd = section4Slots.Count;
                    slots = new List<string>(section4Slots);
                }
                else if (section == 5)
                {
                    idxStart = 0;
                    idxEnd = section5Slots.Count;
                    slots = new List<string>(section5Slots);
                }
                else if (section == 6)
                {
                    idxStart = 0;
                    idxEnd = section6Slots.Count;
                    slots = new List<string>(section6Slots);
                }

                List<string> prevBetSeatList = new List<string>();
                foreach (var v in slots)
                {
                    if (seatBetDict.ContainsKey(v))
                    {
                        prevBet += seatBetDict[v];
                        prevBetSeatList.Add(v);
                    }
                }

                for (int i = 0; i < chip; i++)
                {
                    // Random.Range with integer bounds excludes the upper bound, so a is a valid
                    // index while slots is not empty.
                    int a = UnityEngine.Random.Range(0, slots.Count);
                    string seatNumber = slots[a];
                    randSeatNoList.Add(seatNumber);
                    slots.Remove(seatNumber);
                }

                foreach (string randSeatNo in randSeatNoList)
                {
                    totBetChip += curChip;
                    if (totBetChip <= balance + prevBet)
                    {
                        SFSObject sfsBetObj = new SFSObject();
                        sfsBetObj.PutText("seat", randSeatNo);
                        sfsBetObj.PutInt("bet", curChip);
                        betArray.AddSFSObject(sfsBetObj);
                    }
                }
                SendRandomBetRequest(section, betArray, tripleBetTabIndex, prevBet, prevBetSeatList, totBetChip, prevBet);
            }
            catch (Exception e)
            {
                onError(e);
            }

            if (totBetChip <= balance + prevBet)
            {
                return RandomBet.FULL;
            }
            else if (betArray.Count > 0)
            {
                return RandomBet.PARTIAL;
            }
            else
            {
                return RandomBet.NONE;
            }
        }


        /// <summary>
        /// Forwards an undo to whichever of ButtonJJ or GroupButtonJJ the named object carries; the
        /// object must exist, or the call on Find's null result throws.
        /// </summary>
        void OnUndo(string seatNo, int chip)
        {
            if (GameObject.Find(seatNo).GetComponent<ButtonJJ>())
            {
                ButtonJJ butJJ = GameObject.Find(seatNo).GetComponent<ButtonJJ>();
                butJJ.OnUndo(chip);
            }
            else if (GameObject.Find(seatNo).GetComponent<GroupButtonJJ>())
            {
                GroupButtonJJ groupbutJJ = GameObject.Find(seatNo).GetComponent<GroupButtonJJ>();
                groupbutJJ.OnUndo(chip);
            }
        }

        /// <summary>
        /// Redraws a seat or group stake after hiding the win label, then refreshes every group
        /// button's total.
        /// </summary>
        void UpdateChipsOnSeat(string seatNo, int chip)
        {
            EnableWinLabel(false);
            SwitchSpritePlayWin(false);

            if (GameObject.Find(seatNo).GetComponent<ButtonJJ>())
            {
                ButtonJJ butJJ = GameObject.Find(seatNo).GetComponent<ButtonJJ>();
                butJJ.valueUpdates(chip);
            }
            else if (GameObject.Find(seatNo).GetComponent<GroupButtonJJ>())
            {
                GroupButtonJJ groupbutJJ = GameObject.Find(seatNo).GetComponent<GroupButtonJJ>();
                groupbutJJ.valueUpdates(chip);
            }
            UpdateTotalBalanceGroup();
        }

        /// <summary>
        /// Replaces the stored history, keying entries 0, 1, 2 in list order.
        /// </summary>
        void UpdateSpinHistory(List<SpinHistory> dt)
        {
            spinHistoryDict.Clear();
            int c = 0;
            foreach (SpinHistory spin in dt)
            {
                spinHistoryDict.Add(c, spin);
                c++;
            }
        }

        public void ShowSpinHistory()
        {
            foreach (KeyValuePair<int, SpinHistory> sppinHis in spinHistoryDict)
            {
                string luckyNo = sppinHis.Value.luckyNo;
                int bonusSpin = sppinHis.Value.bonusSpin;
                UpdateGamePlayHistory(sppinHis.Key, luckyNo, bonusSpin);
            }
        }

        /// <summary>
        /// Spins the two rings to the result. The first digit is reduced to an outer slot by its
        /// remainder after 3 and the second to a mid slot by its remainder after 4, so result "75"
        /// gives outer slot 1 and mid slot 1. The raw digits are also stored in temp, and the
        /// centre wheel plays the 2x animation when the player has a bonus.
        /// </summary>
        public void StartWheelRotation(string luckyNo, int totalWon, int single, int doubleW, int triple)
        {
            CancelTweens();

            Debug.Log(luckyNo + " : lucky number");

            string value = luckyNo.Substring(0, 1);
            Debug.Log("c1:" + value);
            int outerSlot = int.Parse(value);
            value = luckyNo.Substring(1, 1);
            int midSlot = int.Parse(value);
            Galnevio.GameController.Instance.wheelSpinSound.Play();
            UpdateResult(string.Empty);
            switch (outerSlot)
            {
                case 0:
                case 3:
                case 6:
                case 9:
                    outerSlot = 0;
                    break;
                case 1:
                case 4:
                case 7:
                    outerSlot = 1;
                    break;
                case 2:
                case 5:
                case 8:
                    outerSlot = 2;
                    break;
            }
            switch (midSlot)
            {
                case 0:
                case 4:
                case 8:
                    midSlot = 0;
                    break;
                case 1:
                case 5:
                case 9:
                    midSlot = 1;
                    break;
                case 2:
                case 6:
                    midSlot = 2;
                    break;
                case 3:
                case 7:
                    midSlot = 3;
                    break;
            }
            spinScriptCS0.temp = int.Parse(luckyNo.Substring(0, 1));
            spinScriptCS1.temp = int.Parse(luckyNo.Substring(1, 1));
            spinScriptCS0.startRotation(outerSlot.ToString(), 1);
            spinScriptCS1.startRotation(midSlot.ToString(), 2);
            if (GameController.Instance.playerBonus)
                wheel.StartCenterWheelRotation("2xAnim");
            else wheel.StartCenterWheelRotation("idle");
            StartCoroutine(Highlight(luckyNo, string.Empty, string.Empty, totalWon, single, doubleW, triple));
        }
        
        /// <summary>
        /// Result sequence after the spin starts: at 5 s the result text is scheduled, appearing 3
        /// s later, and the centre wheel stops; at 6 s power mode is scaled; at 8 s the frame,
        /// highlight and win handling run, coins are thrown for wins of 900 or more, and the
        /// history rows are redrawn. mid and inner arrive as empty strings, so the number used is
        /// the two-digit result.
        /// </summary>
        private IEnumerator Highlight(string outer, string mid, string inner, int totalWon, int single, int doubleW, int triple)
        {
            yield return new WaitForSeconds(5f);
            ShowResultTxt(outer + mid, totalWon);
            wheel.GetComponent<WheelJJ>().StopCenterWheelRotation("idle");
            yield return new WaitForSeconds(1f);

            ScalePowerModeOnSpin(powerSpinMode,powerSpinValue);

            if (totalWon > 0)
            {
                SwitchSpritePlayWin(true);
            }

            yield return new WaitForSeconds(2f);
            Result.gameObject.SetActive(true);
            highlight.frame.SetActive(true);
            highlight.PlayHighlightAnim();
            if (totalWon > 0)
            {
                highlight.HighLightBG.SetActive(true);
                UpdateBalance(balance);
            }
            Galnevio.GameController.Instance.wheelSpinSound.Stop();
            HighlightWonNumber(outer + mid + inner, totalWon, single, doubleW, triple);

            if (totalWon >= 900)
            {
                wheel.ThrowCoins();
            }

            if (totalWon > 0)
            {
                EnableScoreAnim();
            }

            EnableWinLabel(true);

            ShowPowerModeAfterSpin(powerSpinMode, powerSpinValue);

            ShowSpinHistory();
        }

        /// <summary>
        /// The listed game types, 52C and 16C included, show the result through resJJ; other types
        /// show nothing.
        /// </summary>
        private void ShowResultTxt(string number, int totalWin)
        {
            switch (UIManager.Instance.gameType)
            {
                case GameType.GameJJ2:
                case GameType.GameJJ3:
                case GameType.GameJJ1:
                    StartCoroutine(resJJ(number));
                    break;

                case GameType.Game52C:
                case GameType.Game16C:
                    StartCoroutine(resJJ(number));
                    break;
            }
        }

        IEnumerator resJJ(string number)
        {
            yield return new WaitForSeconds(3f);
            UpdateResult(number);
        }
        
        IEnumerator Res(string number, int totalWin)
        {
            yield return new WaitForSecondsRealtime(8f);

            ClearBtnPressed();

            EnablePlayButton(ButtonType.REPEAT, false);

            Galnevio.GameController.Instance.wheelSpinSound.Stop();

            LeanTween.cancel(Result.gameObject);

            LeanTween.scale(Result.gameObject, new Vector3(0, 0, 0), 0f).setOnComplete(() =>
            {
                Result.gameObject.SetActive(true);
                LeanTween.scale(Result.gameObject, new Vector3(1, 1, 1), .3f);
            });

            UpdateBalance(balance);
            UpdatePlayForChips(inPlay);
        }
    }
}
