/// <summary>
/// The power-spin win dialog of STW1 and STW2 (so it is global), the same as Windialog2X.
/// </summary>
public class WindialogSTW : Windialog2X
{
}
