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

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Torritix_OOBIntelManageabilityConfigs")]
	public partial class Torritix_OOBIntelManageabilityConfig : INotifyPropertyChanging, INotifyPropertyChanged
	{
		private int _pk_id;
		
		private int _fk_task_id;
		
		private System.Nullable<byte> _desktop_power_pkg;
		
		private System.Nullable<byte> _mobile_power_pkg;
		
		private EntityRef<Torritix_OOBTask> _Torritix_OOBTask;

        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

    #region Extensibility Method Definitions
    partial void OnCreated();
    partial void Onpk_idChanging(int value);
    partial void Onpk_idChanged();
    partial void Onfk_task_idChanging(int value);
    partial void Onfk_task_idChanged();
    partial void Ondesktop_power_pkgChanging(System.Nullable<byte> value);
    partial void Ondesktop_power_pkgChanged();
    partial void Onmobile_power_pkgChanging(System.Nullable<byte> value);
    partial void Onmobile_power_pkgChanged();
    #endregion

		public Torritix_OOBIntelManageabilityConfig()
		{
			this._Torritix_OOBTask = default(EntityRef<Torritix_OOBTask>);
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_fk_task_id", DbType="Int NOT NULL")]
		public int fk_task_id
		{
			get
			{
				return this._fk_task_id;
			}
			set
			{
				if ((this._fk_task_id != value))
				{
					if (this._Torritix_OOBTask.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.Onfk_task_idChanging(value);
					this.SendPropertyChanging();
					this._fk_task_id = value;
					this.SendPropertyChanged("fk_task_id");
					this.Onfk_task_idChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_desktop_power_pkg", DbType="TinyInt")]
		public System.Nullable<byte> desktop_power_pkg
		{
			get
			{
				return this._desktop_power_pkg;
			}
			set
			{
				if ((this._desktop_power_pkg != value))
				{
					this.Ondesktop_power_pkgChanging(value);
					this.SendPropertyChanging();
					this._desktop_power_pkg = value;
					this.SendPropertyChanged("desktop_power_pkg");
					this.Ondesktop_power_pkgChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_mobile_power_pkg", DbType="TinyInt")]
		public System.Nullable<byte> mobile_power_pkg
		{
			get
			{
				return this._mobile_power_pkg;
			}
			set
			{
				if ((this._mobile_power_pkg != value))
				{
					this.Onmobile_power_pkgChanging(value);
					this.SendPropertyChanging();
					this._mobile_power_pkg = value;
					this.SendPropertyChanged("mobile_power_pkg");
					this.Onmobile_power_pkgChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Torritix_OOBTask_Torritix_OOBIntelManageabilityConfig", Storage="_Torritix_OOBTask", ThisKey="fk_task_id", OtherKey="pk_id", IsForeignKey=true)]
		public Torritix_OOBTask Torritix_OOBTask
		{
			get
			{
				return this._Torritix_OOBTask.Entity;
			}
			set
			{
				Torritix_OOBTask previousValue = this._Torritix_OOBTask.Entity;
				if (((previousValue != value) 
							|| (this._Torritix_OOBTask.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Torritix_OOBTask.Entity = null;
						previousValue.Torritix_OOBIntelManageabilityConfigs.Remove(this);
					}
					this._Torritix_OOBTask.Entity = value;
					if ((value != null))
					{
						value.Torritix_OOBIntelManageabilityConfigs.Add(this);
						this._fk_task_id = value.pk_id;
					}
					else
					{
						this._fk_task_id = default(int);
					}
					this.SendPropertyChanged("Torritix_OOBTask");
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
