/*
 * Maps each row of dbo.System_DISC to one object for LINQ to SQL, with one backing field and one
 * column-mapped property per column. Every setter runs the same sequence: it ignores a value equal
 * to the current one, raises PropertyChanging before writing the field, and raises PropertyChanged
 * with the property's name afterwards. That sequence lets a DataContext tracking the object
 * capture the original values before the first edit and then mark the object as modified.
 * Conflicts between concurrent updates are detected only through the rowversion column, because
 * every other column is mapped with UpdateCheck.Never. ItemKey is the only primary key column, so
 * it alone gives each row its identity.
 */
using System;
using System.Linq.Expressions;
using System.ComponentModel;
using System.Data;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data.Linq.SqlClient;

namespace Torritix.SccmPlugin.AMTPlugin.Data
{
    /// <summary>
    /// The Table attribute, together with the Column attributes below, tells a DataContext how to
    /// build SQL for this class. Each Storage string must name a real field here, because LINQ to
    /// SQL writes loaded values straight into that field. Loading a row therefore bypasses the
    /// setters and raises no change events.
    /// </summary>
    [Table(Name="dbo.System_DISC")]
    public class System_DISC : INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// Being a non-nullable int, the key is 0 until it is assigned. Its column is not marked as
        /// database-generated, so a new object keeps 0 unless the caller sets a key before insert.
        /// </summary>
        private int _ItemKey;

        /// <summary>
        /// Nullable fields like this one map columns that allow NULL, so a null here is written as
        /// SQL NULL and not as 0.
        /// </summary>
        private System.Nullable<int> _DiscArchKey;

        private string _SMS_Unique_Identifier0;

        private string _Netbios_Name0;

        private string _Name0;

        private string _Operating_System_Name_and0;

        private string _Resource_Domain_OR_Workgr0;

        private string _AD_Site_Name0;

        private string _User_Name0;

        private System.Nullable<int> _Client0;

        private System.Nullable<int> _Client_Type0;

        private System.Nullable<int> _Unknown0;

        private string _Client_Version0;

        private string _Community_Name0;

        private string _User_Domain0;

        private string _Previous_SMS_UUID0;

        private System.Nullable<System.DateTime> _SMS_UUID_Change_Date0;

        private string _CPUType0;

        private string _Hardware_ID0;

        private System.Nullable<int> _Obsolete0;

        private System.Nullable<int> _Active0;

        private System.Nullable<System.DateTime> _Creation_Date0;

        private string _AD_Domain_Name0;

        private string _SMBIOS_GUID0;

        private System.Nullable<int> _AlwaysInternet0;

        private System.Nullable<int> _InternetEnabled0;

        private System.Nullable<int> _Decommissioned0;

        private System.Nullable<int> _AMTStatus0;

        private string _AMTFullVersion0;

        private System.Nullable<bool> _IsClientAMT30Compatible0;

        private System.Nullable<bool> _SuppressAutoProvision0;

        /// <summary>
        /// Holds the row's version stamp. The database produces it, so on a new object it stays
        /// null until an insert is submitted and the value is read back.
        /// </summary>
        private Binary _rowversion;

        private System.Nullable<int> _Primary_Group_ID0;

        private System.Nullable<int> _User_Account_Control0;

        private string _DASH_Capable0;

        private string _DASH_Port0;

        private System.Nullable<int> _Resource_ID0;

        /// <summary>
        /// One shared args object with an empty property name is passed for every PropertyChanging
        /// event, so raising the event allocates nothing. Handlers learn only that some property of
        /// this object is about to change, not which one.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        /// <summary>
        /// Leaves every field at its default: ItemKey is 0, and each nullable, string and Binary
        /// field is null.
        /// </summary>
        public System_DISC()
        {
        }

        /// <summary>
        /// IsPrimaryKey makes ItemKey the identity a DataContext uses to cache and match this row.
        /// Changing it on an object that a DataContext already tracks is refused when changes are
        /// submitted.
        /// </summary>
        [Column(Storage = "_ItemKey", DbType = "Int NOT NULL", IsPrimaryKey = true, UpdateCheck = UpdateCheck.Never)]
        public int ItemKey
        {
            get
            {
                return this._ItemKey;
            }
            set
            {
                // The equality test makes assigning the current value a no-op, so no events fire
                // and change tracking sees no modification. For example, setting ItemKey to 5 when
                // it is already 5 does nothing.
                if ((this._ItemKey != value))
                {
                    // PropertyChanging must fire before the field is written so that a tracker can
                    // copy the old value first. If it fired after the assignment, the copy would
                    // hold the new value and the edit would go unnoticed.
                    this.SendPropertyChanging();
                    this._ItemKey = value;
                    // The string must match the property name exactly, because PropertyChanged
                    // listeners such as data bindings look the property up by this name.
                    this.SendPropertyChanged("ItemKey");
                }
            }
        }

        /// <summary>
        /// UpdateCheck.Never keeps this column out of the WHERE clause of UPDATE and DELETE
        /// statements. Every column in the class carries it, so concurrent edits are caught only
        /// through rowversion.
        /// </summary>
        [Column(Storage = "_DiscArchKey", DbType = "Int", UpdateCheck = UpdateCheck.Never)]
        public System.Nullable<int> DiscArchKey
        {
            get
            {
                return this._DiscArchKey;
            }
            set
            {
                // For Nullable<int>, the != operator is lifted: null compared with null counts as
                // equal, while null compared with 0 counts as different. Changing null to 0
                // therefore raises both events.
                if ((this._DiscArchKey != value))
                {
                    this.SendPropertyChanging();
                    this._DiscArchKey = value;
                    this.SendPropertyChanged("DiscArchKey");
                }
            }
        }

        /// <summary>
        /// VarChar(255) is the declared size, used only for SQL generation. The setter accepts any
        /// length, so an overlong string fails only when SQL Server rejects it at submit.
        /// </summary>
        [Column(Storage = "_SMS_Unique_Identifier0", DbType = "VarChar(255)", UpdateCheck = UpdateCheck.Never)]
        public string SMS_Unique_Identifier0
        {
            get
            {
                return this._SMS_Unique_Identifier0;
            }
            set
            {
                // String != compares by value, ordinally and case-sensitively. Changing "abc" to
                // "ABC" counts as a change and raises both events, while assigning null to a null
                // field does not.
                if ((this._SMS_Unique_Identifier0 != value))
                {
                    this.SendPropertyChanging();
                    this._SMS_Unique_Identifier0 = value;
                    this.SendPropertyChanged("SMS_Unique_Identifier0");
                }
            }
        }

        [Column(Storage = "_Netbios_Name0", DbType = "VarChar(64)", UpdateCheck = UpdateCheck.Never)]
        public string Netbios_Name0
        {
            get
            {
                return this._Netbios_Name0;
            }
            set
            {
                if ((this._Netbios_Name0 != value))
                {
                    this.SendPropertyChanging();
                    this._Netbios_Name0 = value;
                    this.SendPropertyChanged("Netbios_Name0");
                }
            }
        }

        [Column(Storage = "_Name0", DbType = "VarChar(64)", UpdateCheck = UpdateCheck.Never)]
        public string Name0
        {
            get
            {
                return this._Name0;
            }
            set
            {
                if ((this._Name0 != value))
                {
                    this.SendPropertyChanging();
                    this._Name0 = value;
                    this.SendPropertyChanged("Name0");
                }
            }
        }

        [Column(Storage = "_Operating_System_Name_and0", DbType = "VarChar(128)", UpdateCheck = UpdateCheck.Never)]
        public string Operating_System_Name_and0
        {
            get
            {
                return this._Operating_System_Name_and0;
            }
            set
            {
                if ((this._Operating_System_Name_and0 != value))
                {
                    this.SendPropertyChanging();
                    this._Operating_System_Name_and0 = value;
                    this.SendPropertyChanged("Operating_System_Name_and0");
                }
            }
        }

        [Column(Storage = "_Resource_Domain_OR_Workgr0", DbType = "VarChar(255)", UpdateCheck = UpdateCheck.Never)]
        public string Resource_Domain_OR_Workgr0
        {
            get
            {
                return this._Resource_Domain_OR_Workgr0;
            }
            set
            {
                if ((this._Resource_Domain_OR_Workgr0 != value))
                {
                    this.SendPropertyChanging();
                    this._Resource_Domain_OR_Workgr0 = value;
                    this.SendPropertyChanged("Resource_Domain_OR_Workgr0");
                }
            }
        }

        [Column(Storage = "_AD_Site_Name0", DbType = "VarChar(128)", UpdateCheck = UpdateCheck.Never)]
        public string AD_Site_Name0
        {
            get
            {
                return this._AD_Site_Name0;
            }
            set
            {
                if ((this._AD_Site_Name0 != value))
                {
                    this.SendPropertyChanging();
                    this._AD_Site_Name0 = value;
                    this.SendPropertyChanged("AD_Site_Name0");
                }
            }
        }

        [Column(Storage = "_User_Name0", DbType = "VarChar(255)", UpdateCheck = UpdateCheck.Never)]
        public string User_Name0
        {
            get
            {
                return this._User_Name0;
            }
            set
            {
                if ((this._User_Name0 != value))
                {
                    this.SendPropertyChanging();
                    this._User_Name0 = value;
                    this.SendPropertyChanged("User_Name0");
                }
            }
        }

        [Column(Storage = "_Client0", DbType = "Int", UpdateCheck = UpdateCheck.Never)]
        public System.Nullable<int> Client0
        {
            get
            {
                return this._Client0;
            }
            set
            {
                if ((this._Client0 != value))
                {
                    this.SendPropertyChanging();
                    this._Client0 = value;
                    this.SendPropertyChanged("Client0");
                }
            }
        }

        [Column(Storage = "_Client_Type0", DbType = "Int", UpdateCheck = UpdateCheck.Never)]
        public System.Nullable<int> Client_Type0
        {
            get
            {
                return this._Client_Type0;
            }
            set
            {
                if ((this._Client_Type0 != value))
                {
                    this.SendPropertyChanging();
                    this._Client_Type0 = value;
                    this.SendPropertyChanged("Client_Type0");
                }
            }
        }

        [Column(Storage = "_Unknown0", DbType = "Int", UpdateCheck = UpdateCheck.Never)]
        public System.Nullable<int> Unknown0
        {
            get
            {
                return this._Unknown0;
            }
            set
            {
                if ((this._Unknown0 != value))
                {
                    this.SendPropertyChanging();
                    this._Unknown0 = value;
                    this.SendPropertyChanged("Unknown0");
                }
            }
        }

        [Column(Storage = "_Client_Version0", DbType = "VarChar(32)", UpdateCheck = UpdateCheck.Never)]
        public string Client_Version0
        {
            get
            {
                return this._Client_Version0;
            }
            set
            {
                if ((this._Client_Version0 != value))
                {
                    this.SendPropertyChanging();
                    this._Client_Version0 = value;
                    this.SendPropertyChanged("Client_Version0");
                }
            }
        }

        [Column(Storage = "_Community_Name0", DbType = "VarChar(64)", UpdateCheck = UpdateCheck.Never)]
        public string Community_Name0
        {
            get
            {
                return this._Community_Name0;
            }
            set
            {
                if ((this._Community_Name0 != value))
                {
                    this.SendPropertyChanging();
                    this._Community_Name0 = value;
                    this.SendPropertyChanged("Community_Name0");
                }
            }
        }

        [Column(Storage = "_User_Domain0", DbType = "VarChar(255)", UpdateCheck = UpdateCheck.Never)]
        public string User_Domain0
        {
            get
            {
                return this._User_Domain0;
            }
            set
            {
                if ((this._User_Domain0 != value))
                {
                    this.SendPropertyChanging();
                    this._User_Domain0 = value;
                    this.SendPropertyChanged("User_Domain0");
                }
            }
        }

        [Column(Storage = "_Previous_SMS_UUID0", DbType = "VarChar(255)", UpdateCheck = UpdateCheck.Never)]
        public string Previous_SMS_UUID0
        {
            get
            {
                return this._Previous_SMS_UUID0;
            }
            set
            {
                if ((this._Previous_SMS_UUID0 != value))
                {
                    this.SendPropertyChanging();
                    this._Previous_SMS_UUID0 = value;
                    this.SendPropertyChanged("Previous_SMS_UUID0");
                }
            }
        }

        /// <summary>
        /// SQL Server's datetime type has a narrower range and coarser precision than
        /// System.DateTime. Values outside that range fail at submit, and finer fractions of a
        /// second are rounded when stored.
        /// </summary>
        [Column(Storage = "_SMS_UUID_Change_Date0", DbType = "DateTime", UpdateCheck = UpdateCheck.Never)]
        public System.Nullable<System.DateTime> SMS_UUID_Change_Date0
        {
            get
            {
                return this._SMS_UUID_Change_Date0;
            }
            set
            {
                // DateTime equality compares ticks only, so two values that differ only in
                // DateTimeKind count as equal. Assigning one over the other raises no events.
                if ((this._SMS_UUID_Change_Date0 != value))
                {
                    this.SendPropertyChanging();
                    this._SMS_UUID_Change_Date0 = value;
                    this.SendPropertyChanged("SMS_UUID_Change_Date0");
                }
            }
        }

        [Column(Storage = "_CPUType0", DbType = "VarChar(32)", UpdateCheck = UpdateCheck.Never)]
        public string CPUType0
        {
            get
            {
                return this._CPUType0;
            }
            set
            {
                if ((this._CPUType0 != value))
                {
                    this.SendPropertyChanging();
                    this._CPUType0 = value;
                    this.SendPropertyChanged("CPUType0");
                }
            }
        }

        [Column(Storage = "_Hardware_ID0", DbType = "VarChar(64)", UpdateCheck = UpdateCheck.Never)]
        public string Hardware_ID0
        {
            get
            {
                return this._Hardware_ID0;
            }
            set
            {
                if ((this._Hardware_ID0 != value))
                {
                    this.SendPropertyChanging();
                    this._Hardware_ID0 = value;
                    this.SendPropertyChanged("Hardware_ID0");
                }
            }
        }

        [Column(Storage = "_Obsolete0", DbType = "Int", UpdateCheck = UpdateCheck.Never)]
        public System.Nullable<int> Obsolete0
        {
            get
            {
                return this._Obsolete0;
            }
            set
            {
                if ((this._Obsolete0 != value))
                {
                    this.SendPropertyChanging();
                    this._Obsolete0 = value;
                    this.SendPropertyChanged("Obsolete0");
                }
            }
        }

        [Column(Storage = "_Active0", DbType = "Int", UpdateCheck = UpdateCheck.Never)]
        public System.Nullable<int> Active0
        {
            get
            {
                return this._Active0;
            }
            set
            {
                if ((this._Active0 != value))
                {
                    this.SendPropertyChanging();
                    this._Active0 = value;
                    this.SendPropertyChanged("Active0");
                }
            }
        }

        [Column(Storage = "_Creation_Date0", DbType = "DateTime", UpdateCheck = UpdateCheck.Never)]
        public System.Nullable<System.DateTime> Creation_Date0
        {
            get
            {
                return this._Creation_Date0;
            }
            set
            {
                if ((this._Creation_Date0 != value))
                {
                    this.SendPropertyChanging();
                    this._Creation_Date0 = value;
                    this.SendPropertyChanged("Creation_Date0");
                }
            }
        }

        [Column(Storage = "_AD_Domain_Name0", DbType = "VarChar(256)", UpdateCheck = UpdateCheck.Never)]
        public string AD_Domain_Name0
        {
            get
            {
                return this._AD_Domain_Name0;
            }
            set
            {
                if ((this._AD_Domain_Name0 != value))
                {
                    this.SendPropertyChanging();
                    this._AD_Domain_Name0 = value;
                    this.SendPropertyChanged("AD_Domain_Name0");
                }
            }
        }

        [Column(Storage = "_SMBIOS_GUID0", DbType = "VarChar(38)", UpdateCheck = UpdateCheck.Never)]
        public string SMBIOS_GUID0
        {
            get
            {
                return this._SMBIOS_GUID0;
            }
            set
            {
                if ((this._SMBIOS_GUID0 != value))
                {
                    this.SendPropertyChanging();
                    this._SMBIOS_GUID0 = value;
                    this.SendPropertyChanged("SMBIOS_GUID0");
                }
            }
        }

        [Column(Storage = "_AlwaysInternet0", DbType = "Int", UpdateCheck = UpdateCheck.Never)]
        public System.Nullable<int> AlwaysInternet0
        {
            get
            {
                return this._AlwaysInternet0;
            }
            set
            {
                if ((this._AlwaysInternet0 != value))
                {
                    this.SendPropertyChanging();
                    this._AlwaysInternet0 = value;
                    this.SendPropertyChanged("AlwaysInternet0");
                }
            }
        }

        [Column(Storage = "_InternetEnabled0", DbType = "Int", UpdateCheck = UpdateCheck.Never)]
        public System.Nullable<int> InternetEnabled0
        {
            get
            {
                return this._InternetEnabled0;
            }
            set
            {
                if ((this._InternetEnabled0 != value))
                {
                    this.SendPropertyChanging();
                    this._InternetEnabled0 = value;
                    this.SendPropertyChanged("InternetEnabled0");
                }
            }
        }

        [Column(Storage = "_Decommissioned0", DbType = "Int", UpdateCheck = UpdateCheck.Never)]
        public System.Nullable<int> Decommissioned0
        {
            get
            {
                return this._Decommissioned0;
            }
            set
            {
                if ((this._Decommissioned0 != value))
                {
                    this.SendPropertyChanging();
                    this._Decommissioned0 = value;
                    this.SendPropertyChanged("Decommissioned0");
                }
            }
        }

        [Column(Storage = "_AMTStatus0", DbType = "Int", UpdateCheck = UpdateCheck.Never)]
        public System.Nullable<int> AMTStatus0
        {
            get
            {
                return this._AMTStatus0;
            }
            set
            {
                if ((this._AMTStatus0 != value))
                {
                    this.SendPropertyChanging();
                    this._AMTStatus0 = value;
                    this.SendPropertyChanged("AMTStatus0");
                }
            }
        }

        [Column(Storage = "_AMTFullVersion0", DbType = "VarChar(50)", UpdateCheck = UpdateCheck.Never)]
        public string AMTFullVersion0
        {
            get
            {
                return this._AMTFullVersion0;
            }
            set
            {
                if ((this._AMTFullVersion0 != value))
                {
                    this.SendPropertyChanging();
                    this._AMTFullVersion0 = value;
                    this.SendPropertyChanged("AMTFullVersion0");
                }
            }
        }

        /// <summary>
        /// A Bit column maps to a nullable bool with three states: true, false, and null for SQL
        /// NULL. Since null != false, setting false on a null field raises both events.
        /// </summary>
        [Column(Storage = "_IsClientAMT30Compatible0", DbType = "Bit", UpdateCheck = UpdateCheck.Never)]
        public System.Nullable<bool> IsClientAMT30Compatible0
        {
            get
            {
                return this._IsClientAMT30Compatible0;
            }
            set
            {
                if ((this._IsClientAMT30Compatible0 != value))
                {
                    this.SendPropertyChanging();
                    this._IsClientAMT30Compatible0 = value;
                    this.SendPropertyChanged("IsClientAMT30Compatible0");
                }
            }
        }

        [Column(Storage = "_SuppressAutoProvision0", DbType = "Bit", UpdateCheck = UpdateCheck.Never)]
        public System.Nullable<bool> SuppressAutoProvision0
        {
            get
            {
                return this._SuppressAutoProvision0;
            }
            set
            {
                if ((this._SuppressAutoProvision0 != value))
                {
                    this.SendPropertyChanging();
                    this._SuppressAutoProvision0 = value;
                    this.SendPropertyChanged("SuppressAutoProvision0");
                }
            }
        }

        /// <summary>
        /// IsVersion makes LINQ to SQL add this value to the WHERE clause of UPDATE and DELETE, and
        /// throw a ChangeConflictException when no row matches. IsDbGenerated leaves the column out
        /// of INSERT statements. AutoSync.Always reads the new stamp back after every insert and
        /// update, so the object holds the current value for its next update.
        /// </summary>
        [Column(Storage = "_rowversion", AutoSync = AutoSync.Always, DbType = "rowversion NOT NULL", CanBeNull = false, IsDbGenerated = true, IsVersion = true, UpdateCheck = UpdateCheck.Never)]
        public Binary rowversion
        {
            get
            {
                return this._rowversion;
            }
            set
            {
                if ((this._rowversion != value))
                {
                    this.SendPropertyChanging();
                    this._rowversion = value;
                    this.SendPropertyChanged("rowversion");
                }
            }
        }

        /// <summary>
        /// Like every column except ItemKey and rowversion, this one is mapped as nullable. A NULL
        /// in the database therefore loads as null instead of failing materialization.
        /// </summary>
        [Column(Storage = "_Primary_Group_ID0", DbType = "Int", UpdateCheck = UpdateCheck.Never)]
        public System.Nullable<int> Primary_Group_ID0
        {
            get
            {
                return this._Primary_Group_ID0;
            }
            set
            {
                if ((this._Primary_Group_ID0 != value))
                {
                    this.SendPropertyChanging();
                    this._Primary_Group_ID0 = value;
                    this.SendPropertyChanged("Primary_Group_ID0");
                }
            }
        }

        [Column(Storage = "_User_Account_Control0", DbType = "Int", UpdateCheck = UpdateCheck.Never)]
        public System.Nullable<int> User_Account_Control0
        {
            get
            {
                return this._User_Account_Control0;
            }
            set
            {
                if ((this._User_Account_Control0 != value))
                {
                    this.SendPropertyChanging();
                    this._User_Account_Control0 = value;
                    this.SendPropertyChanged("User_Account_Control0");
                }
            }
        }

        [Column(Storage = "_DASH_Capable0", DbType = "VarChar(32)", UpdateCheck = UpdateCheck.Never)]
        public string DASH_Capable0
        {
            get
            {
                return this._DASH_Capable0;
            }
            set
            {
                if ((this._DASH_Capable0 != value))
                {
                    this.SendPropertyChanging();
                    this._DASH_Capable0 = value;
                    this.SendPropertyChanged("DASH_Capable0");
                }
            }
        }

        [Column(Storage = "_DASH_Port0", DbType = "VarChar(32)", UpdateCheck = UpdateCheck.Never)]
        public string DASH_Port0
        {
            get
            {
                return this._DASH_Port0;
            }
            set
            {
                if ((this._DASH_Port0 != value))
                {
                    this.SendPropertyChanging();
                    this._DASH_Port0 = value;
                    this.SendPropertyChanged("DASH_Port0");
                }
            }
        }

        /// <summary>
        /// Declared like the other nullable int columns; setting it to null writes SQL NULL on the
        /// next submit.
        /// </summary>
        [Column(Storage = "_Resource_ID0", DbType = "Int", UpdateCheck = UpdateCheck.Never)]
        public System.Nullable<int> Resource_ID0
        {
            get
            {
                return this._Resource_ID0;
            }
            set
            {
                if ((this._Resource_ID0 != value))
                {
                    this.SendPropertyChanging();
                    this._Resource_ID0 = value;
                    this.SendPropertyChanged("Resource_ID0");
                }
            }
        }

        /// <summary>
        /// Because the class implements INotifyPropertyChanging, an attached DataContext subscribes
        /// here. It copies the object's original values on the first notification instead of
        /// snapshotting every loaded object upfront.
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging;

        /// <summary>
        /// Carries the real property name for listeners that need to know which value changed, such
        /// as bindings.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Does nothing when no handler is attached, for example on a new object not yet added to a
        /// DataContext. It is virtual so that a derived class can change how notifications are
        /// raised.
        /// </summary>
        protected virtual void SendPropertyChanging()
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }

        /// <summary>
        /// A new args object is created on each call because, unlike the changing event, this event
        /// carries a name that varies by property.
        /// </summary>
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
