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

	[global::System.Data.Linq.Mapping.TableAttribute(Name="Torritix_OOBHwMemoryReports")]
	public partial class Torritix_OOBHwMemoryReports : INotifyPropertyChanging, INotifyPropertyChanged
	{
		private int _pk_id;
		
		private int _fk_system_id;
		
		private System.DateTime _last_updated;
		
		private int _memory_size;
		
		private int _memory_speed;
		
		private byte _memory_type;
		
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
    partial void Onmemory_sizeChanging(int value);
    partial void Onmemory_sizeChanged();
    partial void Onmemory_speedChanging(int value);
    partial void Onmemory_speedChanged();
    partial void Onmemory_typeChanging(byte value);
    partial void Onmemory_typeChanged();
    #endregion

		public Torritix_OOBHwMemoryReports()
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="memory_size", Storage="_memory_size", DbType="Int NOT NULL")]
		public int Memory_size
		{
			get
			{
				return this._memory_size;
			}
			set
			{
				if ((this._memory_size != value))
				{
					this.Onmemory_sizeChanging(value);
					this.SendPropertyChanging();
					this._memory_size = value;
					this.SendPropertyChanged("Memory_size");
					this.Onmemory_sizeChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="memory_speed", Storage="_memory_speed", DbType="Int NOT NULL")]
		public int Memory_speed
		{
			get
			{
				return this._memory_speed;
			}
			set
			{
				if ((this._memory_speed != value))
				{
					this.Onmemory_speedChanging(value);
					this.SendPropertyChanging();
					this._memory_speed = value;
					this.SendPropertyChanged("Memory_speed");
					this.Onmemory_speedChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="memory_type", Storage="_memory_type", DbType="TinyInt NOT NULL")]
		public byte Memory_type
		{
			get
			{
				return this._memory_type;
			}
			set
			{
				if ((this._memory_type != value))
				{
					this.Onmemory_typeChanging(value);
					this.SendPropertyChanging();
					this._memory_type = value;
					this.SendPropertyChanged("Memory_type");
					this.Onmemory_typeChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Torritix_OOBSystems_Torritix_OOBHwMemoryReports", Storage="_Torritix_OOBSystems", ThisKey="Fk_system_id", OtherKey="Pk_id", IsForeignKey=true)]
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
						previousValue.Torritix_OOBHwMemoryReports.Remove(this);
					}
					this._Torritix_OOBSystems.Entity = value;
					if ((value != null))
					{
						value.Torritix_OOBHwMemoryReports.Add(this);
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
