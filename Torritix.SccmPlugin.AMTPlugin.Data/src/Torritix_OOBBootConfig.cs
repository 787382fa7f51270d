/*
 * Holds one row of the boot configuration table: a persistence value, the continue-on-error and
 * reboot flags, and the key of the owning task, with the boot devices as child rows. The config's
 * EntitySet of Torritix_OOBBootDevice and each device's Torritix_OOBBootConfig property keep each
 * other in step. Adding a device to the set calls attach, which sets the device's parent. That
 * setter then copies this config's pk_id into the device's fk_boot_config_id. As in the other
 * records, the setters raise notices only on a real change.
 */
namespace Torritix.SccmPlugin.AMTPlugin.Data {
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Torritix_OOBBootConfigs")]
	public class Torritix_OOBBootConfig : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _pk_id;
		
		private int _fk_task_id;
		
		/// <summary>
		/// Stored as TinyInt NOT NULL, so the value runs 0–255, is never null and starts at 0 on a
		/// new object.
		/// </summary>
		private byte _persistence;
		
		private byte _continue_on_error;
		
		private byte _reboot;
		
		/// <summary>
		/// Holds the devices whose fk_boot_config_id equals this pk_id; the set does not sort them,
		/// so their order comes from each device's boot_order value.
		/// </summary>
		private EntitySet<Torritix_OOBBootDevice> _Torritix_OOBBootDevices;
		
		private EntityRef<Torritix_OOBTask> _Torritix_OOBTask;
		
		public Torritix_OOBBootConfig()
		{
			// The set is built once here with its attach and detach callbacks, so it is never null
			// and every add or remove reaches the device side.
			this._Torritix_OOBBootDevices = new EntitySet<Torritix_OOBBootDevice>(new Action<Torritix_OOBBootDevice>(this.attach_Torritix_OOBBootDevices), new Action<Torritix_OOBBootDevice>(this.detach_Torritix_OOBBootDevices));
			this._Torritix_OOBTask = default(EntityRef<Torritix_OOBTask>);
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_persistence", DbType="TinyInt NOT NULL")]
		public byte persistence
		{
			get
			{
				return this._persistence;
			}
			set
			{
				if ((this._persistence != value))
				{
					this.SendPropertyChanging();
					this._persistence = value;
					this.SendPropertyChanged("persistence");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_continue_on_error", DbType="TinyInt NOT NULL")]
		public byte continue_on_error
		{
			get
			{
				return this._continue_on_error;
			}
			set
			{
				if ((this._continue_on_error != value))
				{
					this.SendPropertyChanging();
					this._continue_on_error = value;
					this.SendPropertyChanged("continue_on_error");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_reboot", DbType="TinyInt NOT NULL")]
		public byte reboot
		{
			get
			{
				return this._reboot;
			}
			set
			{
				if ((this._reboot != value))
				{
					this.SendPropertyChanging();
					this._reboot = value;
					this.SendPropertyChanged("reboot");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Torritix_OOBBootConfig_Torritix_OOBBootDevice", Storage="_Torritix_OOBBootDevices", ThisKey="pk_id", OtherKey="fk_boot_config_id")]
		public EntitySet<Torritix_OOBBootDevice> Torritix_OOBBootDevices
		{
			get
			{
				return this._Torritix_OOBBootDevices;
			}
			set
			{
				// Assign replaces the contents of the existing set, so the callbacks fire for each
				// device that is added or removed.
				this._Torritix_OOBBootDevices.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Torritix_OOBTask_Torritix_OOBBootConfig", Storage="_Torritix_OOBTask", ThisKey="fk_task_id", OtherKey="pk_id", IsForeignKey=true)]
		public Torritix_OOBTask Torritix_OOBTask
		{
			get
			{
				return this._Torritix_OOBTask.Entity;
			}
			set
			{
				Torritix_OOBTask previousValue = this._Torritix_OOBTask.Entity;
				if (((previousValue != value) 
							|| (this._Torritix_OOBTask.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before the old task's collection drops this
						// config, so a call back into this setter sees null on both sides and does
						// nothing.
						this._Torritix_OOBTask.Entity = null;
						previousValue.Torritix_OOBBootConfigs.Remove(this);
					}
					this._Torritix_OOBTask.Entity = value;
					if ((value != null))
					{
						value.Torritix_OOBBootConfigs.Add(this);
						// The key follows the task's pk_id and falls to 0 when the task is null.
						this._fk_task_id = value.pk_id;
					}
					else
					{
						this._fk_task_id = default(int);
					}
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
		
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		private void attach_Torritix_OOBBootDevices(Torritix_OOBBootDevice entity)
		{
			// For a config with pk_id 3, adding a device ends with the device's fk_boot_config_id
			// set to 3, by way of the device's Torritix_OOBBootConfig setter.
			this.SendPropertyChanging();
			entity.Torritix_OOBBootConfig = this;
		}
		
		private void detach_Torritix_OOBBootDevices(Torritix_OOBBootDevice entity)
		{
			this.SendPropertyChanging();
			// Removal sets the device's parent to null, and the device's setter then resets its
			// fk_boot_config_id to 0.
			entity.Torritix_OOBBootConfig = null;
		}
	}
}
