using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace ZenlaDex.Clinical.Web.Services.Proxy.LicenseManagerService
{
    [GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [ServiceContractAttribute(Namespace="http://www.quatenex.com/hc", ConfigurationName="LicenseManagerService.LicenseManagerService")]
    public interface LicenseManagerService
    {
        
        [OperationContractAttribute(Action="http://www.quatenex.com/hc/LicenseManagerService/CheckLicense", ReplyAction="http://www.quatenex.com/hc/LicenseManagerService/CheckLicenseResponse")]
        CheckLicenseResponse CheckLicense(CheckLicenseRequest request);
    }
    
    [MessageContractAttribute(IsWrapped=false)]
    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public class CheckLicenseRequest
    {
        [MessageBodyMemberAttribute(Name="CheckLicense", Namespace="http://www.quatenex.com/hc", Order=0)]
        public CheckLicenseRequestBody Body;
        
        public CheckLicenseRequest()
        {
        }
        
        public CheckLicenseRequest(CheckLicenseRequestBody Body)
        {
            this.Body = Body;
        }
    }
    
    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [DataContractAttribute(Namespace="http://www.quatenex.com/hc")]
    public class CheckLicenseRequestBody
    {
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string workStation;
        
        public CheckLicenseRequestBody()
        {
        }
        
        public CheckLicenseRequestBody(string workStation)
        {
            this.workStation = workStation;
        }
    }
    
    [MessageContractAttribute(IsWrapped=false)]
    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public class CheckLicenseResponse
    {
        [MessageBodyMemberAttribute(Name="CheckLicenseResponse", Namespace="http://www.quatenex.com/hc", Order=0)]
        public CheckLicenseResponseBody Body;
        
        public CheckLicenseResponse()
        {
        }
        
        public CheckLicenseResponse(CheckLicenseResponseBody Body)
        {
            this.Body = Body;
        }
    }
    
    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [DataContractAttribute(Namespace="http://www.quatenex.com/hc")]
    public class CheckLicenseResponseBody
    {
        [DataMemberAttribute(Order=0)]
        public bool CheckLicenseResult;
        
        public CheckLicenseResponseBody()
        {
        }
        
        public CheckLicenseResponseBody(bool CheckLicenseResult)
        {
            this.CheckLicenseResult = CheckLicenseResult;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public class LicenseManagerServiceClient : System.ServiceModel.ClientBase<LicenseManagerService>, LicenseManagerService
    {
        public LicenseManagerServiceClient()
        {
        }
        
        public LicenseManagerServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName)
        {
        }
        
        public LicenseManagerServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }
        
        public LicenseManagerServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }
        
        public LicenseManagerServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress)
        {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CheckLicenseResponse LicenseManagerService.CheckLicense(CheckLicenseRequest request)
        {
            return base.Channel.CheckLicense(request);
        }
        
        public bool CheckLicense(string workStation)
        {
            CheckLicenseRequest inValue = new CheckLicenseRequest();
            inValue.Body = new CheckLicenseRequestBody();
            inValue.Body.workStation = workStation;
            CheckLicenseResponse retVal = ((LicenseManagerService)(this)).CheckLicense(inValue);
            return retVal.Body.CheckLicenseResult;
        }
    }
}
