/*
 * Lists simulator provisioning modes; None is 0, so an unassigned field of this type reads as
 * None.
 */
namespace Torritix.AMTPlugin.Data.SimulatorConfig
{
    /// <summary>
    /// This enumeration is used to store Various Provision state of a simulator.
    /// </summary>
    public enum ProvisionState
    {
        None,
        NonTLS,
        TLS
    }
}
