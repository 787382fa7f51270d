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

	[global::System.Data.Linq.Mapping.TableAttribute(Name="Torritix_OOBHwCdDvdReports")]
	public class Torritix_OOBHwCdDvdReports : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Pk_id;
		
		private int _Fk_system_id;
		
		private System.DateTime _Last_updated;
		
		private string _Cddvd_model;

		private EntityRef<Torritix_OOBSystems> _Torritix_OOBSystems;
	
		public Torritix_OOBHwCdDvdReports()
		{
			this._Torritix_OOBSystems = default(EntityRef<Torritix_OOBSystems>);
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="pk_id", Storage="_Pk_id", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
		public int Pk_id
		{
			get
			{
				return this._Pk_id;
			}
			set
			{
				if ((this._Pk_id != value))
				{
					this.SendPropertyChanging();
					this._Pk_id = value;
					this.SendPropertyChanged("Pk_id");
				}
			}
		}
		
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="cddvd_model", Storage="_Cddvd_model", CanBeNull=false, DbType="NVarChar(64) NOT NULL")]
		public string Cddvd_model
		{
			get
			{
				return this._Cddvd_model;
			}
			set
			{
				if ((this._Cddvd_model != value))
				{
					this.SendPropertyChanging();
					this._Cddvd_model = value;
					this.SendPropertyChanged("Cddvd_model");
				}
			}
		}

		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Torritix_OOBSystems_Torritix_OOBHwCdDvdReports", Storage="_Torritix_OOBSystems", ThisKey="Fk_system_id", OtherKey="Pk_id", IsForeignKey=true)]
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
						previousValue.Torritix_OOBHwCdDvdReports.Remove(this);
					}
					this._Torritix_OOBSystems.Entity = value;
					if ((value != null))
					{
						value.Torritix_OOBHwCdDvdReports.Add(this);
						this._Fk_system_id = value.Pk_id;
					}
					else
					{
						this._Fk_system_id = default(int);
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
