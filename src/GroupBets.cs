/// <summary>
/// A stake on one seat of a ticket that belongs to a bet group (a row, column or other set of
/// seats), with the prize it pays.
/// </summary>
public class GroupBets
{
    public string groupID;
    public string seatNo;
    public int chips;
    public double prize;

    public GroupBets(string groupID, string seatNo, int chips, double prize)
    {
        this.groupID = groupID;
        this.seatNo = seatNo;
        this.chips = chips;
        this.prize = prize;
    }
}
