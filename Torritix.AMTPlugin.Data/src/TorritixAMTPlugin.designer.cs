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
	public class Torritix_OOBBatteryReports: INotifyPropertyChanging, INotifyPropertyChanged
	{
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

		private int _Pk_id;
		
		private int _Fk_system_id;
		
		private System.DateTime _Last_updated;
		
		private string _Device_ID;
		
		private string _Element_name;
		
		private byte _Chemistry;
		
		private int _Design_capacity;
		
		private int _Full_charge_capacity;
		
		private byte _Op_status;
		
		private byte _Health_state;
		
		private byte _Enabled_state;
		
		private byte _Requested_state;
		
		private byte _Battery_status;
		
		private byte _Charging_status;
		
		private byte _Charge_remaining;
		
		private EntityRef<Torritix_OOBSystems> _Torritix_OOBSystems;

		public Torritix_OOBBatteryReports()
		{
			this._Torritix_OOBSystems = default(EntityRef<Torritix_OOBSystems>);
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="fk_system_id", Storage="_Fk_system_id", DbType="Int NOT NULL")]
		public int Fk_system_id
		{
			get
			{
				return this._Fk_system_id;
			}
			set
			{
				if ((this._Fk_system_id != value))
				{
					if (this._Torritix_OOBSystems.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._Fk_system_id = value;
					this.SendPropertyChanged("Fk_system_id");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="last_updated", Storage="_Last_updated", DbType="DateTime NOT NULL")]
		public System.DateTime Last_updated
		{
			get
			{
				return this._Last_updated;
			}
			set
			{
				if ((this._Last_updated != value))
				{
					this.SendPropertyChanging();
					this._Last_updated = value;
					this.SendPropertyChanged("Last_updated");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="device_ID", Storage="_Device_ID", DbType="NVarChar(32) NOT NULL", CanBeNull=false)]
		public string Device_ID
		{
			get
			{
				return this._Device_ID;
			}
			set
			{
				if ((this._Device_ID != value))
				{
					this.SendPropertyChanging();
					this._Device_ID = value;
					this.SendPropertyChanged("Device_ID");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="element_name", Storage="_Element_name", DbType="NVarChar(32)")]
		public string Element_name
		{
			get
			{
				return this._Element_name;
			}
			set
			{
				if ((this._Element_name != value))
				{
					this.SendPropertyChanging();
					this._Element_name = value;
					this.SendPropertyChanged("Element_name");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="chemistry", Storage="_Chemistry", DbType="TinyInt NOT NULL")]
		public byte Chemistry
		{
			get
			{
				return this._Chemistry;
			}
			set
			{
				if ((this._Chemistry != value))
				{
					this.SendPropertyChanging();
					this._Chemistry = value;
					this.SendPropertyChanged("Chemistry");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="design_capacity", Storage="_Design_capacity", DbType="Int NOT NULL")]
		public int Design_capacity
		{
			get
			{
				return this._Design_capacity;
			}
			set
			{
				if ((this._Design_capacity != value))
				{
					this.SendPropertyChanging();
					this._Design_capacity = value;
					this.SendPropertyChanged("Design_capacity");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="full_charge_capacity", Storage="_Full_charge_capacity", DbType="Int NOT NULL")]
		public int Full_charge_capacity
		{
			get
			{
				return this._Full_charge_capacity;
			}
			set
			{
				if ((this._Full_charge_capacity != value))
				{
					this.SendPropertyChanging();
					this._Full_charge_capacity = value;
					this.SendPropertyChanged("Full_charge_capacity");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="op_status", Storage="_Op_status", DbType="TinyInt NOT NULL")]
		public byte Op_status
		{
			get
			{
				return this._Op_status;
			}
			set
			{
				if ((this._Op_status != value))
				{
					this.SendPropertyChanging();
					this._Op_status = value;
					this.SendPropertyChanged("Op_status");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="health_state", Storage="_Health_state", DbType="TinyInt NOT NULL")]
		public byte Health_state
		{
			get
			{
				return this._Health_state;
			}
			set
			{
				if ((this._Health_state != value))
				{
					this.SendPropertyChanging();
					this._Health_state = value;
					this.SendPropertyChanged("Health_state");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="enabled_state", Storage="_Enabled_state", DbType="TinyInt NOT NULL")]
		public byte Enabled_state
		{
			get
			{
				return this._Enabled_state;
			}
			set
			{
				if ((this._Enabled_state != value))
				{
					this.SendPropertyChanging();
					this._Enabled_state = value;
					this.SendPropertyChanged("Enabled_state");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="requested_state", Storage="_Requested_state", DbType="TinyInt NOT NULL")]
		public byte Requested_state
		{
			get
			{
				return this._Requested_state;
			}
			set
			{
				if ((this._Requested_state != value))
				{
					this.SendPropertyChanging();
					this._Requested_state = value;
					this.SendPropertyChanged("Requested_state");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="battery_status", Storage="_Battery_status", DbType="TinyInt NOT NULL")]
		public byte Battery_status
		{
			get
			{
				return this._Battery_status;
			}
			set
			{
				if ((this._Battery_status != value))
				{
					this.SendPropertyChanging();
					this._Battery_status = value;
					this.SendPropertyChanged("Battery_status");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="charging_status", Storage="_Charging_status", DbType="TinyInt NOT NULL")]
		public byte Charging_status
		{
			get
			{
				return this._Charging_status;
			}
			set
			{
				if ((this._Charging_status != value))
				{
					this.SendPropertyChanging();
					this._Charging_status = value;
					this.SendPropertyChanged("Charging_status");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="charge_remaining", Storage="_Charge_remaining", DbType="TinyInt NOT NULL")]
		public byte Charge_remaining
		{
			get
			{
				return this._Charge_remaining;
			}
			set
			{
				if ((this._Charge_remaining != value))
				{
					this.SendPropertyChanging();
					this._Charge_remaining = value;
					this.SendPropertyChanged("Charge_remaining");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Torritix_OOBSystems_Torritix_OOBBatteryReports", Storage="_Torritix_OOBSystems", ThisKey="Fk_system_id", OtherKey="Pk_id", IsForeignKey=true)]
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
						previousValue.Torritix_OOBBatteryReports.Remove(this);
					}
					this._Torritix_OOBSystems.Entity = value;
					if ((value != null))
					{
						value.Torritix_OOBBatteryReports.Add(this);
						this._Fk_system_id = value.Pk_id;
					}
					else
					{
						this._Fk_system_id = default(int);
					}
					this.SendPropertyChanged("Torritix_OOBSystems");
				}
			}
		}

		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}

	[global::System.Data.Linq.Mapping.TableAttribute()]
	public class Torritix_OOBBIOSAttributes: INotifyPropertyChanging, INotifyPropertyChanged
	{
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

		private int _Pk_id;
		
		private int _Fk_bios_config_id;
		
		private string _Attribute_name;
		
		private string _Attribute_value;
		
		private EntityRef<Torritix_OOBBIOSConfigs> _Torritix_OOBBIOSConfigs;

		public Torritix_OOBBIOSAttributes()
		{
			this._Torritix_OOBBIOSConfigs = default(EntityRef<Torritix_OOBBIOSConfigs>);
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="fk_bios_config_id", Storage="_Fk_bios_config_id", DbType="Int NOT NULL")]
		public int Fk_bios_config_id
		{
			get
			{
				return this._Fk_bios_config_id;
			}
			set
			{
				if ((this._Fk_bios_config_id != value))
				{
					if (this._Torritix_OOBBIOSConfigs.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._Fk_bios_config_id = value;
					this.SendPropertyChanged("Fk_bios_config_id");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="attribute_name", Storage="_Attribute_name", DbType="NVarChar(64) NOT NULL", CanBeNull=false)]
		public string Attribute_name
		{
			get
			{
				return this._Attribute_name;
			}
			set
			{
				if ((this._Attribute_name != value))
				{
					this.SendPropertyChanging();
					this._Attribute_name = value;
					this.SendPropertyChanged("Attribute_name");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="attribute_value", Storage="_Attribute_value", DbType="NVarChar(64) NOT NULL", CanBeNull=false)]
		public string Attribute_value
		{
			get
			{
				return this._Attribute_value;
			}
			set
			{
				if ((this._Attribute_value != value))
				{
					this.SendPropertyChanging();
					this._Attribute_value = value;
					this.SendPropertyChanged("Attribute_value");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Torritix_OOBBIOSConfigs_Torritix_OOBBIOSAttributes", Storage="_Torritix_OOBBIOSConfigs", ThisKey="Fk_bios_config_id", OtherKey="Pk_id", IsForeignKey=true)]
		public Torritix_OOBBIOSConfigs Torritix_OOBBIOSConfigs
		{
			get
			{
				return this._Torritix_OOBBIOSConfigs.Entity;
			}
			set
			{
				Torritix_OOBBIOSConfigs previousValue = this._Torritix_OOBBIOSConfigs.Entity;
				if (((previousValue != value) 
							|| (this._Torritix_OOBBIOSConfigs.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Torritix_OOBBIOSConfigs.Entity = null;
						previousValue.Torritix_OOBBIOSAttributes.Remove(this);
					}
					this._Torritix_OOBBIOSConfigs.Entity = value;
					if ((value != null))
					{
						value.Torritix_OOBBIOSAttributes.Add(this);
						this._Fk_bios_config_id = value.Pk_id;
					}
					else
					{
						this._Fk_bios_config_id = default(int);
					}
					this.SendPropertyChanged("Torritix_OOBBIOSConfigs");
				}
			}
		}

		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}

	[global::System.Data.Linq.Mapping.DatabaseAttribute(Name="torritix_oob")]
	public class TorritixAMTPlugin : System.Data.Linq.DataContext
	{
		private static MappingSource mappingSource = new AttributeMappingSource();

		public TorritixAMTPlugin() : 
				base(global::Torritix.AMTPlugin.Data.Properties.Settings.Default.torritix_oobConnectionString, mappingSource)
		{
		}

		public TorritixAMTPlugin(string connection) : 
				base(connection, mappingSource)
		{
		}

		public TorritixAMTPlugin(System.Data.IDbConnection connection) : 
				base(connection, mappingSource)
		{
		}
		
		public TorritixAMTPlugin(string connection, MappingSource mappingSource) : 
				base(connection, mappingSource)
		{
		}

		public TorritixAMTPlugin(System.Data.IDbConnection connection, MappingSource mappingSource) : 
				base(connection, mappingSource)
		{
		}
		
		public global::System.Data.Linq.Table<Torritix_OOBBatteryReports> Torritix_OOBBatteryReports
		{
			get
			{
				return this.GetTable<Torritix_OOBBatteryReports>();
			}
		}

		public global::System.Data.Linq.Table<Torritix_OOBBIOSAttributes> Torritix_OOBBIOSAttributes
		{
			get
			{
				return this.GetTable<Torritix_OOBBIOSAttributes>();
			}
		}

		public global::System.Data.Linq.Table<Torritix_OOBBIOSConfigPasswords> Torritix_OOBBIOSConfigPasswords
		{
			get
			{
				return this.GetTable<Torritix_OOBBIOSConfigPasswords>();
			}
		}
		
		public global::System.Data.Linq.Table<Torritix_OOBBIOSConfigs> Torritix_OOBBIOSConfigs
		{
			get
			{
				return this.GetTable<Torritix_OOBBIOSConfigs>();
			}
		}
		
		public global::System.Data.Linq.Table<Torritix_OOBBootConfigs> Torritix_OOBBootConfigs
		{
			get
			{
				return this.GetTable<Torritix_OOBBootConfigs>();
			}
		}
		
		public global::System.Data.Linq.Table<Torritix_OOBBootDevices> Torritix_OOBBootDevices
		{
			get
			{
				return this.GetTable<Torritix_OOBBootDevices>();
			}
		}
		
		public global::System.Data.Linq.Table<Torritix_OOBCertificateLocation> Torritix_OOBCertificateLocation
		{
			get
			{
				return this.GetTable<Torritix_OOBCertificateLocation>();
			}
		}
		
		public global::System.Data.Linq.Table<Torritix_OOBClients> Torritix_OOBClients
		{
			get
			{
				return this.GetTable<Torritix_OOBClients>();
			}
		}
		
		public global::System.Data.Linq.Table<Torritix_OOBConnections> Torritix_OOBConnections
		{
			get
			{
				return this.GetTable<Torritix_OOBConnections>();
			}
		}

		public global::System.Data.Linq.Table<Torritix_OOBCountryCode> Torritix_OOBCountryCode
		{
			get
			{
				return this.GetTable<Torritix_OOBCountryCode>();
			}
		}

		public global::System.Data.Linq.Table<Torritix_OOBHwCdDvdReports> Torritix_OOBHwCdDvdReports
		{
			get
			{
				return this.GetTable<Torritix_OOBHwCdDvdReports>();
			}
		}
		
		public global::System.Data.Linq.Table<Torritix_OOBHwHddReports> Torritix_OOBHwHddReports
		{
			get
			{
				return this.GetTable<Torritix_OOBHwHddReports>();
			}
		}
		
		public global::System.Data.Linq.Table<Torritix_OOBHwMemoryReports> Torritix_OOBHwMemoryReports
		{
			get
			{
				return this.GetTable<Torritix_OOBHwMemoryReports>();
			}
		}
		
		public global::System.Data.Linq.Table<Torritix_OOBHwNetworkReports> Torritix_OOBHwNetworkReports
		{
			get
			{
				return this.GetTable<Torritix_OOBHwNetworkReports>();
			}
		}
		
		public global::System.Data.Linq.Table<Torritix_OOBHwProcessorReports> Torritix_OOBHwProcessorReports
		{
			get
			{
				return this.GetTable<Torritix_OOBHwProcessorReports>();
			}
		}
		
		public global::System.Data.Linq.Table<Torritix_OOBIntelManageabilityConfigs> Torritix_OOBIntelManageabilityConfigs
		{
			get
			{
				return this.GetTable<Torritix_OOBIntelManageabilityConfigs>();
			}
		}
		
		public global::System.Data.Linq.Table<Torritix_OOBIntelManageabilityReports> Torritix_OOBIntelManageabilityReports
		{
			get
			{
				return this.GetTable<Torritix_OOBIntelManageabilityReports>();
			}
		}
		
		public global::System.Data.Linq.Table<Torritix_OOBKvmSettings> Torritix_OOBKvmSettings
		{
			get
			{
				return this.GetTable<Torritix_OOBKvmSettings>();
			}
		}
		
		public global::System.Data.Linq.Table<Torritix_OOBPowerCommands> Torritix_OOBPowerCommands
		{
			get
			{
				return this.GetTable<Torritix_OOBPowerCommands>();
			}
		}
		
		public global::System.Data.Linq.Table<Torritix_OOBProvisioningReports> Torritix_OOBProvisioningReports
		{
			get
			{
				return this.GetTable<Torritix_OOBProvisioningReports>();
			}
		}
		
		public global::System.Data.Linq.Table<Torritix_OOBSystems> Torritix_OOBSystems
		{
			get
			{
				return this.GetTable<Torritix_OOBSystems>();
			}
		}
		
		public global::System.Data.Linq.Table<Torritix_OOBTasks> Torritix_OOBTasks
		{
			get
			{
				return this.GetTable<Torritix_OOBTasks>();
			}
		}
		
		public global::System.Data.Linq.Table<Torritix_OOBTaskList> Torritix_OOBTaskLists
		{
			get
			{
				return this.GetTable<Torritix_OOBTaskList>();
			}
		}
		
		public global::System.Data.Linq.Table<v_TORRITIX_AMT_GS_COMPUTER_SYSTEM> v_TORRITIX_AMT_GS_COMPUTER_SYSTEMs
		{
			get
			{
				return this.GetTable<v_TORRITIX_AMT_GS_COMPUTER_SYSTEM>();
			}
		}
	}
}
#pragma warning restore 1591
