/*
 * Maps rows of the database view dbo.v_TORRITIX_AMT_GS_COMPUTER_SYSTEM, giving domain, model, host
 * name, service tag and operating system name for each computer. All five columns are nullable
 * varchar columns with no key, so the class serves only as a read-only query result.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace Torritix.AMTPlugin.Data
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
		
		/// <summary>
		/// The DbType lengths mirror the view's columns and run from 8 characters for ServiceTag up
		/// to 128 for OSName.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DomainName", DbType="VarChar(32)")]
		public string DomainName
		{
			get
			{
				return this._DomainName;
			}
			// Setters only store the value; no events are raised, because nothing tracks changes
			// to these rows.
			set
			{
				if ((this._DomainName != value))
				{
					this._DomainName = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Model", DbType="VarChar(36)")]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HostName", DbType="VarChar(64)")]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ServiceTag", DbType="VarChar(8)")]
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
        /// <summary>
        /// Mapped like the other columns, so a computer with no operating system name comes back as
        /// null.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_OSName", DbType = "VarChar(128)")]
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
