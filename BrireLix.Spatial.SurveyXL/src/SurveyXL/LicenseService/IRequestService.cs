namespace BrireLix.Spatial.SurveyXL.LicenseService
{
    using System.Runtime.Serialization;
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="LicenseAction.LicenseStatus", Namespace="http://schemas.datacontract.org/2004/07/BrireLix.Licensing.Service")]
    public enum LicenseActionLicenseStatus : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Granted = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Returned = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Denied = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        TimedOut = 3,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="LicenseService.IRequestService")]
    public interface IRequestService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IRequestService/ReLoad", ReplyAction="http://tempuri.org/IRequestService/ReLoadResponse")]
        BrireLix.Spatial.SurveyXL.LicenseService.ReLoadResponse ReLoad(BrireLix.Spatial.SurveyXL.LicenseService.ReLoadRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IRequestService/ReLoad", ReplyAction="http://tempuri.org/IRequestService/ReLoadResponse")]
        System.IAsyncResult BeginReLoad(BrireLix.Spatial.SurveyXL.LicenseService.ReLoadRequest request, System.AsyncCallback callback, object asyncState);
        
        BrireLix.Spatial.SurveyXL.LicenseService.ReLoadResponse EndReLoad(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IRequestService/GetKey", ReplyAction="http://tempuri.org/IRequestService/GetKeyResponse")]
        BrireLix.Spatial.SurveyXL.LicenseService.GetKeyResponse GetKey(BrireLix.Spatial.SurveyXL.LicenseService.GetKeyRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IRequestService/GetKey", ReplyAction="http://tempuri.org/IRequestService/GetKeyResponse")]
        System.IAsyncResult BeginGetKey(BrireLix.Spatial.SurveyXL.LicenseService.GetKeyRequest request, System.AsyncCallback callback, object asyncState);
        
        BrireLix.Spatial.SurveyXL.LicenseService.GetKeyResponse EndGetKey(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IRequestService/ReleaseKey", ReplyAction="http://tempuri.org/IRequestService/ReleaseKeyResponse")]
        BrireLix.Spatial.SurveyXL.LicenseService.ReleaseKeyResponse ReleaseKey(BrireLix.Spatial.SurveyXL.LicenseService.ReleaseKeyRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IRequestService/ReleaseKey", ReplyAction="http://tempuri.org/IRequestService/ReleaseKeyResponse")]
        System.IAsyncResult BeginReleaseKey(BrireLix.Spatial.SurveyXL.LicenseService.ReleaseKeyRequest request, System.AsyncCallback callback, object asyncState);
        
        BrireLix.Spatial.SurveyXL.LicenseService.ReleaseKeyResponse EndReleaseKey(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IRequestService/GetProducts", ReplyAction="http://tempuri.org/IRequestService/GetProductsResponse")]
        BrireLix.Spatial.SurveyXL.LicenseService.GetProductsResponse GetProducts(BrireLix.Spatial.SurveyXL.LicenseService.GetProductsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IRequestService/GetProducts", ReplyAction="http://tempuri.org/IRequestService/GetProductsResponse")]
        System.IAsyncResult BeginGetProducts(BrireLix.Spatial.SurveyXL.LicenseService.GetProductsRequest request, System.AsyncCallback callback, object asyncState);
        
        BrireLix.Spatial.SurveyXL.LicenseService.GetProductsResponse EndGetProducts(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IRequestService/GetLicenses", ReplyAction="http://tempuri.org/IRequestService/GetLicensesResponse")]
        BrireLix.Spatial.SurveyXL.LicenseService.GetLicensesResponse GetLicenses(BrireLix.Spatial.SurveyXL.LicenseService.GetLicensesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IRequestService/GetLicenses", ReplyAction="http://tempuri.org/IRequestService/GetLicensesResponse")]
        System.IAsyncResult BeginGetLicenses(BrireLix.Spatial.SurveyXL.LicenseService.GetLicensesRequest request, System.AsyncCallback callback, object asyncState);
        
        BrireLix.Spatial.SurveyXL.LicenseService.GetLicensesResponse EndGetLicenses(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IRequestService/GetLicenseActions", ReplyAction="http://tempuri.org/IRequestService/GetLicenseActionsResponse")]
        BrireLix.Spatial.SurveyXL.LicenseService.GetLicenseActionsResponse GetLicenseActions(BrireLix.Spatial.SurveyXL.LicenseService.GetLicenseActionsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IRequestService/GetLicenseActions", ReplyAction="http://tempuri.org/IRequestService/GetLicenseActionsResponse")]
        System.IAsyncResult BeginGetLicenseActions(BrireLix.Spatial.SurveyXL.LicenseService.GetLicenseActionsRequest request, System.AsyncCallback callback, object asyncState);
        
        BrireLix.Spatial.SurveyXL.LicenseService.GetLicenseActionsResponse EndGetLicenseActions(System.IAsyncResult result);
    }
}
