namespace FC1
{
    /// <summary>
    /// The 52 cards wheel board, the same as TC1.Wheel.
    /// </summary>
    public class Wheel52C : TC1.Wheel
    {
    }
}
