/*
 * Describes a certificate by file path, friendly name and hash algorithm, and notifies listeners
 * when the path or name changes. The three-argument constructor fills these through the
 * properties, OnPropertyChanged raises the event only when a handler is attached, and ToString
 * joins the three values between the Log markers. It also carries two string tables of hash
 * algorithm names and setup file version numbers.
 */
using System;
using Torritix.SccmPlugin.AMTPlugin.Data.Tasks;
using System.ComponentModel;
using Torritix.SccmPlugin.AMTPlugin.Utils.Logging;

namespace Torritix.SccmPlugin.AMTPlugin.Data.Storage
{
    public class Certificate : INotifyPropertyChanged
    {
        //
        // constuctors
        //
        public Certificate() { }
        /// <summary>
        /// Assigning through the setters calls OnPropertyChanged, but no handler can be attached
        /// yet, so nothing is raised here.
        /// </summary>
        public Certificate(String certificatePath, String friendlyName, HashAlgorithm hashAlgorithm)
        {
            this.CertificatePath = certificatePath;
            this.FriendlyName = friendlyName;
            this.HashAlgorithm = hashAlgorithm;
        }

        //
        // properties definitions
        //
        private String _certificatePath;
        private String _friendlyName;
        public String CertificatePath {
            get { return _certificatePath; }
            set { _certificatePath = value; OnPropertyChanged("CertificatePath"); }
        }
        public String FriendlyName {
            get { return _friendlyName; }
            set { _friendlyName = value; OnPropertyChanged("FriendlyName"); }
        }
        /// <summary>
        /// Unlike the two properties above, changing this one raises no PropertyChanged event.
        /// </summary>
        public HashAlgorithm HashAlgorithm { get; set; }
        /// <summary>
        /// Readonly stops these arrays from being replaced, but their elements can still be
        /// changed, and each instance gets its own arrays.
        /// </summary>
        public readonly String[] HashAlgorithmStrings = { "Unknown", "sha1", "sha256", "sha384" };
        public readonly String[] SetupFileVersions = { "2", "2.1", "3", "4" };


        // event handler for PropertyChanged event defined by INotifyPropertyChanged
        // interface member, used by UI to recognize data changes to a Certificate object
        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }


        /// <summary>
        /// Generate a string representation of a certificate object
        /// </summary>
        /// <returns>string representation of certificate object</returns>
        public override string ToString()
        {
            return Log.CLASS_BEGIN +
                this.CertificatePath + Log.STR_DELIM +
                this.FriendlyName + Log.STR_DELIM +
                this.HashAlgorithm +
                Log.CLASS_END;
        }
    }
}
