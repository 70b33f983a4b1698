/// <summary>
/// A stake on one seat of a ticket, with the prize it pays.
/// </summary>
public class Bets
{
    public string seatNo;
    public int chips;
    public double prize;

    public Bets(string seatNo, int chips, double prize)
    {
        this.seatNo = seatNo;
        this.chips = chips;
        this.prize = prize;
    }
}
