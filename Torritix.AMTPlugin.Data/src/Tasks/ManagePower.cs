/*
 * Task that carries a single power command, with change notification when that command is set.
 */
using Torritix.AMTPlugin.Utils.Logging;

namespace Torritix.AMTPlugin.Data.Tasks
{
	public class ManagePower: Task
	{
        private PowerCommand _powerCommand;
        public PowerCommand PowerCommand
        {
            get { return _powerCommand; }
            set { _powerCommand = value; OnPropertyChanged("PowerCommand"); }
        }
		
		/// <summary>
		/// PowerCommand stays at the enum's default value until a caller sets it.
		/// </summary>
		public ManagePower()
		{
			this.TaskType = TaskType.ManagePower;
		}

        public override string ToString()
        {
            return base.ToString() + Log.STR_DELIM  + "powerCommand: " + this.PowerCommand + Log.CLASS_END;
        }
	}
}
