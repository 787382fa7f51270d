/*
 * Pairs a success flag with a text string, set through either constructor or the public
 * properties.
 */
using System.Windows.Forms;

namespace Microsoft.ConfigurationManagement.OemDeployment.Dell.SccmPlugin.Utils
{
    public class Message
    {
        /// <summary>
        /// Leaves IsSuccess false and Text null until the properties are assigned.
        /// </summary>
        public Message()
        {
        }

        public Message(bool isSuccess, string text)
        {
            IsSuccess = isSuccess;
            Text = text;
        }

        public bool IsSuccess { get; set; }
        public string Text { get; set; }
    }
}
