namespace GameUtils
{
    /// <summary>
    /// One past draw: the lucky number, its bonus (power spin) value and the draw time.
    /// </summary>
    public class SpinHistory
    {
        public string luckyNo;
        public int bonusSpin;
        public string drawTime;

        public SpinHistory(string luckyNo, int bonusSpin, string drawTime)
        {
            this.luckyNo = luckyNo;
            this.bonusSpin = bonusSpin;
            this.drawTime = drawTime;
        }
    }
}
