/*
 * Base for scheduled tasks, holding an ID, type, status, run time, description, schedule, target
 * client name and client collection. Editable settings are backed by fields whose setters raise
 * PropertyChanged, while TaskType can be set only by derived classes and Status and ExecutionTime
 * only within this assembly. A new task starts with RunNow true, PrepareForClone clears the ID,
 * execution time and schedule, and GetDescription maps an enum value to its Description attribute
 * text.
 */
using System;
using System.ComponentModel;
using Torritix.SccmPlugin.AMTPlugin.Utils.Logging;
using System.Reflection;
using System.Collections.Generic;

namespace Torritix.SccmPlugin.AMTPlugin.Data.Tasks
{
    /// <summary>
    /// Base class for all MWM AMT tasks
    /// </summary>
    public class Task : INotifyPropertyChanged
    {
        // 10 minutes
        public static int PostrunMin = 10;

        // event handler for PropertyChanged event defined by INotifyPropertyChanged
        // interface member, used by UI to recognize data changes to a Task object
        public event PropertyChangedEventHandler PropertyChanged;

        private String _description;
        private DateTime? _scheduledTime;
        private Boolean _runNow;
        private String _tempTime;
        private String _clientName;
        private ICollection<Client> _clients;

        //
        // properties
        //
        public int TaskID { get; set; }
        public TaskType TaskType { get; protected set; }
        public TaskStatus Status { get; internal set; }
        public int ExecutionTime { get; internal set; }

        public String Description
        {
            get { return _description; }
            set { _description = value; OnPropertyChanged("Description"); }
        }

        public DateTime? ScheduledTime
        {
            get { return _scheduledTime; }
            set { _scheduledTime = value; OnPropertyChanged("ScheduledTime"); }
        }

        public Boolean RunNow
        {
            get { return _runNow; }
            set { _runNow = value; OnPropertyChanged("RunNow"); }
        }

        public String TempTime
        {
            get { return _tempTime; }
            set { _tempTime = value; OnPropertyChanged("TempTime"); }
        }

        public String ClientName
        {
            get { return _clientName; }
            set { _clientName = value; OnPropertyChanged("ClientName"); }
        }

        public ICollection<Client> Clients
        {
            get { return _clients; }
            set { _clients = value; OnPropertyChanged("Clients");}
        }

        protected Task() 
        {
            // No handler exists during construction, so this property call raises no event.
            RunNow = true;
        }

        public void OnPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Looks up the enum member's field by name and returns its Description attribute text, or
        /// the member name when there is none; a member Foo marked [Description("Foo task")] gives
        /// "Foo task", an unmarked Bar gives "Bar".
        /// </summary>
        public static string GetDescription(Enum value)
        {
            // The value must be a named member: for a combination or an out-of-range number
            // ToString yields no field name, GetField returns null and the next call throws.
            FieldInfo fi = value.GetType().GetField(value.ToString());
            DescriptionAttribute[] attributes = 
                (DescriptionAttribute[])fi.GetCustomAttributes(
                typeof(DescriptionAttribute), false);

            if (attributes.Length > 0)
            {
                return attributes[0].Description;
            }
            else
            {
                return value.ToString();
            }       
        }

        /// <summary>
        /// Only ScheduledTime raises PropertyChanged here, since TaskID and ExecutionTime are plain
        /// auto-properties; Description, RunNow, ClientName and Clients are kept as they are.
        /// </summary>
        public void PrepareForClone()
        {
            // the TaskID, ExecutionTime, and ScheduledTime must be
            // reset after the clone operation is completed
            this.TaskID = 0;
            this.ExecutionTime = 0;
            this.ScheduledTime = null;
        }

        public override string ToString()
        {
            // Ends without Log.CLASS_END so derived classes can close the string, as
            // QueryIntelManageability does; a null ScheduledTime prints as empty.
            return Log.CLASS_BEGIN +
                "taskType: " + this.TaskType + Log.STR_DELIM +
                "description: " + this.Description + Log.STR_DELIM +
                "scheduledTime: " + this.ScheduledTime + Log.STR_DELIM +
                "runNow: " + this.RunNow + Log.STR_DELIM +
                "clientName: " + this.ClientName;
        }
    }
}
