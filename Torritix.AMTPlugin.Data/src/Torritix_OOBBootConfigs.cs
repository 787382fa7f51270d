/*
 * Maps one table row of boot-order work for a scheduled task onto a LINQ to SQL entity. The row
 * holds a persistence value, continue-on-error and reboot flags, an owned collection of
 * Torritix_OOBBootDevices rows and a single Torritix_OOBTasks parent. Column setters fire
 * PropertyChanging and PropertyChanged only on a real change, with the changing event first so a
 * DataContext can snapshot old values. Device rows join through their Fk_boot_config_id to this
 * row's Pk_id, and the collection's callbacks and the task setter keep both ends of each link
 * matched.
 */
#pragma warning disable 1591

namespace Torritix.AMTPlugin.Data
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute()]
	public class Torritix_OOBBootConfigs : INotifyPropertyChanging, INotifyPropertyChanged
	{
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Pk_id;
		
		private int _Fk_task_id;
		
		/// <summary>
		/// Stored as a TinyInt NOT NULL byte, so any value from 0 to 255 is accepted with no check
		/// here.
		/// </summary>
		private byte _Persistence;
		
		private byte _Continue_on_error;
		
		private byte _Reboot;
		
		private EntitySet<Torritix_OOBBootDevices> _Torritix_OOBBootDevices;
		
		private EntityRef<Torritix_OOBTasks> _Torritix_OOBTasks;
		
		public Torritix_OOBBootConfigs()
		{
			// The collection's attach and detach callbacks give each added device a reference to
			// this config and take that reference away from each removed device.
			this._Torritix_OOBBootDevices = new EntitySet<Torritix_OOBBootDevices>(new Action<Torritix_OOBBootDevices>(this.attach_Torritix_OOBBootDevices), new Action<Torritix_OOBBootDevices>(this.detach_Torritix_OOBBootDevices));
			this._Torritix_OOBTasks = default(EntityRef<Torritix_OOBTasks>);
		}

		/// <summary>
		/// The database generates the key on insert and AutoSync.OnInsert writes it back, so it
		/// reads 0 on a new object until SubmitChanges inserts the row.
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
				if ((this._Pk_id != value))
				{
					this.SendPropertyChanging();
					this._Pk_id = value;
					this.SendPropertyChanged("Pk_id");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="fk_task_id", Storage="_Fk_task_id", DbType="Int NOT NULL")]
		public int Fk_task_id
		{
			get
			{
				return this._Fk_task_id;
			}
			set
			{
				if ((this._Fk_task_id != value))
				{
					if (this._Torritix_OOBTasks.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._Fk_task_id = value;
					this.SendPropertyChanged("Fk_task_id");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="persistence", Storage="_Persistence", DbType="TinyInt NOT NULL")]
		public byte Persistence
		{
			get
			{
				return this._Persistence;
			}
			set
			{
				if ((this._Persistence != value))
				{
					this.SendPropertyChanging();
					this._Persistence = value;
					this.SendPropertyChanged("Persistence");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="continue_on_error", Storage="_Continue_on_error", DbType="TinyInt NOT NULL")]
		public byte Continue_on_error
		{
			get
			{
				return this._Continue_on_error;
			}
			set
			{
				if ((this._Continue_on_error != value))
				{
					this.SendPropertyChanging();
					this._Continue_on_error = value;
					this.SendPropertyChanged("Continue_on_error");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="reboot", Storage="_Reboot", DbType="TinyInt NOT NULL")]
		public byte Reboot
		{
			get
			{
				return this._Reboot;
			}
			set
			{
				if ((this._Reboot != value))
				{
					this.SendPropertyChanging();
					this._Reboot = value;
					this.SendPropertyChanged("Reboot");
				}
			}
		}
		
		/// <summary>
		/// This is the parent end of the link: devices match when their Fk_boot_config_id equals
		/// this Pk_id.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Torritix_OOBBootConfigs_Torritix_OOBBootDevices", Storage="_Torritix_OOBBootDevices", ThisKey="Pk_id", OtherKey="Fk_boot_config_id")]
		public EntitySet<Torritix_OOBBootDevices> Torritix_OOBBootDevices
		{
			get
			{
				return this._Torritix_OOBBootDevices;
			}
			set
			{
				// Assign copies value's items into the existing set, running the detach callback
				// for devices dropped and the attach callback for devices added.
				this._Torritix_OOBBootDevices.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Torritix_OOBTasks_Torritix_OOBBootConfigs", Storage="_Torritix_OOBTasks", ThisKey="Fk_task_id", OtherKey="Pk_id", IsForeignKey=true)]
		public Torritix_OOBTasks Torritix_OOBTasks
		{
			get
			{
				return this._Torritix_OOBTasks.Entity;
			}
			set
			{
				Torritix_OOBTasks previousValue = this._Torritix_OOBTasks.Entity;
				// Runs on a real change or on the very first assignment, so even a first
				// assignment of null clears Fk_task_id to 0.
				if (((previousValue != value) 
							|| (this._Torritix_OOBTasks.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// Emptying the reference before Remove means any callback that sets this
						// property back to null finds nothing changed and returns.
						this._Torritix_OOBTasks.Entity = null;
						previousValue.Torritix_OOBBootConfigs.Remove(this);
					}
					this._Torritix_OOBTasks.Entity = value;
					if ((value != null))
					{
						value.Torritix_OOBBootConfigs.Add(this);
						// The key follows the new task's current Pk_id; a task with Pk_id 7 gives
						// Fk_task_id 7.
						this._Fk_task_id = value.Pk_id;
					}
					else
					{
						this._Fk_task_id = default(int);
					}
					this.SendPropertyChanged("Torritix_OOBTasks");
				}
			}
		}
		
		public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
		
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		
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
				this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
		
		private void attach_Torritix_OOBBootDevices(Torritix_OOBBootDevices entity)
		{
			this.SendPropertyChanging();
			entity.Torritix_OOBBootConfigs = this;
		}
		
		private void detach_Torritix_OOBBootDevices(Torritix_OOBBootDevices entity)
		{
			this.SendPropertyChanging();
			entity.Torritix_OOBBootConfigs = null;
		}
	}
}
#pragma warning restore 1591
