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

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Torritix_OOBIntelManageabilityReports")]
	public partial class Torritix_OOBIntelManageabilityReport : INotifyPropertyChanging, INotifyPropertyChanged
	{
		private int _pk_id;
		
		private int _fk_system_id;
		
		private System.DateTime _last_updated;
		
		private byte _management_type;
		
		private byte _user_consent;
		
		private short _user_consent_timeout;
		
		private byte _kvm_enabled;
		
		private byte _sol_enabled;
		
		private byte _ider_enabled;
		
		private byte _power_package;
		
		private EntityRef<Torritix_OOBSystem> _Torritix_OOBSystem;

        static PropertyChangingEventArgs emptyChangingEventArgs = new System.ComponentModel.PropertyChangingEventArgs(String.Empty);

    #region Extensibility Method Definitions
    partial void OnCreated();
    partial void Onpk_idChanging(int value);
    partial void Onpk_idChanged();
    partial void Onfk_system_idChanging(int value);
    partial void Onfk_system_idChanged();
    partial void Onlast_updatedChanging(System.DateTime value);
    partial void Onlast_updatedChanged();
    partial void Onmanagement_typeChanging(byte value);
    partial void Onmanagement_typeChanged();
    partial void Onuser_consentChanging(byte value);
    partial void Onuser_consentChanged();
    partial void Onuser_consent_timeoutChanging(short value);
    partial void Onuser_consent_timeoutChanged();
    partial void Onkvm_enabledChanging(byte value);
    partial void Onkvm_enabledChanged();
    partial void Onsol_enabledChanging(byte value);
    partial void Onsol_enabledChanged();
    partial void Onider_enabledChanging(byte value);
    partial void Onider_enabledChanged();
    partial void Onpower_packageChanging(byte value);
    partial void Onpower_packageChanged();
    #endregion
 
		public Torritix_OOBIntelManageabilityReport()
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_management_type", DbType="TinyInt NOT NULL")]
		public byte management_type
		{
			get
			{
				return this._management_type;
			}
			set
			{
				if ((this._management_type != value))
				{
					this.Onmanagement_typeChanging(value);
					this.SendPropertyChanging();
					this._management_type = value;
					this.SendPropertyChanged("management_type");
					this.Onmanagement_typeChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_user_consent", DbType="TinyInt NOT NULL")]
		public byte user_consent
		{
			get
			{
				return this._user_consent;
			}
			set
			{
				if ((this._user_consent != value))
				{
					this.Onuser_consentChanging(value);
					this.SendPropertyChanging();
					this._user_consent = value;
					this.SendPropertyChanged("user_consent");
					this.Onuser_consentChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_user_consent_timeout", DbType="SmallInt NOT NULL")]
		public short user_consent_timeout
		{
			get
			{
				return this._user_consent_timeout;
			}
			set
			{
				if ((this._user_consent_timeout != value))
				{
					this.Onuser_consent_timeoutChanging(value);
					this.SendPropertyChanging();
					this._user_consent_timeout = value;
					this.SendPropertyChanged("user_consent_timeout");
					this.Onuser_consent_timeoutChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_kvm_enabled", DbType="TinyInt NOT NULL")]
		public byte kvm_enabled
		{
			get
			{
				return this._kvm_enabled;
			}
			set
			{
				if ((this._kvm_enabled != value))
				{
					this.Onkvm_enabledChanging(value);
					this.SendPropertyChanging();
					this._kvm_enabled = value;
					this.SendPropertyChanged("kvm_enabled");
					this.Onkvm_enabledChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_sol_enabled", DbType="TinyInt NOT NULL")]
		public byte sol_enabled
		{
			get
			{
				return this._sol_enabled;
			}
			set
			{
				if ((this._sol_enabled != value))
				{
					this.Onsol_enabledChanging(value);
					this.SendPropertyChanging();
					this._sol_enabled = value;
					this.SendPropertyChanged("sol_enabled");
					this.Onsol_enabledChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ider_enabled", DbType="TinyInt NOT NULL")]
		public byte ider_enabled
		{
			get
			{
				return this._ider_enabled;
			}
			set
			{
				if ((this._ider_enabled != value))
				{
					this.Onider_enabledChanging(value);
					this.SendPropertyChanging();
					this._ider_enabled = value;
					this.SendPropertyChanged("ider_enabled");
					this.Onider_enabledChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_power_package", DbType="TinyInt NOT NULL")]
		public byte power_package
		{
			get
			{
				return this._power_package;
			}
			set
			{
				if ((this._power_package != value))
				{
					this.Onpower_packageChanging(value);
					this.SendPropertyChanging();
					this._power_package = value;
					this.SendPropertyChanged("power_package");
					this.Onpower_packageChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Torritix_OOBSystem_Torritix_OOBIntelManageabilityReport", Storage="_Torritix_OOBSystem", ThisKey="fk_system_id", OtherKey="pk_id", IsForeignKey=true)]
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
						previousValue.Torritix_OOBIntelManageabilityReports.Remove(this);
					}
					this._Torritix_OOBSystem.Entity = value;
					if ((value != null))
					{
						value.Torritix_OOBIntelManageabilityReports.Add(this);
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
