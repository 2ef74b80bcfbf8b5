namespace BrireLix.MineModeller.Connect {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetKey", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class GetKeyRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string product;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string machine;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public string userName;
        
        public GetKeyRequest() {
        }
        
        public GetKeyRequest(string product, string machine, string userName) {
            this.product = product;
            this.machine = machine;
            this.userName = userName;
        }
    }
}
