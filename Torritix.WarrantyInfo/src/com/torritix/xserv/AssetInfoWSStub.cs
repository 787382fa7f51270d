namespace Torritix.WarrantyInfo.com.torritix.xserv {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.Web.Services.Protocols;
    using System.ComponentModel;
    using System.Web.Services;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4927")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://support.torritix.com/WebServices/")]
    public partial class Asset {
        
        private AssetHeaderData assetHeaderDataField;
        
        private EntitlementData[] entitlementsField;
        
        private Asset[] dupilcateAssetsField;
        
        private string userMessageField;
        
        /// <remarks/>
        public AssetHeaderData AssetHeaderData {
            get {
                return this.assetHeaderDataField;
            }
            set {
                this.assetHeaderDataField = value;
            }
        }
        
        /// <remarks/>
        public EntitlementData[] Entitlements {
            get {
                return this.entitlementsField;
            }
            set {
                this.entitlementsField = value;
            }
        }
        
        /// <remarks/>
        public Asset[] DupilcateAssets {
            get {
                return this.dupilcateAssetsField;
            }
            set {
                this.dupilcateAssetsField = value;
            }
        }
        
        /// <remarks/>
        public string UserMessage {
            get {
                return this.userMessageField;
            }
            set {
                this.userMessageField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4927")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://support.torritix.com/WebServices/")]
    public partial class AssetHeaderData {
        
        private string serviceTagField;
        
        private string systemIDField;
        
        private string buidField;
        
        private string regionField;
        
        private string systemTypeField;
        
        private string systemModelField;
        
        private System.DateTime systemShipDateField;
        
        /// <remarks/>
        public string ServiceTag {
            get {
                return this.serviceTagField;
            }
            set {
                this.serviceTagField = value;
            }
        }
        
        /// <remarks/>
        public string SystemID {
            get {
                return this.systemIDField;
            }
            set {
                this.systemIDField = value;
            }
        }
        
        /// <remarks/>
        public string Buid {
            get {
                return this.buidField;
            }
            set {
                this.buidField = value;
            }
        }
        
        /// <remarks/>
        public string Region {
            get {
                return this.regionField;
            }
            set {
                this.regionField = value;
            }
        }
        
        /// <remarks/>
        public string SystemType {
            get {
                return this.systemTypeField;
            }
            set {
                this.systemTypeField = value;
            }
        }
        
        /// <remarks/>
        public string SystemModel {
            get {
                return this.systemModelField;
            }
            set {
                this.systemModelField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime SystemShipDate {
            get {
                return this.systemShipDateField;
            }
            set {
                this.systemShipDateField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4927")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://support.torritix.com/WebServices/")]
    public partial class EntitlementData {
        
        private string serviceLevelCodeField;
        
        private string serviceLevelDescriptionField;
        
        private string providerField;
        
        private System.DateTime startDateField;
        
        private System.DateTime endDateField;
        
        private int daysLeftField;
        
        private EntitlementType entitlementTypeField;
        
        /// <remarks/>
        public string ServiceLevelCode {
            get {
                return this.serviceLevelCodeField;
            }
            set {
                this.serviceLevelCodeField = value;
            }
        }
        
        /// <remarks/>
        public string ServiceLevelDescription {
            get {
                return this.serviceLevelDescriptionField;
            }
            set {
                this.serviceLevelDescriptionField = value;
            }
        }
        
        /// <remarks/>
        public string Provider {
            get {
                return this.providerField;
            }
            set {
                this.providerField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime StartDate {
            get {
                return this.startDateField;
            }
            set {
                this.startDateField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime EndDate {
            get {
                return this.endDateField;
            }
            set {
                this.endDateField = value;
            }
        }
        
        /// <remarks/>
        public int DaysLeft {
            get {
                return this.daysLeftField;
            }
            set {
                this.daysLeftField = value;
            }
        }
        
        /// <remarks/>
        public EntitlementType EntitlementType {
            get {
                return this.entitlementTypeField;
            }
            set {
                this.entitlementTypeField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.4927")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="AssetServiceSoap", Namespace="http://support.torritix.com/WebServices/")]
    public partial class AssetService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback GetAssetInformationOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;

        
        public AssetService() {
            this.Url = global::Torritix.WarrantyInfo.Properties.Settings.Default.NorveRia_com_torritix_xserv_AssetService;
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        /// <remarks/>
        public new string Url {
            get {
                return base.Url;
            }
            set {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }
        
        /// <remarks/>
        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        /// <remarks/>
        public event GetAssetInformationCompletedEventHandler GetAssetInformationCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://support.torritix.com/WebServices/GetAssetInformation", RequestNamespace="http://support.torritix.com/WebServices/", ResponseNamespace="http://support.torritix.com/WebServices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Asset[] GetAssetInformation(System.Guid guid, string applicationName, string serviceTags) {
            object[] results = this.Invoke("GetAssetInformation", new object[] {
                        guid,
                        applicationName,
                        serviceTags});
            return ((Asset[])(results[0]));
        }
        
        /// <remarks/>
        public void GetAssetInformationAsync(System.Guid guid, string applicationName, string serviceTags) {
            this.GetAssetInformationAsync(guid, applicationName, serviceTags, null);
        }
        
        /// <remarks/>
        public void GetAssetInformationAsync(System.Guid guid, string applicationName, string serviceTags, object userState) {
            if ((this.GetAssetInformationOperationCompleted == null)) {
                this.GetAssetInformationOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAssetInformationOperationCompleted);
            }
            this.InvokeAsync("GetAssetInformation", new object[] {
                        guid,
                        applicationName,
                        serviceTags}, this.GetAssetInformationOperationCompleted, userState);
        }
        
        private void OnGetAssetInformationOperationCompleted(object arg) {
            if ((this.GetAssetInformationCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAssetInformationCompleted(this, new GetAssetInformationCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
        
        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) 
                        || (url == string.Empty))) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.4927")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetAssetInformationCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal GetAssetInformationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public Asset[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((Asset[])(this.results[0]));
            }
        }
    }
}
