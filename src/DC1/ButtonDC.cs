// Stand-in for the DC1 seat button (ButtonDC): the seat button of TC1.UISetup, listed in
// GameDC.clearbtnDC, with the capitalised Clear that GameDC calls.
namespace DC1
{
    public class ButtonDC : TC1.UISetup
    {
        protected override void Register(bool add)
        {
            if (add)
            {
                GameDC.clearbtnDC.Add(this);
            }
            else
            {
                GameDC.clearbtnDC.Remove(this);
            }
        }

        public void Clear()
        {
            clear();
        }
    }
}
