/*
 * Reads scheduled out-of-band tasks from the database through a LINQ to SQL data context and
 * rebuilds them as typed Task objects. GetTask loads the base task row, switches on its stored
 * type value and hands off to a builder for that type. Each builder reads the type's configuration
 * rows and calls initializeTask to fill the shared fields and the client list. GetTasks pages
 * through the task table 1000 rows at a time, applies optional filters to each page and calls
 * GetTask for every surviving row, so each task is loaded a second time by key.
 * getCountryListString builds a delimited list of country codes and names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Linq;
using Torritix.AMTPlugin.Data.Tasks;
using Torritix.AMTPlugin.Utils;
using Torritix.AMTPlugin.Utils.Logging;

namespace Torritix.AMTPlugin.Data.Storage
{
    /// <summary>
    /// This handler represents the main module of the Storage DLL
    /// that provides functions to manipulate the database.
    /// </summary>
    public partial class Storage : IStorage
    {

		/// <summary>
		/// Creates the string of country codes and respective country names.
		/// </summary>
		/// <returns>The country codes and country names in the format:
		///		&lt;code&gt;,~&lt;name&gt;~| &lt;code&gt;,~&lt;name&gt;~|...</returns>
		private string getCountryListString()
		{
			// Each entry has the form code,~name~ and entries are joined by a pipe, for example
			// "AD,~Andorra~|AE,~United Arab Emirates~|...". A consumer splits on the pipe first,
			// then takes the text before the first comma as the code and the text between the
			// tildes as the name.
			string countries = "";
            //strings are kept small because they need to be string literals because of a ps/posh language restriction
			countries+="AD,~Andorra~|";
			countries+="AE,~United Arab Emirates~|";
			countries+="AF,~Afghanistan~|";
			countries+="AG,~Antigua and Barbuda~|";
			countries+="AI,~Anguilla~|";
			countries+="AL,~Albania~|";
			countries+="AM,~Armenia~|";
			countries+="AO,~Angola~|";
			countries+="AP,~Asia/Pacific Region~|";
			countries+="AQ,~Antarctica~|";
			countries+="AR,~Argentina~|";
			countries+="AS,~American Samoa~|";
			countries+="AT,~Austria~|";
			countries+="AU,~Australia~|";
			countries+="AW,~Aruba~|";
			countries+="AX,~Aland Islands~|";
			countries+="AZ,~Azerbaijan~|";
			countries+="BA,~Bosnia and Herzegovina~|";
			countries+="BB,~Barbados~|";
			countries+="BD,~Bangladesh~|";
			countries+="BE,~Belgium~|";
			countries+="BF,~Burkina Faso~|";
			countries+="BG,~Bulgaria~|";
			countries+="BH,~Bahrain~|";
			countries+="BI,~Burundi~|";
			countries+="BJ,~Benin~|";
			countries+="BL,~Saint Bartelemey~|";
			countries+="BM,~Bermuda~|";
			countries+="BN,~Brunei Darussalam~|";
			countries+="BO,~Bolivia~|";
			// This name contains a comma, as several others below do. The tildes let a reader take
			// the whole name without splitting it on that comma.
			countries+="BQ,~Bonaire, Saint Eustatius and Saba~|";
			countries+="BR,~Brazil~|";
			countries+="BS,~Bahamas~|";
			countries+="BT,~Bhutan~|";
			countries+="BV,~Bouvet Island~|";
			countries+="BW,~Botswana~|";
			countries+="BY,~Belarus~|";
			countries+="BZ,~Belize~|";
			countries+="CA,~Canada~|";
			countries+="CC,~Cocos (Keeling) Islands~|";
			countries+="CD,~Congo, The Democratic Republic of the~|";
			countries+="CF,~Central African Republic~|";
			countries+="CG,~Congo~|";
			countries+="CH,~Switzerland~|";
			countries+="CI,~Cote d'Ivoire~|";
			countries+="CK,~Cook Islands~|";
			countries+="CL,~Chile~|";
			countries+="CM,~Cameroon~|";
			countries+="CN,~China~|";
			countries+="CO,~Colombia~|";
			countries+="CR,~Costa Rica~|";
			countries+="CU,~Cuba~|";
			countries+="CV,~Cape Verde~|";
			countries+="CW,~Curacao~|";
			countries+="CX,~Christmas Island~|";
			countries+="CY,~Cyprus~|";
			countries+="CZ,~Czech Republic~|";
			countries+="DE,~Germany~|";
			countries+="DJ,~Djibouti~|";
			countries+="DK,~Denmark~|";
			countries+="DM,~Dominica~|";
			countries+="DO,~Dominican Republic~|";
			countries+="DZ,~Algeria~|";
			countries+="EC,~Ecuador~|";
			countries+="EE,~Estonia~|";
			countries+="EG,~Egypt~|";
			countries+="EH,~Western Sahara~|";
			countries+="ER,~Eritrea~|";
			countries+="ES,~Spain~|";
			countries+="ET,~Ethiopia~|";
			countries+="EU,~Europe~|";
			countries+="FI,~Finland~|";
			countries+="FJ,~Fiji~|";
			countries+="FK,~Falkland Islands (Malvinas)~|";
			countries+="FM,~Micronesia, Federated States of~|";
			countries+="FO,~Faroe Islands~|";
			countries+="FR,~France~|";
			countries+="GA,~Gabon~|";
			countries+="GB,~United Kingdom~|";
			countries+="GD,~Grenada~|";
			countries+="GE,~Georgia~|";
			countries+="GF,~French Guiana~|";
			countries+="GG,~Guernsey~|";
			countries+="GH,~Ghana~|";
			countries+="GI,~Gibraltar~|";
			countries+="GL,~Greenland~|";
			countries+="GM,~Gambia~|";
			countries+="GN,~Guinea~|";
			countries+="GP,~Guadeloupe~|";
			countries+="GQ,~Equatorial Guinea~|";
			countries+="GR,~Greece~|";
			countries+="GS,~South Georgia and the South Sandwich Islands~|";
			countries+="GT,~Guatemala~|";
			countries+="GU,~Guam~|";
			countries+="GW,~Guinea-Bissau~|";
			countries+="GY,~Guyana~|";
			countries+="HK,~Hong Kong~|";
			countries+="HM,~Heard Island and McDonald Islands~|";
			countries+="HN,~Honduras~|";
			countries+="HR,~Croatia~|";
			countries+="HT,~Haiti~|";
			countries+="HU,~Hungary~|";
			countries+="ID,~Indonesia~|";
			countries+="IE,~Ireland~|";
			countries+="IL,~Israel~|";
			countries+="IM,~Isle of Man~|";
			countries+="IN,~India~|";
			countries+="IO,~British Indian Ocean Territory~|";
			countries+="IQ,~Iraq~|";
			countries+="IR,~Iran, Islamic Republic of~|";
			countries+="IS,~Iceland~|";
			countries+="IT,~Italy~|";
			countries+="JE,~Jersey~|";
			countries+="JM,~Jamaica~|";
			countries+="JO,~Jordan~|";
			countries+="JP,~Japan~|";
			countries+="KE,~Kenya~|";
			countries+="KG,~Kyrgyzstan~|";
			countries+="KH,~Cambodia~|";
			countries+="KI,~Kiribati~|";
			countries+="KM,~Comoros~|";
			countries+="KN,~Saint Kitts and Nevis~|";
			countries+="KP,~Korea, Democratic People's Republic of~|";
			countries+="KR,~Korea, Republic of~|";
			countries+="KW,~Kuwait~|";
			countries+="KY,~Cayman Islands~|";
			countries+="KZ,~Kazakhstan~|";
			countries+="LA,~Lao People's Democratic Republic~|";
			countries+="LB,~Lebanon~|";
			countries+="LC,~Saint Lucia~|";
			countries+="LI,~Liechtenstein~|";
			countries+="LK,~Sri Lanka~|";
			countries+="LR,~Liberia~|";
			countries+="LS,~Lesotho~|";
			countries+="LT,~Lithuania~|";
			countries+="LU,~Luxembourg~|";
			countries+="LV,~Latvia~|";
			countries+="LY,~Libyan Arab Jamahiriya~|";
			countries+="MA,~Morocco~|";
			countries+="MC,~Monaco~|";
			countries+="MD,~Moldova, Republic of~|";
			countries+="ME,~Montenegro~|";
			countries+="MF,~Saint Martin~|";
			countries+="MG,~Madagascar~|";
			countries+="MH,~Marshall Islands~|";
			countries+="MK,~Macedonia~|";
			countries+="ML,~Mali~|";
			countries+="MM,~Myanmar~|";
			countries+="MN,~Mongolia~|";
			countries+="MO,~Macao~|";
			countries+="MP,~Northern Mariana Islands~|";
			countries+="MQ,~Martinique~|";
			countries+="MR,~Mauritania~|";
			countries+="MS,~Montserrat~|";
			countries+="MT,~Malta~|";
			countries+="MU,~Mauritius~|";
			countries+="MV,~Maldives~|";
			countries+="MW,~Malawi~|";
			countries+="MX,~Mexico~|";
			countries+="MY,~Malaysia~|";
			countries+="MZ,~Mozambique~|";
			countries+="NA,~Namibia~|";
			countries+="NC,~New Caledonia~|";
			countries+="NE,~Niger~|";
			countries+="NF,~Norfolk Island~|";
			countries+="NG,~Nigeria~|";
			countries+="NI,~Nicaragua~|";
			countries+="NL,~Netherlands~|";
			countries+="NO,~Norway~|";
			countries+="NP,~Nepal~|";
			countries+="NR,~Nauru~|";
			countries+="NU,~Niue~|";
			countries+="NZ,~New Zealand~|";
			countries+="OM,~Oman~|";
			countries+="PA,~Panama~|";
			countries+="PE,~Peru~|";
			countries+="PF,~French Polynesia~|";
			countries+="PG,~Papua New Guinea~|";
			countries+="PH,~Philippines~|";
			countries+="PK,~Pakistan~|";
			countries+="PL,~Poland~|";
			countries+="PM,~Saint Pierre and Miquelon~|";
			countries+="PN,~Pitcairn~|";
			countries+="PR,~Puerto Rico~|";
			countries+="PS,~Palestinian Territory~|";
			countries+="PT,~Portugal~|";
			countries+="PW,~Palau~|";
			countries+="PY,~Paraguay~|";
			countries+="QA,~Qatar~|";
			countries+="RE,~Reunion~|";
			countries+="RO,~Romania~|";
			countries+="RS,~Serbia~|";
			countries+="RU,~Russian Federation~|";
			countries+="RW,~Rwanda~|";
			countries+="SA,~Saudi Arabia~|";
			countries+="SB,~Solomon Islands~|";
			countries+="SC,~Seychelles~|";
			countries+="SD,~Sudan~|";
			countries+="SE,~Sweden~|";
			countries+="SG,~Singapore~|";
			countries+="SH,~Saint Helena~|";
			countries+="SI,~Slovenia~|";
			countries+="SJ,~Svalbard and Jan Mayen~|";
			countries+="SK,~Slovakia~|";
			countries+="SL,~Sierra Leone~|";
			countries+="SM,~San Marino~|";
			countries+="SN,~Senegal~|";
			countries+="SO,~Somalia~|";
			countries+="SR,~Suriname~|";
			countries+="ST,~Sao Tome and Principe~|";
			countries+="SV,~El Salvador~|";
			countries+="SX,~Sint Maarten~|";
			countries+="SY,~Syrian Arab Republic~|";
			countries+="SZ,~Swaziland~|";
			countries+="TC,~Turks and Caicos Islands~|";
			countries+="TD,~Chad~|";
			countries+="TF,~French Southern Territories~|";
			countries+="TG,~Togo~|";
			countries+="TH,~Thailand~|";
			countries+="TJ,~Tajikistan~|";
			countries+="TK,~Tokelau~|";
			countries+="TL,~Timor-Leste~|";
			countries+="TM,~Turkmenistan~|";
			countries+="TN,~Tunisia~|";
			countries+="TO,~Tonga~|";
			countries+="TR,~Turkey~|";
			countries+="TT,~Trinidad and Tobago~|";
			countries+="TV,~Tuvalu~|";
			countries+="TW,~Taiwan~|";
			countries+="TZ,~Tanzania, United Republic of~|";
			countries+="UA,~Ukraine~|";
			countries+="UG,~Uganda~|";
			countries+="UM,~United States Minor Outlying Islands~|";
			countries+="US,~United States~|";
			countries+="UY,~Uruguay~|";
			countries+="UZ,~Uzbekistan~|";
			countries+="VA,~Holy See (Vatican City State)~|";
			countries+="VC,~Saint Vincent and the Grenadines~|";
			countries+="VE,~Venezuela~|";
			countries+="VG,~Virgin Islands, British~|";
			countries+="VI,~Virgin Islands, U.S.~|";
			countries+="VN,~Vietnam~|";
			countries+="VU,~Vanuatu~|";
			countries+="WF,~Wallis and Futuna~|";
			countries+="WS,~Samoa~|";
			countries+="YE,~Yemen~|";
			countries+="YT,~Mayotte~|";
			countries+="ZA,~South Africa~|";
			countries+="ZM,~Zambia~|";
			// Unlike every entry above, the last entry has no trailing pipe, so splitting the
			// result on the pipe yields one element per country with no empty element at the end.
			countries+="ZW,~Zimbabwe~";

			// Each += allocates a new string. The result is rebuilt from scratch on every call and
			// is not cached.
			return countries;
		}

        /// <summary>
        /// Returns null in four cases: no data context, no task row, a task type with no case
        /// below, or a builder that finds its configuration rows missing. A caller cannot tell
        /// these cases apart except through the log.
        /// </summary>
        public Task GetTask(int taskID)
        {
            Task task = null;
			// A null context ends the call with null instead of throwing, before any task record
			// is read.
			TorritixAMTPlugin dc = CreateDataContext();
			if(dc == null)
				return null;
            // If this lookup returns null, the switch is skipped and the method returns the
            // initial null.
            Torritix_OOBTasks t = getTaskRecord(dc, taskID);
            if (t != null)
            {
                // The stored type value is cast straight to TaskType. A value that matches none of
                // the cases below falls to the default branch.
                switch ((TaskType) t.Type)
                {
                    // The four configure builders and the power builder return null when their
                    // configuration rows are missing. The remaining builders always return a task.
                    case TaskType.ConfigureIntelManageability:
                        task = getTaskConfigureIntelManageability(dc, t);
                        break;
                    case TaskType.ConfigureBoot:
                        task = getTaskConfigureBoot(dc, t);
                        break;
                    case TaskType.ConfigureBIOS:
                        task = getTaskConfigureBIOS(dc, t);
                        break;
                    case TaskType.ConfigureBIOSPassword:
                        task = getTaskConfigureBIOSPassword(dc, t);
                        break;
                    case TaskType.ManagePower:
                        task = getTaskManagePower(dc, t);
                        break;
                    // Wipe and the query types store no extra configuration, so their builders
                    // only fill the shared fields.
                    case TaskType.WipeHDD:
                        task = getTaskWipeHdd(dc, t);
                        break;
                    case TaskType.QueryIntelManageability:
                        task = getTaskQueryIntelManageability(dc, t);
                        break;
                    case TaskType.QueryProvisioning:
                        task = getTaskQueryProvisioning(dc, t);
                        break;
                    case TaskType.QueryBatteryHealth:
                        task = getTaskQueryBatteryHealth(dc, t);
                        break;
                    case TaskType.QueryHardwareInventory:
                        task = getTaskQueryHardwareInventory(dc, t);
                        break;
                    case TaskType.RetrieveHDD:
                        task = getTaskRetrieveHdd(dc, t);
                        break;


                    // An unrecognised type is logged with its enum value and the method returns
                    // null. A new TaskType needs its own case and builder here, or it can never be
                    // loaded.
                    default:
					    Log.write(LogLevel.error, "STORG-GTK1: Unsupported task type: " + ((TaskType) t.Type));
                        break;
                }
            }
            return task;
        }


        /// <summary>
        /// A maximum of 0 means no cap, because the loop in the full overload only limits the list
        /// when maximum is non-zero.
        /// </summary>
        public ICollection<Task> GetTasks(TaskFilter taskFilter)
        {
            return GetTasks(taskFilter, 0/*unlimited*/);
        }

        /// <summary>
        /// Uses a tracked context. Rows are then ordered by scheduled time rather than by primary
        /// key.
        /// </summary>
        public ICollection<Task> GetTasks(TaskFilter taskFilter, int maximum)
        {
            return GetTasks(taskFilter, maximum, false);
        }

        /// <summary>
        /// The filter may be null, which means no filtering. The result is null only when no data
        /// context is available; otherwise it is a list, possibly empty, in the order the pages
        /// were read.
        /// </summary>
        public ICollection<Task> GetTasks(TaskFilter taskFilter, int maximum, bool readOnly)
        {
            if(EnableLogging)
		        Log.write(LogLevel.trace, "STORG-GTL1: Entering with taskFilter: " + (taskFilter == null ? "no filter " : taskFilter.ToString()) + Log.STR_DELIM + "maximum: " + maximum);

            ICollection<Task> taskList = new List<Task>();
			// Callers of any GetTasks overload must handle a null return as well as an empty list.
			TorritixAMTPlugin dc = CreateDataContext();
			if(dc == null)
				return null;
            // With readOnly, change tracking is switched off before the first query runs. LINQ to
            // SQL requires that order, and the context then cannot submit changes.
            if (readOnly)
            {
                dc.ObjectTrackingEnabled = false;
            }

            //
            // Iterate through tasks and add the filtered ones to the task list.
            //
            ICollection<FilterType> filterTypes = null;
            // skip and top drive the paging: each pass reads the next 1000 rows in the chosen
            // order. retrieveCompleted stops the loop once a page is empty or the maximum is
            // reached.
            int skip = 0;
            int top = 1000; // fetch in chunks of 1000 (for performance)
            bool retrieveCompleted = false;
            if (taskFilter != null)
            {
                // Filter is keyed by FilterType, so each kind of filter appears at most once. Its
                // values are boxed and are cast back per kind below.
                filterTypes = taskFilter.Filter.Keys;
            }

            while(!retrieveCompleted)
            {
                // The query is rebuilt on each pass, so every page starts from the full ordered
                // table before skipping.
                IEnumerable<Torritix_OOBTasks> results = from t in dc.Torritix_OOBTasks select t;
                // Because results is typed as IEnumerable, this OrderBy and the Skip, Take and
                // Where calls that follow bind to the in-memory LINQ operators. They run over rows
                // as the table query yields them rather than being turned into SQL. Paging relies
                // on the same order on every pass.
                if (!readOnly)
                 results = results.OrderBy(t => t.Scheduled_time);
                else
                 results = results.OrderBy(t => t.Pk_id);
                
                // Example: the third pass has skip 2000 and takes ordered rows 2001 to 3000.
                results = results.Skip(skip).Take(top);
                // Emptiness is checked before the filters are applied, so a page whose rows all
                // fail the filters still counts as non-empty and paging moves on. Count()
                // enumerates the deferred sequence, and the foreach below enumerates it again.
                if (results.Count() > 0)
                {
                    if (filterTypes != null)
                    {
                        foreach (FilterType filterType in filterTypes)
                        {
                            try
                            {
                                switch (filterType)
                                {
                                    case FilterType.TaskType:
                                        // The boxed filter value is cast to byte and compared with
                                        // the stored type column. The same cast runs again for
                                        // every row, when the rows are enumerated.
                                        results = results.Where(t => t.Type == ((byte)taskFilter.Filter[filterType]));
                                        break;
                                    case FilterType.Status:
                                        // The value is first unboxed as TaskStatus and then
                                        // converted, so the dictionary must hold a TaskStatus for
                                        // this entry. Any other type throws InvalidCastException,
                                        // which the catch below logs.
                                        byte status = (byte)((TaskStatus)taskFilter.Filter[filterType]);
                                        results = results.Where(t => t.Status == ((byte)status));
                                        break;
                                    case FilterType.Client:
                                        results = results.Where(t => t.Client_name == ((string)taskFilter.Filter[filterType]));
                                        break;
                                    case FilterType.ScheduledTime:
                                        {
                                            DateTime scheduledTime = (DateTime)taskFilter.Filter[filterType];
                                            // Keeps tasks scheduled no more than one minute after
                                            // the filter time. Example with a filter time of
                                            // 10:00: a task at 10:00:30 gives -0.5 and is kept, a
                                            // task at 10:01:30 gives -1.5 and is dropped, and a
                                            // task at 09:00 gives 60 and is kept.
                                            results = results.Where(t => (scheduledTime - t.Scheduled_time).TotalMinutes >= -1);
                                        }
                                        break;
                                }
                            }
                            catch (Exception ex)
                            {
                                // A filter that throws here is logged and skipped. The remaining
                                // filters still apply, so the page may come back less narrowed
                                // than requested.
                                Log.write(LogLevel.error, ex, "STORG-GTL2: ");
                            }
                        }
                    }
                    // Each matching row is rebuilt into a full task by primary key through
                    // GetTask. Whatever GetTask returns, including null, is added to the list.
                    foreach (Torritix_OOBTasks task in results)
                    {
                        // Example with a maximum of 3: rows one to three are added, the fourth row
                        // sets retrieveCompleted and breaks, and no later page is read.
                        if (maximum == 0 || taskList.Count() < maximum)
                        {
                            taskList.Add(GetTask(task.Pk_id));
                        }
                        else
                        {
                            retrieveCompleted = true;
                            break;
                        }
                    }
                    // Skip advances by the full page size whatever the filters removed, because
                    // paging counts unfiltered ordered rows.
                    skip = skip + top;
                }
                else
                    retrieveCompleted = true;
            }
            // Trace output is only written when EnableLogging is set, matching the entry trace
            // above.
            if(EnableLogging)
	            Log.write(LogLevel.trace, "STORG-GTL3: Exiting with task count: {0}", taskList.Count);
            return taskList;
        }

        /// <summary>
        /// Initialize id, status, excution time, and description member variables
        /// for the input task object.
        /// </summary>
        /// <param name="dc">Reference to the database</param>
        /// <param name="taskRec">Task record.</param>
        /// <param name="task">The task object to be initialized.</param>
        private void initializeTask(TorritixAMTPlugin dc, Torritix_OOBTasks taskRec, Task task)
        {
            // TaskID must be set before GetClients is called below, because the client lookup is
            // keyed by task.TaskID.
            task.TaskID = taskRec.Pk_id;
            task.Status = (TaskStatus) taskRec.Status;
            // The stored execution time is narrowed to int by this cast.
            task.ExecutionTime = (int) taskRec.Execution_time;
            task.Description = taskRec.Description;
            task.ClientName = taskRec.Client_name;
            task.ScheduledTime = taskRec.Scheduled_time;
			// Only a stored 1 yields true; any other value, including 2, yields false. The other
			// flag columns in this file are read the same way.
			task.RunNow = taskRec.Run_now == 1 ? true : false;
            // An empty client list is logged as an error but does not stop the build, so the task
            // is still returned with no clients.
            task.Clients  = GetClients(dc, task.TaskID);
			if(task.Clients.Count == 0)
				Log.write(LogLevel.error, "STORG-INT1: Unable to find client record for task: {0}", taskRec.Pk_id);
        }

        /// <summary>
        /// Get complete Configure Intel Manageability task using the task record.
        /// </summary>
        /// <param name="taskRec">The record of the task being retrieved.</param>
        /// <returns>The task object with values that match the database record;
        /// null if task does not exist.</returns>
        private Task getTaskConfigureIntelManageability(TorritixAMTPlugin dc, Torritix_OOBTasks taskRec)
        {
            // Returns null when the task has no configuration row. The shared fields are only
            // filled once that row has been found.
            ConfigureIntelManageability task = null;
            // The configuration row is found by the task's primary key.
            Torritix_OOBIntelManageabilityConfigs taskConfigRec = getIntelManageabilityConfigRecord(dc, taskRec.Pk_id);
            if (taskConfigRec != null)
            {
                task = new ConfigureIntelManageability();
                initializeTask(dc, taskRec, task);
                // Both power package values are cast to int from their stored column types.
                task.DesktopPowerPackage = (int) taskConfigRec.Desktop_power_pkg;
				task.MobilePowerPackage = (int)taskConfigRec.Mobile_power_pkg;
          
            }
            else
                Log.write(LogLevel.error, "STORG-GTM1: Unable to locate configuration record for task: {0}", taskRec.Pk_id);
            return task;
        }

        /// <summary>
        /// Get complete Configure Boot task using the task record.
        /// </summary>
        /// <param name="taskRec">The record of the task being retrieved.</param>
        /// <returns>The task object with values that match the database record;
        /// null if task does not exist.</returns>
        private Task getTaskConfigureBoot(TorritixAMTPlugin dc, Torritix_OOBTasks taskRec)
        {
            // Needs two levels of rows: the boot configuration found by task key, then its boot
            // devices found by the configuration's own key. A missing level makes the method
            // return null.
            ConfigureBoot task = null;
            Torritix_OOBBootConfigs taskConfigRec = getBootConfigRecord(dc, taskRec.Pk_id);
            if (taskConfigRec != null)
            {
                IEnumerable<Torritix_OOBBootDevices> bootDeviceRecs =
                    getBootDeviceRecords(dc, taskConfigRec.Pk_id);
                // A configuration with no device rows is treated like a missing configuration: it
                // is logged and null is returned.
                if (bootDeviceRecs.Count() > 0)
                {
                    task = new ConfigureBoot();
                    initializeTask(dc, taskRec, task);
                    // Enum.ToObject does not check that the stored number names a defined
                    // Persistence member, so an unknown number passes through as an unnamed enum
                    // value. The same holds for the boot device values below.
                    task.Persistence = (Persistence) Enum.ToObject(typeof (Persistence), taskConfigRec.Persistence);
                    task.ContinueOnError = taskConfigRec.Continue_on_error == 1 ? true : false;
                    task.Reboot = taskConfigRec.Reboot == 1 ? true : false;
                    foreach (Torritix_OOBBootDevices bootDeviceRec in bootDeviceRecs)
                    {
                        BootDevice bootDevice = (BootDevice)
                            Enum.ToObject(typeof(BootDevice), bootDeviceRec.Boot_device);
                        // Each device is stored together with its position from the Boot_order
                        // column, so the order of the result comes from that column rather than
                        // from the order the rows are read.
                        task.BootOrder.Add(bootDevice, (int) bootDeviceRec.Boot_order);
                    }
                }
                else
                {
					Log.write(LogLevel.error, "STORG-GTC1: Unable to locate boot device record(s) for task: {0}", taskRec.Pk_id);
                }
            }
            else
			    Log.write(LogLevel.error, "STORG-GTC2: Unable to locate boot configuration record for task: {0}", taskRec.Pk_id);
            return task;
        }

        /// <summary>
        /// Get complete Configure BIOS task using the task record.
        /// </summary>
        /// <param name="taskRec">The record of the task being retrieved.</param>
        /// <returns>The task object with values that match the database record;
        /// null if task does not exist.</returns>
        private Task getTaskConfigureBIOS(TorritixAMTPlugin dc, Torritix_OOBTasks taskRec)
        {
            // Follows the same two-level lookup as the boot task: configuration by task key, then
            // attribute rows by the configuration key. Either level missing yields null.
            ConfigureBIOS task = null;
            Torritix_OOBBIOSConfigs taskConfigRec = getBIOSConfigRecord(dc, taskRec.Pk_id);
            if (taskConfigRec != null)
            {
                IEnumerable<Torritix_OOBBIOSAttributes> biosAttributeRecs =
                    getBIOSAttributeRecords(dc, taskConfigRec.Pk_id);
                // A configuration with no attribute rows is logged and yields null, so every
                // returned ConfigureBIOS task has at least one attribute.
                if (biosAttributeRecs.Count() > 0)
                {
                    task = new ConfigureBIOS();
                    initializeTask(dc, taskRec, task);
                    task.ContinueOnError = taskConfigRec.Continue_on_error == 1 ? true : false;
				    task.ContinueOnUnavailableBiosAttribute = taskConfigRec.Continue_on_unavailable_bios_attribute == 1 ? true : false;
                    task.Reboot = taskConfigRec.Reboot == 1 ? true : false;
                    foreach (Torritix_OOBBIOSAttributes biosAttributeRec in biosAttributeRecs)
                    {
                        // Each row becomes one name and value pair. The pairs are added in the
                        // order the attribute rows are enumerated.
                        BIOSAttribute bios = new BIOSAttribute(
                            biosAttributeRec.Attribute_name,
                            biosAttributeRec.Attribute_value);
                        task.ColBIOSAttributes.Add(bios);
                    }
                }
                else
                {
                    Log.write(LogLevel.error, "STORG-GTB1: Unable to locate BIOS attribute record(s) for task: {0}", taskRec.Pk_id);
                }
            }
            else
			    Log.write(LogLevel.error, "STORG-GTB2: Unable to locate BIOS configuration record for task: {0}", taskRec.Pk_id);
            return task;
        }


        /// <summary>
        /// Get complete Configure BIOS Password task using the task record.
        /// </summary>
        /// <param name="taskRec">The record of the task being retrieved.</param>
        /// <returns>The task object with values that match the database record;
        /// null if task does not exist.</returns>
        private Task getTaskConfigureBIOSPassword(TorritixAMTPlugin dc, Torritix_OOBTasks taskRec)
        {
            // Returns null only when the password configuration row is missing. The set, length
            // and clear settings for admin and system passwords are then read side by side.
            ConfigureBIOSPassword task = null;
            Torritix_OOBBIOSConfigPasswords taskConfigRec = getBIOSConfigPasswordRecord(dc, taskRec.Pk_id);
            if (taskConfigRec != null)
            {
                task = new ConfigureBIOSPassword();
                initializeTask(dc, taskRec, task);

                task.AdminPasswordSet = taskConfigRec.Admin_password_set == 1 ? true : false;
                // The stored password column is copied as is into the encrypted property; nothing
                // here decrypts it.
                task.AdminPasswordEncrypted = taskConfigRec.Admin_password;
                task.AdminPasswordLengthSet = taskConfigRec.Admin_password_length_set == 1 ? true : false;
                // The min and max columns are nullable. A null value reads as the type's default,
                // in the same way as the clear flags below treat null as false.
                task.AdminPasswordMin = taskConfigRec.Admin_password_min.GetValueOrDefault();
                task.AdminPasswordMax = taskConfigRec.Admin_password_max.GetValueOrDefault();
                // A null clear flag becomes 0 through GetValueOrDefault and so reads as false.
                task.AdminPasswordClear = taskConfigRec.Admin_password_clear.GetValueOrDefault() == 1 ? true : false;
                task.SystemPasswordSet = taskConfigRec.System_password_set == 1 ? true : false;
                task.SystemPasswordEncrypted = taskConfigRec.System_password;
                task.SystemPasswordLengthSet = taskConfigRec.System_password_length_set == 1 ? true : false;
                // The system password fields mirror the admin fields above, column for column.
                task.SystemPasswordMin = taskConfigRec.System_password_min.GetValueOrDefault();
                task.SystemPasswordMax = taskConfigRec.System_password_max.GetValueOrDefault();
                task.SystemPasswordClear = taskConfigRec.System_password_clear.GetValueOrDefault() == 1 ? true : false;

                // These two flags use the same rule as elsewhere in this file: only 1 is true.
                task.ContinueOnError = taskConfigRec.Continue_on_error == 1 ? true : false;
                task.Reboot = taskConfigRec.Reboot == 1 ? true : false;

            }
            else
			    Log.write(LogLevel.error, "STORG-GTP1: Unable to locate BIOS password configuration record for task: {0}", taskRec.Pk_id);
            return task;
        }

        /// <summary>
        /// Get complete Manage Power task using the task record.
        /// </summary>
        /// <param name="taskRec">The record of the task being retrieved.</param>
        /// <returns>The task object with values that match the database record;
        /// null if task does not exist.</returns>
        private Task getTaskManagePower(TorritixAMTPlugin dc, Torritix_OOBTasks taskRec)
        {
            // Returns null when the task has no power command row. Otherwise the stored command
            // number becomes a PowerCommand.
            ManagePower task = null;
            Torritix_OOBPowerCommands taskConfigRec = getPowerCommandRecord(dc, taskRec.Pk_id);
            if (taskConfigRec != null)
            {
                task = new ManagePower();
                initializeTask(dc, taskRec, task);
                // As with the boot enums, Enum.ToObject accepts a number that no PowerCommand
                // member names.
                task.PowerCommand = (PowerCommand) Enum.ToObject(typeof (PowerCommand), taskConfigRec.Power_command);
            }
            else
                Log.write(LogLevel.error, "STORG-GTN1: Unable to locate power command record for task: {0}", taskRec.Pk_id);
            return task;
        }

        /// <summary>
        /// Get complete Wipe Hard Drive task using the task record.
        /// </summary>
        /// <param name="taskRec">The record of the task being retrieved.</param>
        /// <returns>The task object with values that match the database record.</returns>
        private Task getTaskWipeHdd(TorritixAMTPlugin dc, Torritix_OOBTasks taskRec)
        {
            // This type has no configuration table, so the task is built from the base row alone
            // and the result is never null.
            WipeHdd task = new WipeHdd();
            initializeTask(dc, taskRec, task);
            return task;
        }

        /// <summary>
        /// Get HDD storage information
        /// </summary>
        /// <param name="taskRec">The record of the task being retrieved</param>
        /// <returns>The task object with values that match the database record.</returns>
        private Task getTaskRetrieveHdd(TorritixAMTPlugin dc,Torritix_OOBTasks taskRec)
        {
            // Like the wipe task, only the shared fields and clients are filled, and a task is
            // always returned.
            RetrieveHdd task = new RetrieveHdd();
            initializeTask(dc, taskRec, task);
            return task;
        }

        /// <summary>
        /// Get Query Intel Manageability task using the task record.
        /// </summary>
        /// <param name="taskRec">The record of the task being retrieved.</param>
        /// <returns>The task object with values that match the database record.</returns>
        private Task getTaskQueryIntelManageability(TorritixAMTPlugin dc, Torritix_OOBTasks taskRec)
        {
            // Always returns a task; only the shared fields and client list come from the
            // database.
            QueryIntelManageability task = new QueryIntelManageability();
            initializeTask(dc, taskRec, task);
            return task;
        }


        /// <summary>
        /// Get Query Provisioning task using the task record.
        /// </summary>
        /// <param name="taskRec">The record of the task being retrieved.</param>
        /// <returns>The task object with values that match the database record.</returns>
        private Task getTaskQueryProvisioning(TorritixAMTPlugin dc, Torritix_OOBTasks taskRec)
        {
            // Same pattern as the other query builders: a new task filled by initializeTask.
            QueryProvisioning task = new QueryProvisioning();
            initializeTask(dc, taskRec, task);
            return task;
        }


        /// <summary>
        /// Get Query Battery Health task using the task record.
        /// </summary>
        /// <param name="taskRec">The record of the task being retrieved.</param>
        /// <returns>The task object with values that match the database record.</returns>
        private Task getTaskQueryBatteryHealth(TorritixAMTPlugin dc, Torritix_OOBTasks taskRec)
        {
            // Built only from the base row and its clients; no type-specific columns are read.
            QueryBatteryHealth task = new QueryBatteryHealth();
            initializeTask(dc, taskRec, task);
            return task;
        }

        /// <summary>
        /// Get Query Hardware Inventory task using the task record.
        /// </summary>
        /// <param name="taskRec">The record of the task being retrieved.</param>
        /// <returns>The task object with values that match the database record.</returns>
        private Task getTaskQueryHardwareInventory(TorritixAMTPlugin dc, Torritix_OOBTasks taskRec)
        {
            // Always returns a task built from the base row, like the other builders that have no
            // configuration table.
            QueryHardwareInventory task = new QueryHardwareInventory();
            initializeTask(dc, taskRec, task);
            return task;
        }

    }
}
