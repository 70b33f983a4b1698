namespace RT1
{
    /// <summary>
    /// The roulette seat button: the seat button of TC1.UISetup, listed in GameR.clearBtnR. A stake
    /// shown on it enables the game's Clear and Double buttons (the game code only ever turns them
    /// off). ButtonConnecter derives from it.
    /// </summary>
    public class BetButton : TC1.UISetup
    {
        protected override void Register(bool add)
        {
            if (add)
            {
                GameR.clearBtnR.Add(this);
            }
            else
            {
                GameR.clearBtnR.Remove(this);
            }
        }

        /// <summary>
        /// Every caller passes false for both flags; no use of them is known, so they change nothing.
        /// </summary>
        public void valueUpdates(int chip, bool flag1, bool flag2)
        {
            valueUpdates(chip);
        }

        protected override void EnablePlayButtons()
        {
            GameR game = FindObjectOfType<GameR>();
            game.EnablePlayButton(GameUtils.ButtonType.CLEAR, true);
            game.EnablePlayButton(GameUtils.ButtonType.DOUBLE, true);
        }
    }
}
