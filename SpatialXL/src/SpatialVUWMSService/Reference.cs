namespace SpatialXL.SpatialVUWMSService {
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="SpatialVUWMSService.ISpatialVUService")]
    public interface ISpatialVUService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpatialVUService/GetFolders", ReplyAction="http://tempuri.org/ISpatialVUService/GetFoldersResponse")]
        string[] GetFolders();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpatialVUService/GetFolders", ReplyAction="http://tempuri.org/ISpatialVUService/GetFoldersResponse")]
        System.Threading.Tasks.Task<string[]> GetFoldersAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpatialVUService/AddFolder", ReplyAction="http://tempuri.org/ISpatialVUService/AddFolderResponse")]
        string AddFolder(string folder);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpatialVUService/AddFolder", ReplyAction="http://tempuri.org/ISpatialVUService/AddFolderResponse")]
        System.Threading.Tasks.Task<string> AddFolderAsync(string folder);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpatialVUService/DeleteFolder", ReplyAction="http://tempuri.org/ISpatialVUService/DeleteFolderResponse")]
        string DeleteFolder(string folder);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpatialVUService/DeleteFolder", ReplyAction="http://tempuri.org/ISpatialVUService/DeleteFolderResponse")]
        System.Threading.Tasks.Task<string> DeleteFolderAsync(string folder);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpatialVUService/GetScenes", ReplyAction="http://tempuri.org/ISpatialVUService/GetScenesResponse")]
        string[] GetScenes(string folder);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpatialVUService/GetScenes", ReplyAction="http://tempuri.org/ISpatialVUService/GetScenesResponse")]
        System.Threading.Tasks.Task<string[]> GetScenesAsync(string folder);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpatialVUService/UploadScene", ReplyAction="http://tempuri.org/ISpatialVUService/UploadSceneResponse")]
        string UploadScene(string folder, string key, byte[] bytes, bool overWrite);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpatialVUService/UploadScene", ReplyAction="http://tempuri.org/ISpatialVUService/UploadSceneResponse")]
        System.Threading.Tasks.Task<string> UploadSceneAsync(string folder, string key, byte[] bytes, bool overWrite);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpatialVUService/DeleteScene", ReplyAction="http://tempuri.org/ISpatialVUService/DeleteSceneResponse")]
        string DeleteScene(string folder, string key);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpatialVUService/DeleteScene", ReplyAction="http://tempuri.org/ISpatialVUService/DeleteSceneResponse")]
        System.Threading.Tasks.Task<string> DeleteSceneAsync(string folder, string key);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpatialVUService/GetPicture", ReplyAction="http://tempuri.org/ISpatialVUService/GetPictureResponse")]
        byte[] GetPicture(string folder, string key, int widthPixels, int heightPixels, float dpiX, float dpiY);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpatialVUService/GetPicture", ReplyAction="http://tempuri.org/ISpatialVUService/GetPictureResponse")]
        System.Threading.Tasks.Task<byte[]> GetPictureAsync(string folder, string key, int widthPixels, int heightPixels, float dpiX, float dpiY);
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class SpatialVUServiceClient : System.ServiceModel.ClientBase<ISpatialVUService>, ISpatialVUService {
        
        public SpatialVUServiceClient() {
        }
        
        public SpatialVUServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public SpatialVUServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public SpatialVUServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public SpatialVUServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public string[] GetFolders() {
            return base.Channel.GetFolders();
        }
        
        public System.Threading.Tasks.Task<string[]> GetFoldersAsync() {
            return base.Channel.GetFoldersAsync();
        }
        
        public string AddFolder(string folder) {
            return base.Channel.AddFolder(folder);
        }
        
        public System.Threading.Tasks.Task<string> AddFolderAsync(string folder) {
            return base.Channel.AddFolderAsync(folder);
        }
        
        public string DeleteFolder(string folder) {
            return base.Channel.DeleteFolder(folder);
        }
        
        public System.Threading.Tasks.Task<string> DeleteFolderAsync(string folder) {
            return base.Channel.DeleteFolderAsync(folder);
        }
        
        public string[] GetScenes(string folder) {
            return base.Channel.GetScenes(folder);
        }
        
        public System.Threading.Tasks.Task<string[]> GetScenesAsync(string folder) {
            return base.Channel.GetScenesAsync(folder);
        }
        
        public string UploadScene(string folder, string key, byte[] bytes, bool overWrite) {
            return base.Channel.UploadScene(folder, key, bytes, overWrite);
        }
        
        public System.Threading.Tasks.Task<string> UploadSceneAsync(string folder, string key, byte[] bytes, bool overWrite) {
            return base.Channel.UploadSceneAsync(folder, key, bytes, overWrite);
        }
        
        public string DeleteScene(string folder, string key) {
            return base.Channel.DeleteScene(folder, key);
        }
        
        public System.Threading.Tasks.Task<string> DeleteSceneAsync(string folder, string key) {
            return base.Channel.DeleteSceneAsync(folder, key);
        }
        
        public byte[] GetPicture(string folder, string key, int widthPixels, int heightPixels, float dpiX, float dpiY) {
            return base.Channel.GetPicture(folder, key, widthPixels, heightPixels, dpiX, dpiY);
        }
        
        public System.Threading.Tasks.Task<byte[]> GetPictureAsync(string folder, string key, int widthPixels, int heightPixels, float dpiX, float dpiY) {
            return base.Channel.GetPictureAsync(folder, key, widthPixels, heightPixels, dpiX, dpiY);
        }
    }
}
