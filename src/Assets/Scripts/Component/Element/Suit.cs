namespace Assets.Scripts.Component.Element
{
    /// <summary>
    /// Define the suit of the playcard.
    /// </summary>
    public enum Suit
    {
        /// <summary>
        /// Declaration order fixes the values: Spade is 0, Diamond is 3.
        /// </summary>
        Spade, Heart, Club, Diamond
    }
}
