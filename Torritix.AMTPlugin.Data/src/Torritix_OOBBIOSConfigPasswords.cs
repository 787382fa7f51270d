/*
 * Maps one table row of password actions for a scheduled task onto a LINQ to SQL entity. The row
 * holds set, clear and minimum/maximum length fields for an admin password and for a system
 * password, plus continue-on-error and reboot flags. Each column setter writes its field only on a
 * real change, raising PropertyChanging before the write and PropertyChanged after it, which is
 * how a DataContext detects edits to submit. The Torritix_OOBTasks property ties the row to its
 * parent task and keeps the object link, the parent's collection and Fk_task_id in step.
 */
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

	[global::System.Data.Linq.Mapping.TableAttribute()]
	public class Torritix_OOBBIOSConfigPasswords : INotifyPropertyChanging, INotifyPropertyChanged
	{
		/// <summary>
		/// A single shared args object with an empty property name serves every PropertyChanging
		/// call, because the change tracker only needs to know that some member is about to change,
		/// not which one.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// Zero until the row is inserted; the database then supplies the identity value and
		/// AutoSync.OnInsert copies it back here.
		/// </summary>
		private int _Pk_id;
		
		/// <summary>
		/// Written directly by the Torritix_OOBTasks setter, so it can change without the
		/// Fk_task_id property's own events firing.
		/// </summary>
		private int _Fk_task_id;
		
		private byte _Admin_password_set;
		
		private string _Admin_password;
		
		private byte _Admin_password_length_set;
		
		/// <summary>
		/// Nullable bytes mirror the nullable TinyInt columns: null means no value is stored, and
		/// any value lies between 0 and 255.
		/// </summary>
		private System.Nullable<byte> _Admin_password_min;
		
		private System.Nullable<byte> _Admin_password_max;
		
		private System.Nullable<byte> _Admin_password_clear;
		
		private byte _System_password_set;
		
		private string _System_password;
		
		private byte _System_password_length_set;
		
		private System.Nullable<byte> _System_password_min;
		
		private System.Nullable<byte> _System_password_max;
		
		private System.Nullable<byte> _System_password_clear;
		
		private byte _Continue_on_error;
		
		private byte _Reboot;
		
		/// <summary>
		/// default(EntityRef) starts with nothing loaded or assigned, which lets the first
		/// assignment pass the setter's guard even when that assignment is null.
		/// </summary>
		private EntityRef<Torritix_OOBTasks> _Torritix_OOBTasks;
		
		public Torritix_OOBBIOSConfigPasswords()
		{
			this._Torritix_OOBTasks = default(EntityRef<Torritix_OOBTasks>);
		}

		/// <summary>
		/// IsDbGenerated leaves the value to the database on insert, so a Pk_id set by hand before
		/// SubmitChanges is replaced by the identity the database assigns.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="pk_id", Storage="_Pk_id", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
		public int Pk_id
		{
			get
			{
				return this._Pk_id;
			}
			set
			{
				// The inequality guard keeps an unchanged assignment silent, so writing back the
				// same value does not mark the entity as modified.
				if ((this._Pk_id != value))
				{
					// PropertyChanging must come before the write so a tracking DataContext can
					// capture the original values; reversing the order would lose them.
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
				if ((this._Fk_task_id != value))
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

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="admin_password_set", Storage="_Admin_password_set", DbType="TinyInt NOT NULL")]
		public byte Admin_password_set
		{
			get
			{
				return this._Admin_password_set;
			}
			set
			{
				if ((this._Admin_password_set != value))
				{
					this.SendPropertyChanging();
					this._Admin_password_set = value;
					this.SendPropertyChanged("Admin_password_set");
				}
			}
		}

		/// <summary>
		/// NVarChar(512) caps the stored text at 512 characters, and because the column lacks NOT
		/// NULL it admits null.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="admin_password", Storage="_Admin_password", DbType="NVarChar(512)")]
		public string Admin_password
		{
			get
			{
				return this._Admin_password;
			}
			set
			{
				if ((this._Admin_password != value))
				{
					this.SendPropertyChanging();
					this._Admin_password = value;
					this.SendPropertyChanged("Admin_password");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="admin_password_length_set", Storage="_Admin_password_length_set", DbType="TinyInt NOT NULL")]
		public byte Admin_password_length_set
		{
			get
			{
				return this._Admin_password_length_set;
			}
			set
			{
				if ((this._Admin_password_length_set != value))
				{
					this.SendPropertyChanging();
					this._Admin_password_length_set = value;
					this.SendPropertyChanged("Admin_password_length_set");
				}
			}
		}

		/// <summary>
		/// Min and max are stored independently; nothing here checks min &lt;= max or the
		/// password's length against them, so min 10 with max 4 is saved as given.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="admin_password_min", Storage="_Admin_password_min", DbType="TinyInt")]
		public System.Nullable<byte> Admin_password_min
		{
			get
			{
				return this._Admin_password_min;
			}
			set
			{
				// The lifted != counts null against 0 as a change but treats two nulls as equal,
				// so going from null to 0 raises both events while null to null raises none.
				if ((this._Admin_password_min != value))
				{
					this.SendPropertyChanging();
					this._Admin_password_min = value;
					this.SendPropertyChanged("Admin_password_min");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="admin_password_max", Storage="_Admin_password_max", DbType="TinyInt")]
		public System.Nullable<byte> Admin_password_max
		{
			get
			{
				return this._Admin_password_max;
			}
			set
			{
				if ((this._Admin_password_max != value))
				{
					this.SendPropertyChanging();
					this._Admin_password_max = value;
					this.SendPropertyChanged("Admin_password_max");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="admin_password_clear", Storage="_Admin_password_clear", DbType="TinyInt")]
		public System.Nullable<byte> Admin_password_clear
		{
			get
			{
				return this._Admin_password_clear;
			}
			set
			{
				if ((this._Admin_password_clear != value))
				{
					this.SendPropertyChanging();
					this._Admin_password_clear = value;
					this.SendPropertyChanged("Admin_password_clear");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="system_password_set", Storage="_System_password_set", DbType="TinyInt NOT NULL")]
		public byte System_password_set
		{
			get
			{
				return this._System_password_set;
			}
			set
			{
				if ((this._System_password_set != value))
				{
					this.SendPropertyChanging();
					this._System_password_set = value;
					this.SendPropertyChanged("System_password_set");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="system_password", Storage="_System_password", DbType="NVarChar(512)")]
		public string System_password
		{
			get
			{
				return this._System_password;
			}
			set
			{
				if ((this._System_password != value))
				{
					this.SendPropertyChanging();
					this._System_password = value;
					this.SendPropertyChanged("System_password");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="system_password_length_set", Storage="_System_password_length_set", DbType="TinyInt NOT NULL")]
		public byte System_password_length_set
		{
			get
			{
				return this._System_password_length_set;
			}
			set
			{
				if ((this._System_password_length_set != value))
				{
					this.SendPropertyChanging();
					this._System_password_length_set = value;
					this.SendPropertyChanged("System_password_length_set");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="system_password_min", Storage="_System_password_min", DbType="TinyInt")]
		public System.Nullable<byte> System_password_min
		{
			get
			{
				return this._System_password_min;
			}
			set
			{
				if ((this._System_password_min != value))
				{
					this.SendPropertyChanging();
					this._System_password_min = value;
					this.SendPropertyChanged("System_password_min");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="system_password_max", Storage="_System_password_max", DbType="TinyInt")]
		public System.Nullable<byte> System_password_max
		{
			get
			{
				return this._System_password_max;
			}
			set
			{
				if ((this._System_password_max != value))
				{
					this.SendPropertyChanging();
					this._System_password_max = value;
					this.SendPropertyChanged("System_password_max");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="system_password_clear", Storage="_System_password_clear", DbType="TinyInt")]
		public System.Nullable<byte> System_password_clear
		{
			get
			{
				return this._System_password_clear;
			}
			set
			{
				if ((this._System_password_clear != value))
				{
					this.SendPropertyChanging();
					this._System_password_clear = value;
					this.SendPropertyChanged("System_password_clear");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="continue_on_error", Storage="_Continue_on_error", DbType="TinyInt NOT NULL")]
		public byte Continue_on_error
		{
			get
			{
				return this._Continue_on_error;
			}
			set
			{
				if ((this._Continue_on_error != value))
				{
					this.SendPropertyChanging();
					this._Continue_on_error = value;
					this.SendPropertyChanged("Continue_on_error");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="reboot", Storage="_Reboot", DbType="TinyInt NOT NULL")]
		public byte Reboot
		{
			get
			{
				return this._Reboot;
			}
			set
			{
				if ((this._Reboot != value))
				{
					this.SendPropertyChanging();
					this._Reboot = value;
					this.SendPropertyChanged("Reboot");
				}
			}
		}
		
		/// <summary>
		/// IsForeignKey makes this the child side: Fk_task_id here matches Pk_id on the parent
		/// task.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Torritix_OOBTasks_Torritix_OOBBIOSConfigPasswords", Storage="_Torritix_OOBTasks", ThisKey="Fk_task_id", OtherKey="Pk_id", IsForeignKey=true)]
		public Torritix_OOBTasks Torritix_OOBTasks
		{
			get
			{
				return this._Torritix_OOBTasks.Entity;
			}
			set
			{
				Torritix_OOBTasks previousValue = this._Torritix_OOBTasks.Entity;
				// The second test lets the body run when the reference was never loaded or
				// assigned, so a first assignment of null still resets Fk_task_id and raises the
				// events.
				if (((previousValue != value) 
							|| (this._Torritix_OOBTasks.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before Remove so that, if removal calls back
						// into this setter with null, previousValue and value are both null and
						// the guard stops the loop.
						this._Torritix_OOBTasks.Entity = null;
						previousValue.Torritix_OOBBIOSConfigPasswords.Remove(this);
					}
					this._Torritix_OOBTasks.Entity = value;
					if ((value != null))
					{
						// Entity is already set before Add, so a callback from Add that assigns
						// this same task finds no change; the key then copies the task's current
						// Pk_id, e.g. 42 for a task whose Pk_id is 42.
						value.Torritix_OOBBIOSConfigPasswords.Add(this);
						this._Fk_task_id = value.Pk_id;
					}
					else
					{
						// Without a parent the key drops to 0, since the column is a non-nullable
						// int and cannot hold null.
						this._Fk_task_id = default(int);
					}
					this.SendPropertyChanged("Torritix_OOBTasks");
				}
			}
		}
		
		public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
		
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Unlike PropertyChanging, this builds fresh args carrying the property name, so listeners
		/// learn exactly which property changed.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
#pragma warning restore 1591
