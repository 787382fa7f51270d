/*
 * Lists the states a simulated disk can report; with no explicit values, Armed is 0 and so the
 * default.
 */
namespace Torritix.AMTPlugin.Data.SimulatorConfig
{
    /// <summary>
    /// This enumeration is used to store Various HDD status (Armed , Unarmed and Error).
    /// </summary>
    public enum HddStatus
    {
        Armed,
        Unarmed,
        Error      
    }
}
