/*
 * Maps one scheduled out-of-band task row to LINQ to SQL and links it to six child collections:
 * BIOS password, BIOS, boot, manageability and power settings, plus client rows. Each scalar
 * setter changes the field only when the value differs, raising PropertyChanging before the write
 * and PropertyChanged after it, so a change tracker sees the old value first. Each child set is
 * created once in the constructor with attach and detach callbacks. Adding a child row points its
 * Torritix_OOBTasks reference at this task, and removing one clears it, so both sides of the
 * relation stay in step.
 */
using System;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace Torritix.AMTPlugin.Data
{
	/// <summary>
	/// With no Name given, LINQ to SQL uses the class name as the table name.
	/// </summary>
	[Table()]
	public class Torritix_OOBTasks : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		
		/// <summary>
		/// One shared instance with an empty property name is reused for every PropertyChanging
		/// raise, because listeners only need to know that some change is about to happen, not
		/// which property.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

	
		
		
		private int _Pk_id;

		
		private byte _Type;

		private string _Description;

		private string _Client_name;

		private System.DateTime _Scheduled_time;

		private System.Nullable<byte> _Run_now;

		private System.Nullable<int> _Execution_time;

		private byte _Status;

		/// <summary>
		/// Each of the six sets holds the child rows whose Fk_task_id matches this task's Pk_id;
		/// the set objects are built in the constructor and never replaced.
		/// </summary>
		private EntitySet<Torritix_OOBBIOSConfigPasswords> _Torritix_OOBBIOSConfigPasswords;
		
		private EntitySet<Torritix_OOBBIOSConfigs> _Torritix_OOBBIOSConfigs;
		
		private EntitySet<Torritix_OOBBootConfigs> _Torritix_OOBBootConfigs;
		
		private EntitySet<Torritix_OOBClients> _Torritix_OOBClients;
		
		private EntitySet<Torritix_OOBIntelManageabilityConfigs> _Torritix_OOBIntelManageabilityConfigs;
		
		private EntitySet<Torritix_OOBPowerCommands> _Torritix_OOBPowerCommands;
		
		/// <summary>
		/// Every EntitySet gets its attach and detach callbacks here, before any rows are loaded or
		/// added. EntitySet calls the first when an entity joins the set and the second when one
		/// leaves, so the back-references are kept from the start.
		/// </summary>
		public Torritix_OOBTasks()
		{
			this._Torritix_OOBBIOSConfigPasswords = new EntitySet<Torritix_OOBBIOSConfigPasswords>(new Action<Torritix_OOBBIOSConfigPasswords>(this.attach_Torritix_OOBBIOSConfigPasswords), new Action<Torritix_OOBBIOSConfigPasswords>(this.detach_Torritix_OOBBIOSConfigPasswords));
			this._Torritix_OOBBIOSConfigs = new EntitySet<Torritix_OOBBIOSConfigs>(new Action<Torritix_OOBBIOSConfigs>(this.attach_Torritix_OOBBIOSConfigs), new Action<Torritix_OOBBIOSConfigs>(this.detach_Torritix_OOBBIOSConfigs));
			this._Torritix_OOBBootConfigs = new EntitySet<Torritix_OOBBootConfigs>(new Action<Torritix_OOBBootConfigs>(this.attach_Torritix_OOBBootConfigs), new Action<Torritix_OOBBootConfigs>(this.detach_Torritix_OOBBootConfigs));
			this._Torritix_OOBClients = new EntitySet<Torritix_OOBClients>(new Action<Torritix_OOBClients>(this.attach_Torritix_OOBClients), new Action<Torritix_OOBClients>(this.detach_Torritix_OOBClients));
			this._Torritix_OOBIntelManageabilityConfigs = new EntitySet<Torritix_OOBIntelManageabilityConfigs>(new Action<Torritix_OOBIntelManageabilityConfigs>(this.attach_Torritix_OOBIntelManageabilityConfigs), new Action<Torritix_OOBIntelManageabilityConfigs>(this.detach_Torritix_OOBIntelManageabilityConfigs));
			this._Torritix_OOBPowerCommands = new EntitySet<Torritix_OOBPowerCommands>(new Action<Torritix_OOBPowerCommands>(this.attach_Torritix_OOBPowerCommands), new Action<Torritix_OOBPowerCommands>(this.detach_Torritix_OOBPowerCommands));
		}

								
		/// <summary>
		/// The database fills this identity value. AutoSync.OnInsert makes LINQ to SQL read it back
		/// after the insert, so a new task holds 0 until SubmitChanges and the real key afterwards.
		/// The six associations join on this key.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="pk_id", Storage="_Pk_id", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
		public int Pk_id
		{
			get
			{
				return this._Pk_id;
			}
			set
			{
				// Assigning the same value again raises no events, so the row is not marked as
				// changed and no update is sent for it.
				if ((this._Pk_id != value))
				{
					this.SendPropertyChanging();
					this._Pk_id = value;
					this.SendPropertyChanged("Pk_id");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="type", Storage="_Type", DbType="TinyInt NOT NULL")]
		public byte Type
		{
			get
			{
				return this._Type;
			}
			set
			{
				if ((this._Type != value))
				{
					this.SendPropertyChanging();
					this._Type = value;
					this.SendPropertyChanged("Type");
				}
			}
		}
		
		/// <summary>
		/// Unlike Client_name, this column is NOT NULL with CanBeNull=false, so a task needs a
		/// description of up to 64 characters before it is stored.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="description", Storage="_Description", DbType="NVarChar(64) NOT NULL", CanBeNull=false)]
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
					this.SendPropertyChanging();
					this._Description = value;
					this.SendPropertyChanged("Description");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="client_name", Storage="_Client_name", DbType="NVarChar(64)")]
		public string Client_name
		{
			get
			{
				return this._Client_name;
			}
			set
			{
				if ((this._Client_name != value))
				{
					this.SendPropertyChanging();
					this._Client_name = value;
					this.SendPropertyChanged("Client_name");
				}
			}
		}
		
		/// <summary>
		/// Must be set before insert: the unset default, DateTime.MinValue, lies below the earliest
		/// date a SQL DateTime column accepts.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="scheduled_time", Storage="_Scheduled_time", DbType="DateTime NOT NULL")]
		public System.DateTime Scheduled_time
		{
			get
			{
				return this._Scheduled_time;
			}
			set
			{
				if ((this._Scheduled_time != value))
				{
					this.SendPropertyChanging();
					this._Scheduled_time = value;
					this.SendPropertyChanged("Scheduled_time");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="run_now", Storage="_Run_now", DbType="TinyInt")]
		public Nullable<byte> Run_now
		{
			get
			{
				return this._Run_now;
			}
			set
			{
				// The lifted != treats two nulls as equal and null against a value as different.
				// Setting null to null raises nothing, while setting null to 1 raises both events.
				if ((this._Run_now != value))
				{
					this.SendPropertyChanging();
					this._Run_now = value;
					this.SendPropertyChanged("Run_now");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="execution_time", Storage="_Execution_time", DbType="Int")]
        public Nullable<int> Execution_time
		{
			get
			{
				return this._Execution_time;
			}
			set
			{
				if ((this._Execution_time != value))
				{
					this.SendPropertyChanging();
					this._Execution_time = value;
					this.SendPropertyChanged("Execution_time");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="status", Storage="_Status", DbType="TinyInt NOT NULL")]
		public byte Status
		{
			get
			{
				return this._Status;
			}
			set
			{
				if ((this._Status != value))
				{
					this.SendPropertyChanging();
					this._Status = value;
					this.SendPropertyChanged("Status");
				}
			}
		}
		
		/// <summary>
		/// The setter does not swap in the given set. Assign replaces the contents of the existing
		/// one, so the callbacks wired in the constructor stay in place and run for each row added
		/// or removed. The same holds for the five association properties below.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Torritix_OOBTasks_Torritix_OOBBIOSConfigPasswords", Storage="_Torritix_OOBBIOSConfigPasswords", ThisKey="Pk_id", OtherKey="Fk_task_id")]
		public EntitySet<Torritix_OOBBIOSConfigPasswords> Torritix_OOBBIOSConfigPasswords
		{
			get
			{
				return this._Torritix_OOBBIOSConfigPasswords;
			}
			set
			{
				this._Torritix_OOBBIOSConfigPasswords.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Torritix_OOBTasks_Torritix_OOBBIOSConfigs", Storage="_Torritix_OOBBIOSConfigs", ThisKey="Pk_id", OtherKey="Fk_task_id")]
		public EntitySet<Torritix_OOBBIOSConfigs> Torritix_OOBBIOSConfigs
		{
			get
			{
				return this._Torritix_OOBBIOSConfigs;
			}
			set
			{
				this._Torritix_OOBBIOSConfigs.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Torritix_OOBTasks_Torritix_OOBBootConfigs", Storage="_Torritix_OOBBootConfigs", ThisKey="Pk_id", OtherKey="Fk_task_id")]
		public EntitySet<Torritix_OOBBootConfigs> Torritix_OOBBootConfigs
		{
			get
			{
				return this._Torritix_OOBBootConfigs;
			}
			set
			{
				this._Torritix_OOBBootConfigs.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Torritix_OOBTasks_Torritix_OOBClients", Storage="_Torritix_OOBClients", ThisKey="Pk_id", OtherKey="Fk_task_id")]
		public EntitySet<Torritix_OOBClients> Torritix_OOBClients
		{
			get
			{
				return this._Torritix_OOBClients;
			}
			set
			{
				this._Torritix_OOBClients.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Torritix_OOBTasks_Torritix_OOBIntelManageabilityConfigs", Storage="_Torritix_OOBIntelManageabilityConfigs", ThisKey="Pk_id", OtherKey="Fk_task_id")]
		public EntitySet<Torritix_OOBIntelManageabilityConfigs> Torritix_OOBIntelManageabilityConfigs
		{
			get
			{
				return this._Torritix_OOBIntelManageabilityConfigs;
			}
			set
			{
				this._Torritix_OOBIntelManageabilityConfigs.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Torritix_OOBTasks_Torritix_OOBPowerCommands", Storage="_Torritix_OOBPowerCommands", ThisKey="Pk_id", OtherKey="Fk_task_id")]
		public EntitySet<Torritix_OOBPowerCommands> Torritix_OOBPowerCommands
		{
			get
			{
				return this._Torritix_OOBPowerCommands;
			}
			set
			{
				this._Torritix_OOBPowerCommands.Assign(value);
			}
		}

		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Called before any field write and before a child is attached or detached. It raises the
		/// event only when there are subscribers, so with none attached it does nothing.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Unlike the changing event, this one builds new arguments on each call carrying the
		/// changed property's name.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// EntitySet calls this when a BIOS password row is added. The task first reports a pending
		/// change, then becomes the row's parent.
		/// </summary>
		private void attach_Torritix_OOBBIOSConfigPasswords(Torritix_OOBBIOSConfigPasswords entity)
		{
			this.SendPropertyChanging();
			entity.Torritix_OOBTasks = this;
		}
		
		/// <summary>
		/// Called when the row is removed from the set; it clears the row's parent reference. The
		/// other five attach and detach pairs below follow the same steps for their own row types.
		/// </summary>
		private void detach_Torritix_OOBBIOSConfigPasswords(Torritix_OOBBIOSConfigPasswords entity)
		{
			this.SendPropertyChanging();
			entity.Torritix_OOBTasks = null;
		}
		
		private void attach_Torritix_OOBBIOSConfigs(Torritix_OOBBIOSConfigs entity)
		{
			this.SendPropertyChanging();
			entity.Torritix_OOBTasks = this;
		}
		
		private void detach_Torritix_OOBBIOSConfigs(Torritix_OOBBIOSConfigs entity)
		{
			this.SendPropertyChanging();
			entity.Torritix_OOBTasks = null;
		}
		
		private void attach_Torritix_OOBBootConfigs(Torritix_OOBBootConfigs entity)
		{
			this.SendPropertyChanging();
			entity.Torritix_OOBTasks = this;
		}
		
		private void detach_Torritix_OOBBootConfigs(Torritix_OOBBootConfigs entity)
		{
			this.SendPropertyChanging();
			entity.Torritix_OOBTasks = null;
		}
		
		private void attach_Torritix_OOBClients(Torritix_OOBClients entity)
		{
			this.SendPropertyChanging();
			entity.Torritix_OOBTasks = this;
		}
		
		private void detach_Torritix_OOBClients(Torritix_OOBClients entity)
		{
			this.SendPropertyChanging();
			entity.Torritix_OOBTasks = null;
		}
		
		private void attach_Torritix_OOBIntelManageabilityConfigs(Torritix_OOBIntelManageabilityConfigs entity)
		{
			this.SendPropertyChanging();
			entity.Torritix_OOBTasks = this;
		}
		
		private void detach_Torritix_OOBIntelManageabilityConfigs(Torritix_OOBIntelManageabilityConfigs entity)
		{
			this.SendPropertyChanging();
			entity.Torritix_OOBTasks = null;
		}
		
		private void attach_Torritix_OOBPowerCommands(Torritix_OOBPowerCommands entity)
		{
			this.SendPropertyChanging();
			entity.Torritix_OOBTasks = this;
		}
		
		private void detach_Torritix_OOBPowerCommands(Torritix_OOBPowerCommands entity)
		{
			this.SendPropertyChanging();
			entity.Torritix_OOBTasks = null;
		}
	}
}
