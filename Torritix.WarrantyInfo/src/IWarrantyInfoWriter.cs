/*
 * Declares the console-logging option used with Logger.log calls and the contract for writers that
 * receive each asset's header and entitlements.
 */
namespace Torritix.WarrantyInfo
{
    public enum LoggingOption
    {
        None,
        ShowOnConsole
    }

    public interface IWarrantyInfoWriter
    {
        bool WriteInfo(com.torritix.xserv.AssetHeaderData assetHeader, com.torritix.xserv.EntitlementData[] entitlements);
        bool Initialize(string  fileName);
        string FileName { get; }
        bool Dispose();
    }
}
