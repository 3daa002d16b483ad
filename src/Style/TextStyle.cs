/*
 * Names three text styles, valued zero (DefaultFont) through two (Normal).
 */
namespace Style
{
    public enum TextStyle
    {
        DefaultFont,
        Title,
        Normal
    }
}
