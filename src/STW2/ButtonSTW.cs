// Stand-in for the Spin2Win seat button of STW2: STW1.ButtonSTW, listed in STW2's own
// GameSpin.clearbtnSTW.
namespace STW2
{
    public class ButtonSTW : STW1.ButtonSTW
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
    }
}
