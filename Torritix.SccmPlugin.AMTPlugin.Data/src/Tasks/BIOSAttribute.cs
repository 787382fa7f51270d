namespace Torritix.SccmPlugin.AMTPlugin.Data.Tasks
{
    /// <summary>
    /// A BIOS attribute name and the value to set it to.
    /// </summary>
    public class BIOSAttribute
    {
        private string attributeName;
        private string attributeValue;

        public BIOSAttribute(string attributeName, string attributeValue)
        {
            AttributeName = attributeName;
            AttributeValue = attributeValue;
        }
        /// <summary>
        /// AMT BIOS Attribute Name (Case Sensitive)
        /// </summary>
        public string AttributeName
        {
            get { return attributeName; }
            set { attributeName = value; }
        }

        /// <summary>
        /// Value of BIOS Attribute Name
        /// </summary>
        public string AttributeValue
        {
            get { return attributeValue; }
            set { attributeValue= value; }
        }
    }
}
