/*
 * Maps one table row of firmware-settings work for a scheduled task onto a LINQ to SQL entity that
 * owns a collection of Torritix_OOBBIOSAttributes rows and belongs to one Torritix_OOBTasks
 * parent. Column setters raise PropertyChanging before a real change and PropertyChanged after it,
 * so a DataContext can track edits. Both the child collection and the parent reference keep the
 * two ends of their link matched. Adding or removing an attribute rewrites that attribute's
 * back-reference through private callbacks, and assigning a task moves this row between the tasks'
 * collections and copies the task's key.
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
	public class Torritix_OOBBIOSConfigs : INotifyPropertyChanging, INotifyPropertyChanged
	{
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Pk_id;
		
		private int _Fk_task_id;
		
		private byte _Continue_on_error;
		
		private byte _Continue_on_unavailable_bios_attribute;
		
		private byte _Reboot;
		
		/// <summary>
		/// Holds child rows whose Fk_bios_config_id equals this row's Pk_id; under a DataContext
		/// they are loaded on first use.
		/// </summary>
		private EntitySet<Torritix_OOBBIOSAttributes> _Torritix_OOBBIOSAttributes;
		
		private EntityRef<Torritix_OOBTasks> _Torritix_OOBTasks;
		
		public Torritix_OOBBIOSConfigs()
		{
			// Passing attach and detach callbacks makes every Add or Remove on the collection also
			// set or clear the child's Torritix_OOBBIOSConfigs reference, so the two sides stay
			// matched.
			this._Torritix_OOBBIOSAttributes = new EntitySet<Torritix_OOBBIOSAttributes>(new Action<Torritix_OOBBIOSAttributes>(this.attach_Torritix_OOBBIOSAttributes), new Action<Torritix_OOBBIOSAttributes>(this.detach_Torritix_OOBBIOSAttributes));
			this._Torritix_OOBTasks = default(EntityRef<Torritix_OOBTasks>);
		}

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

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="continue_on_unavailable_bios_attribute", Storage="_Continue_on_unavailable_bios_attribute", DbType="TinyInt NOT NULL")]
		public byte Continue_on_unavailable_bios_attribute
		{
			get
			{
				return this._Continue_on_unavailable_bios_attribute;
			}
			set
			{
				if ((this._Continue_on_unavailable_bios_attribute != value))
				{
					this.SendPropertyChanging();
					this._Continue_on_unavailable_bios_attribute = value;
					this.SendPropertyChanged("Continue_on_unavailable_bios_attribute");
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
		/// Has no IsForeignKey: this is the parent end, and the key lives in each attribute's
		/// Fk_bios_config_id.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Torritix_OOBBIOSConfigs_Torritix_OOBBIOSAttributes", Storage="_Torritix_OOBBIOSAttributes", ThisKey="Pk_id", OtherKey="Fk_bios_config_id")]
		public EntitySet<Torritix_OOBBIOSAttributes> Torritix_OOBBIOSAttributes
		{
			get
			{
				return this._Torritix_OOBBIOSAttributes;
			}
			set
			{
				// Assign replaces the set's contents with the items of value instead of swapping
				// the EntitySet object, so the callbacks run for each removed and added item and
				// the field keeps its identity.
				this._Torritix_OOBBIOSAttributes.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Torritix_OOBTasks_Torritix_OOBBIOSConfigs", Storage="_Torritix_OOBTasks", ThisKey="Fk_task_id", OtherKey="Pk_id", IsForeignKey=true)]
		public Torritix_OOBTasks Torritix_OOBTasks
		{
			get
			{
				return this._Torritix_OOBTasks.Entity;
			}
			set
			{
				Torritix_OOBTasks previousValue = this._Torritix_OOBTasks.Entity;
				// The guard also passes when no task was ever loaded or assigned, so a first null
				// assignment still runs and sets Fk_task_id to 0.
				if (((previousValue != value) 
							|| (this._Torritix_OOBTasks.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// Clearing the reference before Remove turns any reentrant null assignment
						// from the old parent's collection into a no-op.
						this._Torritix_OOBTasks.Entity = null;
						previousValue.Torritix_OOBBIOSConfigs.Remove(this);
					}
					this._Torritix_OOBTasks.Entity = value;
					if ((value != null))
					{
						value.Torritix_OOBBIOSConfigs.Add(this);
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
		
		/// <summary>
		/// Runs on Add: announces a pending change on this config, then points the added attribute
		/// at this object.
		/// </summary>
		private void attach_Torritix_OOBBIOSAttributes(Torritix_OOBBIOSAttributes entity)
		{
			this.SendPropertyChanging();
			entity.Torritix_OOBBIOSConfigs = this;
		}
		
		/// <summary>
		/// Runs on Remove: announces a pending change, then clears the removed attribute's link to
		/// this config.
		/// </summary>
		private void detach_Torritix_OOBBIOSAttributes(Torritix_OOBBIOSAttributes entity)
		{
			this.SendPropertyChanging();
			entity.Torritix_OOBBIOSConfigs = null;
		}
	}
}
#pragma warning restore 1591
