namespace Torritix.SccmPlugin.AMTPlugin.Presentation.ViewModels
{
    /// <summary>
    /// Possible BIOS password mode options values
    /// </summary>
    public enum BiosPasswordMode { Undefined, Clear, Set, Length, Lengths = Length }
}
