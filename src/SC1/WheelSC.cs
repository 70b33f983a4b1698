namespace SC1
{
    /// <summary>
    /// The 16 cards wheel board, the same as TC1.Wheel.
    /// </summary>
    public class WheelSC : TC1.Wheel
    {
    }
}
