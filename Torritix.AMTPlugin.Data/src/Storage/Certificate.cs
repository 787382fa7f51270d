/*
 * Holds a certificate's file path, friendly name and hash algorithm. Setting the path or the name
 * raises PropertyChanged with that property's name, so listeners such as data bindings can react.
 * HashAlgorithm is a plain auto-property and raises no notification. ToString writes the three
 * values between the log's class markers, separated by its delimiter, for log output.
 */
using Torritix.AMTPlugin.Data.Tasks;
using Torritix.AMTPlugin.Utils.Logging;

using System.Xml.Serialization;
using System.ComponentModel;

namespace Torritix.AMTPlugin.Data.Storage
{
    public class Certificate : INotifyPropertyChanged
    {
        private string _certificatePath;
        public string CertificatePath
        {
            get { return _certificatePath; }
            set { _certificatePath = value; OnPropertyChanged("CertificatePath"); }
        }
        private string _friendlyName;
        public string FriendlyName
        {
            get { return _friendlyName; }
            set { _friendlyName = value; OnPropertyChanged("FriendlyName"); }
        }
        public HashAlgorithm HashAlgorithm { get; set; }
        
        /// <summary>
        /// Readonly fixes only these array references; callers can still replace the elements.
        /// </summary>
        public readonly string[] HashAlgorithmStrings = {"Unknown", "sha1", "sha256", "sha384"};
        public readonly string[] SetupFileVersions = { "2", "2.1", "3", "4" };

        public Certificate()
        {
        }
        /// <summary>
        /// Assigns through the property setters, so OnPropertyChanged runs for path and name, but
        /// no handler can be attached yet, so nothing is raised.
        /// </summary>
        public Certificate(string certificatePath, string friendlyName, HashAlgorithm hashAlgorithm)
        {
            this.CertificatePath = certificatePath;
            this.FriendlyName = friendlyName;
            this.HashAlgorithm = hashAlgorithm;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string propertyName)
        {
            // Copying the event to a local keeps a handler removed on another thread between the
            // null check and the call from causing a NullReferenceException.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public override string ToString()
        {
            return Log.CLASS_BEGIN + CertificatePath + Log.STR_DELIM + FriendlyName + Log.STR_DELIM + HashAlgorithm + Log.CLASS_END;
        }
    }
}
