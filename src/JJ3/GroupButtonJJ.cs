namespace JJ3
{
    /// <summary>
    /// JJ3's row/column button: JJ1.GroupButtonJJ under JJ3's capitalised names, listed in
    /// GameJoker.grpBetButtons.
    /// </summary>
    public class GroupButtonJJ : JJ1.GroupButtonJJ
    {
        protected override bool PlayLabelApart
        {
            get { return true; }
        }

        protected override void ReportError(System.Exception e)
        {
            ButtonJJ.ReportToGame(e);
        }

        protected override void EnableGameButtons()
        {
            ButtonJJ.EnableGame();
        }

        protected override void Register(bool add)
        {
            if (add)
            {
                GameJoker.grpBetButtons.Add(this);
            }
            else
            {
                GameJoker.grpBetButtons.Remove(this);
            }
        }

        /// <summary>
        /// Clears the group; when time is over the "Play" prompt was already turned off.
        /// </summary>
        public void clear(bool timeOver)
        {
            clear();
        }

        public void ClearV()
        {
            clearV();
        }

        public void ClearPlay(bool clear)
        {
            clearPlay(clear);
        }

        public void EnablePlay(bool enable)
        {
            clearPlay(!enable);
        }

        /// <summary>
        /// Every caller passes false for `flag`; no use of it is known, so it changes nothing.
        /// </summary>
        public void ValueUpdates(int chip, bool flag)
        {
            valueUpdates(chip);
        }
    }
}
