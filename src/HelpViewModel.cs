namespace BelriVex
{
    /// <summary>
    /// View model of the help page, which only shows text.
    /// </summary>
    public class HelpViewModel
    {
    }
}
