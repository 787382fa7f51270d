/*
 * Declares LinkPreference with three choices: None, ME or Host.
 */
namespace KVMView
{
using System.Net.NetworkInformation;

using Torritix.AMTPlugin.Utils.Functors;
using Torritix.AMTPlugin.Utils.Logging;


	public enum LinkPreference { None, ME, Host };

}
