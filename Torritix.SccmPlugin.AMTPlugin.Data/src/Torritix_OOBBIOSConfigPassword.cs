/*
 * Holds one row of the firmware password settings in memory: the admin and system passwords, their
 * set flags, length bounds and clear values, the continue-on-error and reboot flags, and the key
 * of the owning task. Every column setter compares the new value with the stored one. Only on a
 * real change does it raise PropertyChanging, store the value, then raise PropertyChanged, which
 * is how LINQ to SQL learns that the row was edited. The task link is held twice, as the
 * fk_task_id key and as an EntityRef to the task object, and the association setter keeps the two
 * in step with the task's own collection.
 */
namespace Torritix.SccmPlugin.AMTPlugin.Data {
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	/// <summary>
	/// Binds the class to dbo.Torritix_OOBBIOSConfigPasswords, so each instance stands for one row;
	/// the two interfaces let LINQ to SQL hear about edits before and after they happen.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Torritix_OOBBIOSConfigPasswords")]
	public class Torritix_OOBBIOSConfigPassword : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One instance is shared by every object and every property, so the changing notice names
		/// no property; a listener learns only that this object is about to change, which is enough
		/// for it to keep the original values.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _pk_id;
		
		private int _fk_task_id;
		
		private byte _admin_password_set;
		
		private string _admin_password;
		
		private byte _admin_password_length_set;
		
		/// <summary>
		/// The min, max and clear values are nullable and map to nullable TinyInt columns, so null
		/// means no value is stored; the set flags and the other flags are NOT NULL bytes that hold
		/// 0–255 and start at 0 on a new object.
		/// </summary>
		private System.Nullable<byte> _admin_password_min;
		
		private System.Nullable<byte> _admin_password_max;
		
		private System.Nullable<byte> _admin_password_clear;
		
		private byte _system_password_set;
		
		private string _system_password;
		
		private byte _system_password_length_set;
		
		private System.Nullable<byte> _system_password_min;
		
		private System.Nullable<byte> _system_password_max;
		
		private System.Nullable<byte> _system_password_clear;
		
		private byte _continue_on_error;
		
		private byte _reboot;
		
		/// <summary>
		/// Holds the parent task object; it starts empty and is filled either by LINQ to SQL when
		/// the row is loaded or by the Torritix_OOBTask setter.
		/// </summary>
		private EntityRef<Torritix_OOBTask> _Torritix_OOBTask;
		
		public Torritix_OOBBIOSConfigPassword()
		{
			// An empty EntityRef reports HasLoadedOrAssignedValue as false, which is the only
			// state in which fk_task_id may be written directly.
			this._Torritix_OOBTask = default(EntityRef<Torritix_OOBTask>);
		}
		
		/// <summary>
		/// The identity value comes from the database; with AutoSync.OnInsert, LINQ to SQL reads it
		/// back into pk_id after the insert, so a new object shows 0 until then.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_pk_id", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
		public int pk_id
		{
			get
			{
				return this._pk_id;
			}
			set
			{
				// Equal values skip everything, so assigning 5 over 5 raises no events and leaves
				// the row unmodified; every column setter below uses the same guard.
				if ((this._pk_id != value))
				{
					// The changing notice fires before the field is written so that a listener can
					// still see the old value.
					this.SendPropertyChanging();
					this._pk_id = value;
					this.SendPropertyChanged("pk_id");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_fk_task_id", DbType="Int NOT NULL")]
		public int fk_task_id
		{
			get
			{
				return this._fk_task_id;
			}
			set
			{
				if ((this._fk_task_id != value))
				{
					// Once a task object has been loaded or assigned, the key may change only
					// through the Torritix_OOBTask property, so a direct write throws
					// ForeignKeyReferenceAlreadyHasValueException rather than let the key and the
					// object disagree.
					if (this._Torritix_OOBTask.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._fk_task_id = value;
					this.SendPropertyChanged("fk_task_id");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_admin_password_set", DbType="TinyInt NOT NULL")]
		public byte admin_password_set
		{
			get
			{
				return this._admin_password_set;
			}
			set
			{
				if ((this._admin_password_set != value))
				{
					this.SendPropertyChanging();
					this._admin_password_set = value;
					this.SendPropertyChanged("admin_password_set");
				}
			}
		}
		
		/// <summary>
		/// The string != operator compares contents, so assigning an equal string held in a
		/// different instance raises no events; the column allows null and up to 512 characters.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_admin_password", DbType="VarChar(512)")]
		public string admin_password
		{
			get
			{
				return this._admin_password;
			}
			set
			{
				if ((this._admin_password != value))
				{
					this.SendPropertyChanging();
					this._admin_password = value;
					this.SendPropertyChanged("admin_password");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_admin_password_length_set", DbType="TinyInt NOT NULL")]
		public byte admin_password_length_set
		{
			get
			{
				return this._admin_password_length_set;
			}
			set
			{
				if ((this._admin_password_length_set != value))
				{
					this.SendPropertyChanging();
					this._admin_password_length_set = value;
					this.SendPropertyChanged("admin_password_length_set");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_admin_password_min", DbType="TinyInt")]
		public System.Nullable<byte> admin_password_min
		{
			get
			{
				return this._admin_password_min;
			}
			set
			{
				// The comparison is lifted over Nullable<byte>: null against null counts as equal
				// and makes no change, while null against 0 counts as a change.
				if ((this._admin_password_min != value))
				{
					this.SendPropertyChanging();
					this._admin_password_min = value;
					this.SendPropertyChanged("admin_password_min");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_admin_password_max", DbType="TinyInt")]
		public System.Nullable<byte> admin_password_max
		{
			get
			{
				return this._admin_password_max;
			}
			set
			{
				if ((this._admin_password_max != value))
				{
					this.SendPropertyChanging();
					this._admin_password_max = value;
					this.SendPropertyChanged("admin_password_max");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_admin_password_clear", DbType="TinyInt")]
		public System.Nullable<byte> admin_password_clear
		{
			get
			{
				return this._admin_password_clear;
			}
			set
			{
				if ((this._admin_password_clear != value))
				{
					this.SendPropertyChanging();
					this._admin_password_clear = value;
					this.SendPropertyChanged("admin_password_clear");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_system_password_set", DbType="TinyInt NOT NULL")]
		public byte system_password_set
		{
			get
			{
				return this._system_password_set;
			}
			set
			{
				if ((this._system_password_set != value))
				{
					this.SendPropertyChanging();
					this._system_password_set = value;
					this.SendPropertyChanged("system_password_set");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_system_password", DbType="VarChar(512)")]
		public string system_password
		{
			get
			{
				return this._system_password;
			}
			set
			{
				if ((this._system_password != value))
				{
					this.SendPropertyChanging();
					this._system_password = value;
					this.SendPropertyChanged("system_password");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_system_password_length_set", DbType="TinyInt NOT NULL")]
		public byte system_password_length_set
		{
			get
			{
				return this._system_password_length_set;
			}
			set
			{
				if ((this._system_password_length_set != value))
				{
					this.SendPropertyChanging();
					this._system_password_length_set = value;
					this.SendPropertyChanged("system_password_length_set");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_system_password_min", DbType="TinyInt")]
		public System.Nullable<byte> system_password_min
		{
			get
			{
				return this._system_password_min;
			}
			set
			{
				if ((this._system_password_min != value))
				{
					this.SendPropertyChanging();
					this._system_password_min = value;
					this.SendPropertyChanged("system_password_min");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_system_password_max", DbType="TinyInt")]
		public System.Nullable<byte> system_password_max
		{
			get
			{
				return this._system_password_max;
			}
			set
			{
				if ((this._system_password_max != value))
				{
					this.SendPropertyChanging();
					this._system_password_max = value;
					this.SendPropertyChanged("system_password_max");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_system_password_clear", DbType="TinyInt")]
		public System.Nullable<byte> system_password_clear
		{
			get
			{
				return this._system_password_clear;
			}
			set
			{
				if ((this._system_password_clear != value))
				{
					this.SendPropertyChanging();
					this._system_password_clear = value;
					this.SendPropertyChanged("system_password_clear");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_continue_on_error", DbType="TinyInt NOT NULL")]
		public byte continue_on_error
		{
			get
			{
				return this._continue_on_error;
			}
			set
			{
				if ((this._continue_on_error != value))
				{
					this.SendPropertyChanging();
					this._continue_on_error = value;
					this.SendPropertyChanged("continue_on_error");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_reboot", DbType="TinyInt NOT NULL")]
		public byte reboot
		{
			get
			{
				return this._reboot;
			}
			set
			{
				if ((this._reboot != value))
				{
					this.SendPropertyChanging();
					this._reboot = value;
					this.SendPropertyChanged("reboot");
				}
			}
		}
		
		/// <summary>
		/// This is the foreign-key side of the link: fk_task_id on this row matches pk_id on the
		/// task.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Torritix_OOBTask_Torritix_OOBBIOSConfigPassword", Storage="_Torritix_OOBTask", ThisKey="fk_task_id", OtherKey="pk_id", IsForeignKey=true)]
		public Torritix_OOBTask Torritix_OOBTask
		{
			get
			{
				return this._Torritix_OOBTask.Entity;
			}
			set
			{
				Torritix_OOBTask previousValue = this._Torritix_OOBTask.Entity;
				// The body runs when the task really changes, and also on the first assignment
				// even of the same object, because until then the EntityRef holds no loaded or
				// assigned value and must be marked as set.
				if (((previousValue != value) 
							|| (this._Torritix_OOBTask.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before this row is removed from the old task's
						// collection. A call back into this setter during that removal then finds
						// old and new values both null with a value already assigned, and it does
						// nothing.
						this._Torritix_OOBTask.Entity = null;
						previousValue.Torritix_OOBBIOSConfigPasswords.Remove(this);
					}
					this._Torritix_OOBTask.Entity = value;
					if ((value != null))
					{
						// Adds this row to the new task's collection, then copies the task's key:
						// a task with pk_id 42 gives fk_task_id 42. The key is written straight to
						// the field, so no separate fk_task_id notice is raised.
						value.Torritix_OOBBIOSConfigPasswords.Add(this);
						this._fk_task_id = value.pk_id;
					}
					else
					{
						// Detaching from every task resets the key to 0.
						this._fk_task_id = default(int);
					}
					// The notice names the association, not fk_task_id, even though the key
					// changed too.
					this.SendPropertyChanged("Torritix_OOBTask");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				// With no listener attached, nothing is raised and the change goes unreported.
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				// A new args object is built for each call so that each notice carries the name of
				// the property that changed.
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
