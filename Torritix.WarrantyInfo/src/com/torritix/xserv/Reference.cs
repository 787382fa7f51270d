#pragma warning disable 1591

namespace Torritix.WarrantyInfo.com.torritix.xserv {
    using System;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.225")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://support.torritix.com/WebServices/")]
    public enum EntitlementType {
        
        /// <remarks/>
        Expired,
        
        /// <remarks/>
        Active,
        
        /// <remarks/>
        Future,
        
        /// <remarks/>
        Credited,
    }
}

#pragma warning restore 1591

namespace Torritix.WarrantyInfo.com.torritix.xserv {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void GetAssetInformationCompletedEventHandler(object sender, GetAssetInformationCompletedEventArgs e);
}
