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

	[global::System.Data.Linq.Mapping.TableAttribute(Name="Torritix_OOBHwProcessorReports")]
	public partial class Torritix_OOBHwProcessorReports : INotifyPropertyChanging, INotifyPropertyChanged
	{
		private int _pk_id;
		
		private int _fk_system_id;
		
		private System.DateTime _last_updated;
		
		private short _processor_type;
		
		private int _processor_speed;
		
		private EntityRef<Torritix_OOBSystems> _Torritix_OOBSystems;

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

		public Torritix_OOBHwProcessorReports()
		{
			this._Torritix_OOBSystems = default(EntityRef<Torritix_OOBSystems>);
			OnCreated();
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="pk_id", Storage="_pk_id", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
		public int Pk_id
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
					this.SendPropertyChanged("Pk_id");
					this.Onpk_idChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="fk_system_id", Storage="_fk_system_id", DbType="Int NOT NULL")]
		public int Fk_system_id
		{
			get
			{
				return this._fk_system_id;
			}
			set
			{
				if ((this._fk_system_id != value))
				{
					if (this._Torritix_OOBSystems.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.Onfk_system_idChanging(value);
					this.SendPropertyChanging();
					this._fk_system_id = value;
					this.SendPropertyChanged("Fk_system_id");
					this.Onfk_system_idChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="last_updated", Storage="_last_updated", DbType="DateTime NOT NULL")]
		public System.DateTime Last_updated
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
					this.SendPropertyChanged("Last_updated");
					this.Onlast_updatedChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="processor_type", Storage="_processor_type", DbType="SmallInt NOT NULL")]
		public short Processor_type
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
					this.SendPropertyChanged("Processor_type");
					this.Onprocessor_typeChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="processor_speed", Storage="_processor_speed", DbType="Int NOT NULL")]
		public int Processor_speed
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
					this.SendPropertyChanged("Processor_speed");
					this.Onprocessor_speedChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Torritix_OOBSystems_Torritix_OOBHwProcessorReports", Storage="_Torritix_OOBSystems", ThisKey="Fk_system_id", OtherKey="Pk_id", IsForeignKey=true)]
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
						previousValue.Torritix_OOBHwProcessorReports.Remove(this);
					}
					this._Torritix_OOBSystems.Entity = value;
					if ((value != null))
					{
						value.Torritix_OOBHwProcessorReports.Add(this);
						this._fk_system_id = value.Pk_id;
					}
					else
					{
						this._fk_system_id = default(int);
					}
					this.SendPropertyChanged("Torritix_OOBSystems");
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
