namespace Assets.Scripts.Component.Element
{
    /// <summary>
    /// Define the sibling site.
    /// </summary>
    public enum SiblingSite
    {
        /// <summary>
        /// NotSite is the first member, so it is the zero default value.
        /// </summary>
        NotSite, First, Last
    }
}
