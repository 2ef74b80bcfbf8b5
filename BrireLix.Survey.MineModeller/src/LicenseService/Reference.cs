namespace BrireLix.Survey.MineModeller.LicenseService
{
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContract(ConfigurationName = "LicenseService.IRequestService")]
    public interface IRequestService
    {
        [System.ServiceModel.OperationContract(Action = "http://tempuri.org/IRequestService/ReLoad", ReplyAction = "http://tempuri.org/IRequestService/ReLoadResponse")]
        ReLoadResponse ReLoad(ReLoadRequest request);

        [System.ServiceModel.OperationContract(AsyncPattern = true, Action = "http://tempuri.org/IRequestService/ReLoad", ReplyAction = "http://tempuri.org/IRequestService/ReLoadResponse")]
        System.IAsyncResult BeginReLoad(ReLoadRequest request, System.AsyncCallback callback, object asyncState);

        ReLoadResponse EndReLoad(System.IAsyncResult result);

        [System.ServiceModel.OperationContract(Action = "http://tempuri.org/IRequestService/GetKey", ReplyAction = "http://tempuri.org/IRequestService/GetKeyResponse")]
        GetKeyResponse GetKey(GetKeyRequest request);

        [System.ServiceModel.OperationContract(AsyncPattern = true, Action = "http://tempuri.org/IRequestService/GetKey", ReplyAction = "http://tempuri.org/IRequestService/GetKeyResponse")]
        System.IAsyncResult BeginGetKey(GetKeyRequest request, System.AsyncCallback callback, object asyncState);

        GetKeyResponse EndGetKey(System.IAsyncResult result);

        [System.ServiceModel.OperationContract(Action = "http://tempuri.org/IRequestService/ReleaseKey", ReplyAction = "http://tempuri.org/IRequestService/ReleaseKeyResponse")]
        ReleaseKeyResponse ReleaseKey(ReleaseKeyRequest request);

        [System.ServiceModel.OperationContract(AsyncPattern = true, Action = "http://tempuri.org/IRequestService/ReleaseKey", ReplyAction = "http://tempuri.org/IRequestService/ReleaseKeyResponse")]
        System.IAsyncResult BeginReleaseKey(ReleaseKeyRequest request, System.AsyncCallback callback, object asyncState);

        ReleaseKeyResponse EndReleaseKey(System.IAsyncResult result);

        [System.ServiceModel.OperationContract(Action = "http://tempuri.org/IRequestService/GetProducts", ReplyAction = "http://tempuri.org/IRequestService/GetProductsResponse")]
        GetProductsResponse GetProducts(GetProductsRequest request);

        [System.ServiceModel.OperationContract(AsyncPattern = true, Action = "http://tempuri.org/IRequestService/GetProducts", ReplyAction = "http://tempuri.org/IRequestService/GetProductsResponse")]
        System.IAsyncResult BeginGetProducts(GetProductsRequest request, System.AsyncCallback callback, object asyncState);

        GetProductsResponse EndGetProducts(System.IAsyncResult result);

        [System.ServiceModel.OperationContract(Action = "http://tempuri.org/IRequestService/GetLicenses", ReplyAction = "http://tempuri.org/IRequestService/GetLicensesResponse")]
        GetLicensesResponse GetLicenses(GetLicensesRequest request);

        [System.ServiceModel.OperationContract(AsyncPattern = true, Action = "http://tempuri.org/IRequestService/GetLicenses", ReplyAction = "http://tempuri.org/IRequestService/GetLicensesResponse")]
        System.IAsyncResult BeginGetLicenses(GetLicensesRequest request, System.AsyncCallback callback, object asyncState);

        GetLicensesResponse EndGetLicenses(System.IAsyncResult result);

        [System.ServiceModel.OperationContract(Action = "http://tempuri.org/IRequestService/GetLicenseActions", ReplyAction = "http://tempuri.org/IRequestService/GetLicenseActionsResponse")]
        GetLicenseActionsResponse GetLicenseActions(GetLicenseActionsRequest request);

        [System.ServiceModel.OperationContract(AsyncPattern = true, Action = "http://tempuri.org/IRequestService/GetLicenseActions", ReplyAction = "http://tempuri.org/IRequestService/GetLicenseActionsResponse")]
        System.IAsyncResult BeginGetLicenseActions(GetLicenseActionsRequest request, System.AsyncCallback callback, object asyncState);

        GetLicenseActionsResponse EndGetLicenseActions(System.IAsyncResult result);
    }

    [System.CodeDom.Compiler.GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContract(Name = "LicenseAction.LicenseStatus", Namespace = "http://schemas.datacontract.org/2004/07/BrireLix.Licensing.Service")]
    public enum LicenseActionLicenseStatus : int
    {
        [System.Runtime.Serialization.EnumMember]
        Granted = 0,

        [System.Runtime.Serialization.EnumMember]
        Returned = 1,

        [System.Runtime.Serialization.EnumMember]
        Denied = 2,

        [System.Runtime.Serialization.EnumMember]
        TimedOut = 3,
    }
}
