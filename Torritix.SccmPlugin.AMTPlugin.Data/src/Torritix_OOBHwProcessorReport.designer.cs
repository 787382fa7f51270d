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

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Torritix_OOBHwProcessorReports")]
	public partial class Torritix_OOBHwProcessorReport : INotifyPropertyChanging, INotifyPropertyChanged
	{
		private int _pk_id;
		
		private int _fk_system_id;
		
		private System.DateTime _last_updated;
		
		private short _processor_type;
		
		private int _processor_speed;
		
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
    partial void Onprocessor_typeChanging(short value);
    partial void Onprocessor_typeChanged();
    partial void Onprocessor_speedChanging(int value);
    partial void Onprocessor_speedChanged();
    #endregion

		public Torritix_OOBHwProcessorReport()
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_processor_type", DbType="SmallInt NOT NULL")]
		public short processor_type
		{
			get
			{
				return this._processor_type;
			}
			set
			{
				if ((this._processor_type != value))
				{
					this.Onprocessor_typeChanging(value);
					this.SendPropertyChanging();
					this._processor_type = value;
					this.SendPropertyChanged("processor_type");
					this.Onprocessor_typeChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_processor_speed", DbType="Int NOT NULL")]
		public int processor_speed
		{
			get
			{
				return this._processor_speed;
			}
			set
			{
				if ((this._processor_speed != value))
				{
					this.Onprocessor_speedChanging(value);
					this.SendPropertyChanging();
					this._processor_speed = value;
					this.SendPropertyChanged("processor_speed");
					this.Onprocessor_speedChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Torritix_OOBSystem_Torritix_OOBHwProcessorReport", Storage="_Torritix_OOBSystem", ThisKey="fk_system_id", OtherKey="pk_id", IsForeignKey=true)]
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
						previousValue.Torritix_OOBHwProcessorReports.Remove(this);
					}
					this._Torritix_OOBSystem.Entity = value;
					if ((value != null))
					{
						value.Torritix_OOBHwProcessorReports.Add(this);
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
