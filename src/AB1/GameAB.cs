namespace AB1
{
    /// <summary>
    /// The Double Chance Andar Bahar game screen (GameType DC_AB1).
    /// Same screen as ABC1.GameAB; its room id carries no game mark, as its ticket game ids do not.
    /// </summary>
    public class GameAB : ABC1.GameAB
    {
        protected override string roomIDMark
        {
            get
            {
                return string.Empty;
            }
        }
    }
}
