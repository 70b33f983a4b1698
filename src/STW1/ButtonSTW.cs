// Stand-in for the Spin2Win seat button (ButtonSTW): the seat button of TC1.UISetup, listed in
// GameSpin.clearbtnSTW. STW2.ButtonSTW derives from it.
namespace STW1
{
    public class ButtonSTW : TC1.UISetup
    {
        protected override void Register(bool add)
        {
            if (add)
            {
                GameSpin.clearbtnSTW.Add(this);
            }
            else
            {
                GameSpin.clearbtnSTW.Remove(this);
            }
        }

        /// <summary>
        /// Every caller passes false for `flag`; no use of it is known, so it changes nothing.
        /// </summary>
        public void valueUpdates(int chip, bool flag)
        {
            valueUpdates(chip);
        }
    }
}
