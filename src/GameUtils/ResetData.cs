namespace GameUtils
{
    /// <summary>
    /// The new round announced by a reset: spin number, seconds left, game id and next draw time.
    /// hasData is set by a game while a reset waits to be applied.
    /// </summary>
    public class ResetData
    {
        public string spinNo;
        public int gameTime;
        public string gameID;
        public string nextSpin;
        public string extra;
        public bool hasData;

        public ResetData(string spinNo, int gameTime, string gameID, string nextSpin, string extra)
        {
            this.spinNo = spinNo;
            this.gameTime = gameTime;
            this.gameID = gameID;
            this.nextSpin = nextSpin;
            this.extra = extra;
        }
    }
}
