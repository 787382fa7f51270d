/*
 * Holds rows of a flat task list for display: a category number plus task, description, status,
 * client, selection and scheduled time, all held as text. There is no primary key and no change
 * notification, so LINQ to SQL can read these rows but cannot update or delete them through
 * SubmitChanges.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace Torritix.AMTPlugin.Data
{
	[Table(Name="")]
	public class Torritix_OOBTaskList
	{
		
		private int _CategoryID;
		
		private string _Task;
		
		private string _Description;
		
		private string _Status;
		
		private string _Client;
		
		private string _Selected;
		
		private string _ScheduledTime;
	
		public Torritix_OOBTaskList()
		{
		}
		
		/// <summary>
		/// The only numeric member; every other column comes back as a string.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CategoryID")]
		public int CategoryID
		{
			get
			{
				return this._CategoryID;
			}
			set
			{
				if ((this._CategoryID != value))
				{
					this._CategoryID = value;
				}
			}
		}
		
		/// <summary>
		/// Like the other text columns here, it is mapped with CanBeNull=false, so the query that
		/// fills it must return a value for every row.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Task", CanBeNull=false)]
		public string Task
		{
			get
			{
				return this._Task;
			}
			set
			{
				if ((this._Task != value))
				{
					this._Task = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Description", CanBeNull=false)]
		public string Description
		{
			get
			{
				return this._Description;
			}
			set
			{
				if ((this._Description != value))
				{
					this._Description = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Status", CanBeNull=false)]
		public string Status
		{
			get
			{
				return this._Status;
			}
			set
			{
				if ((this._Status != value))
				{
					this._Status = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Client", CanBeNull=false)]
		public string Client
		{
			get
			{
				return this._Client;
			}
			set
			{
				if ((this._Client != value))
				{
					this._Client = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Selected", CanBeNull=false)]
		public string Selected
		{
			get
			{
				return this._Selected;
			}
			set
			{
				if ((this._Selected != value))
				{
					this._Selected = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ScheduledTime", CanBeNull=false)]
		public string ScheduledTime
		{
			get
			{
				return this._ScheduledTime;
			}
			// The time is held as text rather than a DateTime, so sorting or comparing it goes by
			// string order and not by date.
			set
			{
				if ((this._ScheduledTime != value))
				{
					this._ScheduledTime = value;
				}
			}
		}
	}
}
