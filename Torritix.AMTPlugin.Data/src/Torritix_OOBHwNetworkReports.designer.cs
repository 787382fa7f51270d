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

	[global::System.Data.Linq.Mapping.TableAttribute(Name="Torritix_OOBHwNetworkReports")]
	public partial class Torritix_OOBHwNetworkReports : INotifyPropertyChanging, INotifyPropertyChanged
	{
		private int _pk_id;
		
		private int _fk_system_id;
		
		private System.DateTime _last_updated;
		
		private string _device_id;
		
		private byte _link_technology;
		
		private int _max_speed;
		
		private string _mac_address;
		
		private string _ip_address;
		
		private EntityRef<Torritix_OOBSystems> _Torritix_OOBSystems;

        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

    #region Extensibility Method Definitions
    partial void OnCreated();
    partial void Onpk_idChanging(int value);
    partial void Onpk_idChanged();
    partial void Onfk_system_idChanging(int value);
    partial void Onfk_system_idChanged();
    partial void Onlast_updatedChanging(System.DateTime value);
    partial void Onlast_updatedChanged();
    partial void Ondevice_idChanging(string value);
    partial void Ondevice_idChanged();
    partial void Onlink_technologyChanging(byte value);
    partial void Onlink_technologyChanged();
    partial void Onmax_speedChanging(int value);
    partial void Onmax_speedChanged();
    partial void Onmac_addressChanging(string value);
    partial void Onmac_addressChanged();
    partial void Onip_addressChanging(string value);
    partial void Onip_addressChanged();
    #endregion

		public Torritix_OOBHwNetworkReports()
		{
			this._Torritix_OOBSystems = default(EntityRef<Torritix_OOBSystems>);
			OnCreated();
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="pk_id", Storage="_pk_id", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
		public int Pk_id
		{
			get
			{
				return this._pk_id;
			}
			set
			{
				if ((this._pk_id != value))
				{
					this.Onpk_idChanging(value);
					this.SendPropertyChanging();
					this._pk_id = value;
					this.SendPropertyChanged("Pk_id");
					this.Onpk_idChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="fk_system_id", Storage="_fk_system_id", DbType="Int NOT NULL")]
		public int Fk_system_id
		{
			get
			{
				return this._fk_system_id;
			}
			set
			{
				if ((this._fk_system_id != value))
				{
					if (this._Torritix_OOBSystems.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.Onfk_system_idChanging(value);
					this.SendPropertyChanging();
					this._fk_system_id = value;
					this.SendPropertyChanged("Fk_system_id");
					this.Onfk_system_idChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="last_updated", Storage="_last_updated", DbType="DateTime NOT NULL")]
		public System.DateTime Last_updated
		{
			get
			{
				return this._last_updated;
			}
			set
			{
				if ((this._last_updated != value))
				{
					this.Onlast_updatedChanging(value);
					this.SendPropertyChanging();
					this._last_updated = value;
					this.SendPropertyChanged("Last_updated");
					this.Onlast_updatedChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="device_id", Storage="_device_id", DbType="VarChar(64) NOT NULL", CanBeNull=false)]
		public string Device_id
		{
			get
			{
				return this._device_id;
			}
			set
			{
				if ((this._device_id != value))
				{
					this.Ondevice_idChanging(value);
					this.SendPropertyChanging();
					this._device_id = value;
					this.SendPropertyChanged("Device_id");
					this.Ondevice_idChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="link_technology", Storage="_link_technology", DbType="TinyInt NOT NULL")]
		public byte Link_technology
		{
			get
			{
				return this._link_technology;
			}
			set
			{
				if ((this._link_technology != value))
				{
					this.Onlink_technologyChanging(value);
					this.SendPropertyChanging();
					this._link_technology = value;
					this.SendPropertyChanged("Link_technology");
					this.Onlink_technologyChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="max_speed", Storage="_max_speed", DbType="Int NOT NULL")]
		public int Max_speed
		{
			get
			{
				return this._max_speed;
			}
			set
			{
				if ((this._max_speed != value))
				{
					this.Onmax_speedChanging(value);
					this.SendPropertyChanging();
					this._max_speed = value;
					this.SendPropertyChanged("Max_speed");
					this.Onmax_speedChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="mac_address", Storage="_mac_address", DbType="VarChar(32) NOT NULL", CanBeNull=false)]
		public string Mac_address
		{
			get
			{
				return this._mac_address;
			}
			set
			{
				if ((this._mac_address != value))
				{
					this.Onmac_addressChanging(value);
					this.SendPropertyChanging();
					this._mac_address = value;
					this.SendPropertyChanged("Mac_address");
					this.Onmac_addressChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="ip_address", Storage="_ip_address", DbType="VarChar(64) NOT NULL", CanBeNull=false)]
		public string Ip_address
		{
			get
			{
				return this._ip_address;
			}
			set
			{
				if ((this._ip_address != value))
				{
					this.Onip_addressChanging(value);
					this.SendPropertyChanging();
					this._ip_address = value;
					this.SendPropertyChanged("Ip_address");
					this.Onip_addressChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Torritix_OOBSystems_Torritix_OOBHwNetworkReports", Storage="_Torritix_OOBSystems", ThisKey="Fk_system_id", OtherKey="Pk_id", IsForeignKey=true)]
		public Torritix_OOBSystems Torritix_OOBSystems
		{
			get
			{
				return this._Torritix_OOBSystems.Entity;
			}
			set
			{
				Torritix_OOBSystems previousValue = this._Torritix_OOBSystems.Entity;
				if (((previousValue != value) 
							|| (this._Torritix_OOBSystems.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Torritix_OOBSystems.Entity = null;
						previousValue.Torritix_OOBHwNetworkReports.Remove(this);
					}
					this._Torritix_OOBSystems.Entity = value;
					if ((value != null))
					{
						value.Torritix_OOBHwNetworkReports.Add(this);
						this._fk_system_id = value.Pk_id;
					}
					else
					{
						this._fk_system_id = default(int);
					}
					this.SendPropertyChanged("Torritix_OOBSystems");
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
