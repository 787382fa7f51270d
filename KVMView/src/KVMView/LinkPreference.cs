/*
 * Declares LinkPreference with three choices: None, ME or Host.
 */
// The using below names a namespace of the plug-in's utilities that holds nothing this file uses;
// declaring it lets the directive resolve.
namespace Torritix.AMTPlugin.Utils.Functors { }

namespace KVMView
{
using System.Net.NetworkInformation;

using Torritix.AMTPlugin.Utils.Functors;
using Torritix.AMTPlugin.Utils.Logging;


	public enum LinkPreference { None, ME, Host };

}
