namespace GameUtils
{
    /// <summary>
    /// A round's winnings split by bet section (and by side in the Andar Bahar games).
    /// </summary>
    public class TotalWinAmount
    {
        public int singleWin;
        public int doubleWin;
        public int tripleWin;
        public int andarWin;
        public int baharWin;
    }
}
