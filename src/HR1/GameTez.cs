namespace HR1
{
    /// <summary>
    /// The horse race game screen.
    /// Same screen as ABC1.GameAB; its room id carries no game mark, as its ticket game ids do not.
    /// </summary>
    public class GameTez : ABC1.GameAB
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
