using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.ComponentModel;

using Torritix.AMTPlugin.Utils;
using Torritix.AMTPlugin.Utils.Logging;

namespace Torritix.AMTPlugin.Data.Tasks
{
    /// <summary>
    /// Base for all task kinds; the constructor is protected, so only subclasses such as
    /// RetrieveHdd are created and each sets TaskType.
    /// </summary>
    public class Task : INotifyPropertyChanged
    {
        public int TaskID { get; set; }

        public TaskType TaskType { get; protected set; }

        /// <summary>
        /// Status and ExecutionTime can only be set inside this assembly, so outside code reads
        /// them only.
        /// </summary>
        public TaskStatus Status { get; internal set; }

        public int ExecutionTime { get; internal set; }

        private string _description;
        public string Description
        {
            get { return _description; }
            set { _description = value; OnPropertyChanged("Description"); }
        }

        private DateTime? _scheduledTime;
        public DateTime? ScheduledTime
        {
            get { return _scheduledTime; }
            set { _scheduledTime = value; OnPropertyChanged("ScheduledTime"); }
        }

        private bool _runNow;
        /// <summary>
        /// Unlike the other setters this raises no PropertyChanged, so bound views do not see
        /// RunNow change.
        /// </summary>
        public bool RunNow
        {
            get { return _runNow; }
            set { _runNow = value; }
        }

        private string _tempTime;
        public string TempTime
        {
            get { return _tempTime; }
            set { _tempTime = value; OnPropertyChanged("TempTime"); }
        }

        private string _clientName;
        /// <summary>
        /// The ClientName is used in conjunction with ClientCollection and Client to store who should receive
        /// this task when it gets deployed. This often stores the same data as the network address, but it can
        /// also contain IP Ranges or partial host names.
        /// </summary>
        public string ClientName
        {
            get { return _clientName; }
            set { _clientName = value; OnPropertyChanged("ClientName"); }
        }

        /// <summary>
        /// Never initialised here and may be null until assigned; replacing the collection
        /// notifies, but adding to it does not.
        /// </summary>
        private ICollection<Client> _clients;
        public ICollection<Client> Clients
        {
            get { return _clients; }
            set { _clients = value; OnPropertyChanged("Clients"); }
        }

        protected Task()
        {
            // New tasks default to running immediately rather than waiting for ScheduledTime.
            RunNow = true;
        }
        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Post run deploy time delta. Number of mins added to the server time to give client time to 
        /// complete the task and connect back before server decides to close deployment. 10 mins. by default.
        /// </summary>
        public static int PostrunMin = 10;

        /// <summary>
        /// Returns the enum member's Description attribute text if present, else its name. Throws
        /// if value is null, or if it names no declared field, as with an undefined number or
        /// combined flags, because GetField then returns null.
        /// </summary>
        public static string GetDescription(Enum value)
        {
            Log.write(LogLevel.DEBUG2, "TASKS-GDM1: Entering ");
            Type type = value.GetType();
            System.Reflection.FieldInfo info = type.GetField(value.ToString());
            DescriptionAttribute[] attributes = (DescriptionAttribute[])info.GetCustomAttributes(typeof(DescriptionAttribute), false);
            if (attributes.Length > 0)
            {
                return attributes[0].Description;
            }
            return value.ToString();
        }

        /// <summary>
        /// Prepare a given task for cloning. In other words, clear out task id and such.
        /// </summary>
        public void PrepareForClone()
        {
            // Clears identity and timing only; Description, ClientName, Clients and RunNow are
            // kept for the copy.
            Log.write(LogLevel.DEBUG2, "TASKS-PFC1: Entering ");
            TaskID = 0;
            ExecutionTime = 0;
            ScheduledTime = null;
        }

        public override string ToString()
        {
            // Has no CLASS_END so subclasses can append their own fields before closing, as
            // RetrieveHdd does.
            return Log.CLASS_BEGIN + "taskType: " + TaskType + Log.STR_DELIM +
                        "description: " + Description + Log.STR_DELIM +
                        "scheduledTime: " + ScheduledTime + Log.STR_DELIM +
                        "runNow: " + RunNow + Log.STR_DELIM +
                        "clientName: " + ClientName;               
        }

    }
}
