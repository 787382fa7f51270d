namespace Torritix.AMTPlugin.Data.Tasks
{
    /// <summary>
    /// Holds either a plain string value or a BIOSElements set, depending on the constructor used.
    /// The other member keeps its default.
    /// </summary>
    public class BIOSAttribute
    {
        private string attributeName;
        private string attributeValue;
        /// <summary>
        /// Starts as a new instance, so the string-value constructor still returns a non-null
        /// BiosElementsValues.
        /// </summary>
        private BIOSElements biosElementsValues= new BIOSElements();

        public BIOSAttribute(string attributeName, string attributeValue)
        {
            AttributeName = attributeName;
            AttributeValue = attributeValue;
        }
        /// <summary>
        /// AttributeValue stays null on this path.
        /// </summary>
        public BIOSAttribute(string attributeName, BIOSElements biosElements)
        {
            AttributeName = attributeName;
            BiosElementsValues = biosElements;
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

        /// <summary>
        /// Get and Set BiosElements for UCPolicyConfig BIOS Attribute
        /// </summary>
        public BIOSElements BiosElementsValues
        {
            get { return biosElementsValues; }
            set { biosElementsValues = value; }
        }
    }
}
