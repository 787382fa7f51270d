#pragma warning disable 1591

namespace Torritix.SccmPlugin.AMTPlugin.Data
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Torritix_OOBConnections")]
	public class Torritix_OOBConnection : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _pk_id;
		
		private string _username;
		
		private string _password;
		
		private string _win_username;
		
		private string _win_password;
	
		public Torritix_OOBConnection()
		{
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="username", Storage="_username", DbType="NVarChar(64)")]
		public string username
		{
			get
			{
				return this._username;
			}
			set
			{
				if ((this._username != value))
				{
					this.SendPropertyChanging();
					this._username = value;
					this.SendPropertyChanged("username");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="password", Storage="_password", DbType="NVarChar(512)")]
		public string password
		{
			get
			{
				return this._password;
			}
			set
			{
				if ((this._password != value))
				{
					this.SendPropertyChanging();
					this._password = value;
					this.SendPropertyChanged("password");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="win_username", Storage="_win_username", DbType="NVarChar(64)")]
		public string win_username
		{
			get
			{
				return this._win_username;
			}
			set
			{
				if ((this._win_username != value))
				{
					this.SendPropertyChanging();
					this._win_username = value;
					this.SendPropertyChanged("win_username");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="win_password", Storage="_win_password", DbType="NVarChar(512)")]
		public string win_password
		{
			get
			{
				return this._win_password;
			}
			set
			{
				if ((this._win_password != value))
				{
					this.SendPropertyChanging();
					this._win_password = value;
					this.SendPropertyChanged("win_password");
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
