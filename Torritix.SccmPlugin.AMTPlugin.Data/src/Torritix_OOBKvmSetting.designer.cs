#pragma warning disable 1591

namespace Torritix.SccmPlugin.AMTPlugin.Data
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Torritix_OOBKvmSettings")]
	public partial class Torritix_OOBKvmSetting : INotifyPropertyChanging, INotifyPropertyChanged
	{
		private int _pk_id;
		
		private byte _default_video_screen;
		
		private byte _user_consent;
		
		private short _user_consent_timeout;
		
		private short _session_timeout;

        static PropertyChangingEventArgs emptyChangingEventArgs = new System.ComponentModel.PropertyChangingEventArgs(String.Empty);

    #region Extensibility Method Definitions
    partial void OnCreated();
    partial void Onpk_idChanging(int value);
    partial void Onpk_idChanged();
    partial void Ondefault_video_screenChanging(byte value);
    partial void Ondefault_video_screenChanged();
    partial void Onuser_consentChanging(byte value);
    partial void Onuser_consentChanged();
    partial void Onuser_consent_timeoutChanging(short value);
    partial void Onuser_consent_timeoutChanged();
    partial void Onsession_timeoutChanging(short value);
    partial void Onsession_timeoutChanged();
    #endregion

		public Torritix_OOBKvmSetting()
		{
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_default_video_screen", DbType="TinyInt NOT NULL")]
		public byte default_video_screen
		{
			get
			{
				return this._default_video_screen;
			}
			set
			{
				if ((this._default_video_screen != value))
				{
					this.Ondefault_video_screenChanging(value);
					this.SendPropertyChanging();
					this._default_video_screen = value;
					this.SendPropertyChanged("default_video_screen");
					this.Ondefault_video_screenChanged();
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_session_timeout", DbType="SmallInt NOT NULL")]
		public short session_timeout
		{
			get
			{
				return this._session_timeout;
			}
			set
			{
				if ((this._session_timeout != value))
				{
					this.Onsession_timeoutChanging(value);
					this.SendPropertyChanging();
					this._session_timeout = value;
					this.SendPropertyChanged("session_timeout");
					this.Onsession_timeoutChanged();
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
