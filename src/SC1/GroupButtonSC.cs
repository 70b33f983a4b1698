namespace SC1
{
    /// <summary>
    /// The 16-card row/column button: JJ1.GroupButtonJJ over the cards A, J, Q, K, listed in
    /// GameJoker16C.grpButtons. A click stakes the current chip on the group itself
    /// (GameJoker16C.SendGroupBetRequest), which goes out as one `SC_GRP&lt;n&gt;` bet over its
    /// seats. A stake shown on it enables the play buttons and a refused stake goes to the game's
    /// OnError, as on ButtonSC.
    /// </summary>
    public class GroupButtonSC : JJ1.GroupButtonJJ
    {
        protected override string ValueLetters
        {
            get { return "AJQK"; }
        }

        protected override int BetSection
        {
            get { return 5; }
        }

        public new void valueUpdates(int chip)
        {
            base.valueUpdates(chip);
            if (chip > 0)
            {
                ButtonSC.EnablePlay(FindObjectOfType<GameJoker16C>());
            }
        }

        public override void OnClick()
        {
            UIManager.Instance.SendGroupBetRequest(name, name, FindObjectOfType<GameJoker16C>().OnError);
        }

        protected override void Register(bool add)
        {
            if (add)
            {
                GameJoker16C.grpButtons.Add(this);
            }
            else
            {
                GameJoker16C.grpButtons.Remove(this);
            }
        }
    }
}
