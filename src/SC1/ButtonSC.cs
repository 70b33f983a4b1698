// Stand-in for the 16-card seat button (ButtonSC): JJ1.ButtonJJ, listed in GameJoker16C.betButtons.
namespace SC1
{
    public class ButtonSC : JJ1.ButtonJJ
    {
        protected override void Register(bool add)
        {
            if (add)
            {
                GameJoker16C.betButtons.Add(this);
            }
            else
            {
                GameJoker16C.betButtons.Remove(this);
            }
        }
    }
}
