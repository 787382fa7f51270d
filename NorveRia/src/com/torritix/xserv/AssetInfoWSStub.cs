namespace NorveRia.com.torritix.xserv {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://support.torritix.com/WebServices/")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4927")]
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
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.4927")]
    public delegate void GetAssetInformationCompletedEventHandler(object sender, GetAssetInformationCompletedEventArgs e);
}
