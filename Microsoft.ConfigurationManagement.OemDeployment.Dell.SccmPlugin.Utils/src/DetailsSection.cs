/*
 * Holds a title string and a content string for one section of details; both start as empty
 * strings, and the setters store any value given without checking it.
 */
using System;

namespace Microsoft.ConfigurationManagement.OemDeployment.Dell.SccmPlugin.Utils
{
    public class DetailsSection
    {
        /// <summary>
        /// Initialized to empty so a section whose title is never set reads back as empty rather
        /// than null.
        /// </summary>
        private string _SectionTitle = String.Empty;
        private string _SectionContent = String.Empty;
        
        public DetailsSection()
        {
        }

        public string SectionTitle
        {
            get
            {
                return _SectionTitle;
            }
            set
            {
                _SectionTitle = value;
            }
        }
        

        public string SectionContent
        {
            get
            {
                return _SectionContent;
            }
            set
            {
                _SectionContent = value;
            }
        }

    }
}
