/*
 * Checks one IP address string for WPF data-error reporting. The IDataErrorInfo indexer sends both
 * StartIP and EndIP to the same check of the IPAddress text. An empty string means valid, and a
 * message means invalid.
 */
using System;
using System.ComponentModel;
using System.Net;

namespace Torritix.AMTPlugin.Presentation.Common
{
    class IPAddressText: IDataErrorInfo
    {
        /// <summary>
        /// Receives the value parsed by TryParse in ValidateAddress on each check.
        /// </summary>
        IPAddress ipAddress;
        #region Public Properties

        public string IPAddress
        {
            get;
            set;
        }
        #endregion
        #region IDataErrorInfo Members

        public string Error
        {
            get { throw new NotImplementedException(); }
        }

        public string this[string propertyName]
        {
            get
            {
                string message = null;
                // Both names check the single IPAddress text, so an instance is bound to one
                // address field at a time.
                switch (propertyName)
                {
                    case "StartIP":
                        message = ValidateAddress();
                        break;
                    case "EndIP":
                        message = ValidateAddress();
                        break;
                    // Any other property name throws instead of returning null.
                    default:
                        throw new System.ApplicationException("Unknown Property being validated.");
                }
                return message;
            }
        }
        #endregion

        private string ValidateAddress()
        {
            // TryParse accepts IPv4 and IPv6 text; null or malformed text returns false and yields
            // the message.
            if (System.Net.IPAddress.TryParse(this.IPAddress, out ipAddress) == true)
            {
                return string.Empty;
            }
            return "Enter a valid IP Address.";
        }

    }
}
