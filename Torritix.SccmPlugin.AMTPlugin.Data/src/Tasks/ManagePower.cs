using Torritix.SccmPlugin.AMTPlugin.Utils.Logging;

namespace Torritix.SccmPlugin.AMTPlugin.Data.Tasks
{
    public class ManagePower : Task
	{
		#region Private members
		private PowerCommand _powerCommand;
		#endregion

		#region Properties
		///<summary>
		///Gets and sets the power command.
		///</summary>
		public PowerCommand PowerCommand 
		{ 
			get { return _powerCommand; } 
			set { _powerCommand = value; OnPropertyChanged("PowerCommand"); } 
		}
		#endregion

		#region Public methods
		/// <summary>
		/// Sets the task type
		/// </summary>
		public ManagePower()
		{
			TaskType = TaskType.ManagePower;
		}
		#endregion

		#region Overrides
		///<summary>
		///Method to convert the current class into something readable.
		///</summary>
		public override string ToString()
		{
			return base.ToString() + Log.STR_DELIM + "powerCommand: " + PowerCommand + Log.CLASS_END;
		}
		#endregion
	}
}
