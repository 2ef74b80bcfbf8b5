namespace BrireLix.Survey.MineModeller.LicenseService {
    using System.Xml.Serialization;
    using System;
    using System.ServiceModel;


    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class RequestServiceClient : System.ServiceModel.ClientBase<IRequestService>, IRequestService {
        
        private System.ServiceModel.ClientBase<IRequestService>.BeginOperationDelegate onBeginReLoadDelegate;
        
        private System.ServiceModel.ClientBase<IRequestService>.EndOperationDelegate onEndReLoadDelegate;
        
        private System.Threading.SendOrPostCallback onReLoadCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IRequestService>.BeginOperationDelegate onBeginGetKeyDelegate;
        
        private System.ServiceModel.ClientBase<IRequestService>.EndOperationDelegate onEndGetKeyDelegate;
        
        private System.Threading.SendOrPostCallback onGetKeyCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IRequestService>.BeginOperationDelegate onBeginReleaseKeyDelegate;
        
        private System.ServiceModel.ClientBase<IRequestService>.EndOperationDelegate onEndReleaseKeyDelegate;
        
        private System.Threading.SendOrPostCallback onReleaseKeyCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IRequestService>.BeginOperationDelegate onBeginGetProductsDelegate;
        
        private System.ServiceModel.ClientBase<IRequestService>.EndOperationDelegate onEndGetProductsDelegate;
        
        private System.Threading.SendOrPostCallback onGetProductsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IRequestService>.BeginOperationDelegate onBeginGetLicensesDelegate;
        
        private System.ServiceModel.ClientBase<IRequestService>.EndOperationDelegate onEndGetLicensesDelegate;
        
        private System.Threading.SendOrPostCallback onGetLicensesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IRequestService>.BeginOperationDelegate onBeginGetLicenseActionsDelegate;
        
        private System.ServiceModel.ClientBase<IRequestService>.EndOperationDelegate onEndGetLicenseActionsDelegate;
        
        private System.Threading.SendOrPostCallback onGetLicenseActionsCompletedDelegate;

        
        public RequestServiceClient() {
        }
        
        public RequestServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public RequestServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public RequestServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public RequestServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public event System.EventHandler<ReLoadCompletedEventArgs> ReLoadCompleted;
        
        public event System.EventHandler<GetKeyCompletedEventArgs> GetKeyCompleted;
        
        public event System.EventHandler<ReleaseKeyCompletedEventArgs> ReleaseKeyCompleted;
        
        public event System.EventHandler<GetProductsCompletedEventArgs> GetProductsCompleted;
        
        public event System.EventHandler<GetLicensesCompletedEventArgs> GetLicensesCompleted;
        
        public event System.EventHandler<GetLicenseActionsCompletedEventArgs> GetLicenseActionsCompleted;
        
        public ReLoadResponse ReLoad(ReLoadRequest request) {
            return base.Channel.ReLoad(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginReLoad(ReLoadRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginReLoad(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ReLoadResponse EndReLoad(System.IAsyncResult result) {
            return base.Channel.EndReLoad(result);
        }
        
        private System.IAsyncResult OnBeginReLoad(object[] inValues, System.AsyncCallback callback, object asyncState) {
            ReLoadRequest request = ((ReLoadRequest)(inValues[0]));
            return this.BeginReLoad(request, callback, asyncState);
        }
        
        private object[] OnEndReLoad(System.IAsyncResult result) {
            ReLoadResponse retVal = this.EndReLoad(result);
            return new object[] {
                    retVal};
        }
        
        private void OnReLoadCompleted(object state) {
            if ((this.ReLoadCompleted != null)) {
                System.ServiceModel.ClientBase<IRequestService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IRequestService>.InvokeAsyncCompletedEventArgs)(state));
                this.ReLoadCompleted(this, new ReLoadCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ReLoadAsync(ReLoadRequest request) {
            this.ReLoadAsync(request, null);
        }
        
        public void ReLoadAsync(ReLoadRequest request, object userState) {
            if ((this.onBeginReLoadDelegate == null)) {
                this.onBeginReLoadDelegate = new System.ServiceModel.ClientBase<IRequestService>.BeginOperationDelegate(this.OnBeginReLoad);
            }
            if ((this.onEndReLoadDelegate == null)) {
                this.onEndReLoadDelegate = new System.ServiceModel.ClientBase<IRequestService>.EndOperationDelegate(this.OnEndReLoad);
            }
            if ((this.onReLoadCompletedDelegate == null)) {
                this.onReLoadCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnReLoadCompleted);
            }
            base.InvokeAsync(this.onBeginReLoadDelegate, new object[] {
                        request}, this.onEndReLoadDelegate, this.onReLoadCompletedDelegate, userState);
        }
        
        public GetKeyResponse GetKey(GetKeyRequest request) {
            return base.Channel.GetKey(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetKey(GetKeyRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetKey(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetKeyResponse EndGetKey(System.IAsyncResult result) {
            return base.Channel.EndGetKey(result);
        }
        
        private System.IAsyncResult OnBeginGetKey(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetKeyRequest request = ((GetKeyRequest)(inValues[0]));
            return this.BeginGetKey(request, callback, asyncState);
        }
        
        private object[] OnEndGetKey(System.IAsyncResult result) {
            GetKeyResponse retVal = this.EndGetKey(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetKeyCompleted(object state) {
            if ((this.GetKeyCompleted != null)) {
                System.ServiceModel.ClientBase<IRequestService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IRequestService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetKeyCompleted(this, new GetKeyCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetKeyAsync(GetKeyRequest request) {
            this.GetKeyAsync(request, null);
        }
        
        public void GetKeyAsync(GetKeyRequest request, object userState) {
            if ((this.onBeginGetKeyDelegate == null)) {
                this.onBeginGetKeyDelegate = new System.ServiceModel.ClientBase<IRequestService>.BeginOperationDelegate(this.OnBeginGetKey);
            }
            if ((this.onEndGetKeyDelegate == null)) {
                this.onEndGetKeyDelegate = new System.ServiceModel.ClientBase<IRequestService>.EndOperationDelegate(this.OnEndGetKey);
            }
            if ((this.onGetKeyCompletedDelegate == null)) {
                this.onGetKeyCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetKeyCompleted);
            }
            base.InvokeAsync(this.onBeginGetKeyDelegate, new object[] {
                        request}, this.onEndGetKeyDelegate, this.onGetKeyCompletedDelegate, userState);
        }
        
        public ReleaseKeyResponse ReleaseKey(ReleaseKeyRequest request) {
            return base.Channel.ReleaseKey(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginReleaseKey(ReleaseKeyRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginReleaseKey(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ReleaseKeyResponse EndReleaseKey(System.IAsyncResult result) {
            return base.Channel.EndReleaseKey(result);
        }
        
        private System.IAsyncResult OnBeginReleaseKey(object[] inValues, System.AsyncCallback callback, object asyncState) {
            ReleaseKeyRequest request = ((ReleaseKeyRequest)(inValues[0]));
            return this.BeginReleaseKey(request, callback, asyncState);
        }
        
        private object[] OnEndReleaseKey(System.IAsyncResult result) {
            ReleaseKeyResponse retVal = this.EndReleaseKey(result);
            return new object[] {
                    retVal};
        }
        
        private void OnReleaseKeyCompleted(object state) {
            if ((this.ReleaseKeyCompleted != null)) {
                System.ServiceModel.ClientBase<IRequestService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IRequestService>.InvokeAsyncCompletedEventArgs)(state));
                this.ReleaseKeyCompleted(this, new ReleaseKeyCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ReleaseKeyAsync(ReleaseKeyRequest request) {
            this.ReleaseKeyAsync(request, null);
        }
        
        public void ReleaseKeyAsync(ReleaseKeyRequest request, object userState) {
            if ((this.onBeginReleaseKeyDelegate == null)) {
                this.onBeginReleaseKeyDelegate = new System.ServiceModel.ClientBase<IRequestService>.BeginOperationDelegate(this.OnBeginReleaseKey);
            }
            if ((this.onEndReleaseKeyDelegate == null)) {
                this.onEndReleaseKeyDelegate = new System.ServiceModel.ClientBase<IRequestService>.EndOperationDelegate(this.OnEndReleaseKey);
            }
            if ((this.onReleaseKeyCompletedDelegate == null)) {
                this.onReleaseKeyCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnReleaseKeyCompleted);
            }
            base.InvokeAsync(this.onBeginReleaseKeyDelegate, new object[] {
                        request}, this.onEndReleaseKeyDelegate, this.onReleaseKeyCompletedDelegate, userState);
        }
        
        public GetProductsResponse GetProducts(GetProductsRequest request) {
            return base.Channel.GetProducts(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetProducts(GetProductsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetProducts(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetProductsResponse EndGetProducts(System.IAsyncResult result) {
            return base.Channel.EndGetProducts(result);
        }
        
        private System.IAsyncResult OnBeginGetProducts(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetProductsRequest request = ((GetProductsRequest)(inValues[0]));
            return this.BeginGetProducts(request, callback, asyncState);
        }
        
        private object[] OnEndGetProducts(System.IAsyncResult result) {
            GetProductsResponse retVal = this.EndGetProducts(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetProductsCompleted(object state) {
            if ((this.GetProductsCompleted != null)) {
                System.ServiceModel.ClientBase<IRequestService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IRequestService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetProductsCompleted(this, new GetProductsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetProductsAsync(GetProductsRequest request) {
            this.GetProductsAsync(request, null);
        }
        
        public void GetProductsAsync(GetProductsRequest request, object userState) {
            if ((this.onBeginGetProductsDelegate == null)) {
                this.onBeginGetProductsDelegate = new System.ServiceModel.ClientBase<IRequestService>.BeginOperationDelegate(this.OnBeginGetProducts);
            }
            if ((this.onEndGetProductsDelegate == null)) {
                this.onEndGetProductsDelegate = new System.ServiceModel.ClientBase<IRequestService>.EndOperationDelegate(this.OnEndGetProducts);
            }
            if ((this.onGetProductsCompletedDelegate == null)) {
                this.onGetProductsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetProductsCompleted);
            }
            base.InvokeAsync(this.onBeginGetProductsDelegate, new object[] {
                        request}, this.onEndGetProductsDelegate, this.onGetProductsCompletedDelegate, userState);
        }
        
        public GetLicensesResponse GetLicenses(GetLicensesRequest request) {
            return base.Channel.GetLicenses(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetLicenses(GetLicensesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetLicenses(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetLicensesResponse EndGetLicenses(System.IAsyncResult result) {
            return base.Channel.EndGetLicenses(result);
        }
        
        private System.IAsyncResult OnBeginGetLicenses(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetLicensesRequest request = ((GetLicensesRequest)(inValues[0]));
            return this.BeginGetLicenses(request, callback, asyncState);
        }
        
        private object[] OnEndGetLicenses(System.IAsyncResult result) {
            GetLicensesResponse retVal = this.EndGetLicenses(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetLicensesCompleted(object state) {
            if ((this.GetLicensesCompleted != null)) {
                System.ServiceModel.ClientBase<IRequestService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IRequestService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetLicensesCompleted(this, new GetLicensesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetLicensesAsync(GetLicensesRequest request) {
            this.GetLicensesAsync(request, null);
        }
        
        public void GetLicensesAsync(GetLicensesRequest request, object userState) {
            if ((this.onBeginGetLicensesDelegate == null)) {
                this.onBeginGetLicensesDelegate = new System.ServiceModel.ClientBase<IRequestService>.BeginOperationDelegate(this.OnBeginGetLicenses);
            }
            if ((this.onEndGetLicensesDelegate == null)) {
                this.onEndGetLicensesDelegate = new System.ServiceModel.ClientBase<IRequestService>.EndOperationDelegate(this.OnEndGetLicenses);
            }
            if ((this.onGetLicensesCompletedDelegate == null)) {
                this.onGetLicensesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetLicensesCompleted);
            }
            base.InvokeAsync(this.onBeginGetLicensesDelegate, new object[] {
                        request}, this.onEndGetLicensesDelegate, this.onGetLicensesCompletedDelegate, userState);
        }
        
        public GetLicenseActionsResponse GetLicenseActions(GetLicenseActionsRequest request) {
            return base.Channel.GetLicenseActions(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetLicenseActions(GetLicenseActionsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetLicenseActions(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetLicenseActionsResponse EndGetLicenseActions(System.IAsyncResult result) {
            return base.Channel.EndGetLicenseActions(result);
        }
        
        private System.IAsyncResult OnBeginGetLicenseActions(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetLicenseActionsRequest request = ((GetLicenseActionsRequest)(inValues[0]));
            return this.BeginGetLicenseActions(request, callback, asyncState);
        }
        
        private object[] OnEndGetLicenseActions(System.IAsyncResult result) {
            GetLicenseActionsResponse retVal = this.EndGetLicenseActions(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetLicenseActionsCompleted(object state) {
            if ((this.GetLicenseActionsCompleted != null)) {
                System.ServiceModel.ClientBase<IRequestService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IRequestService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetLicenseActionsCompleted(this, new GetLicenseActionsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetLicenseActionsAsync(GetLicenseActionsRequest request) {
            this.GetLicenseActionsAsync(request, null);
        }
        
        public void GetLicenseActionsAsync(GetLicenseActionsRequest request, object userState) {
            if ((this.onBeginGetLicenseActionsDelegate == null)) {
                this.onBeginGetLicenseActionsDelegate = new System.ServiceModel.ClientBase<IRequestService>.BeginOperationDelegate(this.OnBeginGetLicenseActions);
            }
            if ((this.onEndGetLicenseActionsDelegate == null)) {
                this.onEndGetLicenseActionsDelegate = new System.ServiceModel.ClientBase<IRequestService>.EndOperationDelegate(this.OnEndGetLicenseActions);
            }
            if ((this.onGetLicenseActionsCompletedDelegate == null)) {
                this.onGetLicenseActionsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetLicenseActionsCompleted);
            }
            base.InvokeAsync(this.onBeginGetLicenseActionsDelegate, new object[] {
                        request}, this.onEndGetLicenseActionsDelegate, this.onGetLicenseActionsCompletedDelegate, userState);
        }
    }
}
