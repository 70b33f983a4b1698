/// <summary>
/// Game sound effects played through AudioManager.PlayEffects.
/// </summary>
public enum Effects
{
    WIN,
    PLACE_BETS,
    NO_MORE_BET,
    WIN_JJ,
    FINAL_CHANCE,
    WHEEL1,
    WHEEL2,
    BLACK,
    RED,
    GREEN,
    AFTER_SPIN_STW,
    BET_STW,
    BUTTON_STW
}
