/*
 * Runs the round clock and the end of a round. StartCountdown ticks gameTime down once a second,
 * refunds unsent stakes and closes betting at 5 seconds, and stops at 0 or when gameStarted is
 * cleared. WaitForGameOver, started by UpdateLuckyResponse, waits for that 0 before
 * StartWheelRotation spins to the lucky number. clrAction and DisablePlay reset or lock the
 * registered seat and group buttons.
 */
using Galnevio;
using GameUtils;
using Sfs2X.Entities.Data;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace JJ1
{
    public partial class GameJoker : MonoBehaviour, GameCentre
    {
        /// <summary>
        /// Ticks once per second. At exactly 5 seconds left, the stakes not yet sent are returned,
        /// the board is cleared and the no-more-bets sound and message play; playstatus stays false
        /// until a reset or init sets it again. Example: a round started at 8 refunds at its third
        /// tick.
        /// </summary>
        public IEnumerator StartCountdown()
        {
            while (gameTime > 0 && gameStarted)
            {
                yield return new WaitForSeconds(1.0f);
                UpdateGameTimer(1);
                UpdateTimer(gameTime);
                if (gameTime <= 5)
                {
                    playstatus = false;
                    if (gameTime == 5)
                    {
                        balance += inPlay;
                        seatBetDict.Clear();
                        inPlay = 0;
                        UpdatePlayForChips(inPlay);
                        UpdateBalance(balance);
                        Clear();
                        AudioManager.Instance.PlayEffects(Effects.NO_MORE_BET);
                        UpdateStatusMsg(Constants.NO_MORE_PLAY);
                    }
                }
                if (gameTime <= 0)
                {
                    gameStarted = false;
                }
            }
        }

        /// <summary>
        /// Subtracts under lock_ and clamps at 0, so a large subtraction cannot make the timer
        /// negative.
        /// </summary>
        public void UpdateGameTimer(int seconds)
        {
            lock (lock_)
            {
                gameTime -= seconds;
                if (gameTime < 0)
                {
                    gameTime = 0;
                }
            }
        }

        /// <summary>
        /// Clears each registered seat and group button display, sets Repeat from whether a
        /// snapshot exists, and disables Clear and Double when the stakes on registered buttons
        /// total 0 or less; Info is re-enabled.
        /// </summary>
        public void clrAction()
        {

            int betTotal = 0;
            foreach (ButtonJJ btn in betButtons)
            {
                btn.clear();
                if (seatBetDict.ContainsKey(btn.seat))
                {
                    betTotal += seatBetDict[btn.seat];
                }
            }
            foreach (GroupButtonJJ gBtn in grpButtons)
            {
                gBtn.clear();
                if (seatBetDict.ContainsKey(gBtn.seat))
                {
                    betTotal += seatBetDict[gBtn.seat];
                }
            }
            
            if (previousBet.Count > 0 || previousGroupBet.Count > 0)
            {
                EnablePlayButton(ButtonType.REPEAT, true);
            }
            else
            {
                EnablePlayButton(ButtonType.REPEAT, false);
            }

            if (betTotal <= 0)
            {
                EnablePlayButton(ButtonType.CLEAR, false);
                EnablePlayButton(ButtonType.DOUBLE, false);
            }
            EnablePlayButton(ButtonType.INFO, true);
        }

        public void UpdateTxtColor(Image text, Color32 color)
        {
            if (text != null)
            {
                LeanTween.color(text.GetComponent<RectTransform>(), color, 0.3f);
            }
        }

        public void DisablePlay(bool enable)
        {
            foreach (ButtonJJ btn in betButtons)
            {
                btn.clearPlay(enable);
            }
            foreach (GroupButtonJJ grpB in grpButtons)
            {
                grpB.clearPlay(enable);
            }
        }

        /// <summary>
        /// Closes betting on the UI: with notification, the no-more-play message and blockers come
        /// from UpdateMsg; without it, only the blockers are raised. All action buttons are
        /// disabled and the seat buttons locked through DisablePlay.
        /// </summary>
        private void DisableUI(bool notification = true)
        {
            playstatus = false;
            if (notification)
            {
                UpdateMsg(playstatus);
            }
            else
            {
                EnableBlocker(true);
            }
            UIManager.Instance.header.EnableCloseGameBtn(false);
            infoPanel.OnCloseInfoDialog();

            EnablePlayButton(ButtonType.CLEAR, false);
            EnablePlayButton(ButtonType.DOUBLE, false);
            EnablePlayButton(ButtonType.INFO, false);
            EnablePlayButton(ButtonType.REPEAT, false);
            EnablePlayButton(ButtonType.BET, false);

            DisablePlay(true);
            EnableWinLabel(false);
            SwitchSpritePlayWin(false);
        }


        /// <summary>
        /// Polls every frame until the countdown reaches 0, then applies the server balance and win
        /// figures if the player won, clears the highlight and spins the wheels. The balance
        /// parameter shadows the property, hence this.balance.
        /// </summary>
        IEnumerator WaitForGameOver(string lucky, int winAmount,TotalWinAmount totalWin, bool hasWin, int balance)
        {
            while (gameTime > 0)
            {
                yield return null;
            }
            int win = 0;
            int singleW = 0;
            int doubleW = 0;
            int tripleW = 0;
            if (hasWin)
            {
                this.balance = balance;
                win = winAmount;
                singleW = totalWin.singleWin;
                doubleW = totalWin.doubleWin;
                tripleW = totalWin.tripleWin;
                UpdateWonChips(win.ToString());
            }
            else
            {
                winTxt.text = string.Empty;
            }
            ResetHighlight();
            StartWheelRotation(lucky, win, singleW, doubleW, tripleW);
        }

        IEnumerator updateWin(int win)
        {
            winTxt.text = string.Empty;
            yield return new WaitForSeconds(11f);
            winTxt.text = win.ToString();
        }

    }

}
