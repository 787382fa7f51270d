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

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Torritix_OOBClients")]
	public class Torritix_OOBClient : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _pk_id;
		
		private int _fk_task_id;
		
		private int _fk_system_id;
		
		private int _result_code;
		
		private string _result_description;

		private string _result_unavailable_attributes;

        private EntityRef<Torritix_OOBTask> _Torritix_OOBTask;
		
		private EntityRef<Torritix_OOBSystem> _Torritix_OOBSystem;
	
		public Torritix_OOBClient()
		{
			this._Torritix_OOBTask = default(EntityRef<Torritix_OOBTask>);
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
                if (this._pk_id != value)
                {
                    this.SendPropertyChanging();
                    this._pk_id = value;
                    this.SendPropertyChanged("pk_id");
                }
            }
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="fk_task_id", Storage="_fk_task_id", DbType="Int NOT NULL")]
		public int fk_task_id
		{
			get
			{
				return this._fk_task_id;
			}
            set
            {
                if (this._fk_task_id != value)
                {
                    this.SendPropertyChanging();
                    this._fk_task_id = value;
                    this.SendPropertyChanged("fk_task_id");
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
                if (this._fk_system_id != value)
                {
                    this.SendPropertyChanging();
                    this._fk_system_id = value;
                    this.SendPropertyChanged("fk_system_id");
                }
            }
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="result_code", Storage="_result_code", DbType="Int NOT NULL")]
		public int result_code
		{
			get
			{
				return this._result_code;
			}
            set
            {
                if (this._result_code != value)
                {
                    this.SendPropertyChanging();
                    this._result_code = value;
                    this.SendPropertyChanged("result_code");
                }
            }
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="result_description", Storage="_result_description", DbType="NVarChar(256)")]
		public string result_description
		{
			get
			{
				return this._result_description;
			}
            set
            {
                if (this._result_description != value)
                {
                    this.SendPropertyChanging();
                    this._result_description = value;
                    this.SendPropertyChanged("result_description");
                }
            }
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="result_unavailable_attributes", Storage="_result_unavailable_attributes", DbType="NVarChar(256)")]
		public string result_unavailable_attributes
		{
			get
			{
				return this._result_unavailable_attributes;
			}
            set
            {
                if (this._result_unavailable_attributes != value)
                {
                    this.SendPropertyChanging();
                    this._result_unavailable_attributes = value;
                    this.SendPropertyChanged("result_unavailable_attributes");
                }
            }
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Torritix_OOBTask_Torritix_OOBClient", Storage="_Torritix_OOBTask", ThisKey="fk_task_id", OtherKey="pk_id", IsForeignKey=true)]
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
						previousValue.Torritix_OOBClients.Remove(this);
					}
					this._Torritix_OOBTask.Entity = value;
					if ((value != null))
					{
						value.Torritix_OOBClients.Add(this);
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Torritix_OOBSystem_Torritix_OOBClient", Storage="_Torritix_OOBSystem", ThisKey="fk_system_id", OtherKey="pk_id", IsForeignKey=true)]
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
						previousValue.Torritix_OOBClients.Remove(this);
					}
					this._Torritix_OOBSystem.Entity = value;
					if ((value != null))
					{
						value.Torritix_OOBClients.Add(this);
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
