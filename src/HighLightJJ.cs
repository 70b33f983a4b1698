// Replacement for the project's missing HighLightJJ: the Jeeto Joker result highlight of JJ1 and
// JJ3 (so it is global), the same as HighlightSTW.
public class HighLightJJ : HighlightSTW
{
}
