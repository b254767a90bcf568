/*
 * Client proxy for a remote error-reporting SOAP web service. The constructor chooses the endpoint
 * URL, and ReportSystemException sends five strings in a wrapped document-literal request, either
 * blocking or through the Begin/End pair. The asynchronous call needs EndReportSystemException to
 * be given the IAsyncResult that BeginReportSystemException returned.
 */
namespace Galsalia.KillTask.ReportErrors {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ReportErrorSoap", Namespace="https://reports.example/WebServices/ReportErrors/")]
    public class ReportError : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        public ReportError() {
            // The configuration key is the full class name, and a missing key yields null.
            string urlSetting = System.Configuration.ConfigurationSettings.AppSettings["Galsalia.KillTask.ReportErrors.ReportError"];
            if ((urlSetting != null)) {
                this.Url = urlSetting;
            }
            else {
                // Without a configured value, every instance targets this built-in endpoint.
                this.Url = "https://reports.example/webservices/reporterrors/reporterror.asmx";
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://reports.example/WebServices/ReportErrors/ReportSystemException", RequestNamespace="https://reports.example/WebServices/ReportErrors/", ResponseNamespace="https://reports.example/WebServices/ReportErrors/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void ReportSystemException(string Password, string strAppSource, string strVersion, string strErrorMsg, string strStackTrace) {
            // Invoke maps array entries to the method's parameters by position, so this order must
            // match the signature. A SOAP fault surfaces as an exception.
            this.Invoke("ReportSystemException", new object[] {
                        Password,
                        strAppSource,
                        strVersion,
                        strErrorMsg,
                        strStackTrace});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginReportSystemException(string Password, string strAppSource, string strVersion, string strErrorMsg, string strStackTrace, System.AsyncCallback callback, object asyncState) {
            // The callback and asyncState are passed through to the caller's completion handling.
            return this.BeginInvoke("ReportSystemException", new object[] {
                        Password,
                        strAppSource,
                        strVersion,
                        strErrorMsg,
                        strStackTrace}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndReportSystemException(System.IAsyncResult asyncResult) {
            // Rethrows any failure raised by the asynchronous call. The service returns no value.
            this.EndInvoke(asyncResult);
        }
    }
}
