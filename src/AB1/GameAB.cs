// Replacement for the missing Double Chance Andar Bahar game screen (AB1, GameType DC_AB1).
namespace AB1
{
    /// <summary>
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
