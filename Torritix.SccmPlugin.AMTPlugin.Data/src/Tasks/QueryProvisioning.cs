using Torritix.SccmPlugin.AMTPlugin.Utils.Logging;

namespace Torritix.SccmPlugin.AMTPlugin.Data.Tasks
{
    public class QueryProvisioning : Task
	{
		#region Public members
		/// <summary>
		/// Sets the task type
		/// </summary>
		public QueryProvisioning()
		{
			TaskType = TaskType.QueryProvisioning;
		}
		#endregion

		#region Overrides
		///<summary>
		///Method to convert the current class into something readable.
		///</summary>
		public override string ToString()
		{
			return base.ToString() + Log.CLASS_END;
		}
		#endregion
	}
}
