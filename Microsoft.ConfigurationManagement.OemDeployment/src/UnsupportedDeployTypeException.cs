using System;

namespace Microsoft.ConfigurationManagement.OemDeployment
{
	/// <summary>
	/// OEM/MOF manager (XMLConfigMgr) won't deal with such a deploy type
	/// </summary>
	public class UnsupportedDeployTypeException : Exception
	{
		// Use default constructor
	}
}
