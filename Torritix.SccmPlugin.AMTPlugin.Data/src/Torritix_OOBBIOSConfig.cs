/*
 * Holds one row of the firmware configuration table: flags for continuing on error, for rebooting
 * and for continuing when a firmware attribute is unavailable, plus the key of the owning task.
 * The row sits between two links. Above it is the task, held as an EntityRef that is kept in step
 * with fk_task_id. Below it is a set of attribute rows, held as an EntitySet whose attach and
 * detach callbacks point each child back at this config or clear that link. Each column setter
 * raises the changing and changed notices only when the value really differs.
 */
namespace Torritix.SccmPlugin.AMTPlugin.Data {
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

    [global::System.Data.Linq.Mapping.TableAttribute(Name = "dbo.Torritix_OOBBIOSConfigs")]
    public class Torritix_OOBBIOSConfig : INotifyPropertyChanging, INotifyPropertyChanged
    {
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _pk_id;
		
		private int _fk_task_id;
		
		private byte _continue_on_error;
		
		private byte _reboot;
		
		private byte _continue_on_unavailable_bios_attribute;
		
		/// <summary>
		/// Child attribute rows whose fk_bios_config_id matches this row's pk_id; the set is
		/// created in the constructor, so it is never null.
		/// </summary>
		private EntitySet<Torritix_OOBBIOSAttribute> _Torritix_OOBBIOSAttributes;
		
		private EntityRef<Torritix_OOBTask> _Torritix_OOBTask;
		
		public Torritix_OOBBIOSConfig()
		{
			// The callbacks run whenever an attribute is added to or removed from the set, which
			// keeps each child's parent reference matched to its membership.
			this._Torritix_OOBBIOSAttributes = new EntitySet<Torritix_OOBBIOSAttribute>(new Action<Torritix_OOBBIOSAttribute>(this.attach_Torritix_OOBBIOSAttributes), new Action<Torritix_OOBBIOSAttribute>(this.detach_Torritix_OOBBIOSAttributes));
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
					// Once a task object is loaded or assigned, the key must change through the
					// Torritix_OOBTask property, so a direct write throws.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_continue_on_unavailable_bios_attribute", DbType="TinyInt NOT NULL")]
		public byte continue_on_unavailable_bios_attribute
		{
			get
			{
				return this._continue_on_unavailable_bios_attribute;
			}
			set
			{
				if ((this._continue_on_unavailable_bios_attribute != value))
				{
					this.SendPropertyChanging();
					this._continue_on_unavailable_bios_attribute = value;
					this.SendPropertyChanged("continue_on_unavailable_bios_attribute");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Torritix_OOBBIOSConfig_Torritix_OOBBIOSAttribute", Storage="_Torritix_OOBBIOSAttributes", ThisKey="pk_id", OtherKey="fk_bios_config_id")]
		public EntitySet<Torritix_OOBBIOSAttribute> Torritix_OOBBIOSAttributes
		{
			get
			{
				return this._Torritix_OOBBIOSAttributes;
			}
			set
			{
				// Assign replaces the contents of the existing set instead of swapping in the
				// given object, so the attach and detach callbacks still run for items that come
				// and go.
				this._Torritix_OOBBIOSAttributes.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Torritix_OOBTask_Torritix_OOBBIOSConfig", Storage="_Torritix_OOBTask", ThisKey="fk_task_id", OtherKey="pk_id", IsForeignKey=true)]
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
						// config, so a call back into this setter sees null on both sides and
						// returns without changes.
						this._Torritix_OOBTask.Entity = null;
						previousValue.Torritix_OOBBIOSConfigs.Remove(this);
					}
					this._Torritix_OOBTask.Entity = value;
					if ((value != null))
					{
						value.Torritix_OOBBIOSConfigs.Add(this);
						// The key is copied from the new task, for example 7 when the task's pk_id
						// is 7, and it falls to 0 when the task is null.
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
		
		private void attach_Torritix_OOBBIOSAttributes(Torritix_OOBBIOSAttribute entity)
		{
			// Reports this config as about to change before the child is re-pointed, so the parent
			// also counts as touched.
			this.SendPropertyChanging();
			entity.Torritix_OOBBIOSConfig = this;
		}
		
		private void detach_Torritix_OOBBIOSAttributes(Torritix_OOBBIOSAttribute entity)
		{
			this.SendPropertyChanging();
            // Removing an attribute from the set leaves the attribute with no parent config
            // object.
            entity.Torritix_OOBBIOSConfig = null;
		}
	}
}
