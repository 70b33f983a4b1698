namespace RT1
{
    /// <summary>
    /// The roulette's pocket ring. It works as SpinWheelnew, with the 38 pockets of the wheel (0-36
    /// and "00" as 37).
    /// </summary>
    public class SpinWheelRoulette : SpinWheelnew
    {
        public SpinWheelRoulette()
        {
            slots = 38;
        }
    }
}
