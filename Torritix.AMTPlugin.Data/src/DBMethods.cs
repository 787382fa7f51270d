/*
 * Maps four database tables to LINQ to SQL entity classes that a DataContext can query, track and
 * write back. Each class keeps one private field per column, and each Column attribute names that
 * field as Storage, so the mapper reads and writes the fields directly while caller code goes
 * through the property setters. Every setter follows the same order: skip if the value is
 * unchanged, raise PropertyChanging, assign, then raise PropertyChanged with the property name,
 * which lets a change tracker see each edit before it happens. Three of the classes also hold an
 * EntityRef to a parent row and keep that reference, the parent's child collection and the
 * foreign-key field in step; the KVM settings class has no association.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq;
using System.Data.SqlClient;
using System.Collections.Generic;
namespace Torritix.AMTPlugin.Data
{
    /// <summary>
    /// This table contains the Intel manageability configuration data for a task.
    /// Foreign key from Torritix_OOBTasks.
    /// </summary>
    [global::System.Data.Linq.Mapping.TableAttribute()]
    public class Torritix_OOBIntelManageabilityConfigs : INotifyPropertyChanging, INotifyPropertyChanged
    {
        
        /// <summary>
        /// Shared by every instance of this class and reused for each PropertyChanging call instead
        /// of allocating new arguments; its empty name tells listeners only that some property of
        /// this entity is about to change, not which one.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
        
        /// <summary>
        /// Backing field for the identity key; it stays 0 on a new object until an insert is
        /// submitted and the database's value is copied back.
        /// </summary>
        private int _Pk_id;
        
        /// <summary>
        /// Holds the parent task's key; it is written both by its own setter and, without any
        /// change event, by the association setter below.
        /// </summary>
        private int _Fk_task_id;
        
        /// <summary>
        /// Nullable byte for a TinyInt column that allows NULL, so it holds 0 to 255 or no value at
        /// all.
        /// </summary>
        private System.Nullable<byte> _Desktop_power_pkg;
        
        private System.Nullable<byte> _Mobile_power_pkg;
        /// <summary>
        /// Parent task reference; its HasLoadedOrAssignedValue flag decides whether the Fk_task_id
        /// setter may still change the key directly.
        /// </summary>
        private EntityRef<Torritix_OOBTasks> _Torritix_OOBTasks;

        public Torritix_OOBIntelManageabilityConfigs()
        {
            // Starts the reference empty, with nothing loaded or assigned, so Fk_task_id can be
            // set freely until the association is assigned or loaded.
            this._Torritix_OOBTasks = default(EntityRef<Torritix_OOBTasks>);
        }
        
        /// <summary>
        /// With IsDbGenerated and AutoSync.OnInsert, the value the database assigns on insert is
        /// read back into _Pk_id through Storage after the insert, replacing whatever the object
        /// held before.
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
                // The equality guard means assigning the current value raises no events and
                // records no change; for example, setting 5 over 5 does nothing.
                if ((this._Pk_id != value))
                {
                    // Raised before the field changes so a tracker listening to PropertyChanging
                    // can still capture the original value.
                    this.SendPropertyChanging();
                    this._Pk_id = value;
                    // Raised after the assignment, so listeners that read the property see the new
                    // value.
                    this.SendPropertyChanged("Pk_id");
                }
            }
        }
        
        /// <summary>
        /// Setting this key alone does not update the Torritix_OOBTasks reference. Only the
        /// association setter keeps the two in step.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="fk_task_id", Storage="_Fk_task_id", DbType="Int NOT NULL")]
        public int Fk_task_id
        {
            get
            {
                return this._Fk_task_id;
            }
            set
            {
                // Only a real change reaches the lock check, so re-assigning the key the
                // association already copied in, for example 7 over 7, is allowed.
                if ((this._Fk_task_id != value))
                {
                    // Once the parent reference is loaded or assigned, the key can only move
                    // through the association; for example, after Torritix_OOBTasks is set to a
                    // task whose Pk_id is 7, setting Fk_task_id to 8 throws here and leaves both
                    // fields unchanged.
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
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="desktop_power_pkg", Storage="_Desktop_power_pkg", DbType="TinyInt")]
        public System.Nullable<byte> Desktop_power_pkg
        {
            get
            {
                return this._Desktop_power_pkg;
            }
            set
            {
                // Uses the lifted comparison for nullables: null against null compares equal and
                // raises nothing, while null to 3 or 3 to null counts as a change.
                if ((this._Desktop_power_pkg != value))
                {
                    this.SendPropertyChanging();
                    this._Desktop_power_pkg = value;
                    this.SendPropertyChanged("Desktop_power_pkg");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="mobile_power_pkg", Storage="_Mobile_power_pkg", DbType="TinyInt")]
        public System.Nullable<byte> Mobile_power_pkg
        {
            get
            {
                return this._Mobile_power_pkg;
            }
            set
            {
                if ((this._Mobile_power_pkg != value))
                {
                    this.SendPropertyChanging();
                    this._Mobile_power_pkg = value;
                    this.SendPropertyChanged("Mobile_power_pkg");
                }
            }
        }
        
        /// <summary>
        /// Joins Fk_task_id on this side to Pk_id on the task side; IsForeignKey marks this class
        /// as the child that holds the key.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name="Torritix_OOBTasks_Torritix_OOBIntelManageabilityConfigs", Storage="_Torritix_OOBTasks", ThisKey="Fk_task_id", OtherKey="Pk_id", IsForeignKey=true)]
        public Torritix_OOBTasks Torritix_OOBTasks
        {
            get
            {
                // Reading Entity can trigger a deferred load when a DataContext has attached a
                // loader; on a fresh, unattached object it returns null.
                return this._Torritix_OOBTasks.Entity;
            }
            set
            {
                Torritix_OOBTasks previousValue = this._Torritix_OOBTasks.Entity;
                // Proceeds when the parent differs, or when the reference has never been loaded or
                // assigned; the second case lets a first assignment of null still mark the
                // reference assigned and reset the key to 0.
                if (((previousValue != value) 
                            || (this._Torritix_OOBTasks.HasLoadedOrAssignedValue == false)))
                {
                    this.SendPropertyChanging();
                    if ((previousValue != null))
                    {
                        // The reference is cleared before leaving the old task's collection, so if
                        // that removal calls back into this setter with null, the guard sees an
                        // assigned null reference and returns instead of looping.
                        this._Torritix_OOBTasks.Entity = null;
                        previousValue.Torritix_OOBIntelManageabilityConfigs.Remove(this);
                    }
                    // Assigning Entity marks the reference as assigned, which from here on makes
                    // the Fk_task_id setter throw on any real change, even after the parent is set
                    // back to null.
                    this._Torritix_OOBTasks.Entity = value;
                    if ((value != null))
                    {
                        // Adds this object to the new task's collection so both sides of the
                        // relationship agree in memory.
                        value.Torritix_OOBIntelManageabilityConfigs.Add(this);
                        // Copies the task's key as it stands now, straight into the field, so no
                        // Fk_task_id event is raised; a task not yet inserted still carries its
                        // unsaved Pk_id, 0 by default.
                        this._Fk_task_id = value.Pk_id;
                    }
                    else
                    {
                        // With no parent the key falls back to 0, since an int field cannot hold
                        // null.
                        this._Fk_task_id = default(int);
                    }
                    // Only the association name is announced; listeners watching Fk_task_id are
                    // not told that the key moved.
                    this.SendPropertyChanged("Torritix_OOBTasks");
                }
            }
        }
        
        /// <summary>
        /// Raised before any column or association changes; LINQ to SQL subscribes to this event
        /// for change tracking on entities that implement INotifyPropertyChanging.
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging;
        
        public event PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Virtual so a subclass can act before each change; the null check skips the call when
        /// nobody has subscribed.
        /// </summary>
        protected virtual void SendPropertyChanging() {
            if ((this.PropertyChanging != null)) {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }
        
        /// <summary>
        /// Builds new arguments carrying the given name on every call, unlike the shared changing
        /// arguments.
        /// </summary>
        protected virtual void SendPropertyChanged(String propertyName) {
            if ((this.PropertyChanged != null)) {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
namespace Torritix.AMTPlugin.Data
{
    /// <summary>
    /// This table includes the data retrieved from Intel Active Management Technology.
    /// Foreign key from Torritix_OOBSystems.
    /// </summary>
    [global::System.Data.Linq.Mapping.TableAttribute()]
    public class Torritix_OOBIntelManageabilityReports : INotifyPropertyChanging, INotifyPropertyChanged
    {
        
        /// <summary>
        /// One instance shared by all reports; with an empty name, PropertyChanging never says
        /// which field is changing.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
        
        private int _Pk_id;
        
        /// <summary>
        /// Key of the owning system row; the association setter overwrites it without raising a
        /// Fk_system_id event.
        /// </summary>
        private int _Fk_system_id;
        
        /// <summary>
        /// Non-nullable DateTime for a NOT NULL column; a new object holds DateTime's default until
        /// assigned.
        /// </summary>
        private System.DateTime _Last_updated;
        
        /// <summary>
        /// TinyInt maps to byte, so stored values range from 0 to 255; this class passes them
        /// through unchecked.
        /// </summary>
        private byte _Management_type;
        
        private byte _User_consent;
        
        /// <summary>
        /// SmallInt maps to short, so the timeout ranges from -32768 to 32767; this class does not
        /// fix a unit.
        /// </summary>
        private short _User_consent_timeout;
        
        /// <summary>
        /// These enabled flags are stored as bytes rather than bools, so any value from 0 to 255 is
        /// accepted.
        /// </summary>
        private byte _Kvm_enabled;
        
        private byte _Sol_enabled;
        
        private byte _Ider_enabled;

        private byte _Power_package;
        /// <summary>
        /// Reference to the owning system; once loaded or assigned, it locks Fk_system_id against
        /// direct edits.
        /// </summary>
        private EntityRef<Torritix_OOBSystems> _Torritix_OOBSystems;

        public Torritix_OOBIntelManageabilityReports()
        {
            // Starts unloaded and unassigned, so Fk_system_id can be set directly on a fresh
            // report.
            this._Torritix_OOBSystems = default(EntityRef<Torritix_OOBSystems>);
        }
        
        /// <summary>
        /// Identity key that the database fills in on insert and that is copied back into _Pk_id
        /// through Storage.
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
                if ((this._Pk_id != value))
                {
                    this.SendPropertyChanging();
                    this._Pk_id = value;
                    this.SendPropertyChanged("Pk_id");
                }
            }
        }
        
        /// <summary>
        /// Setting this key alone does not update the Torritix_OOBSystems reference. Only the
        /// association setter keeps the two in step.
        /// </summary>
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
                    // For example, once Torritix_OOBSystems is set to a system with Pk_id 12,
                    // changing Fk_system_id to 13 throws before any event fires, and the key and
                    // reference stay as they were.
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
                // DateTime inequality compares ticks and ignores Kind, so a UTC and a local value
                // with the same ticks count as equal and raise nothing.
                if ((this._Last_updated != value))
                {
                    this.SendPropertyChanging();
                    this._Last_updated = value;
                    this.SendPropertyChanged("Last_updated");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="management_type", Storage="_Management_type", DbType="TinyInt NOT NULL")]
        public byte Management_type
        {
            get
            {
                return this._Management_type;
            }
            set
            {
                if ((this._Management_type != value))
                {
                    this.SendPropertyChanging();
                    this._Management_type = value;
                    this.SendPropertyChanged("Management_type");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="user_consent", Storage="_User_consent", DbType="TinyInt NOT NULL")]
        public byte User_consent
        {
            get
            {
                return this._User_consent;
            }
            set
            {
                if ((this._User_consent != value))
                {
                    this.SendPropertyChanging();
                    this._User_consent = value;
                    this.SendPropertyChanged("User_consent");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="user_consent_timeout", Storage="_User_consent_timeout", DbType="SmallInt NOT NULL")]
        public short User_consent_timeout
        {
            get
            {
                return this._User_consent_timeout;
            }
            set
            {
                if ((this._User_consent_timeout != value))
                {
                    this.SendPropertyChanging();
                    this._User_consent_timeout = value;
                    this.SendPropertyChanged("User_consent_timeout");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="kvm_enabled", Storage="_Kvm_enabled", DbType="TinyInt NOT NULL")]
        public byte Kvm_enabled
        {
            get
            {
                return this._Kvm_enabled;
            }
            set
            {
                if ((this._Kvm_enabled != value))
                {
                    this.SendPropertyChanging();
                    this._Kvm_enabled = value;
                    this.SendPropertyChanged("Kvm_enabled");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="sol_enabled", Storage="_Sol_enabled", DbType="TinyInt NOT NULL")]
        public byte Sol_enabled
        {
            get
            {
                return this._Sol_enabled;
            }
            set
            {
                if ((this._Sol_enabled != value))
                {
                    this.SendPropertyChanging();
                    this._Sol_enabled = value;
                    this.SendPropertyChanged("Sol_enabled");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="ider_enabled", Storage="_Ider_enabled", DbType="TinyInt NOT NULL")]
        public byte Ider_enabled
        {
            get
            {
                return this._Ider_enabled;
            }
            set
            {
                if ((this._Ider_enabled != value))
                {
                    this.SendPropertyChanging();
                    this._Ider_enabled = value;
                    this.SendPropertyChanged("Ider_enabled");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="power_package", Storage="_Power_package", DbType="TinyInt NOT NULL")]
        public byte Power_package
        {
            get
            {
                return this._Power_package;
            }
            set
            {
                if ((this._Power_package != value))
                {
                    this.SendPropertyChanging();
                    this._Power_package = value;
                    this.SendPropertyChanged("Power_package");
                }
            }
        }
        
        /// <summary>
        /// Ties Fk_system_id here to Pk_id on the system; the system's
        /// Torritix_OOBIntelManageabilityReports collection is the other side.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name="Torritix_OOBSystems_Torritix_OOBIntelManageabilityReports", Storage="_Torritix_OOBSystems", ThisKey="Fk_system_id", OtherKey="Pk_id", IsForeignKey=true)]
        public Torritix_OOBSystems Torritix_OOBSystems
        {
            get
            {
                return this._Torritix_OOBSystems.Entity;
            }
            set
            {
                Torritix_OOBSystems previousValue = this._Torritix_OOBSystems.Entity;
                // Skips only when the same system is already loaded or assigned; a first
                // assignment always runs, even one of null.
                if (((previousValue != value) 
                            || (this._Torritix_OOBSystems.HasLoadedOrAssignedValue == false)))
                {
                    this.SendPropertyChanging();
                    if ((previousValue != null))
                    {
                        // Cleared before the removal, so any call back into this setter from the
                        // old system's collection finds nothing to change.
                        this._Torritix_OOBSystems.Entity = null;
                        previousValue.Torritix_OOBIntelManageabilityReports.Remove(this);
                    }
                    this._Torritix_OOBSystems.Entity = value;
                    if ((value != null))
                    {
                        value.Torritix_OOBIntelManageabilityReports.Add(this);
                        // The key is copied straight from the system without a Fk_system_id event;
                        // a system with Pk_id 12 leaves Fk_system_id at 12.
                        this._Fk_system_id = value.Pk_id;
                    }
                    else
                    {
                        // Detaching from a system resets the key to 0.
                        this._Fk_system_id = default(int);
                    }
                    // Listeners get only the association name, not Fk_system_id.
                    this.SendPropertyChanged("Torritix_OOBSystems");
                }
            }
        }
        
        public event PropertyChangingEventHandler PropertyChanging;
        
        public event PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Called first by every setter, so a tracker sees the old value before the assignment.
        /// </summary>
        protected virtual void SendPropertyChanging() {
            if ((this.PropertyChanging != null)) {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }
        
        protected virtual void SendPropertyChanged(String propertyName) {
            if ((this.PropertyChanged != null)) {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
namespace Torritix.AMTPlugin.Data
{
    /// <summary>
    /// A table mapping with no association, so every column, the key included, changes through
    /// plain setters with no foreign-key lock.
    /// </summary>
    [global::System.Data.Linq.Mapping.TableAttribute()]
    public class Torritix_OOBKvmSettings : INotifyPropertyChanging, INotifyPropertyChanged
    {
        
        /// <summary>
        /// Shared, nameless changing arguments, reused on every PropertyChanging call from this
        /// class.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
        
        private int _Pk_id;
        
        /// <summary>
        /// A byte column holding 0 to 255, passed through without checks.
        /// </summary>
        private byte _Default_video_screen;
        
        private byte _User_consent;
        
        /// <summary>
        /// Both timeouts are SmallInt columns held as short, ranging from -32768 to 32767; this
        /// class does not fix a unit.
        /// </summary>
        private short _User_consent_timeout;
        
        private short _Session_timeout;

        /// <summary>
        /// Nothing to set up: with no EntityRef, a new object starts with every field at 0.
        /// </summary>
        public Torritix_OOBKvmSettings()
        {
        }
        
        /// <summary>
        /// Database-assigned identity, read back into _Pk_id after insert through
        /// AutoSync.OnInsert.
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
                if ((this._Pk_id != value))
                {
                    this.SendPropertyChanging();
                    this._Pk_id = value;
                    this.SendPropertyChanged("Pk_id");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="default_video_screen", Storage="_Default_video_screen", DbType="TinyInt NOT NULL")]
        public byte Default_video_screen
        {
            get
            {
                return this._Default_video_screen;
            }
            set
            {
                // An unchanged value raises no events and records no change.
                if ((this._Default_video_screen != value))
                {
                    this.SendPropertyChanging();
                    this._Default_video_screen = value;
                    this.SendPropertyChanged("Default_video_screen");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="user_consent", Storage="_User_consent", DbType="TinyInt NOT NULL")]
        public byte User_consent
        {
            get
            {
                return this._User_consent;
            }
            set
            {
                if ((this._User_consent != value))
                {
                    this.SendPropertyChanging();
                    this._User_consent = value;
                    this.SendPropertyChanged("User_consent");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="user_consent_timeout", Storage="_User_consent_timeout", DbType="SmallInt NOT NULL")]
        public short User_consent_timeout
        {
            get
            {
                return this._User_consent_timeout;
            }
            set
            {
                if ((this._User_consent_timeout != value))
                {
                    this.SendPropertyChanging();
                    this._User_consent_timeout = value;
                    this.SendPropertyChanged("User_consent_timeout");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="session_timeout", Storage="_Session_timeout", DbType="SmallInt NOT NULL")]
        public short Session_timeout
        {
            get
            {
                return this._Session_timeout;
            }
            set
            {
                if ((this._Session_timeout != value))
                {
                    this.SendPropertyChanging();
                    this._Session_timeout = value;
                    this.SendPropertyChanged("Session_timeout");
                }
            }
        }
        
        public event PropertyChangingEventHandler PropertyChanging;
        
        public event PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Called before each assignment so a tracker can take the original value.
        /// </summary>
        protected virtual void SendPropertyChanging() {
            if ((this.PropertyChanging != null)) {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }
        
        protected virtual void SendPropertyChanged(String propertyName) {
            if ((this.PropertyChanged != null)) {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
namespace Torritix.AMTPlugin.Data
{
    /// <summary>
    /// This table contains the power commands for a task.
    /// Foreign key from Torritix_OOBTasks.
    /// </summary>
    [global::System.Data.Linq.Mapping.TableAttribute()]
    public class Torritix_OOBPowerCommands : INotifyPropertyChanging, INotifyPropertyChanged
    {
        
        /// <summary>
        /// Shared, nameless changing arguments for every power command instance.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
        
        private int _Pk_id;
        
        /// <summary>
        /// Key of the owning task; the association below writes it directly, without events.
        /// </summary>
        private int _Fk_task_id;
        
        /// <summary>
        /// One command code per row, stored as a byte from 0 to 255 without validation.
        /// </summary>
        private byte _Power_command;
        /// <summary>
        /// Parent task reference; loading or assigning it locks Fk_task_id against direct changes.
        /// </summary>
        private EntityRef<Torritix_OOBTasks> _Torritix_OOBTasks;

        public Torritix_OOBPowerCommands()
        {
            // Starts unloaded and unassigned, so the key can be set directly on a fresh command.
            this._Torritix_OOBTasks = default(EntityRef<Torritix_OOBTasks>);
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
        
        /// <summary>
        /// Setting this key alone does not update the Torritix_OOBTasks reference. Only the
        /// association setter keeps the two in step.
        /// </summary>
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
                    // For example, a command attached to a task with Pk_id 3 throws here if
                    // Fk_task_id is set to 4; detaching by assigning null still leaves the
                    // reference assigned, so the key stays locked.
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
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="power_command", Storage="_Power_command", DbType="TinyInt NOT NULL")]
        public byte Power_command
        {
            get
            {
                return this._Power_command;
            }
            set
            {
                if ((this._Power_command != value))
                {
                    this.SendPropertyChanging();
                    this._Power_command = value;
                    this.SendPropertyChanged("Power_command");
                }
            }
        }
        
        /// <summary>
        /// Joins Fk_task_id here to the task's Pk_id; the task's Torritix_OOBPowerCommands
        /// collection is the other side.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name="Torritix_OOBTasks_Torritix_OOBPowerCommands", Storage="_Torritix_OOBTasks", ThisKey="Fk_task_id", OtherKey="Pk_id", IsForeignKey=true)]
        public Torritix_OOBTasks Torritix_OOBTasks
        {
            get
            {
                return this._Torritix_OOBTasks.Entity;
            }
            set
            {
                Torritix_OOBTasks previousValue = this._Torritix_OOBTasks.Entity;
                // Re-assigning the task already held does nothing once the reference is loaded or
                // assigned.
                if (((previousValue != value) 
                            || (this._Torritix_OOBTasks.HasLoadedOrAssignedValue == false)))
                {
                    this.SendPropertyChanging();
                    if ((previousValue != null))
                    {
                        // Nulled first, so a call back from the old task's collection removal
                        // finds nothing left to change.
                        this._Torritix_OOBTasks.Entity = null;
                        previousValue.Torritix_OOBPowerCommands.Remove(this);
                    }
                    this._Torritix_OOBTasks.Entity = value;
                    if ((value != null))
                    {
                        // Joins the new task's Torritix_OOBPowerCommands collection before taking
                        // its key.
                        value.Torritix_OOBPowerCommands.Add(this);
                        this._Fk_task_id = value.Pk_id;
                    }
                    else
                    {
                        // No task means a key of 0.
                        this._Fk_task_id = default(int);
                    }
                    // Only the association is announced, never Fk_task_id.
                    this.SendPropertyChanged("Torritix_OOBTasks");
                }
            }
        }
        
        public event PropertyChangingEventHandler PropertyChanging;
        
        public event PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Runs before each assignment so the tracker still sees the prior value.
        /// </summary>
        protected virtual void SendPropertyChanging() {
            if ((this.PropertyChanging != null)) {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }
        
        /// <summary>
        /// Allocates fresh arguments carrying the changed property's name on every call.
        /// </summary>
        protected virtual void SendPropertyChanged(String propertyName) {
            if ((this.PropertyChanged != null)) {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
