namespace TFC1
{
    /// <summary>
    /// The 24 cards game screen.
    /// Same screen as ABC1.GameAB; its room id carries the mark "TFC", as its ticket game ids do.
    /// </summary>
    public class GameTFC : ABC1.GameAB
    {
        protected override string roomIDMark
        {
            get
            {
                return "TFC";
            }
        }
    }
}
