/*
 * Fetches warranty data from a remote asset web service for a list of service tags and hands each
 * result to a writer. ProcessAssetInformation stores the writer in a static field, reads the batch
 * size from the registry and drives GetAssetInfoInBatch. GetAssetInfoInBatch slices the tag list
 * and calls GetAssetInformation once per slice. Each of those calls loads user preferences for
 * proxy and credentials, joins the slice into one comma-separated string and retries the service
 * call on network errors. It then passes the returned assets and the stored writer to
 * QueueAssetInfo. Errors are logged or printed rather than thrown to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Torritix.WarrantyInfo
{
    public class GetAssetInfo
    {
        private const string COMMAND_SETUP_CONFIG = "setup_config";
        
        /// <summary>
        /// Static, so every instance shares it. GetAssetInformation replaces it with freshly loaded
        /// preferences on each batch.
        /// </summary>
        private static UserPreferences _userPreferences = null;

        /// <summary>
        /// Preferences file path passed to UserPreferences on every GetAssetInformation call.
        /// </summary>
        internal static string _config_file = "";

        /// <summary>
        /// Static so that the static batch methods can reach the writer ProcessAssetInformation
        /// received. It must be assigned before any batch runs.
        /// </summary>
        private static IWarrantyInfoWriter _userPreferenceWarrantyInfoWriter;

        /// <summary>
        /// Returns the number of tags per service call. That is the BatchLength value under the
        /// HKLM key below, or 96 when the key is missing or the value is absent or not an integer.
        /// An absent value makes GetValue return null and ToString throw, which lands in the catch
        /// like a parse error. Zero or negative values are returned unchanged and make
        /// ProcessAssetInformation skip all work. Larger values are not capped.
        /// </summary>
        private static int GetBatchlength()
        {
            Logger.log("WARRAN-GBL1: Entering");

            int batchLength = 96; //Max is 100

            string key = string.Empty;
            // On 64-bit systems the key is read under Wow6432Node, where registry settings of
            // 32-bit applications are stored.
            if (UserPreferences.is64BitArchitecture())
            {
                key = @"Software\Wow6432Node\Torritix\ClientIntegrationPack\Warranty";
            }
            else
            {
                key = @"Software\Torritix\ClientIntegrationPack\Warranty";
            }

            try
            {
                using (Microsoft.Win32.RegistryKey myKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(key))
                {
                if (myKey != null)
                {
                    string strBatchLength = myKey.GetValue("BatchLength").ToString().Trim();

                    batchLength = int.Parse(strBatchLength);
                } 
                }
            }
            catch(Exception error)
            {
                string message = "Exception thrown while getting registry value for BatchLength : " + error.Message +
                                 " The application will continue with default " + batchLength + " batch length";
                Logger.log("WARRAN-GBL1: Error: " + message);
                return batchLength;
            }

            return batchLength;
        }
    /// <summary>
    /// This method gets asset information for the given service tags
    /// </summary>
    /// <param name="lstTags"></param>

       private static void  GetAssetInformation(IEnumerable<string> lstTags)
       {
           Logger.log("WARRAN-GAI1: Entering");
            string serviceTags = string.Empty;
            int counterIndex = 0;
            try
            {
                com.torritix.xserv.Asset[] databaseAssetArray = null;

                com.torritix.xserv.AssetService assetClient = null;

                try
                {
                    assetClient = new com.torritix.xserv.AssetService();
                    // A new UserPreferences is created and loaded for every batch before proxy and
                    // credentials are read from it.
                    _userPreferences = new UserPreferences(_config_file);
                    _userPreferences.LoadPreferences();

                    // Assign the proxy for the assetClient Web Service
                    if (_userPreferences.ProxyServer == "")
                    {
                        assetClient.Proxy = System.Net.WebRequest.DefaultWebProxy;
                    }
                    else
                    {
                        assetClient.Proxy = new System.Net.WebProxy(_userPreferences.ProxyServer, true);
                    }

                    // Assign the Credentials for the assetClient Web Service                
                    assetClient.Credentials = _userPreferences.UserCredentials;
                }
                catch (Exception error)
                {
                    string message = "A Web Service Initialization error occured : " + error.Message +
                                     " The application will now exit. Retry later.";
                    Logger.log("WARRAN-GAI2: Error: " + message);
                    Console.WriteLine(message);
                    return;
                }

                // Example: tags "A1  ", "B2" and "C3 " become "A1,B2,C3". counterIndex ends equal
                // to the number of tags, because the first tag is taken before the loop and
                // skipped inside it.
                serviceTags = lstTags.ElementAt(0).TrimEnd();
                //Concatenate all Service Tags with "," to make this Comma Separated
                foreach (string lstTag in lstTags)
                {
                    if (counterIndex != 0)
                    {
                        serviceTags = serviceTags + "," + lstTag.TrimEnd();
                    }
                    counterIndex++;
                }

                Logger.log("WARRAN-GAI3: prepared " + counterIndex.ToString() + "Service Tags.");
    
                //This Guid is used to uniquely identify the WS call
                Guid gid = Guid.NewGuid();

                // Only WebException is retried, with up to three attempts that all send the same
                // Guid. There is a 2-second pause after the first and second failures. Other
                // exceptions go to the outer catch and end the batch without a retry.
                int errorCounter = 0;
                for (int Index = 1; Index <= 3; Index++)
			    {
				    try
				    {
				        // A null result is logged and treated as done; it is not retried.
				        databaseAssetArray = assetClient.GetAssetInformation(gid, "DCIP", serviceTags);
                        if (null != databaseAssetArray)
                        {
                            QueueAssetInfo assetData = new QueueAssetInfo();
                            // The assets go to QueueAssetInfo together with the writer stored by
                            // ProcessAssetInformation.
                            assetData.ProcessAssetInfo(databaseAssetArray, _userPreferenceWarrantyInfoWriter);
                        }
                        else
                        {
                            Logger.log("WARRAN-GAI4, Error: assets for index " + Index.ToString() + " returned null assests.");
                            Console.Out.WriteLine("Asset Info returned null");
                        }
                        break;  //If we came here, call to GetAssetInformation was succesful. Dont try again, break from for loop
                    }
				    catch (System.Net.WebException error)
				    {
                        errorCounter++;//Keep count of number of errors
                        // On the third failure, the status of that last error picks the message.
                        // Each case prints it and returns, so this batch's tags are not processed.
                        if (errorCounter == 3)
                        {
                            System.Net.WebExceptionStatus webExceptionStatus = error.Status;
                            string message = string.Empty;

                            switch (webExceptionStatus)
                            {
                                case System.Net.WebExceptionStatus.ConnectFailure:
                                {
                                    message = "There is limited or no Internet connectivity. The application will now exit. Retry later...\n" + error.Message;
                                    Console.WriteLine(message);
                                    return;
                                }
                                case System.Net.WebExceptionStatus.NameResolutionFailure:
                                {
                                    message = "Either the DNS Server is not configured or there is limited or no Internet connectivity. The application will now exit. Retry later...\n" + error.Message;
                                    Console.WriteLine(message);
                                    return;
                                }
                                case System.Net.WebExceptionStatus.ProtocolError:
                                {
                                    // A 407 status means the proxy rejected the credentials from
                                    // the preferences. Only this case is also written to the log.
                                    System.Net.HttpWebResponse httpWebResponse = (System.Net.HttpWebResponse)error.Response;
                                    if (httpWebResponse.StatusCode == System.Net.HttpStatusCode.ProxyAuthenticationRequired)
                                    {
                                        message = "WARRAN-GAI5: Incorrect Proxy Authentication: Re-try using a config file having the proxy information. This config file can be created using through setup_config command-line option.";
                                        Console.WriteLine(message);
                                        Logger.log(message);
                                        return;  
                                    }
                                    else
                                    {
                                        message = "A network error has occurred, please check your network setting. The application will now exit. Retry later...\n" + error.Message;
                                        Console.WriteLine(message);
                                        return;
                                    }
                                }
                                default:
                                {
                                    message = "A network error has occurred, please check your network setting. The application will now exit. Retry later...\n" + error.Message;
                                    Console.WriteLine(message);
                                    return;
                                }
                            }
                        }

                        else//Looks like there was error in last call to GetAssetInformation, try again with a little delay
                        {
                            System.Threading.Thread.Sleep(2000);
                        }
				    }
			    }
            }
            catch (Exception ex)
            {
                // Catches anything else from this batch, such as an exception from QueueAssetInfo,
                // and only prints it.
                Console.Out.WriteLine("Exception in getAssetInfo " + ex.Message);
            }

      }

 /// <summary>
   /// This Method calls the above method, but breaks array into subset and passes it.. 
   /// The total number of service tags passed to the above method is limited by the batch length. Ideally max should be 100
   /// </summary>

       private static void GetAssetInfoInBatch(List<string> _serviceTagList, int svcTagCount, int svcBatchLen,  int skip)
       {
            Logger.log("WARRAN-GAB1: Entering");
            try
            {
                while(true)
                {
                    int remainingSvcTagCount = svcTagCount - skip;

                    if(remainingSvcTagCount <= svcBatchLen)
                    {
                        svcBatchLen = svcTagCount - skip;
                    }

                    IEnumerable<string> lstTags = _serviceTagList.Skip(skip).Take(svcBatchLen);

                    Logger.log("WARRAN-GAB2: calling GetAssetInformation with lstTags");
                    // GetAssetInformation catches its own errors, so a failed batch does not stop
                    // the ones after it.
                    GetAssetInformation(lstTags);
                    
                    if(skip + svcBatchLen == svcTagCount)
                    {
                        break;
                    }
                    else
                    {
                        skip = skip + svcBatchLen;
                    }
                }
            }
            catch (Exception exc)
            {
                string message =  "WARRAN-GAB3: Exception thrown while getting GetAssetInfoInBatch" + exc.Message;
                Console.WriteLine(message);
                Logger.log(message);
            }
       }


/// <summary>
/// This method takes the list of service tags and gets the same set from WS: calls GetAssetInformation
/// </summary>
       public void ProcessAssetInformation(List<string> _serviceTagList, IWarrantyInfoWriter userPreferenceWarrantyInfoWriter)
       {
        Logger.log("WARRAN-PAI: Entering");
        try
        {
            int serviceTagCount = _serviceTagList.Count();
            _userPreferenceWarrantyInfoWriter = userPreferenceWarrantyInfoWriter;
            
            if (serviceTagCount > 0)
            {
                int serviceTagBatchLength = GetBatchlength();

                if (serviceTagBatchLength > 0)
                {
                    GetAssetInfoInBatch(_serviceTagList, serviceTagCount, serviceTagBatchLength, 0);
                }
            }
         }
        catch (Exception exc)
        {
            string message =  "WARRAN-PAI2: Exception thrown while getting Asset Info" + exc.Message;
            Console.WriteLine(message);
            Logger.log(message);
        }
      }//Processasset Info

    }
}
