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

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Torritix_OOBHwCdDvdReports")]
	public class Torritix_OOBHwCdDvdReport : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _pk_id;
		
		private int _fk_system_id;
		
		private System.DateTime _last_updated;
		
		private string _cddvd_model;

		private EntityRef<Torritix_OOBSystem> _Torritix_OOBSystem;
	
		public Torritix_OOBHwCdDvdReport()
		{
			this._Torritix_OOBSystem = default(EntityRef<Torritix_OOBSystem>);
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="pk_id", Storage="_pk_id", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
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
					this.SendPropertyChanging();
					this._pk_id = value;
					this.SendPropertyChanged("pk_id");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="fk_system_id", Storage="_fk_system_id", DbType="Int NOT NULL")]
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
					this.SendPropertyChanging();
					this._fk_system_id = value;
					this.SendPropertyChanged("fk_system_id");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="last_updated", Storage="_last_updated", DbType="DateTime NOT NULL")]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="cddvd_model", Storage="_cddvd_model", CanBeNull=false, DbType="NVarChar(64) NOT NULL")]
		public string cddvd_model
		{
			get
			{
				return this._cddvd_model;
			}
			set
			{
				if ((this._cddvd_model != value))
				{
					this.SendPropertyChanging();
					this._cddvd_model = value;
					this.SendPropertyChanged("cddvd_model");
				}
			}
		}

		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Torritix_OOBSystem_Torritix_OOBHwCdDvdReport", Storage="_Torritix_OOBSystem", ThisKey="fk_system_id", OtherKey="pk_id", IsForeignKey=true)]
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
						previousValue.Torritix_OOBHwCdDvdReports.Remove(this);
					}
					this._Torritix_OOBSystem.Entity = value;
					if ((value != null))
					{
						value.Torritix_OOBHwCdDvdReports.Add(this);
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
