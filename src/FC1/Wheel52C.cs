// Replacement for the project's missing FC1.Wheel52C: the 52 cards wheel board, the same as
// TC1.Wheel.
namespace FC1
{
    public class Wheel52C : TC1.Wheel
    {
    }
}
