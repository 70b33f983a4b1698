/// <summary>
/// The Spin2Win wheel board of STW1 and STW2 (so it is global), the same as TC1.Wheel.
/// </summary>
public class WheelSTW : TC1.Wheel
{
}
