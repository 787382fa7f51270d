/*
 * Takes the assets that one GetAssetInformation call returned for a batch of service tags and
 * writes each of them once, in the order the service sent them, through WriteWarrantyInfo: to the
 * console and to the writer chosen by the user's output format.
 */
using Torritix.WarrantyInfo.com.torritix.xserv;

namespace Torritix.WarrantyInfo
{
    public class QueueAssetInfo
    {
        public void ProcessAssetInfo(Asset[] assets, IWarrantyInfoWriter userPreferenceWarrantyInfoWriter)
        {
            Logger.log("WARRAN-QAI1: Entering, " + assets.Length + " asset/s returned.");

            WriteWarrantyInfo writeWarrantyInfo = new WriteWarrantyInfo();
            foreach (Asset asset in assets)
            {
                writeWarrantyInfo.WriteWarrantyInfomation(asset, userPreferenceWarrantyInfoWriter);
            }
        }
    }
}
