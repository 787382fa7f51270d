using Torritix.SccmPlugin.AMTPlugin.Utils.Logging;

namespace Torritix.SccmPlugin.AMTPlugin.Data.Reports.HardwareInventory
{
    public class HddInfo : HwInfo
	{
        #region Properties
        ///<summary>
        ///The model of the hard drive.
        ///</summary>
        public string HddModel { get; set; }

        ///<summary>
        ///The size of the hard drive.
        ///</summary>
        public int HddSize { get; set; }
        #endregion

        #region Overrides
        ///<summary>
        ///Method to convert the current class into a readable format.
        ///</summary>
        public override string ToString()
        {
            return base.ToString() + Log.STR_DELIM + "hddModel: " + HddModel + Log.STR_DELIM + "hddSize: " + HddSize + Log.CLASS_END;
        }
		#endregion
	}
}
