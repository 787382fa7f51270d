namespace Torritix.AMTPlugin.Data.Tasks
{
    /// <summary>
    /// Video Screen type
    /// </summary>
    public enum VideoScreen
    {
       // Used to create a PrimaryScreen object for OPENING the primary screen.
       Primary = 0,
       // Used to create a Second_Screen object for OPENING the second screen.
       Secondary = 1,
    }
}
