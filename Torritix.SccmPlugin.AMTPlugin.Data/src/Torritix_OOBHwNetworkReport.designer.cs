#pragma warning disable 1591

namespace Torritix.SccmPlugin.AMTPlugin.Data
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Torritix_OOBHwNetworkReports")]
	public partial class Torritix_OOBHwNetworkReport : INotifyPropertyChanging, INotifyPropertyChanged
	{
		private int _pk_id;
		
		private int _fk_system_id;
		
		private System.DateTime _last_updated;
		
		private string _device_id;
		
		private byte _link_technology;
		
		private int _max_speed;
		
		private string _mac_address;
		
		private string _ip_address;
		
		private EntityRef<Torritix_OOBSystem> _Torritix_OOBSystem;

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

		public Torritix_OOBHwNetworkReport()
		{
			this._Torritix_OOBSystem = default(EntityRef<Torritix_OOBSystem>);
			OnCreated();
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
					this.Onpk_idChanging(value);
					this.SendPropertyChanging();
					this._pk_id = value;
					this.SendPropertyChanged("pk_id");
					this.Onpk_idChanged();
				}
			}
		}
		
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
					this.Onfk_system_idChanging(value);
					this.SendPropertyChanging();
					this._fk_system_id = value;
					this.SendPropertyChanged("fk_system_id");
					this.Onfk_system_idChanged();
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
				if ((this._last_updated != value))
				{
					this.Onlast_updatedChanging(value);
					this.SendPropertyChanging();
					this._last_updated = value;
					this.SendPropertyChanged("last_updated");
					this.Onlast_updatedChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_device_id", DbType="VarChar(64) NOT NULL", CanBeNull=false)]
		public string device_id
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
					this.SendPropertyChanged("device_id");
					this.Ondevice_idChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_link_technology", DbType="TinyInt NOT NULL")]
		public byte link_technology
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
					this.SendPropertyChanged("link_technology");
					this.Onlink_technologyChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_max_speed", DbType="Int NOT NULL")]
		public int max_speed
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
					this.SendPropertyChanged("max_speed");
					this.Onmax_speedChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_mac_address", DbType="VarChar(32) NOT NULL", CanBeNull=false)]
		public string mac_address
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
					this.SendPropertyChanged("mac_address");
					this.Onmac_addressChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ip_address", DbType="VarChar(64) NOT NULL", CanBeNull=false)]
		public string ip_address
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
					this.SendPropertyChanged("ip_address");
					this.Onip_addressChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Torritix_OOBSystem_Torritix_OOBHwNetworkReport", Storage="_Torritix_OOBSystem", ThisKey="fk_system_id", OtherKey="pk_id", IsForeignKey=true)]
		public Torritix_OOBSystem Torritix_OOBSystem
		{
			get
			{
				return this._Torritix_OOBSystem.Entity;
			}
			set
			{
				Torritix_OOBSystem previousValue = this._Torritix_OOBSystem.Entity;
				if (((previousValue != value) 
							|| (this._Torritix_OOBSystem.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Torritix_OOBSystem.Entity = null;
						previousValue.Torritix_OOBHwNetworkReports.Remove(this);
					}
					this._Torritix_OOBSystem.Entity = value;
					if ((value != null))
					{
						value.Torritix_OOBHwNetworkReports.Add(this);
						this._fk_system_id = value.pk_id;
					}
					else
					{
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
#pragma warning restore 1591
