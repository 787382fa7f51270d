using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

namespace InstallUtilDLL
{
    public class ApplyPatchXML
    {
        XmlDocument _OutputXMLDoc = new XmlDocument();

        /// <summary>
        /// Performs open schema based XML upgrade.
        /// </summary>
        /// <param name="fileName">Name of file to which the changes need to be applied.</param>
        /// <param name="targetDir">Directory where the output file whould be updated.</param>
        /// <param name="sourceDir">Directory where the input files are located.</param>
        /// <param name="majorUpgradeState">Flag to denote if the operation is a major update.</param>
        /// <param name="currentVersion">Version of the source XML. Example : 0.0</param>
        /// <returns>Boolean to denote if upgrade was successful.</returns>
        /// 
        public bool PatchUp(string fileName,
                                 string targetDir,
                                 string sourceDir,
                                 string majorUpgradeState,
                                 string currentVersion)
        {
            //Before the upgrade there could be a change in the underlying implementation of how the configuration was saved.
            //This flag is set to true or false denoting the operations to be performed. If it is true we are dealing with the
            //major upgrade where the existing file in the target directory is patched up.
            bool isUpgrade = majorUpgradeState == "Yes";

            bool success = false;

            try
            {
                if (!ValidatePatchUpInput(fileName, targetDir, sourceDir, isUpgrade, currentVersion))
                {
                    return success;
                }

                //File path of the XML which needs to be patched up.
                string outputFilePath = string.Empty;

                string upGradeTargetPath = targetDir + Path.DirectorySeparatorChar + fileName;

                if (isUpgrade)
                {
                    outputFilePath = targetDir + Path.DirectorySeparatorChar + fileName;
                }
                else
                {
                    outputFilePath = sourceDir + Path.DirectorySeparatorChar + fileName;
                }

                string orignalFileContents = String.Empty;

                orignalFileContents = File.ReadAllText(outputFilePath);

                if (String.IsNullOrEmpty(orignalFileContents))
                {
                    return success;
                }

                // Load the basic information XML into the document
                _OutputXMLDoc.LoadXml(orignalFileContents);

                string[] lstPatches = GetSortedListOfUpgradeFiles(fileName, sourceDir);

                if (lstPatches.Length <= 0)
                {
                    return success;
                }

                //Patch up the xml with the changes based on the order of the patch version.
                foreach (string patch in lstPatches)
                {
                    //Only apply patch versions that are greater than the current version.
                    if (GetVersionFromName(patch) > new Version(currentVersion))
                    {
                        XmlDocument patchXMLDoc = new XmlDocument();

                        string patchFileContents = File.ReadAllText(patch);

                        if (String.IsNullOrEmpty(patchFileContents))
                        {
                            return success;
                        }
                        patchXMLDoc.LoadXml(patchFileContents);
                        XMLPatcher _xmlPatcher = new XMLPatcher();
                        _OutputXMLDoc = _xmlPatcher.UpdateOriginalXMLWithPatch(_OutputXMLDoc, patchXMLDoc, GetPatchAction(patch));
                    }
                }

                Directory.CreateDirectory(targetDir);

                using (XmlTextWriter textWriter = new XmlTextWriter(upGradeTargetPath, System.Text.Encoding.UTF8))
                {
                    // Indented means pretty printed.
                    textWriter.Formatting = Formatting.Indented;
                    _OutputXMLDoc.Save(textWriter);
                    textWriter.Close();

                    success = true;
                }
            }
            catch (Exception)
            {
                throw;
            }

            return success;
        }

        /// <summary>
        /// Validate the method inputs.
        /// </summary>
        /// <param name="fileName">Name of file to which the changes need to be applied.</param>
        /// <param name="targetDir">Directory where the output file whould be updated.</param>
        /// <param name="sourceDir">Directory where the input files are located.</param>
        /// <param name="isUpgrade">Flag to denote if the operation is a major update.</param>
        /// <param name="currentVersion">Version of the source XML. Example : 0.0</param>
        /// <returns>Boolean denoting if the validation was successful.</returns>
        private bool ValidatePatchUpInput(string fileName,
                                        string targetDir,
                                        string sourceDir,
                                        bool isUpgrade,
                                        string currentVersion)
        {
            try
            {
                bool returnValue = false;

                //None of The inputs shuld be empty.
                if (!String.IsNullOrEmpty(fileName) &&
                   !String.IsNullOrEmpty(targetDir) &&
                   !String.IsNullOrEmpty(sourceDir) &&
                   !string.IsNullOrEmpty(currentVersion))
                {

                    //The directory that has been specified should exist and it should have the download XML document.
                    //Output Directory might not exist so we just check if the input exists.
                    if (Directory.Exists(targetDir) ||
                        Directory.Exists(sourceDir))
                    {
                        if (File.Exists(sourceDir + Path.DirectorySeparatorChar + fileName))
                        {
                            returnValue = true;
                        }
                    }
                }
                return returnValue;
            }
            catch (Exception)
            {
                throw;
            }

        }

        /// <summary>
        /// Validates the version denoted by the name of the patch file.
        /// </summary>
        /// <param name="fileName">File path of the patch.</param>
        /// <returns>
        /// Boolean to denote is the validation succeeded.
        /// </returns>
        private bool ValidatePatchFileVersion(string fileName)
        {
            //If Patch version is deterimined to be 0.0 it is not a valid patch
            //Else it is.
            if (GetVersionFromName(fileName) == new Version(0, 0))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Gets the list of upgrade open schema files in a sorted order.
        /// </summary>
        /// <param name="fileName">Name of file to which the changes need to be applied.</param>
        /// <param name="sourceDir">Directory where the input files are located</param>
        /// <returns>Array of patch names.</returns>
        private string[] GetSortedListOfUpgradeFiles(string fileName,
                                              string sourceDir)
        {
            try
            {
                //Ex : ConfigSchema_Upgrade_1_6-fileName_convention.xml
                string startsWithString = Path.GetFileNameWithoutExtension(fileName) + "_Upgrade_*" + Path.GetExtension(fileName);

                string[] patches = Directory.GetFiles(sourceDir,
                                            startsWithString,
                                            System.IO.SearchOption.AllDirectories);
                patches = patches.OrderBy(p => GetVersionFromName(p)).ThenBy(p => p).ToArray();

                return patches;
            }
            catch (Exception)
            {
                throw;
            }

        }

        /// <summary>
        /// Returns the operation to be performed based on the name of the patch.
        /// </summary>
        /// <param name="filePath">File path of the patch file.</param>
        /// <returns>String stating the operation to be performed.</returns>
        private string GetPatchAction(string filePath)
        {
            try
            {
                string patchName = Path.GetFileName(filePath);
                if (patchName.Contains(@"Add"))
                {
                    return "Add";
                }
                else if (patchName.Contains(@"Remove"))
                {
                    return "Remove";
                }
                else if (patchName.Contains(@"Change"))
                {
                    return "Change";
                }
                else
                {
                    return string.Empty;
                }
            }
            catch (Exception)
            {
                throw;
            }

        }

        /// <summary>
        /// Returns the Version of the patch file as denoted by the name.
        /// If not a valid format return 0.0
        /// Master_Upgrade_1_6-ConfigSchema.xml
        /// return 1.6
        /// </summary>
        /// <param name="fileName">File path of the patch.</param>
        /// <returns>Version from the name.</returns>
        private Version GetVersionFromName(string fileName)
        {
            try
            {

                string filenameWithoutPath = Path.GetFileNameWithoutExtension(fileName); //drop extension first

                string[] decomposedFileName = filenameWithoutPath.Split('_');
                string strVersion = decomposedFileName[decomposedFileName.Length - 2];
                if (!strVersion.Contains("."))
                {
                    strVersion += "." + decomposedFileName[decomposedFileName.Length - 1].Split('-')[0];
                }

                Version currentVersion = new Version();
                Version.TryParse(strVersion, out currentVersion);

                return currentVersion;
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
