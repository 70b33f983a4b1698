// Replacement for the project's missing SC1.WheelSC: the 16 cards wheel board, the same as
// TC1.Wheel.
namespace SC1
{
    public class WheelSC : TC1.Wheel
    {
    }
}
