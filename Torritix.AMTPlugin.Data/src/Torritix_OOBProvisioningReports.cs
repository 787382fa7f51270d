/*
 * Maps one row of a provisioning-report table to an object for LINQ to SQL and links it to its
 * parent Torritix_OOBSystems row through the fk_system_id column. Each column property raises
 * PropertyChanging before it stores a new value and PropertyChanged after. It does so only when
 * the value actually differs, so a DataContext tracking the object records real edits only. The
 * association property keeps both sides in step. It detaches the report from the old parent's
 * collection, attaches it to the new one and copies the parent's Pk_id into the foreign-key field.
 * Once that association is loaded or assigned, setting Fk_system_id directly to a different value
 * throws.
 */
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

	/// <summary>
	/// With no Name given, LINQ to SQL maps this class to a table of the same name as the class.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute()]
	public class Torritix_OOBProvisioningReports : INotifyPropertyChanging, INotifyPropertyChanged
	{
		/// <summary>
		/// One shared instance with an empty property name is passed for every PropertyChanging
		/// notification, so no allocation is needed per change.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Pk_id;
		
		private int _Fk_system_id;
		
		private System.DateTime _Last_updated;
		
		private System.Nullable<byte> _Mode;
		
		private string _Ip_address;
		
		private string _Fqdn;
		
		private System.Nullable<System.DateTime> _Prov_date;
		
		private System.Nullable<byte> _Dns;
		
		private System.Nullable<byte> _Host_initiated;
		
		private string _Hash_data;
		
		private System.Nullable<byte> _Hash_algorithm;
		
		private System.Nullable<byte> _Is_default;
		
		private string _Ca_serial_number;
		
		private System.Nullable<byte> _Time_validity_pass;
		
		/// <summary>
		/// Holds the parent row, which LINQ to SQL can load on first access rather than with this
		/// row.
		/// </summary>
		private EntityRef<Torritix_OOBSystems> _Torritix_OOBSystems;

		public Torritix_OOBProvisioningReports()
    
	{
			// A default EntityRef reports HasLoadedOrAssignedValue as false until the association
			// is loaded from the database or assigned.
			this._Torritix_OOBSystems = default(EntityRef<Torritix_OOBSystems>);
		}
		
		/// <summary>
		/// The database generates this identity value, and AutoSync.OnInsert reads it back into
		/// _Pk_id after the row is inserted.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="pk_id", Storage="_Pk_id", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
		public int Pk_id
		{
			get
			{
				return this._Pk_id;
			}
			set
			{
				// Assigning the value already held raises no events, so the tracker does not mark
				// the column as modified.
				if ((this._Pk_id != value))
				{
					this.SendPropertyChanging();
					this._Pk_id = value;
					this.SendPropertyChanged("Pk_id");
				}
			}
		}
		
		/// <summary>
		/// Kept in step with the Torritix_OOBSystems association, whose setter overwrites this
		/// field.
		/// </summary>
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
					// After the parent is loaded or assigned, the key can change only through the
					// Torritix_OOBSystems property, so both stay consistent.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="mode", Storage="_Mode", DbType="TinyInt")]
		public System.Nullable<byte> Mode
		{
			get
			{
				return this._Mode;
			}
			set
			{
				// Nullable comparison treats null and null as equal but null and 0 as different,
				// so changing from null to 0 raises both events.
				if ((this._Mode != value))
				{
					this.SendPropertyChanging();
					this._Mode = value;
					this.SendPropertyChanged("Mode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="ip_address", Storage="_Ip_address", DbType="NVarChar(64)")]
		public string Ip_address
		{
			get
			{
				return this._Ip_address;
			}
			set
			{
				// String inequality compares contents with an ordinal comparison, so only a change
				// in case or characters counts as a change.
				if ((this._Ip_address != value))
				{
					this.SendPropertyChanging();
					this._Ip_address = value;
					this.SendPropertyChanged("Ip_address");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="fqdn", Storage="_Fqdn", DbType="NVarChar(256)")]
		public string Fqdn
		{
			get
			{
				return this._Fqdn;
			}
			set
			{
				if ((this._Fqdn != value))
				{
					this.SendPropertyChanging();
					this._Fqdn = value;
					this.SendPropertyChanged("Fqdn");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="prov_date", Storage="_Prov_date", DbType="DateTime")]
		public System.Nullable<System.DateTime> Prov_date
		{
			get
			{
				return this._Prov_date;
			}
			set
			{
				if ((this._Prov_date != value))
				{
					this.SendPropertyChanging();
					this._Prov_date = value;
					this.SendPropertyChanged("Prov_date");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="dns", Storage="_Dns", DbType="TinyInt")]
		public System.Nullable<byte> Dns
		{
			get
			{
				return this._Dns;
			}
			set
			{
				if ((this._Dns != value))
				{
					this.SendPropertyChanging();
					this._Dns = value;
					this.SendPropertyChanged("Dns");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="host_initiated", Storage="_Host_initiated", DbType="TinyInt")]
		public System.Nullable<byte> Host_initiated
		{
			get
			{
				return this._Host_initiated;
			}
			set
			{
				if ((this._Host_initiated != value))
				{
					this.SendPropertyChanging();
					this._Host_initiated = value;
					this.SendPropertyChanged("Host_initiated");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="hash_data", Storage="_Hash_data", DbType="NVarChar(256)")]
		public string Hash_data
		{
			get
			{
				return this._Hash_data;
			}
			set
			{
				if ((this._Hash_data != value))
				{
					this.SendPropertyChanging();
					this._Hash_data = value;
					this.SendPropertyChanged("Hash_data");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="hash_algorithm", Storage="_Hash_algorithm", DbType="TinyInt")]
		public System.Nullable<byte> Hash_algorithm
		{
			get
			{
				return this._Hash_algorithm;
			}
			set
			{
				if ((this._Hash_algorithm != value))
				{
					this.SendPropertyChanging();
					this._Hash_algorithm = value;
					this.SendPropertyChanged("Hash_algorithm");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="is_default", Storage="_Is_default", DbType="TinyInt")]
		public System.Nullable<byte> Is_default
		{
			get
			{
				return this._Is_default;
			}
			set
			{
				if ((this._Is_default != value))
				{
					this.SendPropertyChanging();
					this._Is_default = value;
					this.SendPropertyChanged("Is_default");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="ca_serial_number", Storage="_Ca_serial_number", DbType="NVarChar(256)")]
		public string Ca_serial_number
		{
			get
			{
				return this._Ca_serial_number;
			}
			set
			{
				if ((this._Ca_serial_number != value))
				{
					this.SendPropertyChanging();
					this._Ca_serial_number = value;
					this.SendPropertyChanged("Ca_serial_number");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="time_validity_pass", Storage="_Time_validity_pass", DbType="TinyInt")]
		public System.Nullable<byte> Time_validity_pass
		{
			get
			{
				return this._Time_validity_pass;
			}
			set
			{
				if ((this._Time_validity_pass != value))
				{
					this.SendPropertyChanging();
					this._Time_validity_pass = value;
					this.SendPropertyChanged("Time_validity_pass");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Torritix_OOBSystems_Torritix_OOBProvisioningReports", Storage="_Torritix_OOBSystems", ThisKey="Fk_system_id", OtherKey="Pk_id", IsForeignKey=true)]
		public Torritix_OOBSystems Torritix_OOBSystems
		{
			get
			{
				return this._Torritix_OOBSystems.Entity;
			}
			set
			{
				Torritix_OOBSystems previousValue = this._Torritix_OOBSystems.Entity;
				// The second condition lets the setter run on an unloaded reference even when both
				// values are null. For example, assigning null on a fresh object still marks the
				// reference as assigned and sets the key to 0.
				if (((previousValue != value) 
							|| (this._Torritix_OOBSystems.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before the old parent's collection is updated,
						// so during Remove this report already has no parent.
						this._Torritix_OOBSystems.Entity = null;
						previousValue.Torritix_OOBProvisioningReports.Remove(this);
					}
					this._Torritix_OOBSystems.Entity = value;
					if ((value != null))
					{
						value.Torritix_OOBProvisioningReports.Add(this);
						// The key follows the parent's current Pk_id. For example, a parent with
						// Pk_id 42 gives this row fk_system_id 42.
						this._Fk_system_id = value.Pk_id;
					}
					else
					{
						// Removing the parent resets the key to 0, because the column is NOT NULL
						// and cannot hold null.
						this._Fk_system_id = default(int);
					}
					this.SendPropertyChanged("Torritix_OOBSystems");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Called by every setter before the field changes, always with the shared empty-name
		/// arguments rather than the property's name.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Does nothing when there are no subscribers. Otherwise it allocates fresh arguments
		/// carrying the changed property's name.
		/// </summary>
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
