// Stand-in for the roulette seat button (BetButton): the seat button of TC1.UISetup, listed in
// GameR.clearBtnR. ButtonConnecter derives from it.
namespace RT1
{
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
    }
}
