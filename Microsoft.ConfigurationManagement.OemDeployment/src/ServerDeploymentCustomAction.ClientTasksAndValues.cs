/*
 * Supplies the helpers behind a task sequence editor page for OEM server deployment: checking a
 * log-path password, marking the page dirty, reading and writing named values in a control-values
 * XML document, and building the client task file saved as ClientActions.
 * BuildClientTaskSequenceCommands creates a new ClientTaskFile document. It imports the
 * pre-configuration, configuration and post-configuration task sets from the chosen configuration
 * node after substituting UI values into their parameters, then appends set-variable steps for
 * user-defined variables and saves the result to the property manager. The propertiesXml field
 * caches the ControlValues document once fetched, and the substitution and variable steps share
 * it. Other methods load the configuration XML from a path held in the registry, report which
 * action is selected, read per-action control enablement and open a debug trace file.
 */
namespace Microsoft.ConfigurationManagement.OemDeployment
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using System.IO;
    using System.Xml;

    using Microsoft.ConfigurationManagement.IntegrationDevelopmentKit;
    using Microsoft.ConfigurationManagement.ManagementProvider;
    using Microsoft.ConfigurationManagement.DialogFramework;
    using Microsoft.ConfigurationManagement.AdminConsole.TaskSequenceEditor;
    using Microsoft.ConfigurationManagement.OemDeployment.Properties;


    public partial class ServerDeploymentCustomAction : SmsOsdEditorPageControl
    {
        #region Properties

        /// <summary>
        /// This validates the second login password for the WinPE network access account password.
        /// </summary>
        protected void ValidateLogPathPassword()
        {
            // Each branch below sets IsValidLogPathPassword and the two error providers. This
            // method only ever calls SetTab3Error with true and never clears the tab's error state
            // itself.
            try
            {
                if ( textBoxLogPathPW.Enabled  == true )
                {
                    // A verify box that still holds the prompt text counts as a mismatch, but the
                    // checks that follow still run and can overwrite both IsValidLogPathPassword
                    // and the verify error set here.
                    if(textBoxLogPathPWVerify.Text == Resources.PasswordVerifyPrompt)
                    {
                        IsValidLogPathPassword             = false;
                        epLogPathPW2.SetError(textBoxLogPathPWVerify , @"Passwords must match");
                        this.SetTab3Error(true);
                    }
 
                    // Blankness is judged on the trimmed text, so a password of only spaces is
                    // rejected. The match test below compares the untrimmed texts, so for example
                    // "ab " and "ab" do not match.
                    if (textBoxLogPathPW.Text.Trim().Length == 0 )
                    {
                        //this means blank password
                        IsValidLogPathPassword = false;
                        
                        // this  sets the tab color
                        this.SetTab3Error(true);
                        
                        //this sets the red X in the control
                        epLogPathPW1.SetError(textBoxLogPathPW, @"Invalid password - cannot be blank");
                    }
                    else
                    {
                        //
                        // Clear any error condition in this area.
                        //
                        epLogPathPW1.SetError(textBoxLogPathPW, @"");

                        //
                        // At this point we know that someone provided a password for this
                        // account. Now we need to check to see if they passwords match.
                        //

                        if ( textBoxLogPathPWVerify.Text == textBoxLogPathPW.Text )
                        {
                            // this means passwords match and are not blank
                            IsValidLogPathPassword = true;

                            //
                            // remove red error X on verification box
                            //
                            epLogPathPW2.SetError(textBoxLogPathPWVerify, @"");
                        }
                        else
                        {
                            // this means passwords don't match and are not blank
                            IsValidLogPathPassword = false;
                            
                            //
                            // this sets the tab color
                            //
                            this.SetTab3Error(true);

                            //
                            // this sets the red X in the verification control
                            //
                            epLogPathPW2.SetError(textBoxLogPathPWVerify, @"Passwords must match");
                        }
                    }
                }
                else
                {
                    //
                    // Clear any possible errors since we don't have them.
                    //
                    epLogPathPW1.SetError(textBoxLogPathPW, @"");
                    epLogPathPW2.SetError(textBoxLogPathPWVerify, @"");

                    //
                    // Mark this section as valid since were not enabled.
                    //
                    IsValidLogPathPassword = true;

                }
            }
            catch(Exception ex)
            {
                // Any exception leaves the password marked invalid and flags the tab, so a failure
                // during validation holds the page back rather than letting it pass.
                LogException(ex);
                IsValidLogPathPassword = false;
                this.SetTab3Error(true);
            }
        }

        /// <summary>
        /// Here we mark our form dirty so the user will be prompted to save
        /// when they try and leave to get to another screen.
        /// </summary>
        /// <param name="myFlag">Set / Unset the Control dirty flag.</param>
        protected void SetMyDirtyFlag(bool myFlag)
        {
            try
            {
                //
                // Ignore humans monkeying with the form during initialization.
                //
                if (!base.Initialized)
                {
                    // Until the base control reports initialized, calls leave the dirty flag
                    // untouched, whatever value myFlag carries.
                    return;
                }

                LogLine("SetMyDirtyFlag:\tform now marked dirty...");
                // The flag is passed through as given, so false clears it.
                this.SetDirtyFlag(myFlag);
            }
            catch(Exception ex)
            {
                LogException(ex);
            }
        }


        #endregion

        #region Methods

        /// <summary>
        /// This method will process the XML for a specific user selection. It will populates the TS step variable.
        /// </summary>
        /// <param name="propertyManager">Property manager passed in from the TSE</param>
        /// <param name="configurationXml">The configuration XML to grab the specific client tasks XML to save.</param>
        /// <param name="query">The XPath query to find the correct node.</param>
        /// <returns>True or False</returns>
        private bool BuildClientTaskSequenceCommands(IResultObject propertyManager, XmlDocument configurationXml, string query)
        {
            // Each call starts from a new root holding only its schema version and timestamp, so
            // earlier ClientActions content is not merged into the result.
            XmlDocument taskFile = this.CreateTaskStepXml();

            if (taskFile != null)
            {
                //
                // Now find the specific set of steps to add.
                //
                XmlNode configurationTypeNode = IntegrationKitUtilities.GetXmlNode(configurationXml, query);

                // Every failure path returns false: no root document, no node matching the query,
                // or a failed save to the property manager.
                if (configurationTypeNode != null)
                {
                    // We have to import all 3 sections over in one shot - so to speak.
                    // Otherwise, each time we import, we end up overwriting the same task steps.
                    taskFile = this.ImportClientTasks(propertyManager, taskFile, configurationTypeNode, @"PreConfigurationTasks");
                    taskFile = this.ImportClientTasks(propertyManager, taskFile, configurationTypeNode, @"ConfigurationTask");
                    taskFile = this.ImportClientTasks(propertyManager, taskFile, configurationTypeNode, @"PostConfigurationTasks");

                    //
                    // This will add all the user Assign Variable definitions...
                    //
                    taskFile = this.AddUserVariables(propertyManager, taskFile, "ConfigurationTask");

                    //
                    // Finally, save the file back to the property manager...
                    //
                    if (IntegrationKitUtilities.SaveXmlToPropertyManager(propertyManager, @"ClientActions", taskFile))
                    {
                        return true;
                    }
                    return false;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// This method will go through the supplied XML file and insert the correct task steps into <see cref="taskFile"/>.
        /// 
        /// We'll examine each Configuration from <see cref="configurationTypeNode"/> and look for the supplied task sets <see cref="taskSetName"/>
        /// in the XML to find the list to import.
        /// </summary>
        /// <param name="propertyManager"></param>
        /// <param name="taskFile">The file we will save and return to the TS Editor.</param>
        /// <param name="configurationTypeNode">The configuration node we will look at to grab out the client task steps to parse.</param>
        /// <param name="taskSetName">The Set (or named block) we want to import.</param>
        /// <returns>Valid XmlDocument or <value>null</value> for failure.</returns>
        private XmlDocument ImportClientTasks(IResultObject propertyManager, XmlDocument taskFile, XmlNode configurationTypeNode, string taskSetName)
        {
            // A null document comes back as null, and a missing node or an empty set name returns
            // the document unchanged, so the caller can chain calls without checking each result.
            if(taskFile == null)
            {
                return taskFile;
            }
            if(configurationTypeNode == null)
            {
                return taskFile;
            }

            if(string.IsNullOrEmpty(taskSetName))
            {
                return taskFile;
            }
            XmlNode taskStepNode = null;
            XmlNode taskReplacementNode = null;

            //
            // First we pull all the individual client task pieces and build them out.
            //
            taskStepNode = IntegrationKitUtilities.GetXmlNode(configurationTypeNode, @"./" + taskSetName);
            if (taskStepNode != null)
            {

                taskReplacementNode = null;
                // Substitution edits the nodes under taskStepNode in place, so the caller's
                // configuration document is altered as well as the copy added here. Parameters can
                // even be removed from it.
                taskReplacementNode = this.ReplaceVarsInTaskStepXml(propertyManager, taskStepNode);

                if (taskReplacementNode != null)
                {
                    // ImportNode with deep set to true copies the whole set element and its
                    // children into taskFile. AppendChild needs this because a node owned by
                    // another document cannot be appended directly.
                    XmlNode importedNodes = taskFile.ImportNode(taskReplacementNode, true);
                    taskFile.DocumentElement.AppendChild(importedNodes);
                    return taskFile;
                }
                return taskFile;
            }
            return taskFile;
            
        }


        /// <summary>
        /// Helper function to add the user's Assign Variable instructions to the TS Steps
        /// </summary>
        /// <param name="propertyManager"></param>
        /// <param name="taskFile"></param>
        /// <param name="taskSetName"></param>
        /// <returns></returns>
        private XmlDocument AddUserVariables(IResultObject propertyManager, XmlDocument taskFile, string taskSetName)
        {
            // Each AddlVariable value becomes one SetEnvironmentVariable element. Because the
            // search runs over the task file built so far, this must run after the configuration
            // set has been imported; when no Task sits under that set, nothing is added.
            if(taskFile != null)
            {
                if(!string.IsNullOrEmpty(taskSetName))
                {
                    //
                    // Specifically we're looking for the Task, not TaskSet
                    //
                    XmlNode taskStepNode = null;
                    // The // path searches the whole task file, and only the single Task node this
                    // query returns receives all the variables.
                    taskStepNode = IntegrationKitUtilities.GetXmlNode(taskFile, @"//" + taskSetName + @"/Task");

                    if(taskStepNode != null)
                    {
                        // The ControlValues document is fetched only while the field is null, and
                        // is then reused here and by ReplaceCmdLineVarsInNode.
                        if (propertiesXml == null)
                        {
                            // We need to get the values file
                            propertiesXml = IntegrationKitUtilities.GetXmlFromPropertyManager(propertyManager, @"ControlValues");
                        }
                        //
                        // Search for all additional variable sets
                        //
                        XmlNodeList propValues = IntegrationKitUtilities.GetXmlNodeList(propertiesXml, @"//Value[@name='AddlVariable']");
                        if (propValues != null)
                        {
                            foreach (XmlNode node in propValues)
                            {
                                // Values are stored as CDATA holding name|value, the form
                                // PutListInPropertiesXml writes. The CDATA markers are stripped by
                                // plain text replacement before the split.
                                string nodeValue = node.InnerXml;

                                if (null != nodeValue)
                                {
                                    nodeValue                 = nodeValue.Replace(@"<![CDATA[", "");
                                    nodeValue                 = nodeValue.Replace(@"]]>", "");

                                    char[] delim              = { '|' };
                                    string[] nameValuePair    = nodeValue.Split(delim);
                                    //
                                    // Now create the XML necessary to set a variable in the TS
                                    //
                                    XmlElement setTSVariable  = taskFile.CreateElement(@"SetEnvironmentVariable");

                                    XmlAttribute setAsTypeValue = taskFile.CreateAttribute(@"SetAsType");
                                    // SysAndTsVariable and the String type are fixed, so every
                                    // user variable is added in the same way whatever its value.
                                    setAsTypeValue.Value      = @"SysAndTsVariable";
                                    setTSVariable.SetAttributeNode(setAsTypeValue);

                                    // Worked trace: a stored value "[Setup]Foo|1" splits into
                                    // "[Setup]Foo" and "1". Everything after the first ']' gives
                                    // VarName Foo and VarValue 1, and the bracketed task name
                                    // plays no part in where the step is placed.
                                    XmlAttribute varName      = taskFile.CreateAttribute(@"VarName");
                                    // The stored name is "[type]name" (GetAdditionalVariablesList); the variable is the name.
                                    varName.Value             = nameValuePair[0].Substring(nameValuePair[0].IndexOf(']') + 1);
                                    setTSVariable.SetAttributeNode(varName);

                                    XmlAttribute varType      = taskFile.CreateAttribute(@"VarType");
                                    varType.Value             = @"String";
                                    setTSVariable.SetAttributeNode(varType);

                                    XmlAttribute varValue     = taskFile.CreateAttribute(@"VarValue");
                                    varValue.Value            = nameValuePair[1];
                                    setTSVariable.SetAttributeNode(varValue);

                                    // Inserting after the current last child appends each new step
                                    // at the end, so the variables keep the order in which their
                                    // Value nodes were returned.
                                    taskStepNode.InsertAfter(setTSVariable, taskStepNode.LastChild);
                                }
                            }
                            return taskFile;
                        }
                        return taskFile;
                    }
                    return taskFile;
                }
                return taskFile;
            }
            return taskFile;
        }


        /// <summary>
        /// Does replacement for the any variable that the user needs to have changed
        /// </summary>
        /// <param name="propertyManager">Used to query UI values</param>
        /// <param name="topNode">The task(s) to examine for substitution</param>
        /// <returns></returns>
        private XmlNode ReplaceVarsInTaskStepXml(IResultObject propertyManager, XmlNode topNode)
        {

            // Only direct Task children of the set are examined. The node returned is the same
            // topNode, edited in place, and null comes back only when the Task query yields no
            // list.
            XmlNodeList taskList              = IntegrationKitUtilities.GetXmlNodeList(topNode, @"./Task");

            if (null == taskList)
            {
                return null;
            }

            foreach (XmlNode node in taskList)
            {
                //
                // Parameter's Replacement
                //
                XmlNodeList parameterList     = IntegrationKitUtilities.GetXmlNodeList(node, @"./Parameter");
                if (parameterList != null)
                {
                    foreach (XmlNode parameterNode in parameterList)
                    {
                        string parameterNodeType  = IntegrationKitUtilities.GetXmlAttribute(parameterNode,@"ParamType");
                        // ControlValue, StdOut and StdErr parameters all go through the same
                        // substitution, with ParamType as the type attribute and ParamValue as the
                        // value. Other parameter types are left as written, and the comparisons
                        // ignore case.
                        if(string.Compare(parameterNodeType, @"ControlValue", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            this.ReplaceCmdLineVarsInNode(propertyManager, parameterNode, @"ParamType", @"ParamValue");
                        }
                        else if(string.Compare(parameterNodeType, @"StdOut", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            this.ReplaceCmdLineVarsInNode(propertyManager, parameterNode, @"ParamType", @"ParamValue");
                        }
                        else if(string.Compare(parameterNodeType, @"StdErr", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            this.ReplaceCmdLineVarsInNode(propertyManager, parameterNode, @"ParamType", @"ParamValue");
                        }
                    }
                }

                // ReturnFile Replacement

                XmlNodeList returnFileList    = IntegrationKitUtilities.GetXmlNodeList(node, @"./ReturnFile");
                if (returnFileList != null)
                {
                    foreach (XmlNode returnFileNode in returnFileList)
                    {
                        // For return files the type lives in FileType and the value in FileName,
                        // so the same substitution routine is reused with those attribute names.
                        if(string.Compare(IntegrationKitUtilities.GetXmlAttribute(returnFileNode, @"FileType"), @"ControlValue", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            this.ReplaceCmdLineVarsInNode(propertyManager, returnFileNode, @"FileType", @"FileName");
                        }

                        // Need to see of there was output and if so place it into the temporary directory when nowhere else has been set.
                        string outputLog    = IntegrationKitUtilities.GetXmlAttribute(returnFileNode,@"CopyTo");
                        // An empty CopyTo is filled with the MappedDrive value, read afresh from
                        // ControlValues rather than from the cached propertiesXml. If MappedDrive
                        // is absent, the lookup yields null.
                        if(outputLog.Length <= 0)
                        {
                            string tempDir = this.GetPropertyFromValuesXml(IntegrationKitUtilities.GetXmlFromPropertyManager(propertyManager, @"ControlValues"), @"MappedDrive");
                            returnFileNode.Attributes[@"CopyTo"].Value = tempDir;
                        }
                    }
                }
            }
            return topNode;
        }

        /// <summary>
        /// Rewrites one node from UI values according to the keyword in its value attribute:
        /// cmdline takes the main command line, addlcmdline takes the additional one, and anything
        /// else is returned untouched. The type attribute is rewritten to describe the new value
        /// unless it was StdOut or StdErr, which are kept. Returns the node, or null when inputs
        /// are missing, no command line is stored, or the node was removed;
        /// ReplaceVarsInTaskStepXml ignores the result.
        /// </summary>
        private XmlNode ReplaceCmdLineVarsInNode(IResultObject propertyManager, XmlNode node, string propertyName, string propertyValue)
        {
            // The cached ControlValues document is loaded on first need here too. Without it, no
            // substitution happens and null is returned.
            if (propertiesXml == null)
            {
                // We need to get the values file
                propertiesXml = IntegrationKitUtilities.GetXmlFromPropertyManager(propertyManager, @"ControlValues");
            }
            if (propertiesXml == null)
            {
                return null;
            }
            if (node == null)
            {
                return null;
            }
            if (propertyName == null)
            {
                return null;
            }
            if (propertyValue == null)
            {
                return null;
            }
            // The original type is captured before any rewrite, so the StdOut and StdErr checks
            // below see the value as written in the configuration.
            string oldParameterType = node.Attributes[propertyName].Value;

            if (string.Compare(IntegrationKitUtilities.GetXmlAttribute(node, propertyValue), @"cmdline", StringComparison.OrdinalIgnoreCase) == 0)
            {
                // Check for an embedded file - if so - use that instead.
                string embeddedFileName = this.GetPropertyFromValuesXml(propertiesXml, @"EmbeddedFile");
                // An embedded file takes precedence over the command line. Only the type becomes
                // EmbeddedFile, even for StdOut or StdErr parameters, and the value keeps its
                // cmdline keyword.
                if (!string.IsNullOrEmpty(embeddedFileName))
                {
                    node.Attributes[propertyName].Value = @"EmbeddedFile";
                    return node;
                }

                string commandLineFromXml = this.GetPropertyFromValuesXml(propertiesXml, @"CommandLineWithPath");
                // Worked case: ParamType ControlValue and ParamValue cmdline, with
                // CommandLineWithPath holding a path and CmdLineIsFileName set to true, give
                // ParamValue set to that path and ParamType Filename. With CmdLineIsFileName false
                // or absent, ParamType becomes String instead.
                if (commandLineFromXml != null)
                {
                    node.Attributes[propertyValue].Value = commandLineFromXml;
                    if ((string.Compare(oldParameterType, @"StdOut", StringComparison.OrdinalIgnoreCase) != 0 ) &&
                        (string.Compare(oldParameterType, @"StdErr", StringComparison.OrdinalIgnoreCase) != 0))
                    {
                        if (string.Compare(this.GetPropertyFromValuesXml(propertiesXml, @"CmdLineIsFileName"), @"true", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            node.Attributes[propertyName].Value = @"Filename";
                        }
                        else
                        {
                            node.Attributes[propertyName].Value = @"String";
                        }
                    }
                    return node;
                }
                // With no stored command line, the node keeps its cmdline keyword and its type
                // unchanged.
                return null;
            }
            else if (string.Compare(IntegrationKitUtilities.GetXmlAttribute(node, propertyValue), @"addlcmdline", StringComparison.OrdinalIgnoreCase) == 0)
            {
                string additionalCommandLine = this.GetPropertyFromValuesXml(propertiesXml, @"CkAddlCmdLine");
                
                // The additional command line is used only when CkAddlCmdLine reads true, ignoring
                // case. The value written can be null when AddlCmdLine is absent.
                if(additionalCommandLine != null && string.Compare(additionalCommandLine, @"true", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    node.Attributes[propertyValue].Value = this.GetPropertyFromValuesXml(propertiesXml, @"AddlCmdLine");
                    if ((string.Compare(oldParameterType, @"StdOut", StringComparison.OrdinalIgnoreCase) != 0 ) &&
                        (string.Compare(oldParameterType, @"StdErr", StringComparison.OrdinalIgnoreCase) != 0))
                    {
                        node.Attributes[propertyName].Value = @"String";
                    }
                    return node;
                }
                // When the additional command line is off, the node is deleted from its parent
                // task, so the client file carries no placeholder for it.
                node.ParentNode.RemoveChild(node);
                return null;
            }
            return node;
        }


        /// <summary>
        /// Builds the empty root that each save starts from. The Created attribute holds the local
        /// time of the build, formatted by GetXsdDateTime.
        /// </summary>
        private XmlDocument CreateTaskStepXml()
        {
            // Create a simple XML document
            XmlDocument taskFile = new XmlDocument();

            // Create our node
            XmlElement taskFileRootNode = taskFile.CreateElement(@"ClientTaskFile");

            XmlAttribute versionAttribute = taskFile.CreateAttribute(@"SchemaVersion");
            versionAttribute.Value = @"1.0";
            taskFileRootNode.SetAttributeNode(versionAttribute);

            // Now create the date attribute - used to see if (when) the file was last read by the client.
            XmlAttribute dateAttribute = taskFile.CreateAttribute(@"Created");
            dateAttribute.Value = Microsoft.ConfigurationManagement.IntegrationDevelopmentKit.IntegrationKitUtilities.GetXsdDateTime(DateTime.Now);
            taskFileRootNode.SetAttributeNode(dateAttribute);

            // Add our created node to the document
            taskFile.AppendChild(taskFileRootNode);
            return taskFile;
        }

        /// <summary>
        /// Finds the Value element whose name attribute matches and returns its inner XML with the
        /// CDATA markers removed, so &lt;Value name="X"&gt;&lt;![CDATA[abc]]&gt;&lt;/Value&gt;
        /// yields abc. A null document, a null name or a missing element gives null.
        /// </summary>
        private string GetPropertyFromValuesXml(XmlDocument valuesXml, string propertyName)
        {
            if (valuesXml != null)
            {
                if (propertyName != null)
                {
                    string query = @"//Value[@name='" + propertyName + @"']";
                    XmlNode valueNode = IntegrationKitUtilities.GetXmlNode(valuesXml, query);
                    if (valueNode != null)
                    {
                        string uiValue = valueNode.InnerXml;
                        if (uiValue != null)
                        {
                            uiValue = uiValue.Replace(@"<![CDATA[", "");
                            uiValue = uiValue.Replace(@"]]>", "");
                            return uiValue;
                        }
                        return null;
                    }
                    return null;
                }
                return null;
            }
            return null;
        }


        /// <summary>
        /// Collects every Value element with the given name into a dictionary, splitting each one
        /// on '|' into key and value. "[Setup]Foo|1" becomes key [Setup]Foo with value 1, and
        /// pieces past the second are dropped. A repeated key keeps its first value because the
        /// duplicate Add is caught and ignored. Returns null when the document or name is null or
        /// no list comes back.
        /// </summary>
        private Dictionary<string, string> GetListFromValuesXml(XmlDocument valuesXml, string propertyName)
        {
            if (valuesXml != null)
            {
                if (propertyName != null)
                {
                    string query = @"//Value[@name='" + propertyName + @"']";
                    XmlNodeList valueNodeList = IntegrationKitUtilities.GetXmlNodeList(valuesXml, query);
                    if (valueNodeList != null)
                    {
                        Dictionary<string, string> propertyValues = new Dictionary<string, string>();
                        foreach (XmlNode valueNode in valueNodeList)
                        {
                            string uiValue = valueNode.InnerXml;
                            if (uiValue != null)
                            {
                                uiValue = uiValue.Replace(@"<![CDATA[", "");
                                uiValue = uiValue.Replace(@"]]>", "");
                                char[] delim = { '|' };
                                string[] nameValuePair = uiValue.Split(delim);
                                try
                                {
                                    propertyValues.Add(nameValuePair[0], nameValuePair[1]);
                                }
                                catch (ArgumentException)
                                {
                                    //ignore it
                                }
                            }
                        }
                        return propertyValues;
                    }
                    return null;
                }
                return null;
            }
            this.LogLine(@"GetListFromValuesXml: XmlDocument passed in was null");
            return null;
        }

        /// <summary>
        /// Sets, removes or adds a single named value. An existing element gets new CDATA content,
        /// or is deleted when the new value is null or empty; a missing element is appended to the
        /// root only for a non-empty value. The same document is returned in every case, and
        /// nothing changes when the document or name is null.
        /// </summary>
        private XmlDocument PutValueInPropertiesXml(XmlDocument valuesXml, string propertyName, string propertyValue)
        {
            if ((valuesXml != null) && (propertyName != null))
            {
                string query = @"//Value[@name='" + propertyName + @"']";
                XmlNode valueNode = IntegrationKitUtilities.GetXmlNode(valuesXml, query);
                if (valueNode != null)
                {
                    if (string.IsNullOrEmpty(propertyValue))
                    {
                        valueNode.ParentNode.RemoveChild(valueNode);
                    }
                    else
                    {
                        valueNode.InnerXml = @"<![CDATA[" + propertyValue + @"]]>";
                    }
                    return valuesXml;
                }
                else
                {
                    if (!string.IsNullOrEmpty(propertyValue))
                    {
                        // Since we didn't find it, we have to add it
                        XmlElement rootNode = valuesXml.DocumentElement;
                        XmlElement value = valuesXml.CreateElement(@"Value");
                        value.InnerXml = @"<![CDATA[" + propertyValue + @"]]>";

                        XmlAttribute uiPropertyName = valuesXml.CreateAttribute(@"name");
                        uiPropertyName.Value = propertyName;
                        value.SetAttributeNode(uiPropertyName);

                        rootNode.AppendChild(value);
                    }
                }
            }
            return valuesXml;
        }

        /// <summary>
        /// Replaces the Value elements with the given name by one element per dictionary entry,
        /// each holding CDATA key|value, the form that GetListFromValuesXml and AddUserVariables
        /// read back. When no node list is returned, entries are appended only if the dictionary is
        /// not null.
        /// </summary>
        private XmlDocument PutListInPropertiesXml(XmlDocument valuesXml, string propertyName, Dictionary<string, string> propertyValues)
        {
            if (valuesXml != null)
            {
                if (propertyName != null)
                {
                    //
                    // First, we need to remove the existing items.
                    //
                    string query            = @"//Value[@name='" + propertyName + @"']";
                    XmlNodeList valueNodeList = IntegrationKitUtilities.GetXmlNodeList(valuesXml, query);
                    if (valueNodeList != null)
                    {
                        this.LogLine(@"PutListInPropertiesXml: Found " + valueNodeList.Count + @" nodes in properties XML for property name = " + propertyName + @". Removing them and replacing them.");
                        int nodeCount = valueNodeList.Count;
                        for (int i = 0; i < nodeCount; i++)
                        {
                            valueNodeList[i].ParentNode.RemoveChild(valueNodeList[i]);
                        }

                        //
                        // Add the new items.
                        //
                        XmlElement rootNode = valuesXml.DocumentElement;
                        foreach (KeyValuePair<string, string> newVar in propertyValues)
                        {
                            XmlElement value = valuesXml.CreateElement(@"Value");
                            value.InnerXml = @"<![CDATA[" + newVar.Key + @"|" + newVar.Value + @"]]>";

                            XmlAttribute uiPropertyName = valuesXml.CreateAttribute(@"name");
                            uiPropertyName.Value        = propertyName;
                            value.SetAttributeNode(uiPropertyName);
                            rootNode.AppendChild(value);
                        }

                        // Clean it up...
                        this.LogLine("\n\nXML contents now: \n\n" + valuesXml.OuterXml + "\n\n");
                        // Normalize merges adjacent text nodes across the document before it is
                        // returned.
                        valuesXml.Normalize();
                        return valuesXml;
                    }
                    else
                    {
                        if (propertyValues != null)
                        {
                            XmlElement rootNode = valuesXml.DocumentElement;
                            foreach (KeyValuePair<string, string> newVar in propertyValues)
                            {
                                XmlElement value = valuesXml.CreateElement(@"Value");
                                value.InnerXml = @"<![CDATA[" + newVar.Key + @"|" + newVar.Value + @"]]>";

                                XmlAttribute uiPropertyName = valuesXml.CreateAttribute(@"name");
                                uiPropertyName.Value = propertyName;
                                value.SetAttributeNode(uiPropertyName);
                                rootNode.AppendChild(value);
                            }
                            this.LogLine("\n\nXML contents now: \n\n" + valuesXml.OuterXml + "\n\n");
                        }
                    }
                }
            }
            else
            {
                this.LogLine(@"PutListInPropertiesXml: XmlDocument passed in was null");
            }

            return valuesXml;
        }

        /// <summary>
        /// Turns grid rows into a dictionary keyed "[task]name". A row with name Foo, value 1 and
        /// task Setup gives key [Setup]Foo and value 1, after each cell is trimmed. Returns null
        /// for a grid with no rows.
        /// </summary>
        private Dictionary<string, string> GetAdditionalVariablesList(DataGridView dataGrid)
        {
            if (dataGrid.Rows.Count > 0)
            {
                Dictionary<string, string> newVariablesList = new Dictionary<string, string>();

                // The loop stops one short of Rows.Count, so the grid's final row is never read.
                for (int row = 0; row < dataGrid.Rows.Count -1; row++ )
                {
                    string propertyName  = dataGrid.Rows[row].Cells[0].Value.ToString().Trim();
                    // Convert.ToString turns an empty value cell into an empty string before
                    // trimming.
                    string propertyValue = Convert.ToString(dataGrid.Rows[row].Cells[1].Value).Trim();
                    string taskName      = dataGrid.Rows[row].Cells[2].Value.ToString().Trim();

                        try
                        {
                            LogLine(@"GetAdditionalVariablesList: Saving user-defined variable: [" + taskName + @"]" + propertyName + @" = " + propertyValue);
                            // A repeated name for the same task is logged and skipped, keeping the
                            // first value. Any other exception abandons the whole list and returns
                            // null.
                            newVariablesList.Add(@"[" + taskName + @"]" + propertyName, propertyValue);
                        }
                        catch (ArgumentException)
                        {
                            LogLine(@"GetAdditionalVariablesList: A propertyValue already exists in the variable list for [" + taskName + @"]" + propertyName);
                        }
                        catch (Exception)
                        {
                            return null;
                        } 
                }
                return newVariablesList;
            }
            return null;
        }

        /// <summary>
        /// Loads the configuration XML named in the registry under BaseRegistryKey64 and stores the
        /// installation directory in the installDir field. Checks run in this order: install
        /// directory value present, configuration file value present, directory exists, file
        /// exists. The first failure writes a formatted message to the error box and the log and
        /// returns null.
        /// </summary>
        private XmlDocument LoadXmlDocument(string baseRegistryKey)
        {
            try
            {
                this.LogLine(@"LoadXmlDocument: Starting...");

                string xmlConfigFile = IntegrationKitUtilities.GetSafeRegistryStringValue(@"HKEY_LOCAL_MACHINE", this.BaseRegistryKey64, Resources.Registry_XMLConfigurationFile);
                this.installDir      = IntegrationKitUtilities.GetSafeRegistryStringValue(@"HKEY_LOCAL_MACHINE", this.BaseRegistryKey64, Resources.Registry_InstallationDirectory);

                if (string.IsNullOrEmpty(this.installDir))
                {
                    richTextBoxMainFormErrorDisplay.Text = string.Format(Resources.LoadXmlDocument_InstallDirKeyNotFound, BaseRegistryKey64 + @"\" + Resources.Registry_InstallationDirectory);
                    LogLine(string.Format(@"LoadXmlDocument: " + Resources.LoadXmlDocument_InstallDirKeyNotFound, BaseRegistryKey64 + @"\" + Resources.Registry_InstallationDirectory));
                    return null;
                }
                else if (string.IsNullOrEmpty(xmlConfigFile))
                {
                    richTextBoxMainFormErrorDisplay.Text = string.Format(Resources.LoadXmlDocument_ConfigXmlKeyNotFound, BaseRegistryKey64 + @"\" + Resources.Registry_XMLConfigurationFile);
                    LogLine(string.Format(@"LoadXmlDocument: " + Resources.LoadXmlDocument_ConfigXmlKeyNotFound, BaseRegistryKey64 + @"\" + Resources.Registry_XMLConfigurationFile));
                    return null;
                }
                else if (!Directory.Exists(this.installDir))
                {
                    richTextBoxMainFormErrorDisplay.Text = string.Format(Resources.LoadXmlDocument_InstallDirNotFound, BaseRegistryKey64 + @"\" + Resources.Registry_InstallationDirectory, this.installDir);
                    LogLine(string.Format(@"LoadXmlDocument: " + Resources.LoadXmlDocument_InstallDirNotFound, BaseRegistryKey64 + @"\" + Resources.Registry_InstallationDirectory, this.installDir));
                    return null;
                }
                else if (!File.Exists(xmlConfigFile))
                {
                    // A configuration value with no backslash is treated as a bare file name and
                    // resolved inside the install directory; for example installDir C:\Oem and
                    // value config.xml give C:\Oem\config.xml. A value that contains a backslash
                    // is not resolved further.
                    if (!xmlConfigFile.Contains(@"\"))
                    {
                        if (!this.installDir.EndsWith(@"\"))
                        {
                            // This appends to the installDir field itself, so the stored directory
                            // keeps its trailing backslash after the call.
                            this.installDir += @"\";
                        }
                        xmlConfigFile = this.installDir + xmlConfigFile;
                    }

                    if (!File.Exists(xmlConfigFile))
                    {
                        richTextBoxMainFormErrorDisplay.Text = string.Format(Resources.LoadXmlDocument_ConfigXmlNotFound, BaseRegistryKey64 + @"\" + Resources.Registry_XMLConfigurationFile, BaseRegistryKey64 + @"\" + Resources.Registry_InstallationDirectory, this.installDir);
                        LogLine(string.Format(@"LoadXmlDocument: " + Resources.LoadXmlDocument_ConfigXmlNotFound, BaseRegistryKey64 + @"\" + Resources.Registry_XMLConfigurationFile, BaseRegistryKey64 + @"\" + Resources.Registry_InstallationDirectory, this.installDir));
                        return null;
                    }
                }

                this.LogLine(@"LoadXmlDocument: Found XML file named in registry: " + xmlConfigFile);

                XmlDocument configXmlDoc = new XmlDocument();
                this.LogLine(@"LoadXmlDocument: Trying to load XML");
                try
                {
                    // Parse failures are reported with position details from the XmlException. Any
                    // other exception falls to the outer catch, which only logs it and returns
                    // null.
                    configXmlDoc.Load(xmlConfigFile);
                }
                catch (XmlException xEx)
                {
                    richTextBoxMainFormErrorDisplay.Text = string.Format(Resources.ErrorDialog_XmlException, xEx.TargetSite, xEx.LineNumber, xEx.LinePosition, xEx.SourceUri, xEx.Data, xEx.InnerException);
                    LogLine(string.Format(Resources.ErrorLog_XmlException, xEx.TargetSite, xEx.LineNumber, xEx.LinePosition, xEx.SourceUri, xEx.Data, xEx.InnerException, xEx.GetType().Name, xEx.GetType().FullName, xEx.GetType().Attributes, xEx.GetType().DeclaringMethod));
                    return null;
                }
                this.LogLine(@"LoadXmlDocument: Loaded XML");
                return configXmlDoc;
            }
            catch (Exception ex)
            {
                this.LogLine(@"LoadXmlDocument: Exception occurred: " + ex.Message + "\n" + ex.StackTrace);
                return null;

            }
        }
        /// <summary>
        /// True only when both the selected configuration type and the selected action match the
        /// saved ConfigType and ActionType values, ignoring case. A missing saved value reads as
        /// null and so does not match a non-null selection.
        /// </summary>
        private bool ConfigurationAndActionSelectedAreSavedValues()
        {
            if (string.Compare(IntegrationKitUtilities.GetComboBoxControlValue(comboBoxConfigType), GetPropertyFromValuesXml(this.PropertiesXml, @"ConfigType"), StringComparison.OrdinalIgnoreCase) == 0)
            {
                if (string.Compare(IntegrationKitUtilities.GetComboBoxControlValue(comboBoxAction), GetPropertyFromValuesXml(this.PropertiesXml, @"ActionType"), StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        private bool IsGetAction()
        {
            // The action name is compared with the resource text using culture-aware,
            // case-insensitive rules, unlike the ordinal comparisons used for saved values.
            if(string.Compare(IntegrationKitUtilities.GetComboBoxControlValue(comboBoxAction), Resources.TSA_ActionType_Get, StringComparison.CurrentCultureIgnoreCase) == 0)
            {
                return true;
            }
            return false;
        }

        private bool IsSetAction()
        {
            if (string.Compare(IntegrationKitUtilities.GetComboBoxControlValue(comboBoxAction), Resources.TSA_ActionType_Set, StringComparison.CurrentCultureIgnoreCase) == 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Looks at the attributes of formControl to see if it should be disabled (we do not actually disable the control here)
        /// Controls in the config XML will have the <Control /> element with the attributes
        /// Name and IsEnabled.
        /// The form control searches the XML for the control element with matching name and then
        /// reads the IsEnabled attribute.
        /// </summary>
        /// <param name="formControl">The form control to check for a role (disabled) control.</param>
        /// <param name="currentAction">The action node to check in for <see cref="formControl"/>.</param>
        /// <returns>True or False</returns>
        private bool IsControlDisabled(Control formControl, XmlNode currentAction)
        {
            IntegrationKitUtilities.ArgumentNotNull(formControl, @"formControl");
            IntegrationKitUtilities.ArgumentNotNull(currentAction, @"currentAction");

            string controlName = formControl.Name;
            IntegrationKitUtilities.ArgumentNotNullOrEmpty(controlName, @"controlName");

            string queryString = @".//Controls/Control[@Name='" + controlName + @"']";
            XmlNode configNode = IntegrationKitUtilities.GetXmlNode(currentAction, queryString);
            if (configNode != null)
            {
                bool controlVisible = true;
                string isEnabled = IntegrationKitUtilities.GetXmlAttribute(configNode, @"IsEnabled");
                if (bool.TryParse(isEnabled, out controlVisible))
                {
                    if (controlVisible)
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Turns debug tracing on or off from a DWORD under the given registry key. When the value
        /// is non-zero and no log is open yet, it opens the file in the installation directory and
        /// enables tracing; if that directory is missing, it uses the bare file name, relative to
        /// the working directory. An already open log is kept. A zero value disables tracing and
        /// drops the LogFile reference, and empty arguments return without changing anything.
        /// </summary>
        public void InitializeTraceLog(string registryKey, string fileName)
        {
            string installationDir = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(registryKey))
                {
                    return;
                }

                if (string.IsNullOrEmpty(fileName))
                {
                    return;
                }

                int debugValue = 0;
                debugValue = IntegrationKitUtilities.GetSafeRegistryDwordValue(@"HKEY_LOCAL_MACHINE", registryKey, Resources.Registry_DebugLogging);
                if (debugValue != 0)
                {
                    if (this.LogFile == null)
                    {
                        string dir = string.Empty;

                        dir = IntegrationKitUtilities.GetSafeRegistryStringValue(@"HKEY_LOCAL_MACHINE", registryKey, Resources.Registry_InstallationDirectory);
                        if (string.IsNullOrEmpty(dir))
                        {
                            // The warning does not stop the method: Directory.Exists on the empty
                            // value is false, so the file falls back to the bare name.
                            MessageBox.Show("InitializeTraceLog: Unable to access the registry key:\n HKEY_LOCAL_MACHINE\\" + registryKey + @"\" + Resources.Registry_InstallationDirectory + "\n\nPlease check your installation.");
                        }

                        if (Directory.Exists(dir))
                        {
                            installationDir = dir + System.IO.Path.DirectorySeparatorChar + fileName;
                        }
                        else
                        {
                            installationDir = fileName;
                        }

                        // OpenOrCreate keeps an existing file's contents and starts writing at its
                        // beginning. FileShare.ReadWrite lets other readers and writers open the
                        // file meanwhile, and the stream is opened for asynchronous I/O with an
                        // 8-byte buffer.
                        FileStream fileStream = new FileStream(installationDir, FileMode.OpenOrCreate, FileAccess.Write, FileShare.ReadWrite, 8, true);
                        this.LogFile = new StreamWriter(fileStream);
                        this.DebugEnabled = true;
                    }
                    else
                    {
                        this.DebugEnabled = true;
                    }
                }
                else
                {
                    this.DebugEnabled = false;
                    this.LogFile = null;
                }
            }
            catch (IOException)
            {
                // Only I/O failures are caught here, and when the open fails, DebugEnabled keeps
                // its earlier value. Other exceptions propagate to the caller.
                MessageBox.Show(@"Unable to open log file : " + installationDir);
            }
        }
        #endregion
    }
}
