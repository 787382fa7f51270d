#pragma warning disable 1591

namespace Torritix.AMTPlugin.Data
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="Torritix_OOBCertificateLocation")]
	public class Torritix_OOBCertificateLocation
	{
		
		private System.Nullable<int> _ID;
		
		private string _IntermediateCA;
		
		private string _SSLCertificatePath;
	
		public Torritix_OOBCertificateLocation()
		{
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ID", DbType="Int")]
		public System.Nullable<int> ID
		{
			get
			{
				return this._ID;
			}
			set
			{
				if ((this._ID != value))
				{
					this._ID = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IntermediateCA", DbType="NVarChar(500)")]
		public string IntermediateCA
		{
			get
			{
				return this._IntermediateCA;
			}
			set
			{
				if ((this._IntermediateCA != value))
				{
					this._IntermediateCA = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SSLCertificatePath", DbType="NVarChar(500)")]
		public string SSLCertificatePath
		{
			get
			{
				return this._SSLCertificatePath;
			}
			set
			{
				if ((this._SSLCertificatePath != value))
				{
					this._SSLCertificatePath = value;
				}
			}
		}
	}
}
#pragma warning restore 1591
