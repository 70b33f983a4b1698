/// <summary>
/// One line of a payslip: a seat, the chips on it and what it would win.
/// </summary>
public class PayslipSlot
{
    public string seat;
    public int chip;
    public int winPrize;

    public PayslipSlot(string seat, int chip, int winPrize)
    {
        this.seat = seat;
        this.chip = chip;
        this.winPrize = winPrize;
    }
}
