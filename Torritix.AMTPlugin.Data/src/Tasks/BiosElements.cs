/*
 * Carries one BIOS attribute's settings, with bounds, lengths and flags all kept as strings and
 * never parsed or checked.
 */
using System.Collections;

namespace Torritix.AMTPlugin.Data.Tasks
{
    public class BIOSElements
    {
        public string AttributeName {get;set;}
        public string CurrentValue {get;set;}
        public string DefaultValue {get;set;}
        public string InstanceID {get;set;}
        public string IsreadOnly {get;set;}
        public string LowerBound {get;set;}
		public string ScalarIncrement { get; set; }
		public string UpperBound {get;set;}
        public string IsSet { get; set; }
        public string MaxLength { get; set; }
        public string MinLength { get; set; }
        public string PasswordEncodign { get; set; }
        public string PendingValues { get; set; }

        /// <summary>
        /// Starts as an empty list, so callers can add values at once; the setter swaps the whole
        /// list, including for null.
        /// </summary>
        ArrayList possibleValues = new ArrayList();
		public ArrayList PossibleValues
		{
			get { return this.possibleValues; }
			set { this.possibleValues = value; }
		}
	}
}
