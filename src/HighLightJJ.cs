/// <summary>
/// The Jeeto Joker result highlight of JJ1 and JJ3 (so it is global), the same as HighlightSTW.
/// </summary>
public class HighLightJJ : HighlightSTW
{
}
