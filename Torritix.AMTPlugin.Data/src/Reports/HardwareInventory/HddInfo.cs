namespace Torritix.AMTPlugin.Data.Reports.HardwareInventory
{
    /// <summary>
    /// A class that encapsulates hard drives' information 
    /// </summary>
    public class HddInfo : HwInfo
    {
        /// <summary>
        /// Gets or sets the model.
        /// </summary>
        /// <value>
        /// The model.
        /// </value>
        public string HddModel { get; set; }
        /// <summary>
        /// Gets or sets the size.
        /// </summary>
        /// <value>
        /// The size.
        /// </value>
        public int HddSize { get; set; }
        /// <summary>
        /// To string.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The base text is left open and this method closes it with CLASS_END, so a subclass
            // of HddInfo would need to drop this closing step to add fields.
            return base.ToString() + Utils.Logging.Log.STR_DELIM
                     + "hddModel: " + HddModel
                     + Utils.Logging.Log.STR_DELIM
                     + "hddSize: " + HddSize
                     + Utils.Logging.Log.CLASS_END;
        }
    }
}
