/*
 * Prints each asset to the console, then passes the same header and entitlements to the writer the
 * caller chose, logging when that writer reports failure. A null writer skips the second step,
 * leaving console output only. A duplicate notice is printed and logged whenever DupilcateAssets
 * is non-null.
 */
using System;

namespace Torritix.WarrantyInfo {
	public class WriteWarrantyInfo {
		static IWarrantyInfoWriter warrantyInfoConsoleWriter = new WarrantyInfoConsoleWriter();

		public void WriteWarrantyInfomation(Torritix.WarrantyInfo.com.torritix.xserv.Asset asset, IWarrantyInfoWriter userPreferenceWarrantyInfoWriter) {
			Logger.log("WARRAN-WWI1: Entering");

			Torritix.WarrantyInfo.com.torritix.xserv.EntitlementData[] entitlements = asset.Entitlements;
			Torritix.WarrantyInfo.com.torritix.xserv.AssetHeaderData assetHeader = asset.AssetHeaderData;

			//Write the warranty information to the console.
			warrantyInfoConsoleWriter.WriteInfo(assetHeader, entitlements);

			//Write the warranty information to the user configured location.
			if ((userPreferenceWarrantyInfoWriter != null) && (!userPreferenceWarrantyInfoWriter.WriteInfo(assetHeader, entitlements))) {
				Logger.log("WARRAN-WWI2: an error encountered while writing info for assetHeader or  entitlements");
			}

			if (asset.DupilcateAssets != null) {
				Console.WriteLine("Duplicate Asset information exists for this asset.");

				Logger.log("WARRAN-WWI3: Duplicate Asset information exists.");
			}
		}
	}
}
