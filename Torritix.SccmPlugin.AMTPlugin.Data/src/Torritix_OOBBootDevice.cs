/*
 * Holds one entry of a boot configuration: a device value, its boot_order position and the key of
 * the owning configuration. The entry points up to its Torritix_OOBBootConfig through an
 * EntityRef. The setter of that reference keeps it, the fk_boot_config_id key and the config's
 * Torritix_OOBBootDevices set in agreement, and it avoids endless calls back and forth with the
 * config's attach and detach callbacks. Column setters raise the changing and changed notices only
 * when a value differs.
 */
namespace Torritix.SccmPlugin.AMTPlugin.Data {
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Torritix_OOBBootDevices")]
	public class Torritix_OOBBootDevice : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _pk_id;
		
		private int _fk_boot_config_id;
		
		private byte _boot_device;
		
		/// <summary>
		/// A byte, so a position runs from 0 to 255.
		/// </summary>
		private byte _boot_order;
		
		private EntityRef<Torritix_OOBBootConfig> _Torritix_OOBBootConfig;
		
		public Torritix_OOBBootDevice()
		{
			// The entry starts with no config loaded or assigned, so fk_boot_config_id may be
			// written directly until a parent object is set.
			this._Torritix_OOBBootConfig = default(EntityRef<Torritix_OOBBootConfig>);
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_fk_boot_config_id", DbType="Int NOT NULL")]
		public int fk_boot_config_id
		{
			get
			{
				return this._fk_boot_config_id;
			}
			set
			{
				if ((this._fk_boot_config_id != value))
				{
					// Once a config object is present, the key may change only through the
					// Torritix_OOBBootConfig property, so a direct write throws.
					if (this._Torritix_OOBBootConfig.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._fk_boot_config_id = value;
					this.SendPropertyChanged("fk_boot_config_id");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_boot_device", DbType="TinyInt NOT NULL")]
		public byte boot_device
		{
			get
			{
				return this._boot_device;
			}
			set
			{
				if ((this._boot_device != value))
				{
					this.SendPropertyChanging();
					this._boot_device = value;
					this.SendPropertyChanged("boot_device");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_boot_order", DbType="TinyInt NOT NULL")]
		public byte boot_order
		{
			get
			{
				return this._boot_order;
			}
			set
			{
				if ((this._boot_order != value))
				{
					this.SendPropertyChanging();
					this._boot_order = value;
					this.SendPropertyChanged("boot_order");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Torritix_OOBBootConfig_Torritix_OOBBootDevice", Storage="_Torritix_OOBBootConfig", ThisKey="fk_boot_config_id", OtherKey="pk_id", IsForeignKey=true)]
		public Torritix_OOBBootConfig Torritix_OOBBootConfig
		{
			get
			{
				return this._Torritix_OOBBootConfig.Entity;
			}
			set
			{
				Torritix_OOBBootConfig previousValue = this._Torritix_OOBBootConfig.Entity;
				if (((previousValue != value) 
							|| (this._Torritix_OOBBootConfig.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared first because Remove runs the old config's
						// detach callback, which sets this property to null again. That inner call
						// sees previous and new values both null with a value already assigned, so
						// it does nothing.
						this._Torritix_OOBBootConfig.Entity = null;
						previousValue.Torritix_OOBBootDevices.Remove(this);
					}
					this._Torritix_OOBBootConfig.Entity = value;
					if ((value != null))
					{
						// Add runs the config's attach callback, which assigns this same config to
						// this property again. The reference already holds it from the line above,
						// so that inner call changes nothing.
						value.Torritix_OOBBootDevices.Add(this);
						// The key follows the config: pk_id 3 gives fk_boot_config_id 3, and a
						// null config resets it to 0.
						this._fk_boot_config_id = value.pk_id;
					}
					else
					{
						this._fk_boot_config_id = default(int);
					}
					this.SendPropertyChanged("Torritix_OOBBootConfig");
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
