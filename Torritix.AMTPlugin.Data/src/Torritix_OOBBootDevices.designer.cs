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

	[global::System.Data.Linq.Mapping.TableAttribute(Name="Torritix_OOBBootDevices")]
	public class Torritix_OOBBootDevices : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Pk_id;
		
		private int _Fk_boot_config_id;
		
		private byte _Boot_device;
		
		private byte _Boot_order;
		
		private EntityRef<Torritix_OOBBootConfigs> _Torritix_OOBBootConfigs;
	
		public Torritix_OOBBootDevices()
		{
			this._Torritix_OOBBootConfigs = default(EntityRef<Torritix_OOBBootConfigs>);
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
                if (this._Pk_id != value)
                {
                    this.SendPropertyChanging();
                    this._Pk_id = value;
                    this.SendPropertyChanged("Pk_id");
                }
            }
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="fk_boot_config_id", Storage="_Fk_boot_config_id", DbType="Int NOT NULL")]
		public int Fk_boot_config_id
		{
			get
			{
				return this._Fk_boot_config_id;
			}
            set
            {
                if (this._Fk_boot_config_id != value)
                {
                    this.SendPropertyChanging();
                    this._Fk_boot_config_id = value;
                    this.SendPropertyChanged("Fk_boot_config_id");
                }
            }
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="boot_device", Storage="_Boot_device", DbType="TinyInt NOT NULL")]
		public byte Boot_device
		{
			get
			{
				return this._Boot_device;
			}
            set
            {
                if (this._Boot_device != value)
                {
                    this.SendPropertyChanging();
                    this._Boot_device = value;
                    this.SendPropertyChanged("Boot_device");
                }
            }
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="boot_order", Storage="_Boot_order", DbType="TinyInt NOT NULL")]
		public byte Boot_order
		{
			get
			{
				return this._Boot_order;
			}
            set
            {
                if (this._Boot_order != value)
                {
                    this.SendPropertyChanging();
                    this._Boot_order = value;
                    this.SendPropertyChanged("Boot_order");
                }
            }
		}

		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Torritix_OOBBootConfigs_Torritix_OOBBootDevices", Storage="_Torritix_OOBBootConfigs", ThisKey="Fk_boot_config_id", OtherKey="Pk_id", IsForeignKey=true)]
		public Torritix_OOBBootConfigs Torritix_OOBBootConfigs
		{
			get
			{
				return this._Torritix_OOBBootConfigs.Entity;
			}
			set
            {
                Torritix_OOBBootConfigs previousValue = this._Torritix_OOBBootConfigs.Entity;
				if (((previousValue != value) 
							|| (this._Torritix_OOBBootConfigs.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Torritix_OOBBootConfigs.Entity = null;
						previousValue.Torritix_OOBBootDevices.Remove(this);
					}
					this._Torritix_OOBBootConfigs.Entity = value;
					if ((value != null))
					{
						value.Torritix_OOBBootDevices.Add(this);
						this._Fk_boot_config_id = value.Pk_id;
					}
					else
					{
						this._Fk_boot_config_id = default(int);
					}
					this.SendPropertyChanged("Torritix_OOBBootConfigs");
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
#pragma warning restore 1591
