/*
 * Maps one database table row to a LINQ to SQL entity. The row holds an identity key, a required
 * network address and a required update time, plus optional text and tiny-integer columns. It also
 * owns nine one-to-many collections of child rows that point back through Fk_system_id. Each
 * scalar setter does nothing when the value is unchanged; otherwise it raises PropertyChanging,
 * writes the field, then raises PropertyChanged. Each child collection is an EntitySet built in
 * the constructor with attach and detach callbacks, so adding or removing a child through a
 * collection also sets or clears the child's reference to this parent.
 */
namespace Torritix.AMTPlugin.Data
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	/// <summary>
	/// TableAttribute gives no Name, so LINQ to SQL maps the class to a table named after the class
	/// itself, while each column name is given explicitly in lowercase on its property.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute()]
	public class Torritix_OOBSystems : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared instance with an empty property name is reused for every changing
		/// notification, so listeners learn that something is about to change but not which
		/// property; PropertyChanged, by contrast, names the property.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Pk_id;
		
		private string _Network_address;
		
		/// <summary>
		/// A non-nullable DateTime defaults to DateTime.MinValue (year 1), which lies below the
		/// earliest value the SQL Server DateTime type can hold (1753), so this needs a real value
		/// before a new row is inserted.
		/// </summary>
		private System.DateTime _Last_updated;
		
		/// <summary>
		/// Nullable byte fields map TinyInt columns that allow NULL, so each holds 0 to 255 or
		/// null.
		/// </summary>
		private System.Nullable<byte> _Initialized;
		
		private string _Service_tag;
		
		private string _Asset_tag;
		
		private string _Host;
		
		private string _Domain;
		
		private string _Fw_version;
		
		private string _Bios_version;
		
		private string _Machine_model;
		
		private System.Nullable<byte> _Machine_type;
		
		/// <summary>
		/// Each EntitySet field holds the child rows whose Fk_system_id equals this row's Pk_id;
		/// the fields are assigned once in the constructor, and the property setters below change
		/// their contents, never the reference.
		/// </summary>
		private EntitySet<Torritix_OOBBatteryReports> _Torritix_OOBBatteryReports;
		
		private EntitySet<Torritix_OOBClients> _Torritix_OOBClients;
		
		private EntitySet<Torritix_OOBHwCdDvdReports> _Torritix_OOBHwCdDvdReports;
		
		private EntitySet<Torritix_OOBHwHddReports> _Torritix_OOBHwHddReports;
		
		private EntitySet<Torritix_OOBHwMemoryReports> _Torritix_OOBHwMemoryReports;
		
		private EntitySet<Torritix_OOBHwNetworkReports> _Torritix_OOBHwNetworkReports;
		
		private EntitySet<Torritix_OOBHwProcessorReports> _Torritix_OOBHwProcessorReports;
		
		private EntitySet<Torritix_OOBIntelManageabilityReports> _Torritix_OOBIntelManageabilityReports;
		
		private EntitySet<Torritix_OOBProvisioningReports> _Torritix_OOBProvisioningReports;
		
		/// <summary>
		/// Every EntitySet is wired with an attach and a detach callback; without them, Add or
		/// Remove on a collection would change only the collection and leave the child's own parent
		/// reference, and so its foreign key, out of step.
		/// </summary>
		public Torritix_OOBSystems()
		{
			this._Torritix_OOBBatteryReports = new EntitySet<Torritix_OOBBatteryReports>(new Action<Torritix_OOBBatteryReports>(this.attach_Torritix_OOBBatteryReports), new Action<Torritix_OOBBatteryReports>(this.detach_Torritix_OOBBatteryReports));
			this._Torritix_OOBClients = new EntitySet<Torritix_OOBClients>(new Action<Torritix_OOBClients>(this.attach_Torritix_OOBClients), new Action<Torritix_OOBClients>(this.detach_Torritix_OOBClients));
			this._Torritix_OOBHwCdDvdReports = new EntitySet<Torritix_OOBHwCdDvdReports>(new Action<Torritix_OOBHwCdDvdReports>(this.attach_Torritix_OOBHwCdDvdReports), new Action<Torritix_OOBHwCdDvdReports>(this.detach_Torritix_OOBHwCdDvdReports));
			this._Torritix_OOBHwHddReports = new EntitySet<Torritix_OOBHwHddReports>(new Action<Torritix_OOBHwHddReports>(this.attach_Torritix_OOBHwHddReports), new Action<Torritix_OOBHwHddReports>(this.detach_Torritix_OOBHwHddReports));
			this._Torritix_OOBHwMemoryReports = new EntitySet<Torritix_OOBHwMemoryReports>(new Action<Torritix_OOBHwMemoryReports>(this.attach_Torritix_OOBHwMemoryReports), new Action<Torritix_OOBHwMemoryReports>(this.detach_Torritix_OOBHwMemoryReports));
			this._Torritix_OOBHwNetworkReports = new EntitySet<Torritix_OOBHwNetworkReports>(new Action<Torritix_OOBHwNetworkReports>(this.attach_Torritix_OOBHwNetworkReports), new Action<Torritix_OOBHwNetworkReports>(this.detach_Torritix_OOBHwNetworkReports));
			this._Torritix_OOBHwProcessorReports = new EntitySet<Torritix_OOBHwProcessorReports>(new Action<Torritix_OOBHwProcessorReports>(this.attach_Torritix_OOBHwProcessorReports), new Action<Torritix_OOBHwProcessorReports>(this.detach_Torritix_OOBHwProcessorReports));
			this._Torritix_OOBIntelManageabilityReports = new EntitySet<Torritix_OOBIntelManageabilityReports>(new Action<Torritix_OOBIntelManageabilityReports>(this.attach_Torritix_OOBIntelManageabilityReports), new Action<Torritix_OOBIntelManageabilityReports>(this.detach_Torritix_OOBIntelManageabilityReports));
			this._Torritix_OOBProvisioningReports = new EntitySet<Torritix_OOBProvisioningReports>(new Action<Torritix_OOBProvisioningReports>(this.attach_Torritix_OOBProvisioningReports), new Action<Torritix_OOBProvisioningReports>(this.detach_Torritix_OOBProvisioningReports));
		}
		
		/// <summary>
		/// The key comes from the database identity column; AutoSync.OnInsert makes LINQ to SQL
		/// read the generated value back into this field after the insert, so a new, unsaved object
		/// holds 0 here until changes are submitted.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Pk_id", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true, Name="pk_id")]
		public int Pk_id
		{
			get
			{
				return this._Pk_id;
			}
			set
			{
				// Returning early on an equal value keeps the entity from being reported as
				// modified when a caller writes back the value it already has.
				if ((this._Pk_id != value))
				{
					// Raised before the field is written, so a listener on the changing event can
					// still see the old value; raising it after the write would hide the original.
					this.SendPropertyChanging();
					this._Pk_id = value;
					this.SendPropertyChanged("Pk_id");
				}
			}
		}
		
		/// <summary>
		/// The only text column marked NOT NULL with CanBeNull=false; an insert with it still null
		/// is rejected by that constraint. The 256 limit is not checked in the setter.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Network_address", DbType="NVarChar(256) NOT NULL", CanBeNull=false, Name="network_address")]
		public string Network_address
		{
			get
			{
				return this._Network_address;
			}
			set
			{
				// For strings, != compares contents rather than references, so assigning an equal
				// but separate string instance raises no events.
				if ((this._Network_address != value))
				{
					this.SendPropertyChanging();
					this._Network_address = value;
					this.SendPropertyChanged("Network_address");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Last_updated", DbType="DateTime NOT NULL", Name="last_updated")]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Initialized", DbType="TinyInt", Name="initialized")]
		public System.Nullable<byte> Initialized
		{
			get
			{
				return this._Initialized;
			}
			set
			{
				// With lifted comparison, null and 0 count as different values, so changing
				// between them raises both events, while 0 to 0 raises none.
				if ((this._Initialized != value))
				{
					this.SendPropertyChanging();
					this._Initialized = value;
					this.SendPropertyChanged("Initialized");
				}
			}
		}
		
		/// <summary>
		/// The NVarChar lengths here and on the other optional text columns (32 or 64 characters)
		/// exist only in the mapping; the setters accept any length, so an overlong value surfaces
		/// only as a database error when changes are submitted.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Service_tag", DbType="NVarChar(32)", Name="service_tag")]
		public string Service_tag
		{
			get
			{
				return this._Service_tag;
			}
			set
			{
				if ((this._Service_tag != value))
				{
					this.SendPropertyChanging();
					this._Service_tag = value;
					this.SendPropertyChanged("Service_tag");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Asset_tag", DbType="NVarChar(64)", Name="asset_tag")]
		public string Asset_tag
		{
			get
			{
				return this._Asset_tag;
			}
			set
			{
				if ((this._Asset_tag != value))
				{
					this.SendPropertyChanging();
					this._Asset_tag = value;
					this.SendPropertyChanged("Asset_tag");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Host", DbType="NVarChar(32)", Name="host")]
		public string Host
		{
			get
			{
				return this._Host;
			}
			set
			{
				if ((this._Host != value))
				{
					this.SendPropertyChanging();
					this._Host = value;
					this.SendPropertyChanged("Host");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Domain", DbType="NVarChar(64)", Name="domain")]
		public string Domain
		{
			get
			{
				return this._Domain;
			}
			set
			{
				if ((this._Domain != value))
				{
					this.SendPropertyChanging();
					this._Domain = value;
					this.SendPropertyChanged("Domain");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Fw_version", DbType="NVarChar(32)", Name="fw_version")]
		public string Fw_version
		{
			get
			{
				return this._Fw_version;
			}
			set
			{
				if ((this._Fw_version != value))
				{
					this.SendPropertyChanging();
					this._Fw_version = value;
					this.SendPropertyChanged("Fw_version");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Bios_version", DbType="NVarChar(32)", Name="bios_version")]
		public string Bios_version
		{
			get
			{
				return this._Bios_version;
			}
			set
			{
				if ((this._Bios_version != value))
				{
					this.SendPropertyChanging();
					this._Bios_version = value;
					this.SendPropertyChanged("Bios_version");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Machine_model", DbType="NVarChar(64)", Name="machine_model")]
		public string Machine_model
		{
			get
			{
				return this._Machine_model;
			}
			set
			{
				if ((this._Machine_model != value))
				{
					this.SendPropertyChanging();
					this._Machine_model = value;
					this.SendPropertyChanged("Machine_model");
				}
			}
		}
		
		/// <summary>
		/// Same shape as Initialized: a nullable TinyInt whose setter applies the same lifted
		/// comparison.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Machine_type", DbType="TinyInt", Name="machine_type")]
		public System.Nullable<byte> Machine_type
		{
			get
			{
				return this._Machine_type;
			}
			set
			{
				if ((this._Machine_type != value))
				{
					this.SendPropertyChanging();
					this._Machine_type = value;
					this.SendPropertyChanged("Machine_type");
				}
			}
		}
		
		/// <summary>
		/// ThisKey and OtherKey pair this row's Pk_id with the child's Fk_system_id, giving one
		/// system to many battery rows; the eight associations that follow use the same key pair
		/// and differ only in child type.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Torritix_OOBSystems_Torritix_OOBBatteryReports", Storage="_Torritix_OOBBatteryReports", ThisKey="Pk_id", OtherKey="Fk_system_id")]
		public EntitySet<Torritix_OOBBatteryReports> Torritix_OOBBatteryReports
		{
			get
			{
				return this._Torritix_OOBBatteryReports;
			}
			set
			{
				// Assign replaces the contents of the existing set with the given rows instead of
				// swapping in the passed object, so removed children pass through the detach
				// callback and added ones through attach, keeping their back-references in step.
				this._Torritix_OOBBatteryReports.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Torritix_OOBSystems_Torritix_OOBClients", Storage="_Torritix_OOBClients", ThisKey="Pk_id", OtherKey="Fk_system_id")]
		public EntitySet<Torritix_OOBClients> Torritix_OOBClients
		{
			get
			{
				return this._Torritix_OOBClients;
			}
			set
			{
				this._Torritix_OOBClients.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Torritix_OOBSystems_Torritix_OOBHwCdDvdReports", Storage="_Torritix_OOBHwCdDvdReports", ThisKey="Pk_id", OtherKey="Fk_system_id")]
		public EntitySet<Torritix_OOBHwCdDvdReports> Torritix_OOBHwCdDvdReports
		{
			get
			{
				return this._Torritix_OOBHwCdDvdReports;
			}
			set
			{
				this._Torritix_OOBHwCdDvdReports.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Torritix_OOBSystems_Torritix_OOBHwHddReports", Storage="_Torritix_OOBHwHddReports", ThisKey="Pk_id", OtherKey="Fk_system_id")]
		public EntitySet<Torritix_OOBHwHddReports> Torritix_OOBHwHddReports
		{
			get
			{
				return this._Torritix_OOBHwHddReports;
			}
			set
			{
				this._Torritix_OOBHwHddReports.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Torritix_OOBSystems_Torritix_OOBHwMemoryReports", Storage="_Torritix_OOBHwMemoryReports", ThisKey="Pk_id", OtherKey="Fk_system_id")]
		public EntitySet<Torritix_OOBHwMemoryReports> Torritix_OOBHwMemoryReports
		{
			get
			{
				return this._Torritix_OOBHwMemoryReports;
			}
			set
			{
				this._Torritix_OOBHwMemoryReports.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Torritix_OOBSystems_Torritix_OOBHwNetworkReports", Storage="_Torritix_OOBHwNetworkReports", ThisKey="Pk_id", OtherKey="Fk_system_id")]
		public EntitySet<Torritix_OOBHwNetworkReports> Torritix_OOBHwNetworkReports
		{
			get
			{
				return this._Torritix_OOBHwNetworkReports;
			}
			set
			{
				this._Torritix_OOBHwNetworkReports.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Torritix_OOBSystems_Torritix_OOBHwProcessorReports", Storage="_Torritix_OOBHwProcessorReports", ThisKey="Pk_id", OtherKey="Fk_system_id")]
		public EntitySet<Torritix_OOBHwProcessorReports> Torritix_OOBHwProcessorReports
		{
			get
			{
				return this._Torritix_OOBHwProcessorReports;
			}
			set
			{
				this._Torritix_OOBHwProcessorReports.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Torritix_OOBSystems_Torritix_OOBIntelManageabilityReports", Storage="_Torritix_OOBIntelManageabilityReports", ThisKey="Pk_id", OtherKey="Fk_system_id")]
		public EntitySet<Torritix_OOBIntelManageabilityReports> Torritix_OOBIntelManageabilityReports
		{
			get
			{
				return this._Torritix_OOBIntelManageabilityReports;
			}
			set
			{
				this._Torritix_OOBIntelManageabilityReports.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Torritix_OOBSystems_Torritix_OOBProvisioningReports", Storage="_Torritix_OOBProvisioningReports", ThisKey="Pk_id", OtherKey="Fk_system_id")]
		public EntitySet<Torritix_OOBProvisioningReports> Torritix_OOBProvisioningReports
		{
			get
			{
				return this._Torritix_OOBProvisioningReports;
			}
			set
			{
				this._Torritix_OOBProvisioningReports.Assign(value);
			}
		}
		
		/// <summary>
		/// LINQ to SQL uses PropertyChanging, when a class implements it, to learn that an entity
		/// is about to be modified; PropertyChanged also serves any binding code that listens.
		/// </summary>
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Virtual so a subclass can add work; the null check matters because with no subscribers
		/// the event field is null and invoking it would throw.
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
				// A new args object is built on each call because, unlike the changing case, it
				// carries the property name.
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Raises changing on this system before the child's back reference is set. Setting
		/// Torritix_OOBSystems on the child is what writes its Fk_system_id, assuming the child
		/// follows the same generated pattern.
		/// </summary>
		private void attach_Torritix_OOBBatteryReports(Torritix_OOBBatteryReports entity)
		{
			this.SendPropertyChanging();
			entity.Torritix_OOBSystems = this;
		}
		
		/// <summary>
		/// The reverse of attach: clearing the child's parent reference is what releases its link
		/// to this row, with the changing event raised on this system first, as in attach.
		/// </summary>
		private void detach_Torritix_OOBBatteryReports(Torritix_OOBBatteryReports entity)
		{
			this.SendPropertyChanging();
			entity.Torritix_OOBSystems = null;
		}
		
		/// <summary>
		/// Same pattern as the battery pair above, for the client collection; the remaining attach
		/// and detach pairs repeat it for each child type.
		/// </summary>
		private void attach_Torritix_OOBClients(Torritix_OOBClients entity)
		{
			this.SendPropertyChanging();
			entity.Torritix_OOBSystems = this;
		}
		
		private void detach_Torritix_OOBClients(Torritix_OOBClients entity)
		{
			this.SendPropertyChanging();
			entity.Torritix_OOBSystems = null;
		}
		
		private void attach_Torritix_OOBHwCdDvdReports(Torritix_OOBHwCdDvdReports entity)
		{
			this.SendPropertyChanging();
			entity.Torritix_OOBSystems = this;
		}
		
		private void detach_Torritix_OOBHwCdDvdReports(Torritix_OOBHwCdDvdReports entity)
		{
			this.SendPropertyChanging();
			entity.Torritix_OOBSystems = null;
		}
		
		private void attach_Torritix_OOBHwHddReports(Torritix_OOBHwHddReports entity)
		{
			this.SendPropertyChanging();
			entity.Torritix_OOBSystems = this;
		}
		
		private void detach_Torritix_OOBHwHddReports(Torritix_OOBHwHddReports entity)
		{
			this.SendPropertyChanging();
			entity.Torritix_OOBSystems = null;
		}
		
		private void attach_Torritix_OOBHwMemoryReports(Torritix_OOBHwMemoryReports entity)
		{
			this.SendPropertyChanging();
			entity.Torritix_OOBSystems = this;
		}
		
		private void detach_Torritix_OOBHwMemoryReports(Torritix_OOBHwMemoryReports entity)
		{
			this.SendPropertyChanging();
			entity.Torritix_OOBSystems = null;
		}
		
		private void attach_Torritix_OOBHwNetworkReports(Torritix_OOBHwNetworkReports entity)
		{
			this.SendPropertyChanging();
			entity.Torritix_OOBSystems = this;
		}
		
		private void detach_Torritix_OOBHwNetworkReports(Torritix_OOBHwNetworkReports entity)
		{
			this.SendPropertyChanging();
			entity.Torritix_OOBSystems = null;
		}
		
		private void attach_Torritix_OOBHwProcessorReports(Torritix_OOBHwProcessorReports entity)
		{
			this.SendPropertyChanging();
			entity.Torritix_OOBSystems = this;
		}
		
		private void detach_Torritix_OOBHwProcessorReports(Torritix_OOBHwProcessorReports entity)
		{
			this.SendPropertyChanging();
			entity.Torritix_OOBSystems = null;
		}
		
		private void attach_Torritix_OOBIntelManageabilityReports(Torritix_OOBIntelManageabilityReports entity)
		{
			this.SendPropertyChanging();
			entity.Torritix_OOBSystems = this;
		}
		
		private void detach_Torritix_OOBIntelManageabilityReports(Torritix_OOBIntelManageabilityReports entity)
		{
			this.SendPropertyChanging();
			entity.Torritix_OOBSystems = null;
		}
		
		private void attach_Torritix_OOBProvisioningReports(Torritix_OOBProvisioningReports entity)
		{
			this.SendPropertyChanging();
			entity.Torritix_OOBSystems = this;
		}
		
		/// <summary>
		/// Last of the nine detach callbacks; each pair reaches its collection only through the
		/// constructor, so a new child collection needs its own pair plus a matching line there.
		/// </summary>
		private void detach_Torritix_OOBProvisioningReports(Torritix_OOBProvisioningReports entity)
		{
			this.SendPropertyChanging();
			entity.Torritix_OOBSystems = null;
		}
	}
}
#pragma warning restore 1591
