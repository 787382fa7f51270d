/*
 * Implements IWarrantyInfoWriter for the console. WriteInfo prints one line for the asset header
 * and one for each non-null entitlement, while Initialize, FileName and Dispose do nothing and
 * report success.
 */
using Torritix.WarrantyInfo.com.torritix.xserv;
using System;

namespace Torritix.WarrantyInfo {
	public class WarrantyInfoConsoleWriter : IWarrantyInfoWriter {

		public bool Initialize(string fileName) {
			return true;
		}

		public string FileName {
			get {
				return "";
			}

		}

		public bool Dispose() {
			return true;
		}

		public bool WriteInfo(AssetHeaderData assetHeader, EntitlementData[] entitlements) {
			Console.WriteLine("ServiceTag:" + assetHeader.ServiceTag + " Model " + assetHeader.SystemModel +
				" System Type " + assetHeader.SystemType + " ShipDate " + assetHeader.SystemShipDate);

			// A null or empty entitlement array prints only the header line.
			if (entitlements != null && entitlements.Length >= 1) {
				foreach (EntitlementData obj in entitlements) {
					if (obj != null) {
						Console.WriteLine("Entitlement: provider: " + obj.Provider + " serviceLevelCode " +
							obj.ServiceLevelCode + " startDate " + obj.StartDate + " endDate " + obj.EndDate + " type " + obj.EntitlementType);
					}
				}
			}

			return true;
		}
	}
}
