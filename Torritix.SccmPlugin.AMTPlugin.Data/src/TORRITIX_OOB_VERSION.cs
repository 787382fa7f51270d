/*
 * Maps rows of dbo.TORRITIX_OOB_VERSION to objects holding a single non-null int column. No column
 * is a primary key and no change events are raised, so LINQ to SQL can read these rows but cannot
 * insert, update or delete them.
 */
using System.Linq.Expressions;
using System.Data;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data.Linq.SqlClient;

namespace Torritix.SccmPlugin.AMTPlugin.Data
{
    [Table(Name="dbo.TORRITIX_OOB_VERSION")]
    public class TORRITIX_OOB_VERSION
    {
        private int _version;

        public TORRITIX_OOB_VERSION()
        {
        }

        [Column(Storage = "_version", DbType = "Int NOT NULL")]
        public int version
        {
            get
            {
                return this._version;
            }
            set
            {
                if ((this._version != value))
                {
                    this._version = value;
                }
            }
        }
    }
}
#pragma warning restore 1591
