namespace GynDMP.PatientsService {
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
    [WebServiceBinding(Name="GDP_Binding_Soap12", Namespace="urn:hl7-org:v3")]
    public partial class GDP_Service : Microsoft.Web.Services3.WebServicesClientProtocol {
        private SendOrPostCallback PatientAdd_PRPA_IN201311UV02OperationCompleted;

        private SendOrPostCallback PatientRevise_PRPA_IN201314UV02OperationCompleted;

        private SendOrPostCallback PatientGetDemographics_PRPA_IN201307UV02OperationCompleted;
        
        public GDP_Service() {
            this.SoapVersion = SoapProtocolVersion.Soap12;
        }
        
        public event PatientAdd_PRPA_IN201311UV02CompletedEventHandler PatientAdd_PRPA_IN201311UV02Completed;
        
        public event PatientRevise_PRPA_IN201314UV02CompletedEventHandler PatientRevise_PRPA_IN201314UV02Completed;
        
        public event PatientGetDemographics_PRPA_IN201307UV02CompletedEventHandler PatientGetDemographics_PRPA_IN201307UV02Completed;

        [GynDMP.TraceExtension()]
        [SoapDocumentMethod("urn:hl7-org:v3:PRPA_IN201311UV02", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Bare)]
        [return: XmlElement("PRPA_IN201311UV02_Response", Namespace="urn:hl7-org:v3")]
        public PRPA_IN201311UV02_ResponseType PatientAdd_PRPA_IN201311UV02([XmlElement(Namespace="urn:hl7-org:v3")] PRPA_IN201311UV02 PRPA_IN201311UV02) {
            object[] results = this.Invoke("PatientAdd_PRPA_IN201311UV02", new object[] {
                        PRPA_IN201311UV02});
            return ((PRPA_IN201311UV02_ResponseType)(results[0]));
        }
        
        public void PatientAdd_PRPA_IN201311UV02Async(PRPA_IN201311UV02 PRPA_IN201311UV02) {
            this.PatientAdd_PRPA_IN201311UV02Async(PRPA_IN201311UV02, null);
        }
        
        public void PatientAdd_PRPA_IN201311UV02Async(PRPA_IN201311UV02 PRPA_IN201311UV02, object userState) {
            if ((this.PatientAdd_PRPA_IN201311UV02OperationCompleted == null)) {
                this.PatientAdd_PRPA_IN201311UV02OperationCompleted = new SendOrPostCallback(this.OnPatientAdd_PRPA_IN201311UV02OperationCompleted);
            }
            this.InvokeAsync("PatientAdd_PRPA_IN201311UV02", new object[] {
                        PRPA_IN201311UV02}, this.PatientAdd_PRPA_IN201311UV02OperationCompleted, userState);
        }
        
        private void OnPatientAdd_PRPA_IN201311UV02OperationCompleted(object arg) {
            if ((this.PatientAdd_PRPA_IN201311UV02Completed != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                this.PatientAdd_PRPA_IN201311UV02Completed(this, new PatientAdd_PRPA_IN201311UV02CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [GynDMP.TraceExtension()]
        [SoapDocumentMethod("urn:hl7-org:v3:PRPA_IN201314UV02", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Bare)]
        [return: XmlElement("PRPA_IN201314UV02_Response", Namespace="urn:hl7-org:v3")]
        public PRPA_IN201314UV02_ResponseType PatientRevise_PRPA_IN201314UV02([XmlElement(Namespace="urn:hl7-org:v3")] PRPA_IN201314UV02 PRPA_IN201314UV02) {
            object[] results = this.Invoke("PatientRevise_PRPA_IN201314UV02", new object[] {
                        PRPA_IN201314UV02});
            return ((PRPA_IN201314UV02_ResponseType)(results[0]));
        }
        
        public void PatientRevise_PRPA_IN201314UV02Async(PRPA_IN201314UV02 PRPA_IN201314UV02) {
            this.PatientRevise_PRPA_IN201314UV02Async(PRPA_IN201314UV02, null);
        }
        
        public void PatientRevise_PRPA_IN201314UV02Async(PRPA_IN201314UV02 PRPA_IN201314UV02, object userState) {
            if ((this.PatientRevise_PRPA_IN201314UV02OperationCompleted == null)) {
                this.PatientRevise_PRPA_IN201314UV02OperationCompleted = new SendOrPostCallback(this.OnPatientRevise_PRPA_IN201314UV02OperationCompleted);
            }
            this.InvokeAsync("PatientRevise_PRPA_IN201314UV02", new object[] {
                        PRPA_IN201314UV02}, this.PatientRevise_PRPA_IN201314UV02OperationCompleted, userState);
        }
        
        private void OnPatientRevise_PRPA_IN201314UV02OperationCompleted(object arg) {
            if ((this.PatientRevise_PRPA_IN201314UV02Completed != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                this.PatientRevise_PRPA_IN201314UV02Completed(this, new PatientRevise_PRPA_IN201314UV02CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [GynDMP.TraceExtension()]
        [SoapDocumentMethod("urn:hl7-org:v3:PRPA_IN201307UV02", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Bare)]
        [return: XmlElement("PRPA_IN201308UV02", Namespace="urn:hl7-org:v3")]
        public PRPA_IN201308UV02 PatientGetDemographics_PRPA_IN201307UV02([XmlElement(Namespace="urn:hl7-org:v3")] PRPA_IN201307UV02 PRPA_IN201307UV02) {
            object[] results = this.Invoke("PatientGetDemographics_PRPA_IN201307UV02", new object[] {
                        PRPA_IN201307UV02});
            return ((PRPA_IN201308UV02)(results[0]));
        }
        
        public void PatientGetDemographics_PRPA_IN201307UV02Async(PRPA_IN201307UV02 PRPA_IN201307UV02) {
            this.PatientGetDemographics_PRPA_IN201307UV02Async(PRPA_IN201307UV02, null);
        }
        
        public void PatientGetDemographics_PRPA_IN201307UV02Async(PRPA_IN201307UV02 PRPA_IN201307UV02, object userState) {
            if ((this.PatientGetDemographics_PRPA_IN201307UV02OperationCompleted == null)) {
                this.PatientGetDemographics_PRPA_IN201307UV02OperationCompleted = new SendOrPostCallback(this.OnPatientGetDemographics_PRPA_IN201307UV02OperationCompleted);
            }
            this.InvokeAsync("PatientGetDemographics_PRPA_IN201307UV02", new object[] {
                        PRPA_IN201307UV02}, this.PatientGetDemographics_PRPA_IN201307UV02OperationCompleted, userState);
        }
        
        private void OnPatientGetDemographics_PRPA_IN201307UV02OperationCompleted(object arg) {
            if ((this.PatientGetDemographics_PRPA_IN201307UV02Completed != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                this.PatientGetDemographics_PRPA_IN201307UV02Completed(this, new PatientGetDemographics_PRPA_IN201307UV02CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
            }
    
    [GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void PatientAdd_PRPA_IN201311UV02CompletedEventHandler(object sender, PatientAdd_PRPA_IN201311UV02CompletedEventArgs e);
    
    [GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    public partial class PatientAdd_PRPA_IN201311UV02CompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal PatientAdd_PRPA_IN201311UV02CompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public PRPA_IN201311UV02_ResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((PRPA_IN201311UV02_ResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void PatientRevise_PRPA_IN201314UV02CompletedEventHandler(object sender, PatientRevise_PRPA_IN201314UV02CompletedEventArgs e);
    
    [GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    public partial class PatientRevise_PRPA_IN201314UV02CompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal PatientRevise_PRPA_IN201314UV02CompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public PRPA_IN201314UV02_ResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((PRPA_IN201314UV02_ResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void PatientGetDemographics_PRPA_IN201307UV02CompletedEventHandler(object sender, PatientGetDemographics_PRPA_IN201307UV02CompletedEventArgs e);
    
    [GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    public partial class PatientGetDemographics_PRPA_IN201307UV02CompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal PatientGetDemographics_PRPA_IN201307UV02CompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public PRPA_IN201308UV02 Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((PRPA_IN201308UV02)(this.results[0]));
            }
        }
    }
}
