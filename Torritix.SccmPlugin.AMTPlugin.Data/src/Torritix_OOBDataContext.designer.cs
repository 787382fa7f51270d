#pragma warning disable 1591

namespace Torritix.SccmPlugin.AMTPlugin.Data
{
	using System;
	using System.ComponentModel;
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Linq.Expressions;
	
	
	[global::System.Data.Linq.Mapping.DatabaseAttribute(Name="torritix_oob")]
	public class Torritix_OOBDataContext : System.Data.Linq.DataContext
	{
		
		private static System.Data.Linq.Mapping.MappingSource mappingSource = new AttributeMappingSource();
		
		public Torritix_OOBDataContext(string connection) : 
				base(connection, mappingSource)
		{
		}

		public Torritix_OOBDataContext(System.Data.IDbConnection connection) : 
				base(connection, mappingSource)
		{
		}

		public Torritix_OOBDataContext(string connection, System.Data.Linq.Mapping.MappingSource mappingSource) : 
				base(connection, mappingSource)
		{
		}

		public Torritix_OOBDataContext(System.Data.IDbConnection connection, System.Data.Linq.Mapping.MappingSource mappingSource) : 
				base(connection, mappingSource)
		{
		}

		public System.Data.Linq.Table<Computer_System_DATA> Computer_System_DATAs
		{
			get
			{
				return this.GetTable<Computer_System_DATA>();
			}
		}

		public System.Data.Linq.Table<System_Enclosure_DATA> System_Enclosure_DATAs
		{
			get
			{
				return this.GetTable<System_Enclosure_DATA>();
			}
		}

		public System.Data.Linq.Table<Computer_System_HIST> Computer_System_HISTs
		{
			get
			{
				return this.GetTable<Computer_System_HIST>();
			}
		}

		public System.Data.Linq.Table<Torritix_OOBBatteryReport> Torritix_OOBBatteryReports
		{
			get
			{
				return this.GetTable<Torritix_OOBBatteryReport>();
			}
		}

		public System.Data.Linq.Table<Torritix_OOBBIOSAttribute> Torritix_OOBBIOSAttributes
		{
			get
			{
				return this.GetTable<Torritix_OOBBIOSAttribute>();
			}
		}

		public System.Data.Linq.Table<Torritix_OOBBIOSConfigPassword> Torritix_OOBBIOSConfigPasswords
		{
			get
			{
				return this.GetTable<Torritix_OOBBIOSConfigPassword>();
			}
		}

		public System.Data.Linq.Table<Torritix_OOBBIOSConfig> Torritix_OOBBIOSConfigs
		{
			get
			{
				return this.GetTable<Torritix_OOBBIOSConfig>();
			}
		}

		public System.Data.Linq.Table<Torritix_OOBBootConfig> Torritix_OOBBootConfigs
		{
			get
			{
				return this.GetTable<Torritix_OOBBootConfig>();
			}
		}

		public System.Data.Linq.Table<Torritix_OOBBootDevice> Torritix_OOBBootDevices
		{
			get
			{
				return this.GetTable<Torritix_OOBBootDevice>();
			}
		}

		public System.Data.Linq.Table<Torritix_OOBClient> Torritix_OOBClients
		{
			get
			{
				return this.GetTable<Torritix_OOBClient>();
			}
		}

		public System.Data.Linq.Table<Torritix_OOBConnection> Torritix_OOBConnections
		{
			get
			{
				return this.GetTable<Torritix_OOBConnection>();
			}
		}

		public System.Data.Linq.Table<Torritix_OOBHwCdDvdReport> Torritix_OOBHwCdDvdReports
		{
			get
			{
				return this.GetTable<Torritix_OOBHwCdDvdReport>();
			}
		}

		public System.Data.Linq.Table<Torritix_OOBHwHddReport> Torritix_OOBHwHddReports
		{
			get
			{
				return this.GetTable<Torritix_OOBHwHddReport>();
			}
		}

		public System.Data.Linq.Table<Torritix_OOBHwMemoryReport> Torritix_OOBHwMemoryReports
		{
			get
			{
				return this.GetTable<Torritix_OOBHwMemoryReport>();
			}
		}

		public System.Data.Linq.Table<Torritix_OOBHwNetworkReport> Torritix_OOBHwNetworkReports
		{
			get
			{
				return this.GetTable<Torritix_OOBHwNetworkReport>();
			}
		}

		public System.Data.Linq.Table<Torritix_OOBHwProcessorReport> Torritix_OOBHwProcessorReports
		{
			get
			{
				return this.GetTable<Torritix_OOBHwProcessorReport>();
			}
		}

		public System.Data.Linq.Table<Torritix_OOBIntelManageabilityConfig> Torritix_OOBIntelManageabilityConfigs
		{
			get
			{
				return this.GetTable<Torritix_OOBIntelManageabilityConfig>();
			}
		}

		public System.Data.Linq.Table<Torritix_OOBIntelManageabilityReport> Torritix_OOBIntelManageabilityReports
		{
			get
			{
				return this.GetTable<Torritix_OOBIntelManageabilityReport>();
			}
		}

		public System.Data.Linq.Table<Torritix_OOBKvmSetting> Torritix_OOBKvmSettings
		{
			get
			{
				return this.GetTable<Torritix_OOBKvmSetting>();
			}
		}

		public System.Data.Linq.Table<Torritix_OOBPowerCommand> Torritix_OOBPowerCommands
		{
			get
			{
				return this.GetTable<Torritix_OOBPowerCommand>();
			}
		}

		public System.Data.Linq.Table<Torritix_OOBProvisioningReport> Torritix_OOBProvisioningReports
		{
			get
			{
				return this.GetTable<Torritix_OOBProvisioningReport>();
			}
		}

		public System.Data.Linq.Table<Torritix_OOBSystem> Torritix_OOBSystems
		{
			get
			{
				return this.GetTable<Torritix_OOBSystem>();
			}
		}

		public System.Data.Linq.Table<Torritix_OOBTask> Torritix_OOBTasks
		{
			get
			{
				return this.GetTable<Torritix_OOBTask>();
			}
		}

		public System.Data.Linq.Table<System_DISC> System_DISCs
		{
			get
			{
				return this.GetTable<System_DISC>();
			}
		}

		public System.Data.Linq.Table<v_TORRITIX_AMT_GS_COMPUTER_SYSTEM> v_TORRITIX_AMT_GS_COMPUTER_SYSTEMs
		{
			get
			{
				return this.GetTable<v_TORRITIX_AMT_GS_COMPUTER_SYSTEM>();
			}
		}

		public System.Data.Linq.Table<TORRITIX_OOB_VERSION> TORRITIX_OOB_VERSIONs
		{
			get
			{
				return this.GetTable<TORRITIX_OOB_VERSION>();
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Computer_System_DATA")]
	public class Computer_System_DATA : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _MachineID;
		
		private int _InstanceKey;
		
		private int _RevisionID;
		
		private System.Nullable<int> _AgentID;
		
		private System.DateTime _TimeKey;
		
		private System.Nullable<int> _CurrentTimeZone0;
		
		private string _Description0;
		
		private string _Domain0;
		
		private string _Model0;
		
		private string _Name0;
		
		private string _Roles0;
		
		private string _Status0;
		
		private string _UserName0;
		
		private System.Nullable<int> _DomainRole00;
		
		private string _Manufacturer00;
		
		private System.Nullable<int> _NumberOfProcessors00;
		
		private string _SystemType00;
		
		private string _PauseAfterReset00;
		
		private System.Data.Linq.Binary _rowversion;
		
	public Computer_System_DATA()
	{
	}

	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MachineID", DbType="Int NOT NULL", IsPrimaryKey=true, UpdateCheck=UpdateCheck.Never)]
	public int MachineID
	{
		get
		{
			return this._MachineID;
		}
		set
		{
			if ((this._MachineID != value))
			{
				this.SendPropertyChanging();
				this._MachineID = value;
				this.SendPropertyChanged("MachineID");
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_InstanceKey", DbType="Int NOT NULL", IsPrimaryKey=true, UpdateCheck=UpdateCheck.Never)]
	public int InstanceKey
	{
		get
		{
			return this._InstanceKey;
		}
		set
		{
			if ((this._InstanceKey != value))
			{
				this.SendPropertyChanging();
				this._InstanceKey = value;
				this.SendPropertyChanged("InstanceKey");
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RevisionID", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
	public int RevisionID
	{
		get
		{
			return this._RevisionID;
		}
		set
		{
			if ((this._RevisionID != value))
			{
				this.SendPropertyChanging();
				this._RevisionID = value;
				this.SendPropertyChanged("RevisionID");
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AgentID", DbType="Int", UpdateCheck=UpdateCheck.Never)]
	public System.Nullable<int> AgentID
	{
		get
		{
			return this._AgentID;
		}
		set
		{
			if ((this._AgentID != value))
			{
				this.SendPropertyChanging();
				this._AgentID = value;
				this.SendPropertyChanged("AgentID");
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TimeKey", DbType="DateTime NOT NULL", UpdateCheck=UpdateCheck.Never)]
	public System.DateTime TimeKey
	{
		get
		{
			return this._TimeKey;
		}
		set
		{
			if ((this._TimeKey != value))
			{
				this.SendPropertyChanging();
				this._TimeKey = value;
				this.SendPropertyChanged("TimeKey");
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CurrentTimeZone0", DbType="Int", UpdateCheck=UpdateCheck.Never)]
	public System.Nullable<int> CurrentTimeZone0
	{
		get
		{
			return this._CurrentTimeZone0;
		}
		set
		{
			if ((this._CurrentTimeZone0 != value))
			{
				this.SendPropertyChanging();
				this._CurrentTimeZone0 = value;
				this.SendPropertyChanged("CurrentTimeZone0");
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Description0", DbType="VarChar(255)", UpdateCheck=UpdateCheck.Never)]
	public string Description0
	{
		get
		{
			return this._Description0;
		}
		set
		{
			if ((this._Description0 != value))
			{
				this.SendPropertyChanging();
				this._Description0 = value;
				this.SendPropertyChanged("Description0");
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Domain0", DbType="VarChar(32)", UpdateCheck=UpdateCheck.Never)]
	public string Domain0
	{
		get
		{
			return this._Domain0;
		}
		set
		{
			if ((this._Domain0 != value))
			{
				this.SendPropertyChanging();
				this._Domain0 = value;
				this.SendPropertyChanged("Domain0");
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Model0", DbType="VarChar(36)", UpdateCheck=UpdateCheck.Never)]
	public string Model0
	{
		get
		{
			return this._Model0;
		}
		set
		{
			if ((this._Model0 != value))
			{
				this.SendPropertyChanging();
				this._Model0 = value;
				this.SendPropertyChanged("Model0");
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Name0", DbType="VarChar(64)", UpdateCheck=UpdateCheck.Never)]
	public string Name0
	{
		get
		{
			return this._Name0;
		}
		set
		{
			if ((this._Name0 != value))
			{
				this.SendPropertyChanging();
				this._Name0 = value;
				this.SendPropertyChanged("Name0");
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Roles0", DbType="VarChar(128)", UpdateCheck=UpdateCheck.Never)]
	public string Roles0
	{
		get
		{
			return this._Roles0;
		}
		set
		{
			if ((this._Roles0 != value))
			{
				this.SendPropertyChanging();
				this._Roles0 = value;
				this.SendPropertyChanged("Roles0");
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Status0", DbType="VarChar(32)", UpdateCheck=UpdateCheck.Never)]
	public string Status0
	{
		get
		{
			return this._Status0;
		}
		set
		{
			if ((this._Status0 != value))
			{
				this.SendPropertyChanging();
				this._Status0 = value;
				this.SendPropertyChanged("Status0");
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UserName0", DbType="VarChar(64)", UpdateCheck=UpdateCheck.Never)]
	public string UserName0
	{
		get
		{
			return this._UserName0;
		}
		set
		{
			if ((this._UserName0 != value))
			{
				this.SendPropertyChanging();
				this._UserName0 = value;
				this.SendPropertyChanged("UserName0");
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DomainRole00", DbType="Int", UpdateCheck=UpdateCheck.Never)]
	public System.Nullable<int> DomainRole00
	{
		get
		{
			return this._DomainRole00;
		}
		set
		{
			if ((this._DomainRole00 != value))
			{
				this.SendPropertyChanging();
				this._DomainRole00 = value;
				this.SendPropertyChanged("DomainRole00");
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Manufacturer00", DbType="VarChar(32)", UpdateCheck=UpdateCheck.Never)]
	public string Manufacturer00
	{
		get
		{
			return this._Manufacturer00;
		}
		set
		{
			if ((this._Manufacturer00 != value))
			{
				this.SendPropertyChanging();
				this._Manufacturer00 = value;
				this.SendPropertyChanged("Manufacturer00");
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NumberOfProcessors00", DbType="Int", UpdateCheck=UpdateCheck.Never)]
	public System.Nullable<int> NumberOfProcessors00
	{
		get
		{
			return this._NumberOfProcessors00;
		}
		set
		{
			if ((this._NumberOfProcessors00 != value))
			{
				this.SendPropertyChanging();
				this._NumberOfProcessors00 = value;
				this.SendPropertyChanged("NumberOfProcessors00");
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SystemType00", DbType="VarChar(16)", UpdateCheck=UpdateCheck.Never)]
	public string SystemType00
	{
		get
		{
			return this._SystemType00;
		}
		set
		{
			if ((this._SystemType00 != value))
			{
				this.SendPropertyChanging();
				this._SystemType00 = value;
				this.SendPropertyChanged("SystemType00");
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PauseAfterReset00", DbType="VarChar(16)", UpdateCheck=UpdateCheck.Never)]
	public string PauseAfterReset00
	{
		get
		{
			return this._PauseAfterReset00;
		}
		set
		{
			if ((this._PauseAfterReset00 != value))
			{
				this.SendPropertyChanging();
				this._PauseAfterReset00 = value;
				this.SendPropertyChanged("PauseAfterReset00");
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_rowversion", AutoSync=AutoSync.Always, DbType="rowversion NOT NULL", CanBeNull=false, IsDbGenerated=true, IsVersion=true, UpdateCheck=UpdateCheck.Never)]
	public System.Data.Linq.Binary rowversion
	{
		get
		{
			return this._rowversion;
		}
		set
		{
			if ((this._rowversion != value))
			{
				this.SendPropertyChanging();
				this._rowversion = value;
				this.SendPropertyChanged("rowversion");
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
