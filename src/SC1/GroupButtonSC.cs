// Stand-in for the 16-card row/column button (GroupButtonSC): JJ1.GroupButtonJJ over the cards
// A, J, Q, K, listed in GameJoker16C.grpButtons.
namespace SC1
{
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
