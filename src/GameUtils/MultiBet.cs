namespace GameUtils
{
    /// <summary>
    /// A ticket kept in GameController.multiBetHistory, found again by its ticket id.
    /// </summary>
    public class MultiBet
    {
        public string ticketID;
    }
}
