// Replacement for the project's missing DC1.WheelDC: the Double Chance wheel board, the same as
// TC1.Wheel.
namespace DC1
{
    public class WheelDC : TC1.Wheel
    {
    }
}
