/// <summary>
/// Status and alert messages shown by the games, the lobby and the history panel.
/// </summary>
public static class Constants
{
    /// <summary>
    /// Shown by both the games and the lobby, so a change of wording reaches every screen that uses
    /// it.
    /// </summary>
    public const string NOT_ENOUGH_POINTS = "Not enough points";
    public const string MAX_LIMIT_REACHED = "Maximum bet limit reached";
    public const string YOU_WIN = "You win";
    /// <summary>
    /// Same meaning as PLACE_YOUR_PLAYS with other wording; each is its own constant.
    /// </summary>
    public const string PLACE_YOUR_CHIPS = "Place your chips";
    /// <summary>
    /// Differs from NO_MORE_PLAYS only by its final letter; they are separate messages, so use the
    /// one a screen already shows.
    /// </summary>
    public const string NO_MORE_PLAY = "No more play";
    public const string TICKET_SAVED_FAILED = "Ticket save failed";
    /// <summary>
    /// Ends with a colon and a space, so a value can be appended straight after it.
    /// </summary>
    public const string TICKET_SAVED = "Ticket saved : ";
    public const string INVALID_CLAIM = "Invalid claim";
    public const string TICKET_CLAIMED = "Ticket claimed";
    public const string ALL_TICKETS_CLAIMED = "All tickets claimed";
    public const string TICKET_CANCEL_FAILED = "Ticket cancel failed";
    public const string TICKET_CANCELED = "Ticket cancelled";
    public const string NO_RESULT = "No result yet";
    public const string LAST_SPIN_CANT_CLAIM = "Tickets of the running game cannot be claimed";
    public const string TRY_AGAIN = "Try again";
    public const string LAST_CHANCE = "Last chance";
    public const string BET_ACCEPTED = "Bet accepted";
    public const string BET_NOT_ACCEPTED = "Bet not accepted";
    /// <summary>
    /// Its text reports an invalid password, not a change; the success text is
    /// PASSWORD_CHANGED_MSG.
    /// </summary>
    public const string PASSWORD_CHANGED_INVALID = "Invalid password";
    public const string PASSWORD_CHANGED_MSG = "Password changed successfully";
    public const string PLACE_YOUR_PLAYS = "Place your plays";
    public const string NO_MORE_PLAYS = "No more plays";
}
