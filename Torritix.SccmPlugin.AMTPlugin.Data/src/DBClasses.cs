/*
 * Maps two LINQ to SQL tables to change-tracked entity classes: a power command row tied to a task
 * by fk_task_id, and a provisioning report row tied to a system by fk_system_id. Every column
 * setter compares the new value with the stored one and, only when they differ, raises
 * PropertyChanging before the write and PropertyChanged after it, which is how a DataContext
 * learns which rows need updating. Each class keeps its foreign-key integer and its EntityRef in
 * step through the association property, and the plain key setter refuses changes once that
 * reference has been loaded or assigned. The primary key is filled in by the database on insert.
 */
namespace Torritix.SccmPlugin.AMTPlugin.Data
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	/// <summary>
	/// Each instance is one row of the mapped table; because the attributes name Storage fields,
	/// LINQ to SQL fills those fields directly when reading rows instead of going through the
	/// setters.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Torritix_OOBPowerCommands")]
	public class Torritix_OOBPowerCommand : INotifyPropertyChanging, INotifyPropertyChanged
	{
		/// <summary>
		/// One args object is shared by every instance and every changing notification, so raising
		/// the before-event allocates nothing.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _pk_id;
		
		private int _fk_task_id;
		
		private byte _power_command;
		
		/// <summary>
		/// Holds the task once loaded or assigned; its HasLoadedOrAssignedValue flag decides
		/// whether fk_task_id may still be written directly.
		/// </summary>
		private EntityRef<Torritix_OOBTask> _Torritix_OOBTask;
		
		public Torritix_OOBPowerCommand()
		{
			// A default EntityRef starts with nothing loaded or assigned, so fk_task_id stays
			// writable until the association is touched.
			this._Torritix_OOBTask = default(EntityRef<Torritix_OOBTask>);
		}
		
		/// <summary>
		/// With IsDbGenerated and AutoSync.OnInsert, LINQ to SQL leaves this column out of the
		/// insert and reads the new identity back into _pk_id afterwards.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_pk_id", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
		public int pk_id
		{
			get
			{
				return this._pk_id;
			}
			set
			{
				// Equal values return silently, so writing the same id again raises no events and
				// marks nothing as changed.
				if ((this._pk_id != value))
				{
					// Changing is raised before the field write so that a change tracker can still
					// see the old value.
					this.SendPropertyChanging();
					this._pk_id = value;
					this.SendPropertyChanged("pk_id");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_fk_task_id", DbType="Int NOT NULL")]
		public int fk_task_id
		{
			get
			{
				return this._fk_task_id;
			}
			set
			{
				if ((this._fk_task_id != value))
				{
					// Once the task reference is loaded or assigned, the key may only change
					// through Torritix_OOBTask; for example, after assigning a task whose pk_id is
					// 7, setting fk_task_id to 7 does nothing but setting it to 8 throws.
					if (this._Torritix_OOBTask.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._fk_task_id = value;
					this.SendPropertyChanged("fk_task_id");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_power_command", DbType="TinyInt NOT NULL")]
		public byte power_command
		{
			get
			{
				return this._power_command;
			}
			set
			{
				if ((this._power_command != value))
				{
					this.SendPropertyChanging();
					this._power_command = value;
					this.SendPropertyChanged("power_command");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Torritix_OOBTask_Torritix_OOBPowerCommand", Storage="_Torritix_OOBTask", ThisKey="fk_task_id", OtherKey="pk_id", IsForeignKey=true)]
		public Torritix_OOBTask Torritix_OOBTask
		{
			get
			{
				return this._Torritix_OOBTask.Entity;
			}
			set
			{
				Torritix_OOBTask previousValue = this._Torritix_OOBTask.Entity;
				// Also runs when the same value is assigned to a reference never loaded or
				// assigned, so even a first assignment of null marks the reference as assigned and
				// locks fk_task_id.
				if (((previousValue != value) 
							|| (this._Torritix_OOBTask.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before Remove is called on the old task's
						// collection, so while that call runs this object no longer points at the
						// old task.
						this._Torritix_OOBTask.Entity = null;
						previousValue.Torritix_OOBPowerCommands.Remove(this);
					}
					this._Torritix_OOBTask.Entity = value;
					if ((value != null))
					{
						// Add comes after the new Entity is stored, so the new task's collection
						// receives an object that already points back at it.
						value.Torritix_OOBPowerCommands.Add(this);
						// The key is written straight to the field, skipping the fk_task_id
						// setter's check and events; a task whose pk_id is 7 gives fk_task_id 7,
						// taken at this moment and not refreshed by this setter later.
						this._fk_task_id = value.pk_id;
					}
					else
					{
						// Clearing the task resets the key to 0 instead of leaving the old id
						// behind.
						this._fk_task_id = default(int);
					}
					// Only one pair of events, named for the association, is raised even though
					// the key field changed too.
					this.SendPropertyChanged("Torritix_OOBTask");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Unlike the changing event, each call builds fresh args carrying the changed property's
		/// name.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
	
	/// <summary>
	/// Follows the same setter and association pattern as the power command class, with most
	/// columns nullable so a report can be stored with only its key, system and last_updated set.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Torritix_OOBProvisioningReports")]
	public class Torritix_OOBProvisioningReport : INotifyPropertyChanging, INotifyPropertyChanged
	{
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _pk_id;
		
		private int _fk_system_id;
		
		/// <summary>
		/// Not nullable, so a new report holds default(DateTime) until this is assigned.
		/// </summary>
		private System.DateTime _last_updated;
		
		private System.Nullable<byte> _mode;
		
		private string _ip_address;
		
		private string _fqdn;
		
		private System.Nullable<System.DateTime> _prov_date;
		
		private System.Nullable<byte> _dns;
		
		private System.Nullable<byte> _host_initiated;
		
		private string _hash_data;
		
		private System.Nullable<byte> _hash_algorithm;
		
		private System.Nullable<byte> _is_default;
		
		private string _ca_serial_number;
		
		private System.Nullable<byte> _time_validity_pass;
		
		private EntityRef<Torritix_OOBSystem> _Torritix_OOBSystem;
		
		public Torritix_OOBProvisioningReport()
		{
			this._Torritix_OOBSystem = default(EntityRef<Torritix_OOBSystem>);
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_pk_id", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
		public int pk_id
		{
			get
			{
				return this._pk_id;
			}
			set
			{
				if ((this._pk_id != value))
				{
					this.SendPropertyChanging();
					this._pk_id = value;
					this.SendPropertyChanged("pk_id");
				}
			}
		}
		
		/// <summary>
		/// Same rule as the power command key: after the system reference is loaded or assigned,
		/// change this only through Torritix_OOBSystem.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_fk_system_id", DbType="Int NOT NULL")]
		public int fk_system_id
		{
			get
			{
				return this._fk_system_id;
			}
			set
			{
				if ((this._fk_system_id != value))
				{
					if (this._Torritix_OOBSystem.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._fk_system_id = value;
					this.SendPropertyChanged("fk_system_id");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_last_updated", DbType="DateTime NOT NULL")]
		public System.DateTime last_updated
		{
			get
			{
				return this._last_updated;
			}
			set
			{
				// DateTime inequality compares ticks only, so a value with the same ticks but a
				// different Kind counts as equal and raises nothing.
				if ((this._last_updated != value))
				{
					this.SendPropertyChanging();
					this._last_updated = value;
					this.SendPropertyChanged("last_updated");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_mode", DbType="TinyInt")]
		public System.Nullable<byte> mode
		{
			get
			{
				return this._mode;
			}
			set
			{
				// The lifted comparison on Nullable<byte> treats null against null as equal and
				// silent, while null against 0, or 0 against null, differs and raises both events.
				if ((this._mode != value))
				{
					this.SendPropertyChanging();
					this._mode = value;
					this.SendPropertyChanged("mode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ip_address", DbType="VarChar(64)")]
		public string ip_address
		{
			get
			{
				return this._ip_address;
			}
			set
			{
				// String inequality compares contents, so a new string with the same characters is
				// silent, but null and an empty string count as different.
				if ((this._ip_address != value))
				{
					this.SendPropertyChanging();
					this._ip_address = value;
					this.SendPropertyChanged("ip_address");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_fqdn", DbType="VarChar(256)")]
		public string fqdn
		{
			get
			{
				return this._fqdn;
			}
			set
			{
				if ((this._fqdn != value))
				{
					this.SendPropertyChanging();
					this._fqdn = value;
					this.SendPropertyChanged("fqdn");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_prov_date", DbType="DateTime")]
		public System.Nullable<System.DateTime> prov_date
		{
			get
			{
				return this._prov_date;
			}
			set
			{
				// As with the byte columns, clearing a set date to null or setting one from null
				// counts as a change.
				if ((this._prov_date != value))
				{
					this.SendPropertyChanging();
					this._prov_date = value;
					this.SendPropertyChanged("prov_date");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_dns", DbType="TinyInt")]
		public System.Nullable<byte> dns
		{
			get
			{
				return this._dns;
			}
			set
			{
				if ((this._dns != value))
				{
					this.SendPropertyChanging();
					this._dns = value;
					this.SendPropertyChanged("dns");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_host_initiated", DbType="TinyInt")]
		public System.Nullable<byte> host_initiated
		{
			get
			{
				return this._host_initiated;
			}
			set
			{
				if ((this._host_initiated != value))
				{
					this.SendPropertyChanging();
					this._host_initiated = value;
					this.SendPropertyChanged("host_initiated");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_hash_data", DbType="VarChar(256)")]
		public string hash_data
		{
			get
			{
				return this._hash_data;
			}
			set
			{
				if ((this._hash_data != value))
				{
					this.SendPropertyChanging();
					this._hash_data = value;
					this.SendPropertyChanged("hash_data");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_hash_algorithm", DbType="TinyInt")]
		public System.Nullable<byte> hash_algorithm
		{
			get
			{
				return this._hash_algorithm;
			}
			set
			{
				if ((this._hash_algorithm != value))
				{
					this.SendPropertyChanging();
					this._hash_algorithm = value;
					this.SendPropertyChanged("hash_algorithm");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_is_default", DbType="TinyInt")]
		public System.Nullable<byte> is_default
		{
			get
			{
				return this._is_default;
			}
			set
			{
				if ((this._is_default != value))
				{
					this.SendPropertyChanging();
					this._is_default = value;
					this.SendPropertyChanged("is_default");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ca_serial_number", DbType="VarChar(256)")]
		public string ca_serial_number
		{
			get
			{
				return this._ca_serial_number;
			}
			set
			{
				if ((this._ca_serial_number != value))
				{
					this.SendPropertyChanging();
					this._ca_serial_number = value;
					this.SendPropertyChanged("ca_serial_number");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_time_validity_pass", DbType="TinyInt")]
		public System.Nullable<byte> time_validity_pass
		{
			get
			{
				return this._time_validity_pass;
			}
			set
			{
				if ((this._time_validity_pass != value))
				{
					this.SendPropertyChanging();
					this._time_validity_pass = value;
					this.SendPropertyChanged("time_validity_pass");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Torritix_OOBSystem_Torritix_OOBProvisioningReport", Storage="_Torritix_OOBSystem", ThisKey="fk_system_id", OtherKey="pk_id", IsForeignKey=true)]
		public Torritix_OOBSystem Torritix_OOBSystem
		{
			get
			{
				return this._Torritix_OOBSystem.Entity;
			}
			set
			{
				Torritix_OOBSystem previousValue = this._Torritix_OOBSystem.Entity;
				// As with the task association, a first assignment, even of null, runs this block
				// and locks fk_system_id.
				if (((previousValue != value) 
							|| (this._Torritix_OOBSystem.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before leaving the old system's collection, so
						// that Remove call sees this report already detached.
						this._Torritix_OOBSystem.Entity = null;
						previousValue.Torritix_OOBProvisioningReports.Remove(this);
					}
					this._Torritix_OOBSystem.Entity = value;
					if ((value != null))
					{
						value.Torritix_OOBProvisioningReports.Add(this);
						// The key is copied from the system's pk_id as it stands now, bypassing
						// the fk_system_id setter and its exception.
						this._fk_system_id = value.pk_id;
					}
					else
					{
						// Assigning null resets the key to 0.
						this._fk_system_id = default(int);
					}
					this.SendPropertyChanged("Torritix_OOBSystem");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
