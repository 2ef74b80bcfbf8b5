// The licence service's message contracts and completion arguments, which the generated proxy of the first commit
// (Reference.cs, IRequestService.cs) names and does not hold: the members it and the key forms read and write.
// (GetKeyRequest and ReleaseKeyRequest stand in ReferenceServices.cs.)
namespace BrireLix.Spatial.SurveyXL.LicenseService
{
    using System.ServiceModel;

    [MessageContract(WrapperName = "ReLoad", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class ReLoadRequest
    {    }

    [MessageContract(WrapperName = "ReLoadResponse", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class ReLoadResponse
    {    }

    /// <summary>
    /// The completion arguments for an asynchronous ReLoad call. The results array comes from the
    /// caller and is kept as given, and Result reads only its first element.
    /// </summary>
    public class ReLoadCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        /// <summary>
        /// The array is expected to hold the reply at index 0. It is never checked, so a null or
        /// empty array surfaces only when Result is read.
        /// </summary>
        private readonly object[] results;

        public ReLoadCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public ReLoadResponse Result
        {
            // RaiseExceptionIfNecessary comes first, so reading Result after a cancelled call
            // throws InvalidOperationException, and after a failed call throws
            // TargetInvocationException with Error inside. Only a completed call reaches the cast,
            // which still throws if results[0] is not a ReLoadResponse.
            get { RaiseExceptionIfNecessary(); return (ReLoadResponse)results[0]; }
        }
    }

    [MessageContract(WrapperName = "GetKeyResponse", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class GetKeyResponse
    {
        /// <summary>
        /// This is the only body member, so Order 0 just fixes its place. The reply's GetKeyResult
        /// element in this namespace is read into the field as the key text.
        /// </summary>
        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 0)]
        public string GetKeyResult;
    }

    public class GetKeyCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        private readonly object[] results;

        public GetKeyCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public GetKeyResponse Result
        {
            // This works like ReLoad's Result: a failed or cancelled GetKey call throws here
            // instead of yielding a null key.
            get { RaiseExceptionIfNecessary(); return (GetKeyResponse)results[0]; }
        }
    }

    /// <summary>
    /// ReleaseKey's reply carries no body members, so a completed call tells the caller nothing
    /// beyond having succeeded.
    /// </summary>
    [MessageContract(WrapperName = "ReleaseKeyResponse", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class ReleaseKeyResponse
    {    }

    public class ReleaseKeyCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        private readonly object[] results;

        public ReleaseKeyCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public ReleaseKeyResponse Result
        {
            get { RaiseExceptionIfNecessary(); return (ReleaseKeyResponse)results[0]; }
        }
    }

    /// <summary>
    /// As with ReLoad, the GetProducts request is an empty wrapper element, and the call takes no
    /// arguments.
    /// </summary>
    [MessageContract(WrapperName = "GetProducts", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class GetProductsRequest
    {    }

    /// <summary>
    /// No body members are declared, so whatever elements the service puts inside
    /// GetProductsResponse are not read into this object.
    /// </summary>
    [MessageContract(WrapperName = "GetProductsResponse", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class GetProductsResponse
    {    }

    public class GetProductsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        private readonly object[] results;

        public GetProductsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public GetProductsResponse Result
        {
            get { RaiseExceptionIfNecessary(); return (GetProductsResponse)results[0]; }
        }
    }

    /// <summary>
    /// GetLicenses pairs an empty request with an empty response, in the same way as GetProducts.
    /// </summary>
    [MessageContract(WrapperName = "GetLicenses", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class GetLicensesRequest
    {    }

    [MessageContract(WrapperName = "GetLicensesResponse", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class GetLicensesResponse
    {    }

    public class GetLicensesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        private readonly object[] results;

        public GetLicensesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public GetLicensesResponse Result
        {
            get { RaiseExceptionIfNecessary(); return (GetLicensesResponse)results[0]; }
        }
    }

    /// <summary>
    /// GetLicenseActions follows the same empty request and response shape as the two operations
    /// above.
    /// </summary>
    [MessageContract(WrapperName = "GetLicenseActions", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class GetLicenseActionsRequest
    {    }

    [MessageContract(WrapperName = "GetLicenseActionsResponse", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class GetLicenseActionsResponse
    {    }

    public class GetLicenseActionsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        private readonly object[] results;

        public GetLicenseActionsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public GetLicenseActionsResponse Result
        {
            // This is the same guarded read as the others: the error check runs before the cast,
            // and results[0] must be a GetLicenseActionsResponse.
            get { RaiseExceptionIfNecessary(); return (GetLicenseActionsResponse)results[0]; }
        }
    }
}
