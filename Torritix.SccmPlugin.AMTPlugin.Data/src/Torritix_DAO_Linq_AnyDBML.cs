/*
 * Maps four SQL Server tables to LINQ to SQL entity classes: an enclosure row, a computer-system
 * row keyed by revision, and battery-report and BIOS-attribute rows that each point at a parent
 * entity through a foreign key. Every class follows one pattern: private fields hold column
 * values, and public properties carry the column mapping. Each setter ignores an equal value;
 * otherwise it runs a partial Changing hook, raises PropertyChanging, stores the value, raises
 * PropertyChanged with the property name and runs a partial Changed hook. A DataContext tracking
 * these objects relies on that order to see a change before it happens. The two child classes keep
 * a numeric foreign key and an EntityRef to the parent in step, and refuse a direct key change
 * once the reference holds a value. Warning 1591 is silenced up to the matching restore at the
 * end, so the public members need no XML doc comments.
 */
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


	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.System_Enclosure_DATA")]
	public partial class System_Enclosure_DATA : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One args instance per class is shared by every PropertyChanging event this class raises.
		/// Its property name is empty, so a handler learns only that some member of this entity is
		/// about to change, not which one.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// Together with InstanceKey this forms the composite primary key, so LINQ to SQL
		/// identifies and tracks a row of this table by the pair of values.
		/// </summary>
		private int _MachineID;
		
		private int _InstanceKey;
		
		private int _RevisionID;
		
		/// <summary>
		/// Nullable because the AgentID column allows NULL. The setter's != is the lifted
		/// comparison, so null to 5 or 5 to null counts as a change, while null to null does not.
		/// </summary>
		private System.Nullable<int> _AgentID;
		
		private System.DateTime _TimeKey;
		
		private string _ChassisTypes00;
		
		private string _Manufacturer00;
		
		private string _SerialNumber00;
		
		private string _SMBIOSAssetTag00;
		
		private string _Tag00;
		
		/// <summary>
		/// Row-version token filled in by the database. It is the only column this table's
		/// concurrency check uses, since every other column is marked UpdateCheck.Never.
		/// </summary>
		private System.Data.Linq.Binary _rowversion;
		
		/// <summary>
		/// Fields start at their CLR defaults (0, DateTime.MinValue, null) before OnCreated runs.
		/// OnCreated is a partial hook whose call compiles away unless another part of this partial
		/// class implements it.
		/// </summary>
		public System_Enclosure_DATA()
		{
			OnCreated();
		}
		
		/// <summary>
		/// UpdateCheck.Never keeps this column's original value out of the WHERE clause of UPDATE
		/// and DELETE statements, leaving concurrency for this table to the rowversion column.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MachineID", DbType="Int NOT NULL", IsPrimaryKey=true, UpdateCheck=UpdateCheck.Never)]
		public int MachineID
		{
			get
			{
				return this._MachineID;
			}
			set
			{
				// Assigning the value the field already holds skips everything below, so no hooks
				// run and no events are raised.
				if ((this._MachineID != value))
				{
					// The Changing hook runs before anything is raised or stored. An
					// implementation that throws here leaves the field unchanged and no listener
					// notified.
					this.OnMachineIDChanging(value);
					// PropertyChanging has to come before the assignment, because a tracking
					// DataContext uses it to take the entity's original values before they are
					// overwritten.
					this.SendPropertyChanging();
					this._MachineID = value;
					// The string passed here must match the property name exactly, because
					// PropertyChanged handlers such as data-binding code match on it.
					this.SendPropertyChanged("MachineID");
					// The Changed hook runs last, so an implementation sees the new value already
					// stored and both events already raised.
					this.OnMachineIDChanged();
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
					this.OnInstanceKeyChanging(value);
					this.SendPropertyChanging();
					this._InstanceKey = value;
					this.SendPropertyChanged("InstanceKey");
					this.OnInstanceKeyChanged();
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
					this.OnRevisionIDChanging(value);
					this.SendPropertyChanging();
					this._RevisionID = value;
					this.SendPropertyChanged("RevisionID");
					this.OnRevisionIDChanged();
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
				// Same early-return rule as the other setters, applied to a nullable value.
				if ((this._AgentID != value))
				{
					this.OnAgentIDChanging(value);
					this.SendPropertyChanging();
					this._AgentID = value;
					this.SendPropertyChanged("AgentID");
					this.OnAgentIDChanged();
				}
			}
		}
		
		/// <summary>
		/// A new object holds DateTime.MinValue here until it is set. That value lies outside the
		/// range of the SQL Server DateTime type named in DbType, so it cannot be stored as is.
		/// </summary>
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
					this.OnTimeKeyChanging(value);
					this.SendPropertyChanging();
					this._TimeKey = value;
					this.SendPropertyChanged("TimeKey");
					this.OnTimeKeyChanged();
				}
			}
		}
		
		/// <summary>
		/// The setter does not check length. The VarChar(8) limit exists only in the mapping, so
		/// longer text is caught, if at all, by the database when changes are submitted.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ChassisTypes00", DbType="VarChar(8)", UpdateCheck=UpdateCheck.Never)]
		public string ChassisTypes00
		{
			get
			{
				return this._ChassisTypes00;
			}
			set
			{
				if ((this._ChassisTypes00 != value))
				{
					this.OnChassisTypes00Changing(value);
					this.SendPropertyChanging();
					this._ChassisTypes00 = value;
					this.SendPropertyChanged("ChassisTypes00");
					this.OnChassisTypes00Changed();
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
					this.OnManufacturer00Changing(value);
					this.SendPropertyChanging();
					this._Manufacturer00 = value;
					this.SendPropertyChanged("Manufacturer00");
					this.OnManufacturer00Changed();
				}
			}
		}
		
		/// <summary>
		/// String != compares contents, so assigning an equal string held in a different instance
		/// is treated as no change.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SerialNumber00", DbType="VarChar(8)", UpdateCheck=UpdateCheck.Never)]
		public string SerialNumber00
		{
			get
			{
				return this._SerialNumber00;
			}
			set
			{
				if ((this._SerialNumber00 != value))
				{
					this.OnSerialNumber00Changing(value);
					this.SendPropertyChanging();
					this._SerialNumber00 = value;
					this.SendPropertyChanged("SerialNumber00");
					this.OnSerialNumber00Changed();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SMBIOSAssetTag00", DbType="VarChar(16)", UpdateCheck=UpdateCheck.Never)]
		public string SMBIOSAssetTag00
		{
			get
			{
				return this._SMBIOSAssetTag00;
			}
			set
			{
				if ((this._SMBIOSAssetTag00 != value))
				{
					this.OnSMBIOSAssetTag00Changing(value);
					this.SendPropertyChanging();
					this._SMBIOSAssetTag00 = value;
					this.SendPropertyChanged("SMBIOSAssetTag00");
					this.OnSMBIOSAssetTag00Changed();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Tag00", DbType="VarChar(24)", UpdateCheck=UpdateCheck.Never)]
		public string Tag00
		{
			get
			{
				return this._Tag00;
			}
			set
			{
				if ((this._Tag00 != value))
				{
					this.OnTag00Changing(value);
					this.SendPropertyChanging();
					this._Tag00 = value;
					this.SendPropertyChanged("Tag00");
					this.OnTag00Changed();
				}
			}
		}

        /// <summary>
        /// IsVersion makes LINQ to SQL put the held token in the WHERE clause of updates and
        /// deletes, and IsDbGenerated keeps it from writing the column itself. AutoSync.Always
        /// reads the new token back after every insert and update, so the next update compares
        /// against the current one. A row changed elsewhere in between fails the check with a
        /// ChangeConflictException.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_rowversion", AutoSync = AutoSync.Always, DbType = "rowversion NOT NULL", CanBeNull = false, IsDbGenerated = true, IsVersion = true, UpdateCheck = UpdateCheck.Never)]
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
					// These two hooks are spelled with lower-case "changing" and "changed", unlike
					// the rest, so an implementing part must use exactly these names.
					this.Onrowversionchanging(value);
					this.SendPropertyChanging();
					this._rowversion = value;
					this.SendPropertyChanged("rowversion");
					this.Onrowversionchanged();
				}
			}
		}
		
		/// <summary>
		/// Both events stay null until something subscribes, which is why each Send method tests
		/// for null before raising.
		/// </summary>
		public event PropertyChangingEventHandler PropertyChanging;
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Virtual, so a subclass can intercept notifications. An override that does not call the
		/// base keeps subscribers from hearing that a change is coming.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
		}
		
		/// <summary>
		/// A new args object is built on each call because, unlike the changing notification, it
		/// carries the specific property name.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
		}
		#region Extensility Point Declarations

        /// <summary>
        /// Each declaration is an optional hook. When no other part of the class implements one,
        /// the compiler drops the declaration and every call to it, including evaluation of its
        /// arguments.
        /// </summary>
        partial void OnCreated();
        partial void OnMachineIDChanging(int value);
        partial void OnMachineIDChanged();
        partial void OnInstanceKeyChanging(int value);
        partial void OnInstanceKeyChanged();
        partial void OnRevisionIDChanging(int value);
        partial void OnRevisionIDChanged();
        partial void OnAgentIDChanging(System.Nullable<int> value);
        partial void OnAgentIDChanged();
        partial void OnTimeKeyChanging(System.DateTime value);
        partial void OnTimeKeyChanged();
        partial void OnChassisTypes00Changing(string value);
        partial void OnChassisTypes00Changed();
        partial void OnManufacturer00Changing(string value);
        partial void OnManufacturer00Changed();
        partial void OnSerialNumber00Changing(string value);
        partial void OnSerialNumber00Changed();
        partial void OnSMBIOSAssetTag00Changing(string value);
        partial void OnSMBIOSAssetTag00Changed();
        partial void OnTag00Changing(string value);
        partial void OnTag00Changed();
		partial void Onrowversionchanging(System.Data.Linq.Binary value);
		partial void Onrowversionchanged();
		#endregion
	}
	
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Computer_System_HIST")]
	public partial class Computer_System_HIST : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// As in the other classes, this one shared args instance with an empty name serves every
		/// PropertyChanging event of this class.
		/// </summary>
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
		
		/// <summary>
		/// Leaves every field at its default and then runs the optional OnCreated hook.
		/// </summary>
		public Computer_System_HIST()
		{
			OnCreated();
		}
		
		/// <summary>
		/// MachineID, InstanceKey and RevisionID together form a three-column primary key, so one
		/// machine and instance pair can appear in many rows, one per RevisionID.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MachineID", DbType="Int NOT NULL", IsPrimaryKey=true)]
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
					this.OnMachineIDChanging(value);
					this.SendPropertyChanging();
					this._MachineID = value;
					this.SendPropertyChanged("MachineID");
					this.OnMachineIDChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_InstanceKey", DbType="Int NOT NULL", IsPrimaryKey=true)]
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
					this.OnInstanceKeyChanging(value);
					this.SendPropertyChanging();
					this._InstanceKey = value;
					this.SendPropertyChanged("InstanceKey");
					this.OnInstanceKeyChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RevisionID", DbType="Int NOT NULL", IsPrimaryKey=true)]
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
					this.OnRevisionIDChanging(value);
					this.SendPropertyChanging();
					this._RevisionID = value;
					this.SendPropertyChanged("RevisionID");
					this.OnRevisionIDChanged();
				}
			}
		}
		
		/// <summary>
		/// No UpdateCheck is given on this class's columns, so the default UpdateCheck.Always
		/// applies. With no version column, the original value of every mapped column goes into the
		/// WHERE clause of an update or delete, and any difference in the stored row makes it fail.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AgentID", DbType="Int")]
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
					this.OnAgentIDChanging(value);
					this.SendPropertyChanging();
					this._AgentID = value;
					this.SendPropertyChanged("AgentID");
					this.OnAgentIDChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TimeKey", DbType="DateTime NOT NULL")]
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
					this.OnTimeKeyChanging(value);
					this.SendPropertyChanging();
					this._TimeKey = value;
					this.SendPropertyChanged("TimeKey");
					this.OnTimeKeyChanged();
				}
			}
		}
		
		/// <summary>
		/// Nullable int for a column that allows NULL. The lifted != treats null and any number as
		/// different.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CurrentTimeZone0", DbType="Int")]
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
					this.OnCurrentTimeZone0Changing(value);
					this.SendPropertyChanging();
					this._CurrentTimeZone0 = value;
					this.SendPropertyChanged("CurrentTimeZone0");
					this.OnCurrentTimeZone0Changed();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Description0", DbType="VarChar(255)")]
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
					this.OnDescription0Changing(value);
					this.SendPropertyChanging();
					this._Description0 = value;
					this.SendPropertyChanged("Description0");
					this.OnDescription0Changed();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Domain0", DbType="VarChar(32)")]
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
					this.OnDomain0Changing(value);
					this.SendPropertyChanging();
					this._Domain0 = value;
					this.SendPropertyChanged("Domain0");
					this.OnDomain0Changed();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Model0", DbType="VarChar(36)")]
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
					this.OnModel0Changing(value);
					this.SendPropertyChanging();
					this._Model0 = value;
					this.SendPropertyChanged("Model0");
					this.OnModel0Changed();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Name0", DbType="VarChar(64)")]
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
					this.OnName0Changing(value);
					this.SendPropertyChanging();
					this._Name0 = value;
					this.SendPropertyChanged("Name0");
					this.OnName0Changed();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Roles0", DbType="VarChar(128)")]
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
					this.OnRoles0Changing(value);
					this.SendPropertyChanging();
					this._Roles0 = value;
					this.SendPropertyChanged("Roles0");
					this.OnRoles0Changed();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Status0", DbType="VarChar(32)")]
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
					this.OnStatus0Changing(value);
					this.SendPropertyChanging();
					this._Status0 = value;
					this.SendPropertyChanged("Status0");
					this.OnStatus0Changed();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UserName0", DbType="VarChar(64)")]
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
					this.OnUserName0Changing(value);
					this.SendPropertyChanging();
					this._UserName0 = value;
					this.SendPropertyChanged("UserName0");
					this.OnUserName0Changed();
				}
			}
		}
		
		/// <summary>
		/// Nullable like CurrentTimeZone0; no range is checked in the setter.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DomainRole00", DbType="Int")]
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
					this.OnDomainRole00Changing(value);
					this.SendPropertyChanging();
					this._DomainRole00 = value;
					this.SendPropertyChanged("DomainRole00");
					this.OnDomainRole00Changed();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Manufacturer00", DbType="VarChar(32)")]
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
					this.OnManufacturer00Changing(value);
					this.SendPropertyChanging();
					this._Manufacturer00 = value;
					this.SendPropertyChanged("Manufacturer00");
					this.OnManufacturer00Changed();
				}
			}
		}
		
		/// <summary>
		/// Nothing here keeps the count positive; any int or null is accepted and stored.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NumberOfProcessors00", DbType="Int")]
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
					this.OnNumberOfProcessors00Changing(value);
					this.SendPropertyChanging();
					this._NumberOfProcessors00 = value;
					this.SendPropertyChanged("NumberOfProcessors00");
					this.OnNumberOfProcessors00Changed();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SystemType00", DbType="VarChar(16)")]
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
					this.OnSystemType00Changing(value);
					this.SendPropertyChanging();
					this._SystemType00 = value;
					this.SendPropertyChanged("SystemType00");
					this.OnSystemType00Changed();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PauseAfterReset00", DbType="VarChar(16)")]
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
					this.OnPauseAfterReset00Changing(value);
					this.SendPropertyChanging();
					this._PauseAfterReset00 = value;
					this.SendPropertyChanged("PauseAfterReset00");
					this.OnPauseAfterReset00Changed();
				}
			}
		}
		
		/// <summary>
		/// Same notification pair as in the other entity classes. A tracking DataContext subscribes
		/// to PropertyChanging to capture original values.
		/// </summary>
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
		#region Extensility Point Declarations

        /// <summary>
        /// Hooks for this class's columns. Each Changing variant receives the incoming value before
        /// it is stored.
        /// </summary>
        partial void OnCreated();
        partial void OnMachineIDChanging(int value);
        partial void OnMachineIDChanged();
        partial void OnInstanceKeyChanging(int value);
        partial void OnInstanceKeyChanged();
        partial void OnRevisionIDChanging(int value);
        partial void OnRevisionIDChanged();
        partial void OnAgentIDChanging(System.Nullable<int> value);
        partial void OnAgentIDChanged();
        partial void OnTimeKeyChanging(System.DateTime value);
        partial void OnTimeKeyChanged();
        partial void OnCurrentTimeZone0Changing(System.Nullable<int> value);
        partial void OnCurrentTimeZone0Changed();
        partial void OnDescription0Changing(string value);
        partial void OnDescription0Changed();
        partial void OnDomain0Changing(string value);
        partial void OnDomain0Changed();
        partial void OnModel0Changing(string value);
        partial void OnModel0Changed();
        partial void OnName0Changing(string value);
        partial void OnName0Changed();
        partial void OnRoles0Changing(string value);
        partial void OnRoles0Changed();
        partial void OnStatus0Changing(string value);
        partial void OnStatus0Changed();
        partial void OnUserName0Changing(string value);
        partial void OnUserName0Changed();
        partial void OnDomainRole00Changing(System.Nullable<int> value);
        partial void OnDomainRole00Changed();
        partial void OnManufacturer00Changing(string value);
        partial void OnManufacturer00Changed();
        partial void OnNumberOfProcessors00Changing(System.Nullable<int> value);
        partial void OnNumberOfProcessors00Changed();
        partial void OnSystemType00Changing(string value);
        partial void OnSystemType00Changed();
        partial void OnPauseAfterReset00Changing(string value);
        partial void OnPauseAfterReset00Changed();
		#endregion
	}
	
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Torritix_OOBBatteryReports")]
	public partial class Torritix_OOBBatteryReport : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// Identity key assigned by the database. A new object reads 0 here until its row is
		/// inserted and AutoSync.OnInsert copies the generated value back.
		/// </summary>
		private int _pk_id;
		
		/// <summary>
		/// Foreign key to the parent system row. It is kept in step with _Torritix_OOBSystem, whose
		/// association setter writes this field directly.
		/// </summary>
		private int _fk_system_id;
		
		private System.DateTime _last_updated;
		
		private string _device_ID;
		
		private string _element_name;
		
		/// <summary>
		/// TinyInt columns map to byte, so this and the other status fields each hold 0 to 255.
		/// What the codes mean is not defined in this class.
		/// </summary>
		private byte _chemistry;
		
		private int _design_capacity;
		
		private int _full_charge_capacity;
		
		private byte _op_status;
		
		private byte _health_state;
		
		private byte _enabled_state;
		
		private byte _requested_state;
		
		private byte _battery_status;
		
		private byte _charging_status;
		
		private byte _charge_remaining;
		
		/// <summary>
		/// Parent reference. An EntityRef can be filled on first read when the DataContext defers
		/// loading, and it records whether a value has been loaded or assigned.
		/// </summary>
		private EntityRef<Torritix_OOBSystem> _Torritix_OOBSystem;
		
		public Torritix_OOBBatteryReport()
		{
			// default(EntityRef) is an empty reference with no loaded or assigned value, so
			// fk_system_id can still be set directly until the association is touched.
			this._Torritix_OOBSystem = default(EntityRef<Torritix_OOBSystem>);
			OnCreated();
		}
		
		/// <summary>
		/// IsDbGenerated keeps LINQ to SQL from sending this column in the INSERT.
		/// AutoSync.OnInsert reads the identity back after the insert only.
		/// </summary>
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
					// Once the parent reference has been loaded or assigned, changing only the key
					// would leave key and reference disagreeing, so the setter throws. Change the
					// parent through the Torritix_OOBSystem property instead, which updates the
					// key itself.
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
		
		/// <summary>
		/// CanBeNull=false marks the column as required in the mapping, but the setter itself still
		/// accepts null.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_device_ID", DbType="VarChar(32) NOT NULL", CanBeNull=false)]
		public string device_ID
		{
			get
			{
				return this._device_ID;
			}
			set
			{
				if ((this._device_ID != value))
				{
					this.Ondevice_IDChanging(value);
					this.SendPropertyChanging();
					this._device_ID = value;
					this.SendPropertyChanged("device_ID");
					this.Ondevice_IDChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_element_name", DbType="VarChar(32)")]
		public string element_name
		{
			get
			{
				return this._element_name;
			}
			set
			{
				if ((this._element_name != value))
				{
					this.Onelement_nameChanging(value);
					this.SendPropertyChanging();
					this._element_name = value;
					this.SendPropertyChanged("element_name");
					this.Onelement_nameChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_chemistry", DbType="TinyInt NOT NULL")]
		public byte chemistry
		{
			get
			{
				return this._chemistry;
			}
			set
			{
				if ((this._chemistry != value))
				{
					this.OnchemistryChanging(value);
					this.SendPropertyChanging();
					this._chemistry = value;
					this.SendPropertyChanged("chemistry");
					this.OnchemistryChanged();
				}
			}
		}
		
		/// <summary>
		/// Capacity values are stored as given; nothing relates design_capacity to
		/// full_charge_capacity.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_design_capacity", DbType="Int NOT NULL")]
		public int design_capacity
		{
			get
			{
				return this._design_capacity;
			}
			set
			{
				if ((this._design_capacity != value))
				{
					this.Ondesign_capacityChanging(value);
					this.SendPropertyChanging();
					this._design_capacity = value;
					this.SendPropertyChanged("design_capacity");
					this.Ondesign_capacityChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_full_charge_capacity", DbType="Int NOT NULL")]
		public int full_charge_capacity
		{
			get
			{
				return this._full_charge_capacity;
			}
			set
			{
				if ((this._full_charge_capacity != value))
				{
					this.Onfull_charge_capacityChanging(value);
					this.SendPropertyChanging();
					this._full_charge_capacity = value;
					this.SendPropertyChanged("full_charge_capacity");
					this.Onfull_charge_capacityChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_op_status", DbType="TinyInt NOT NULL")]
		public byte op_status
		{
			get
			{
				return this._op_status;
			}
			set
			{
				if ((this._op_status != value))
				{
					this.Onop_statusChanging(value);
					this.SendPropertyChanging();
					this._op_status = value;
					this.SendPropertyChanged("op_status");
					this.Onop_statusChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_health_state", DbType="TinyInt NOT NULL")]
		public byte health_state
		{
			get
			{
				return this._health_state;
			}
			set
			{
				if ((this._health_state != value))
				{
					this.Onhealth_stateChanging(value);
					this.SendPropertyChanging();
					this._health_state = value;
					this.SendPropertyChanged("health_state");
					this.Onhealth_stateChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_enabled_state", DbType="TinyInt NOT NULL")]
		public byte enabled_state
		{
			get
			{
				return this._enabled_state;
			}
			set
			{
				if ((this._enabled_state != value))
				{
					this.Onenabled_stateChanging(value);
					this.SendPropertyChanging();
					this._enabled_state = value;
					this.SendPropertyChanged("enabled_state");
					this.Onenabled_stateChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_requested_state", DbType="TinyInt NOT NULL")]
		public byte requested_state
		{
			get
			{
				return this._requested_state;
			}
			set
			{
				if ((this._requested_state != value))
				{
					this.Onrequested_stateChanging(value);
					this.SendPropertyChanging();
					this._requested_state = value;
					this.SendPropertyChanged("requested_state");
					this.Onrequested_stateChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_battery_status", DbType="TinyInt NOT NULL")]
		public byte battery_status
		{
			get
			{
				return this._battery_status;
			}
			set
			{
				if ((this._battery_status != value))
				{
					this.Onbattery_statusChanging(value);
					this.SendPropertyChanging();
					this._battery_status = value;
					this.SendPropertyChanged("battery_status");
					this.Onbattery_statusChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_charging_status", DbType="TinyInt NOT NULL")]
		public byte charging_status
		{
			get
			{
				return this._charging_status;
			}
			set
			{
				if ((this._charging_status != value))
				{
					this.Oncharging_statusChanging(value);
					this.SendPropertyChanging();
					this._charging_status = value;
					this.SendPropertyChanged("charging_status");
					this.Oncharging_statusChanged();
				}
			}
		}
		
		/// <summary>
		/// Any byte is accepted, so nothing here limits the value to a percentage range.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_charge_remaining", DbType="TinyInt NOT NULL")]
		public byte charge_remaining
		{
			get
			{
				return this._charge_remaining;
			}
			set
			{
				if ((this._charge_remaining != value))
				{
					this.Oncharge_remainingChanging(value);
					this.SendPropertyChanging();
					this._charge_remaining = value;
					this.SendPropertyChanged("charge_remaining");
					this.Oncharge_remainingChanged();
				}
			}
		}
		
		/// <summary>
		/// ThisKey and OtherKey pair fk_system_id on this class with pk_id on the parent.
		/// IsForeignKey marks this side as the child holding the key.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Torritix_OOBSystem_Torritix_OOBBatteryReport", Storage="_Torritix_OOBSystem", ThisKey="fk_system_id", OtherKey="pk_id", IsForeignKey=true)]
		public Torritix_OOBSystem Torritix_OOBSystem
		{
			get
			{
				// Reading Entity can run a query to load the parent when deferred loading is on
				// and the parent has not yet been loaded.
				return this._Torritix_OOBSystem.Entity;
			}
			set
			{
				// Reading the old parent goes through Entity, so it can itself trigger that load
				// before the parent is replaced.
				Torritix_OOBSystem previousValue = this._Torritix_OOBSystem.Entity;
				// The second test lets a first assignment proceed even when the value equals the
				// current one. For example, setting null on a never-loaded reference still marks
				// it as assigned and resets the key.
				if (((previousValue != value) 
							|| (this._Torritix_OOBSystem.HasLoadedOrAssignedValue == false)))
				{
					// A single changing notification covers both the reference and the key,
					// because the key is written through its field below.
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before the old parent's collection is asked to
						// drop this object, so this side no longer points at the old parent while
						// that removal runs.
						this._Torritix_OOBSystem.Entity = null;
						previousValue.Torritix_OOBBatteryReports.Remove(this);
					}
					this._Torritix_OOBSystem.Entity = value;
					if ((value != null))
					{
						// Adding this report to the new parent's collection keeps both sides of
						// the relationship consistent in memory.
						value.Torritix_OOBBatteryReports.Add(this);
						// This writes the field, not the fk_system_id property, which would throw
						// now that the reference holds an assigned value; the key's hooks and
						// events are skipped. A parent whose pk_id is 7 gives a key of 7, while a
						// parent not yet inserted still reads 0.
						this._fk_system_id = value.pk_id;
					}
					else
					{
						// Detaching resets the key to 0, the int default, since fk_system_id is a
						// non-nullable int.
						this._fk_system_id = default(int);
					}
					// Only the association's name is raised here. Listeners watching fk_system_id
					// get no PropertyChanged for the key that changed along with it.
					this.SendPropertyChanged("Torritix_OOBSystem");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Raises the shared empty-named args, so a listener cannot tell whether the reference or a
		/// column is about to change.
		/// </summary>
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
		#region Extensility Point Declarations

        /// <summary>
        /// The fk_system_id hooks fire only through its own setter, not when the association setter
        /// rewrites the key.
        /// </summary>
        partial void OnCreated();
        partial void Onpk_idChanging(int value);
        partial void Onpk_idChanged();
        partial void Onfk_system_idChanging(int value);
        partial void Onfk_system_idChanged();
        partial void Onlast_updatedChanging(System.DateTime value);
        partial void Onlast_updatedChanged();
        partial void Ondevice_IDChanging(string value);
        partial void Ondevice_IDChanged();
        partial void Onelement_nameChanging(string value);
        partial void Onelement_nameChanged();
        partial void OnchemistryChanging(byte value);
        partial void OnchemistryChanged();
        partial void Ondesign_capacityChanging(int value);
        partial void Ondesign_capacityChanged();
        partial void Onfull_charge_capacityChanging(int value);
        partial void Onfull_charge_capacityChanged();
        partial void Onop_statusChanging(byte value);
        partial void Onop_statusChanged();
        partial void Onhealth_stateChanging(byte value);
        partial void Onhealth_stateChanged();
        partial void Onenabled_stateChanging(byte value);
        partial void Onenabled_stateChanged();
        partial void Onrequested_stateChanging(byte value);
        partial void Onrequested_stateChanged();
        partial void Onbattery_statusChanging(byte value);
        partial void Onbattery_statusChanged();
        partial void Oncharging_statusChanging(byte value);
        partial void Oncharging_statusChanged();
        partial void Oncharge_remainingChanging(byte value);
        partial void Oncharge_remainingChanged();
		#endregion
	}
	
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Torritix_OOBBIOSAttributes")]
	public partial class Torritix_OOBBIOSAttribute : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// Database identity; reads 0 until the row is inserted and AutoSync.OnInsert fills it.
		/// </summary>
		private int _pk_id;
		
		/// <summary>
		/// Foreign key to the parent BIOS configuration row, written directly by the association
		/// setter when a parent is assigned.
		/// </summary>
		private int _fk_bios_config_id;
		
		private string _attribute_name;
		
		private string _attribute_value;
		
		private EntityRef<Torritix_OOBBIOSConfig> _Torritix_OOBBIOSConfig;
		
		public Torritix_OOBBIOSAttribute()
		{
			// Starts with no loaded or assigned parent, so fk_bios_config_id may be set directly
			// until the association is read or assigned.
			this._Torritix_OOBBIOSConfig = default(EntityRef<Torritix_OOBBIOSConfig>);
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_fk_bios_config_id", DbType="Int NOT NULL")]
		public int fk_bios_config_id
		{
			get
			{
				return this._fk_bios_config_id;
			}
			set
			{
				if ((this._fk_bios_config_id != value))
				{
					// Refuses a direct key change once the parent reference holds a value, which
					// keeps key and reference from disagreeing; reassign Torritix_OOBBIOSConfig
					// instead.
					if (this._Torritix_OOBBIOSConfig.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.Onfk_bios_config_idChanging(value);
					this.SendPropertyChanging();
					this._fk_bios_config_id = value;
					this.SendPropertyChanged("fk_bios_config_id");
					this.Onfk_bios_config_idChanged();
				}
			}
		}
		
		/// <summary>
		/// Name and value are both required in the mapping and limited to 64 characters there, but
		/// the setters check neither null nor length.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_attribute_name", DbType="VarChar(64) NOT NULL", CanBeNull=false)]
		public string attribute_name
		{
			get
			{
				return this._attribute_name;
			}
			set
			{
				if ((this._attribute_name != value))
				{
					this.Onattribute_nameChanging(value);
					this.SendPropertyChanging();
					this._attribute_name = value;
					this.SendPropertyChanged("attribute_name");
					this.Onattribute_nameChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_attribute_value", DbType="VarChar(64) NOT NULL", CanBeNull=false)]
		public string attribute_value
		{
			get
			{
				return this._attribute_value;
			}
			set
			{
				if ((this._attribute_value != value))
				{
					this.Onattribute_valueChanging(value);
					this.SendPropertyChanging();
					this._attribute_value = value;
					this.SendPropertyChanged("attribute_value");
					this.Onattribute_valueChanged();
				}
			}
		}
		
		/// <summary>
		/// Pairs fk_bios_config_id here with the parent's pk_id, in the same child-side shape as
		/// the battery report's association.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Torritix_OOBBIOSConfig_Torritix_OOBBIOSAttribute", Storage="_Torritix_OOBBIOSConfig", ThisKey="fk_bios_config_id", OtherKey="pk_id", IsForeignKey=true)]
		public Torritix_OOBBIOSConfig Torritix_OOBBIOSConfig
		{
			get
			{
				return this._Torritix_OOBBIOSConfig.Entity;
			}
			set
			{
				// Reading Entity may load the current parent on demand before it is swapped out.
				Torritix_OOBBIOSConfig previousValue = this._Torritix_OOBBIOSConfig.Entity;
				if (((previousValue != value) 
							|| (this._Torritix_OOBBIOSConfig.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before this attribute is removed from the old
						// parent's collection, so this side no longer points at the old parent
						// during removal.
						this._Torritix_OOBBIOSConfig.Entity = null;
						previousValue.Torritix_OOBBIOSAttributes.Remove(this);
					}
					this._Torritix_OOBBIOSConfig.Entity = value;
					if ((value != null))
					{
						value.Torritix_OOBBIOSAttributes.Add(this);
						// The field is set directly, bypassing the throwing property. A parent
						// with pk_id 12 gives a key of 12.
						this._fk_bios_config_id = value.pk_id;
					}
					else
					{
						// With no parent the key falls back to 0, because the field is a
						// non-nullable int.
						this._fk_bios_config_id = default(int);
					}
					// Only the association name is announced, even though fk_bios_config_id
					// changed as well.
					this.SendPropertyChanged("Torritix_OOBBIOSConfig");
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
		#region Extensility Point Declarations

        /// <summary>
        /// Optional hooks for this class; the key hooks do not run when the association setter
        /// rewrites the key.
        /// </summary>
        partial void OnCreated();
        partial void Onpk_idChanging(int value);
        partial void Onpk_idChanged();
        partial void Onfk_bios_config_idChanging(int value);
        partial void Onfk_bios_config_idChanged();
        partial void Onattribute_nameChanging(string value);
        partial void Onattribute_nameChanged();
        partial void Onattribute_valueChanging(string value);
        partial void Onattribute_valueChanged();
		#endregion
	}
}
#pragma warning restore 1591
