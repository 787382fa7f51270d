/*
 * Holds a shared date-time pattern: four-digit year and 24-hour clock.
 */
namespace NorveRia
{
    public class StringFormat
    {
        public const string WARRANTY_INFO_DATE = "yyyy-MM-dd HH:mm:ss";
    }
}
