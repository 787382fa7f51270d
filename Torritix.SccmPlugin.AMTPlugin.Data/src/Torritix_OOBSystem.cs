/*
 * Maps one row of a database table to a change-tracked LINQ to SQL entity for a single managed
 * system. Scalar columns live in private fields behind properties. Each setter raises
 * PropertyChanging before it stores a new value and PropertyChanged after, so a DataContext can
 * record original values and mark the row dirty. Nine EntitySet collections hold the child rows
 * whose fk_system_id equals this row's pk_id. The constructor wires each set to an attach/detach
 * pair, so adding or removing a child keeps the child's back reference to this system in step with
 * the collection.
 */
namespace Torritix.SccmPlugin.AMTPlugin.Data {
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	/// <summary>
	/// Mapped to the table named in the attribute; implementing both notification interfaces lets
	/// the DataContext track changes without keeping a full copy of every loaded row.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Torritix_OOBSystems")]
	public class Torritix_OOBSystem : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared instance serves every PropertyChanging call, so no object is allocated per
		/// set; it carries no property name, so listeners learn only that something on this entity
		/// is about to change.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// Filled by the database on insert; see the pk_id mapping below.
		/// </summary>
		private int _pk_id;
		
		private string _network_address;
		
		/// <summary>
		/// A non-nullable DateTime, so until assigned it holds default(DateTime), and that value is
		/// what an insert would write to the NOT NULL column.
		/// </summary>
		private System.DateTime _last_updated;
		
		/// <summary>
		/// Nullable byte for a nullable TinyInt column: null here means NULL in the row, which
		/// differs from 0.
		/// </summary>
		private System.Nullable<byte> _initialized;
		
		private string _service_tag;
		
		private string _asset_tag;
		
		private string _host;
		
		private string _domain;
		
		private string _fw_version;
		
		private string _bios_version;
		
		private string _machine_model;
		
		private System.Nullable<byte> _machine_type;
		
		/// <summary>
		/// Each EntitySet below holds the child rows that point at this system through their
		/// fk_system_id column.
		/// </summary>
		private EntitySet<Torritix_OOBBatteryReport> _Torritix_OOBBatteryReports;
		
		private EntitySet<Torritix_OOBClient> _Torritix_OOBClients;
		
		private EntitySet<Torritix_OOBHwCdDvdReport> _Torritix_OOBHwCdDvdReports;
		
		private EntitySet<Torritix_OOBHwHddReport> _Torritix_OOBHwHddReports;
		
		private EntitySet<Torritix_OOBHwMemoryReport> _Torritix_OOBHwMemoryReports;
		
		private EntitySet<Torritix_OOBHwNetworkReport> _Torritix_OOBHwNetworkReports;
		
		private EntitySet<Torritix_OOBHwProcessorReport> _Torritix_OOBHwProcessorReports;
		
		private EntitySet<Torritix_OOBIntelManageabilityReport> _Torritix_OOBIntelManageabilityReports;
		
		private EntitySet<Torritix_OOBProvisioningReport> _Torritix_OOBProvisioningReports;
		
		/// <summary>
		/// Every set starts empty; the attach and detach callbacks passed here are what keep each
		/// child's back reference in step when items are added to or removed from a set.
		/// </summary>
		public Torritix_OOBSystem()
		{
			this._Torritix_OOBBatteryReports = new EntitySet<Torritix_OOBBatteryReport>(new Action<Torritix_OOBBatteryReport>(this.attach_Torritix_OOBBatteryReports), new Action<Torritix_OOBBatteryReport>(this.detach_Torritix_OOBBatteryReports));
			this._Torritix_OOBClients = new EntitySet<Torritix_OOBClient>(new Action<Torritix_OOBClient>(this.attach_Torritix_OOBClients), new Action<Torritix_OOBClient>(this.detach_Torritix_OOBClients));
			this._Torritix_OOBHwCdDvdReports = new EntitySet<Torritix_OOBHwCdDvdReport>(new Action<Torritix_OOBHwCdDvdReport>(this.attach_Torritix_OOBHwCdDvdReports), new Action<Torritix_OOBHwCdDvdReport>(this.detach_Torritix_OOBHwCdDvdReports));
			this._Torritix_OOBHwHddReports = new EntitySet<Torritix_OOBHwHddReport>(new Action<Torritix_OOBHwHddReport>(this.attach_Torritix_OOBHwHddReports), new Action<Torritix_OOBHwHddReport>(this.detach_Torritix_OOBHwHddReports));
			this._Torritix_OOBHwMemoryReports = new EntitySet<Torritix_OOBHwMemoryReport>(new Action<Torritix_OOBHwMemoryReport>(this.attach_Torritix_OOBHwMemoryReports), new Action<Torritix_OOBHwMemoryReport>(this.detach_Torritix_OOBHwMemoryReports));
			this._Torritix_OOBHwNetworkReports = new EntitySet<Torritix_OOBHwNetworkReport>(new Action<Torritix_OOBHwNetworkReport>(this.attach_Torritix_OOBHwNetworkReports), new Action<Torritix_OOBHwNetworkReport>(this.detach_Torritix_OOBHwNetworkReports));
			this._Torritix_OOBHwProcessorReports = new EntitySet<Torritix_OOBHwProcessorReport>(new Action<Torritix_OOBHwProcessorReport>(this.attach_Torritix_OOBHwProcessorReports), new Action<Torritix_OOBHwProcessorReport>(this.detach_Torritix_OOBHwProcessorReports));
			this._Torritix_OOBIntelManageabilityReports = new EntitySet<Torritix_OOBIntelManageabilityReport>(new Action<Torritix_OOBIntelManageabilityReport>(this.attach_Torritix_OOBIntelManageabilityReports), new Action<Torritix_OOBIntelManageabilityReport>(this.detach_Torritix_OOBIntelManageabilityReports));
			this._Torritix_OOBProvisioningReports = new EntitySet<Torritix_OOBProvisioningReport>(new Action<Torritix_OOBProvisioningReport>(this.attach_Torritix_OOBProvisioningReports), new Action<Torritix_OOBProvisioningReport>(this.detach_Torritix_OOBProvisioningReports));
		}
		
		/// <summary>
		/// The identity column is generated by the database, so it is left out of inserts, and
		/// AutoSync.OnInsert reads the new value back into _pk_id after the insert succeeds; child
		/// rows use this value as their fk_system_id.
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
				// The equality guard means assigning the current value raises no events, so the
				// row is not marked as changed.
				if ((this._pk_id != value))
				{
					// Raised before the field changes because the DataContext takes its copy of
					// the original values on this event; storing first would make it record the
					// new value as the original.
					this.SendPropertyChanging();
					this._pk_id = value;
					this.SendPropertyChanged("pk_id");
				}
			}
		}

		/// <summary>
		/// The only string column declared NOT NULL, and CanBeNull=false tells LINQ to SQL the
		/// same; a null or a value longer than 256 characters is rejected by the database when
		/// changes are submitted.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_network_address", DbType="VarChar(256) NOT NULL", CanBeNull=false)]
		public string network_address
		{
			get
			{
				return this._network_address;
			}
			set
			{
				// String != compares contents, so assigning an equal string held in a different
				// instance still counts as no change.
				if ((this._network_address != value))
				{
					this.SendPropertyChanging();
					this._network_address = value;
					this.SendPropertyChanged("network_address");
				}
			}
		}
		
		/// <summary>
		/// The database value is kept without any time zone conversion, as a plain DateTime.
		/// </summary>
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
					this.SendPropertyChanging();
					this._last_updated = value;
					this.SendPropertyChanged("last_updated");
				}
			}
		}
		
		/// <summary>
		/// Nullable TinyInt, so valid values are null or 0 to 255.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_initialized", DbType="TinyInt")]
		public System.Nullable<byte> initialized
		{
			get
			{
				return this._initialized;
			}
			set
			{
				// Lifted comparison on Nullable<byte>: null to null is no change, but null to 0
				// counts as a change and raises both events.
				if ((this._initialized != value))
				{
					this.SendPropertyChanging();
					this._initialized = value;
					this.SendPropertyChanged("initialized");
				}
			}
		}
		
		/// <summary>
		/// Nullable VarChar(32); null is stored as NULL, and longer strings fail at submit.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_service_tag", DbType="VarChar(32)")]
		public string service_tag
		{
			get
			{
				return this._service_tag;
			}
			set
			{
				if ((this._service_tag != value))
				{
					this.SendPropertyChanging();
					this._service_tag = value;
					this.SendPropertyChanged("service_tag");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_asset_tag", DbType="VarChar(64)")]
		public string asset_tag
		{
			get
			{
				return this._asset_tag;
			}
			set
			{
				if ((this._asset_tag != value))
				{
					this.SendPropertyChanging();
					this._asset_tag = value;
					this.SendPropertyChanged("asset_tag");
				}
			}
		}
		
		/// <summary>
		/// Nullable VarChar(32); same change rules as the other string columns.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_host", DbType="VarChar(32)")]
		public string host
		{
			get
			{
				return this._host;
			}
			set
			{
				if ((this._host != value))
				{
					this.SendPropertyChanging();
					this._host = value;
					this.SendPropertyChanged("host");
				}
			}
		}
		
		/// <summary>
		/// Nullable VarChar(64).
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_domain", DbType="VarChar(64)")]
		public string domain
		{
			get
			{
				return this._domain;
			}
			set
			{
				if ((this._domain != value))
				{
					this.SendPropertyChanging();
					this._domain = value;
					this.SendPropertyChanged("domain");
				}
			}
		}
		
		/// <summary>
		/// Nullable VarChar(32).
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_fw_version", DbType="VarChar(32)")]
		public string fw_version
		{
			get
			{
				return this._fw_version;
			}
			set
			{
				if ((this._fw_version != value))
				{
					this.SendPropertyChanging();
					this._fw_version = value;
					this.SendPropertyChanged("fw_version");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_bios_version", DbType="VarChar(32)")]
		public string bios_version
		{
			get
			{
				return this._bios_version;
			}
			set
			{
				if ((this._bios_version != value))
				{
					this.SendPropertyChanging();
					this._bios_version = value;
					this.SendPropertyChanged("bios_version");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_machine_model", DbType="VarChar(64)")]
		public string machine_model
		{
			get
			{
				return this._machine_model;
			}
			set
			{
				if ((this._machine_model != value))
				{
					this.SendPropertyChanging();
					this._machine_model = value;
					this.SendPropertyChanged("machine_model");
				}
			}
		}
		
		/// <summary>
		/// Nullable TinyInt, compared with the same lifted rules as initialized.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_machine_type", DbType="TinyInt")]
		public System.Nullable<byte> machine_type
		{
			get
			{
				return this._machine_type;
			}
			set
			{
				if ((this._machine_type != value))
				{
					this.SendPropertyChanging();
					this._machine_type = value;
					this.SendPropertyChanged("machine_type");
				}
			}
		}
		
		/// <summary>
		/// Joins this row's pk_id to the child's fk_system_id. The setter calls Assign on the
		/// existing set instead of replacing the field, so the callbacks wired in the constructor
		/// stay in place.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Torritix_OOBSystem_Torritix_OOBBatteryReport", Storage="_Torritix_OOBBatteryReports", ThisKey="pk_id", OtherKey="fk_system_id")]
		public EntitySet<Torritix_OOBBatteryReport> Torritix_OOBBatteryReports
		{
			get
			{
				return this._Torritix_OOBBatteryReports;
			}
			set
			{
				this._Torritix_OOBBatteryReports.Assign(value);
			}
		}
		
		/// <summary>
		/// Same pk_id to fk_system_id link as the report sets, with the same Assign-based setter.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Torritix_OOBSystem_Torritix_OOBClient", Storage="_Torritix_OOBClients", ThisKey="pk_id", OtherKey="fk_system_id")]
		public EntitySet<Torritix_OOBClient> Torritix_OOBClients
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
		
		/// <summary>
		/// Like every association here, it can hold any number of children, including none.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Torritix_OOBSystem_Torritix_OOBHwCdDvdReport", Storage="_Torritix_OOBHwCdDvdReports", ThisKey="pk_id", OtherKey="fk_system_id")]
		public EntitySet<Torritix_OOBHwCdDvdReport> Torritix_OOBHwCdDvdReports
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Torritix_OOBSystem_Torritix_OOBHwHddReport", Storage="_Torritix_OOBHwHddReports", ThisKey="pk_id", OtherKey="fk_system_id")]
		public EntitySet<Torritix_OOBHwHddReport> Torritix_OOBHwHddReports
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Torritix_OOBSystem_Torritix_OOBHwMemoryReport", Storage="_Torritix_OOBHwMemoryReports", ThisKey="pk_id", OtherKey="fk_system_id")]
		public EntitySet<Torritix_OOBHwMemoryReport> Torritix_OOBHwMemoryReports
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Torritix_OOBSystem_Torritix_OOBHwNetworkReport", Storage="_Torritix_OOBHwNetworkReports", ThisKey="pk_id", OtherKey="fk_system_id")]
		public EntitySet<Torritix_OOBHwNetworkReport> Torritix_OOBHwNetworkReports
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Torritix_OOBSystem_Torritix_OOBHwProcessorReport", Storage="_Torritix_OOBHwProcessorReports", ThisKey="pk_id", OtherKey="fk_system_id")]
		public EntitySet<Torritix_OOBHwProcessorReport> Torritix_OOBHwProcessorReports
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Torritix_OOBSystem_Torritix_OOBIntelManageabilityReport", Storage="_Torritix_OOBIntelManageabilityReports", ThisKey="pk_id", OtherKey="fk_system_id")]
		public EntitySet<Torritix_OOBIntelManageabilityReport> Torritix_OOBIntelManageabilityReports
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
		
		/// <summary>
		/// The last association follows the same key and setter pattern as the others.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Torritix_OOBSystem_Torritix_OOBProvisioningReport", Storage="_Torritix_OOBProvisioningReports", ThisKey="pk_id", OtherKey="fk_system_id")]
		public EntitySet<Torritix_OOBProvisioningReport> Torritix_OOBProvisioningReports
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
		/// Handlers get the shared unnamed args from SendPropertyChanging.
		/// </summary>
		public event PropertyChangingEventHandler PropertyChanging;
		
		/// <summary>
		/// Handlers get the name of the property that has just changed.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// The null check skips notification when nobody, including a DataContext, is listening;
		/// protected virtual lets a subclass add behavior around every change.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// A new args object is built on each call. The name passed in must match the property's
		/// name, because listeners use it to decide which value to read again.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Run by the battery report set when a child is added: this entity is announced as
		/// changing, then the child's reference is pointed here.
		/// </summary>
		private void attach_Torritix_OOBBatteryReports(Torritix_OOBBatteryReport entity)
		{
			this.SendPropertyChanging();
			entity.Torritix_OOBSystem = this;
		}
		
		/// <summary>
		/// Run when a child is removed from the set; it clears the child's reference to this
		/// system.
		/// </summary>
		private void detach_Torritix_OOBBatteryReports(Torritix_OOBBatteryReport entity)
		{
			this.SendPropertyChanging();
			entity.Torritix_OOBSystem = null;
		}
		
		/// <summary>
		/// Client counterpart of the attach pattern above.
		/// </summary>
		private void attach_Torritix_OOBClients(Torritix_OOBClient entity)
		{
			this.SendPropertyChanging();
			entity.Torritix_OOBSystem = this;
		}
		
		/// <summary>
		/// Client counterpart of the detach pattern; it clears the back reference.
		/// </summary>
		private void detach_Torritix_OOBClients(Torritix_OOBClient entity)
		{
			this.SendPropertyChanging();
			entity.Torritix_OOBSystem = null;
		}
		
		/// <summary>
		/// Attaches a CD/DVD report by setting its reference to this system.
		/// </summary>
		private void attach_Torritix_OOBHwCdDvdReports(Torritix_OOBHwCdDvdReport entity)
		{
			this.SendPropertyChanging();
			entity.Torritix_OOBSystem = this;
		}
		
		/// <summary>
		/// Clears the CD/DVD report's reference on removal.
		/// </summary>
		private void detach_Torritix_OOBHwCdDvdReports(Torritix_OOBHwCdDvdReport entity)
		{
			this.SendPropertyChanging();
			entity.Torritix_OOBSystem = null;
		}
		
		/// <summary>
		/// Same attach step for disk reports.
		/// </summary>
		private void attach_Torritix_OOBHwHddReports(Torritix_OOBHwHddReport entity)
		{
			this.SendPropertyChanging();
			entity.Torritix_OOBSystem = this;
		}
		
		private void detach_Torritix_OOBHwHddReports(Torritix_OOBHwHddReport entity)
		{
			this.SendPropertyChanging();
			entity.Torritix_OOBSystem = null;
		}
		
		/// <summary>
		/// Same attach step for memory reports.
		/// </summary>
		private void attach_Torritix_OOBHwMemoryReports(Torritix_OOBHwMemoryReport entity)
		{
			this.SendPropertyChanging();
			entity.Torritix_OOBSystem = this;
		}
		
		private void detach_Torritix_OOBHwMemoryReports(Torritix_OOBHwMemoryReport entity)
		{
			this.SendPropertyChanging();
			entity.Torritix_OOBSystem = null;
		}
		
		/// <summary>
		/// Same attach step for network reports.
		/// </summary>
		private void attach_Torritix_OOBHwNetworkReports(Torritix_OOBHwNetworkReport entity)
		{
			this.SendPropertyChanging();
			entity.Torritix_OOBSystem = this;
		}
		
		private void detach_Torritix_OOBHwNetworkReports(Torritix_OOBHwNetworkReport entity)
		{
			this.SendPropertyChanging();
			entity.Torritix_OOBSystem = null;
		}
		
		/// <summary>
		/// Same attach step for processor reports.
		/// </summary>
		private void attach_Torritix_OOBHwProcessorReports(Torritix_OOBHwProcessorReport entity)
		{
			this.SendPropertyChanging();
			entity.Torritix_OOBSystem = this;
		}
		
		private void detach_Torritix_OOBHwProcessorReports(Torritix_OOBHwProcessorReport entity)
		{
			this.SendPropertyChanging();
			entity.Torritix_OOBSystem = null;
		}
		
		/// <summary>
		/// Same attach step for manageability reports.
		/// </summary>
		private void attach_Torritix_OOBIntelManageabilityReports(Torritix_OOBIntelManageabilityReport entity)
		{
			this.SendPropertyChanging();
			entity.Torritix_OOBSystem = this;
		}
		
		private void detach_Torritix_OOBIntelManageabilityReports(Torritix_OOBIntelManageabilityReport entity)
		{
			this.SendPropertyChanging();
			entity.Torritix_OOBSystem = null;
		}
		
		/// <summary>
		/// Same attach step for provisioning reports.
		/// </summary>
		private void attach_Torritix_OOBProvisioningReports(Torritix_OOBProvisioningReport entity)
		{
			this.SendPropertyChanging();
			entity.Torritix_OOBSystem = this;
		}
		
		/// <summary>
		/// Detach for provisioning reports; it announces the change, then sets the child's
		/// reference to null.
		/// </summary>
		private void detach_Torritix_OOBProvisioningReports(Torritix_OOBProvisioningReport entity)
		{
			this.SendPropertyChanging();
			entity.Torritix_OOBSystem = null;
		}
	}
}
