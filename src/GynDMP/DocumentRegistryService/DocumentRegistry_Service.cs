namespace GynDMP.DocumentRegistryService {
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Threading;
    using System.Web.Services;
    using System.Web.Services.Description;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.CodeDom.Compiler;

    [GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [WebServiceBinding(Name="DocumentRegistry_Binding_Soap12", Namespace="urn:ihe:iti:xds-b:2007")]
    public partial class DocumentRegistry_Service : Microsoft.Web.Services3.WebServicesClientProtocol {
        private SendOrPostCallback DocumentRegistry_RegistryStoredQueryOperationCompleted;

        private SendOrPostCallback DocumentRegistry_UpdateDocumentSetOperationCompleted;

        public DocumentRegistry_Service() {
            this.SoapVersion = SoapProtocolVersion.Soap12;
        }
        
        public event DocumentRegistry_RegistryStoredQueryCompletedEventHandler DocumentRegistry_RegistryStoredQueryCompleted;
        
        public event DocumentRegistry_UpdateDocumentSetCompletedEventHandler DocumentRegistry_UpdateDocumentSetCompleted;
        
        [GynDMP.TraceExtension()]
        [SoapDocumentMethod("urn:ihe:iti:2007:RegistryStoredQuery", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Bare)]
        [return: XmlElement("AdhocQueryResponse", Namespace="urn:oasis:names:tc:ebxml-regrep:xsd:query:3.0")]
        public AdhocQueryResponse DocumentRegistry_RegistryStoredQuery([XmlElement(Namespace="urn:oasis:names:tc:ebxml-regrep:xsd:query:3.0")] AdhocQueryRequest AdhocQueryRequest) {
            object[] results = this.Invoke("DocumentRegistry_RegistryStoredQuery", new object[] {
                        AdhocQueryRequest});
            return ((AdhocQueryResponse)(results[0]));
        }
        
        public void DocumentRegistry_RegistryStoredQueryAsync(AdhocQueryRequest AdhocQueryRequest) {
            this.DocumentRegistry_RegistryStoredQueryAsync(AdhocQueryRequest, null);
        }
        
        public void DocumentRegistry_RegistryStoredQueryAsync(AdhocQueryRequest AdhocQueryRequest, object userState) {
            if ((this.DocumentRegistry_RegistryStoredQueryOperationCompleted == null)) {
                this.DocumentRegistry_RegistryStoredQueryOperationCompleted = new SendOrPostCallback(this.OnDocumentRegistry_RegistryStoredQueryOperationCompleted);
            }
            this.InvokeAsync("DocumentRegistry_RegistryStoredQuery", new object[] {
                        AdhocQueryRequest}, this.DocumentRegistry_RegistryStoredQueryOperationCompleted, userState);
        }
        
        private void OnDocumentRegistry_RegistryStoredQueryOperationCompleted(object arg) {
            if ((this.DocumentRegistry_RegistryStoredQueryCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                this.DocumentRegistry_RegistryStoredQueryCompleted(this, new DocumentRegistry_RegistryStoredQueryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [GynDMP.TraceExtension()]
        [SoapDocumentMethod("urn:ihe:iti:2010:UpdateDocumentSet", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Bare)]
        [return: XmlElement("RegistryResponse", Namespace="urn:oasis:names:tc:ebxml-regrep:xsd:rs:3.0")]
        public RegistryResponseType DocumentRegistry_UpdateDocumentSet([XmlElement(Namespace="urn:oasis:names:tc:ebxml-regrep:xsd:lcm:3.0")] SubmitObjectsRequest SubmitObjectsRequest) {
            object[] results = this.Invoke("DocumentRegistry_UpdateDocumentSet", new object[] {
                        SubmitObjectsRequest});
            return ((RegistryResponseType)(results[0]));
        }
        
        public void DocumentRegistry_UpdateDocumentSetAsync(SubmitObjectsRequest SubmitObjectsRequest) {
            this.DocumentRegistry_UpdateDocumentSetAsync(SubmitObjectsRequest, null);
        }
        
        public void DocumentRegistry_UpdateDocumentSetAsync(SubmitObjectsRequest SubmitObjectsRequest, object userState) {
            if ((this.DocumentRegistry_UpdateDocumentSetOperationCompleted == null)) {
                this.DocumentRegistry_UpdateDocumentSetOperationCompleted = new SendOrPostCallback(this.OnDocumentRegistry_UpdateDocumentSetOperationCompleted);
            }
            this.InvokeAsync("DocumentRegistry_UpdateDocumentSet", new object[] {
                        SubmitObjectsRequest}, this.DocumentRegistry_UpdateDocumentSetOperationCompleted, userState);
        }
        
        private void OnDocumentRegistry_UpdateDocumentSetOperationCompleted(object arg) {
            if ((this.DocumentRegistry_UpdateDocumentSetCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                this.DocumentRegistry_UpdateDocumentSetCompleted(this, new DocumentRegistry_UpdateDocumentSetCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
    }
    
    [GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void DocumentRegistry_RegistryStoredQueryCompletedEventHandler(object sender, DocumentRegistry_RegistryStoredQueryCompletedEventArgs e);
    
    [GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    public partial class DocumentRegistry_RegistryStoredQueryCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal DocumentRegistry_RegistryStoredQueryCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public AdhocQueryResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((AdhocQueryResponse)(this.results[0]));
            }
        }
    }
    
    [GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void DocumentRegistry_UpdateDocumentSetCompletedEventHandler(object sender, DocumentRegistry_UpdateDocumentSetCompletedEventArgs e);
    
    [GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    public partial class DocumentRegistry_UpdateDocumentSetCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal DocumentRegistry_UpdateDocumentSetCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public RegistryResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((RegistryResponseType)(this.results[0]));
            }
        }
    }
}
