namespace DC1
{
    /// <summary>
    /// The Double Chance wheel board, the same as TC1.Wheel.
    /// </summary>
    public class WheelDC : TC1.Wheel
    {
    }
}
