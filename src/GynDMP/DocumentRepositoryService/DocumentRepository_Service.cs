namespace GynDMP.DocumentRepositoryService {
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Threading;
    using System.Web.Services;
    using System.Web.Services.Description;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.CodeDom.Compiler;

    /// <summary>Service d'entrepôt de documents du DMP (IHE XDS.b, SOAP 1.2)</summary>
    [GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [WebServiceBinding(Name="DocumentRepository_Binding_Soap12", Namespace="urn:ihe:iti:xds-b:2007")]
    public partial class DocumentRepository_Service : Microsoft.Web.Services3.WebServicesClientProtocol {
        private SendOrPostCallback DocumentRepository_ProvideAndRegisterDocumentSetbOperationCompleted;

        private SendOrPostCallback DocumentRepository_RetrieveDocumentSetOperationCompleted;

        public DocumentRepository_Service() {
            this.SoapVersion = SoapProtocolVersion.Soap12;
        }
        
        public event DocumentRepository_ProvideAndRegisterDocumentSetbCompletedEventHandler DocumentRepository_ProvideAndRegisterDocumentSetbCompleted;
        
        public event DocumentRepository_RetrieveDocumentSetCompletedEventHandler DocumentRepository_RetrieveDocumentSetCompleted;
        
        [GynDMP.TraceExtension()]
        [SoapDocumentMethod("urn:ihe:iti:2007:ProvideAndRegisterDocumentSet-b", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Bare)]
        [return: XmlElement("RegistryResponse", Namespace="urn:oasis:names:tc:ebxml-regrep:xsd:rs:3.0")]
        public RegistryResponseType DocumentRepository_ProvideAndRegisterDocumentSetb([XmlElement(Namespace="urn:ihe:iti:xds-b:2007")] ProvideAndRegisterDocumentSetRequestType ProvideAndRegisterDocumentSetRequest) {
            object[] results = this.Invoke("DocumentRepository_ProvideAndRegisterDocumentSetb", new object[] {
                        ProvideAndRegisterDocumentSetRequest});
            return ((RegistryResponseType)(results[0]));
        }
        
        public void DocumentRepository_ProvideAndRegisterDocumentSetbAsync(ProvideAndRegisterDocumentSetRequestType ProvideAndRegisterDocumentSetRequest) {
            this.DocumentRepository_ProvideAndRegisterDocumentSetbAsync(ProvideAndRegisterDocumentSetRequest, null);
        }
        
        public void DocumentRepository_ProvideAndRegisterDocumentSetbAsync(ProvideAndRegisterDocumentSetRequestType ProvideAndRegisterDocumentSetRequest, object userState) {
            if ((this.DocumentRepository_ProvideAndRegisterDocumentSetbOperationCompleted == null)) {
                this.DocumentRepository_ProvideAndRegisterDocumentSetbOperationCompleted = new SendOrPostCallback(this.OnDocumentRepository_ProvideAndRegisterDocumentSetbOperationCompleted);
            }
            this.InvokeAsync("DocumentRepository_ProvideAndRegisterDocumentSetb", new object[] {
                        ProvideAndRegisterDocumentSetRequest}, this.DocumentRepository_ProvideAndRegisterDocumentSetbOperationCompleted, userState);
        }
        
        private void OnDocumentRepository_ProvideAndRegisterDocumentSetbOperationCompleted(object arg) {
            if ((this.DocumentRepository_ProvideAndRegisterDocumentSetbCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                this.DocumentRepository_ProvideAndRegisterDocumentSetbCompleted(this, new DocumentRepository_ProvideAndRegisterDocumentSetbCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [GynDMP.TraceExtension()]
        [SoapDocumentMethod("urn:ihe:iti:2007:RetrieveDocumentSet", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Bare)]
        [return: XmlElement("RetrieveDocumentSetResponse", Namespace="urn:ihe:iti:xds-b:2007")]
        public RetrieveDocumentSetResponseType DocumentRepository_RetrieveDocumentSet([XmlArray(Namespace="urn:ihe:iti:xds-b:2007")] [XmlArrayItem("DocumentRequest", IsNullable=false)] RetrieveDocumentSetRequestTypeDocumentRequest[] RetrieveDocumentSetRequest) {
            object[] results = this.Invoke("DocumentRepository_RetrieveDocumentSet", new object[] {
                        RetrieveDocumentSetRequest});
            return ((RetrieveDocumentSetResponseType)(results[0]));
        }
        
        public void DocumentRepository_RetrieveDocumentSetAsync(RetrieveDocumentSetRequestTypeDocumentRequest[] RetrieveDocumentSetRequest) {
            this.DocumentRepository_RetrieveDocumentSetAsync(RetrieveDocumentSetRequest, null);
        }
        
        public void DocumentRepository_RetrieveDocumentSetAsync(RetrieveDocumentSetRequestTypeDocumentRequest[] RetrieveDocumentSetRequest, object userState) {
            if ((this.DocumentRepository_RetrieveDocumentSetOperationCompleted == null)) {
                this.DocumentRepository_RetrieveDocumentSetOperationCompleted = new SendOrPostCallback(this.OnDocumentRepository_RetrieveDocumentSetOperationCompleted);
            }
            this.InvokeAsync("DocumentRepository_RetrieveDocumentSet", new object[] {
                        RetrieveDocumentSetRequest}, this.DocumentRepository_RetrieveDocumentSetOperationCompleted, userState);
        }
        
        private void OnDocumentRepository_RetrieveDocumentSetOperationCompleted(object arg) {
            if ((this.DocumentRepository_RetrieveDocumentSetCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                this.DocumentRepository_RetrieveDocumentSetCompleted(this, new DocumentRepository_RetrieveDocumentSetCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
    }
    
    [GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void DocumentRepository_ProvideAndRegisterDocumentSetbCompletedEventHandler(object sender, DocumentRepository_ProvideAndRegisterDocumentSetbCompletedEventArgs e);
    
    [GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    public partial class DocumentRepository_ProvideAndRegisterDocumentSetbCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal DocumentRepository_ProvideAndRegisterDocumentSetbCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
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
    
    [GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void DocumentRepository_RetrieveDocumentSetCompletedEventHandler(object sender, DocumentRepository_RetrieveDocumentSetCompletedEventArgs e);
    
    [GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    public partial class DocumentRepository_RetrieveDocumentSetCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal DocumentRepository_RetrieveDocumentSetCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public RetrieveDocumentSetResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((RetrieveDocumentSetResponseType)(this.results[0]));
            }
        }
    }
}
