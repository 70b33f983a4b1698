/// <summary>
/// One draw in the results tab: its time, the lucky number and the multiplier text.
/// </summary>
public class ResultHistory
{
    public string date;
    public string result;
    public string multiplier;

    public ResultHistory(string date, string result, string multiplier)
    {
        this.date = date;
        this.result = result;
        this.multiplier = multiplier;
    }
}
