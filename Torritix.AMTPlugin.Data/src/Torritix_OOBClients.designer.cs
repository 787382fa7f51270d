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

	[global::System.Data.Linq.Mapping.TableAttribute(Name="Torritix_OOBClients")]
	public class Torritix_OOBClients : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Pk_id;
		
		private int _Fk_task_id;
		
		private int _Fk_system_id;
		
		private int _Result_code;
		
		private string _Result_description;

		private string _Result_unavailable_attributes;

        private EntityRef<Torritix_OOBTasks> _Torritix_OOBTasks;
		
		private EntityRef<Torritix_OOBSystems> _Torritix_OOBSystems;
	
		public Torritix_OOBClients()
		{
			this._Torritix_OOBTasks = default(EntityRef<Torritix_OOBTasks>);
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
                if (this._Pk_id != value)
                {
                    this.SendPropertyChanging();
                    this._Pk_id = value;
                    this.SendPropertyChanged("Pk_id");
                }
            }
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="fk_task_id", Storage="_Fk_task_id", DbType="Int NOT NULL")]
		public int Fk_task_id
		{
			get
			{
				return this._Fk_task_id;
			}
            set
            {
                if (this._Fk_task_id != value)
                {
                    if (this._Torritix_OOBTasks.HasLoadedOrAssignedValue)
                    {
                        throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
                    }
                    this.SendPropertyChanging();
                    this._Fk_task_id = value;
                    this.SendPropertyChanged("Fk_task_id");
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
                if (this._Fk_system_id != value)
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="result_code", Storage="_Result_code", DbType="Int NOT NULL")]
		public int Result_code
		{
			get
			{
				return this._Result_code;
			}
            set
            {
                if (this._Result_code != value)
                {
                    this.SendPropertyChanging();
                    this._Result_code = value;
                    this.SendPropertyChanged("Result_code");
                }
            }
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="result_description", Storage="_Result_description", DbType="NVarChar(256)")]
		public string Result_description
		{
			get
			{
				return this._Result_description;
			}
            set
            {
                if (this._Result_description != value)
                {
                    this.SendPropertyChanging();
                    this._Result_description = value;
                    this.SendPropertyChanged("Result_description");
                }
            }
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="result_unavailable_attributes", Storage="_Result_unavailable_attributes", DbType="NVarChar(256)")]
		public string Result_unavailable_attributes
		{
			get
			{
				return this._Result_unavailable_attributes;
			}
            set
            {
                if (this._Result_unavailable_attributes != value)
                {
                    this.SendPropertyChanging();
                    this._Result_unavailable_attributes = value;
                    this.SendPropertyChanged("Result_unavailable_attributes");
                }
            }
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Torritix_OOBTasks_Torritix_OOBClients", Storage="_Torritix_OOBTasks", ThisKey="Fk_task_id", OtherKey="Pk_id", IsForeignKey=true)]
		public Torritix_OOBTasks Torritix_OOBTasks
		{
			get
			{
				return this._Torritix_OOBTasks.Entity;
			}
			set
            {
                Torritix_OOBTasks previousValue = this._Torritix_OOBTasks.Entity;
				if (((previousValue != value) 
							|| (this._Torritix_OOBTasks.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Torritix_OOBTasks.Entity = null;
						previousValue.Torritix_OOBClients.Remove(this);
					}
					this._Torritix_OOBTasks.Entity = value;
					if ((value != null))
					{
						value.Torritix_OOBClients.Add(this);
						this._Fk_task_id = value.Pk_id;
					}
					else
					{
						this._Fk_task_id = default(int);
					}
					this.SendPropertyChanged("Torritix_OOBTasks");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Torritix_OOBSystems_Torritix_OOBClients", Storage="_Torritix_OOBSystems", ThisKey="Fk_system_id", OtherKey="Pk_id", IsForeignKey=true)]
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
						previousValue.Torritix_OOBClients.Remove(this);
					}
					this._Torritix_OOBSystems.Entity = value;
					if ((value != null))
					{
						value.Torritix_OOBClients.Add(this);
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
