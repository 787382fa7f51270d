/*
 * Holds the one shared format string for warranty dates, as year-month-day with 24-hour time.
 */
namespace Torritix.WarrantyInfo {
	public class StringFormat {
		public const string WARRANTY_INFO_DATE = "yyyy-MM-dd HH:mm:ss";
	}
}
