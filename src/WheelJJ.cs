/// <summary>
/// The Jeeto Joker wheel board of JJ1 and JJ3 (so it is global), TC1.Wheel with one scene
/// setting more.
/// </summary>
public class WheelJJ : TC1.Wheel
{
    /// <summary>
    /// JJ3 starts the centre's idle 2X animation instead of the full one when this is set.
    /// </summary>
    public bool idleAnim;
}
