/*
 * Maps rows of dbo.v_TORRITIX_AMT_GS_COMPUTER_SYSTEM to objects with five string columns that LINQ
 * to SQL can read. No column is a primary key, so a DataContext can query this source but refuses
 * inserts, updates and deletes through it. Each setter only skips a value equal to the current one
 * and raises no events, so edits made to these objects are not tracked.
 */
using System.Linq.Expressions;
using System.Data;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data.Linq.SqlClient;

namespace Torritix.SccmPlugin.AMTPlugin.Data
{
    [Table(Name="dbo.v_TORRITIX_AMT_GS_COMPUTER_SYSTEM")]
    public class v_TORRITIX_AMT_GS_COMPUTER_SYSTEM
    {
        private string _DomainName;

        private string _Model;

        private string _HostName;

        private string _ServiceTag;

        private string _OSName;

        public v_TORRITIX_AMT_GS_COMPUTER_SYSTEM()
        {
        }

        [Column(Storage = "_DomainName", DbType = "VarChar(32)")]
        public string DomainName
        {
            get
            {
                return this._DomainName;
            }
            set
            {
                if ((this._DomainName != value))
                {
                    this._DomainName = value;
                }
            }
        }

        [Column(Storage = "_Model", DbType = "VarChar(36)")]
        public string Model
        {
            get
            {
                return this._Model;
            }
            set
            {
                if ((this._Model != value))
                {
                    this._Model = value;
                }
            }
        }

        [Column(Storage = "_HostName", DbType = "VarChar(64)")]
        public string HostName
        {
            get
            {
                return this._HostName;
            }
            set
            {
                if ((this._HostName != value))
                {
                    this._HostName = value;
                }
            }
        }

        /// <summary>
        /// VarChar(8) is the declared size, used only for SQL generation. The setter accepts
        /// strings of any length, and null as well.
        /// </summary>
        [Column(Storage = "_ServiceTag", DbType = "VarChar(8)")]
        public string ServiceTag
        {
            get
            {
                return this._ServiceTag;
            }
            set
            {
                if ((this._ServiceTag != value))
                {
                    this._ServiceTag = value;
                }
            }
        }

        [Column(Storage = "_OSName", DbType = "VarChar(128)")]
        public string OSName
        {
            get
            {
                return this._OSName;
            }
            set
            {
                if ((this._OSName != value))
                {
                    this._OSName = value;
                }
            }
        }
    }
}

#pragma warning restore 1591
