namespace BrireLix.Survey.MineModeller.LicenseService
{
    using System.CodeDom.Compiler;
    using System.Diagnostics;
    using System.ServiceModel;

    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThrough]
    [MessageContract(WrapperName = "GetKey", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class GetKeyRequest
    {
        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 0)]
        public string product;

        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 1)]
        public string machine;

        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 2)]
        public string userName;

        public GetKeyRequest()
        {
        }

        public GetKeyRequest(string product, string machine, string userName)
        {
            this.product = product;
            this.machine = machine;
            this.userName = userName;
        }
    }
}
