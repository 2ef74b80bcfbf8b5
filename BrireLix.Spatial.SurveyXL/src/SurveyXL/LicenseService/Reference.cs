/*
 * Holds client-side types for a remote licensing service: three data-contract classes
 * (ReportGrant, ReportLicense, ReportProduct) and RequestServiceClient, a WCF ClientBase proxy for
 * IRequestService. The data classes carry values over the wire and raise PropertyChanged when a
 * setter stores a new value, so they can be bound to a UI. A ReportProduct holds an array of
 * ReportGrant records along with its own key counts. The proxy exposes each of its six operations
 * in three styles: a blocking call, a Begin/End pair, and an XxxAsync method that reports through
 * an XxxCompleted event. All three styles go through the same base.Channel.
 */
using System;

namespace BrireLix.Spatial.SurveyXL.LicenseService
{
    /// <summary>
    /// One grant record as sent by the service: a user and machine, the request and return times, a
    /// used flag, and the grant and license expiry times. Unknown members sent by a newer service
    /// are kept in ExtensionData instead of being dropped.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.Runtime.Serialization.DataContractAttribute(Name = "ReportGrant", Namespace = "http://schemas.datacontract.org/2004/07/BrireLix.Licensing.Service")]
    public class ReportGrant : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Marked NonSerialized so binary or other Serializable-based formatters skip it. The data
        /// contract serializer reaches it through the ExtensionData property instead.
        /// </summary>
        [global::System.NonSerializedAttribute()]
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        /// <summary>
        /// OptionalField lets binary deserialization of an older stream that lacks this field leave
        /// it at default(DateTime) instead of failing. The same holds for every field below that
        /// carries the attribute.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime GrantExpiryField;

        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime LicenseExpiryField;

        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MachineField;

        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime TimeRequestedField;

        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime TimeReturnedField;

        /// <summary>
        /// Defaults to false when absent from the stream, which cannot be told apart from an
        /// explicit false.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool UsedField;

        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string UsernameField;

        /// <summary>
        /// Part of IExtensibleDataObject: the data contract serializer stores members it cannot map
        /// here and writes them back out on reserialization, so a round trip keeps them. Hidden
        /// from property grids by Browsable(false), and the setter raises no change notification.
        /// </summary>
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }

        /// <summary>
        /// The setter raises PropertyChanged only when the stored value actually differs. Assigning
        /// the current value again is a no-op, so bound controls are not refreshed needlessly.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime GrantExpiry
        {
            get
            {
                return this.GrantExpiryField;
            }
            set
            {
                // DateTime.Equals compares ticks only and ignores Kind. A Utc value and a Local
                // value with the same tick count count as equal, so neither the stored Kind nor
                // the event changes.
                if ((this.GrantExpiryField.Equals(value) == false))
                {
                    this.GrantExpiryField = value;
                    this.RaisePropertyChanged("GrantExpiry");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime LicenseExpiry
        {
            get
            {
                return this.LicenseExpiryField;
            }
            set
            {
                if ((this.LicenseExpiryField.Equals(value) == false))
                {
                    this.LicenseExpiryField = value;
                    this.RaisePropertyChanged("LicenseExpiry");
                }
            }
        }

        /// <summary>
        /// Strings are compared by reference here, not by content. Assigning a different string
        /// instance with the same characters still stores it and raises PropertyChanged, while
        /// assigning the very same instance does nothing.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Machine
        {
            get
            {
                return this.MachineField;
            }
            set
            {
                // With null: going from null to null raises nothing, but going from null to any
                // string, empty included, raises the event.
                if ((object.ReferenceEquals(this.MachineField, value) == false))
                {
                    this.MachineField = value;
                    this.RaisePropertyChanged("Machine");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime TimeRequested
        {
            get
            {
                return this.TimeRequestedField;
            }
            set
            {
                if ((this.TimeRequestedField.Equals(value) == false))
                {
                    this.TimeRequestedField = value;
                    this.RaisePropertyChanged("TimeRequested");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime TimeReturned
        {
            get
            {
                return this.TimeReturnedField;
            }
            set
            {
                if ((this.TimeReturnedField.Equals(value) == false))
                {
                    this.TimeReturnedField = value;
                    this.RaisePropertyChanged("TimeReturned");
                }
            }
        }

        /// <summary>
        /// Changes are detected by bool.Equals, so the event fires only on a false/true flip.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool Used
        {
            get
            {
                return this.UsedField;
            }
            set
            {
                if ((this.UsedField.Equals(value) == false))
                {
                    this.UsedField = value;
                    this.RaisePropertyChanged("Used");
                }
            }
        }

        /// <summary>
        /// Compared by reference like Machine, so a freshly deserialized equal name still counts as
        /// a change.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Username
        {
            get
            {
                return this.UsernameField;
            }
            set
            {
                if ((object.ReferenceEquals(this.UsernameField, value) == false))
                {
                    this.UsernameField = value;
                    this.RaisePropertyChanged("Username");
                }
            }
        }

        /// <summary>
        /// Raised from each data-member setter after the field has been updated, so handlers that
        /// read the property see the new value.
        /// </summary>
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Protected so a derived class can signal its own properties through the same event. The
        /// name passed is the property name, and it must match exactly for bindings to pick it up.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName)
        {
            // The handler is copied to a local first, so a subscriber removed on another thread
            // between the null test and the call cannot turn the call into a
            // NullReferenceException.
            global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <summary>
    /// One license entry: company, count, edition, expiry, the file it came from, product name and
    /// serial number. It follows the same change-notification and extension-data rules as
    /// ReportGrant.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.Runtime.Serialization.DataContractAttribute(Name = "ReportLicense", Namespace = "http://schemas.datacontract.org/2004/07/BrireLix.Licensing.Service")]
    public class ReportLicense : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Skipped by Serializable-based formatters and carried through the ExtensionData property
        /// instead.
        /// </summary>
        [global::System.NonSerializedAttribute()]
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CompanyField;

        /// <summary>
        /// A missing Count deserializes as 0, which cannot be told apart from a real zero.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int CountField;

        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string EditionField;

        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime ExpiryField;

        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string FileNameField;

        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ProductNameField;

        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string SerialNumberField;

        [global::System.ComponentModel.BrowsableAttribute(false)]
        public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Company
        {
            get
            {
                return this.CompanyField;
            }
            set
            {
                if ((object.ReferenceEquals(this.CompanyField, value) == false))
                {
                    this.CompanyField = value;
                    this.RaisePropertyChanged("Company");
                }
            }
        }

        /// <summary>
        /// Holds whatever integer the service sends; the setter applies no range check, so negative
        /// values are stored as given.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Count
        {
            get
            {
                return this.CountField;
            }
            set
            {
                // Worked case: starting from 0, setting Count to 5 raises one event; setting 5
                // again raises none; setting 0 raises one more event.
                if ((this.CountField.Equals(value) == false))
                {
                    this.CountField = value;
                    this.RaisePropertyChanged("Count");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Edition
        {
            get
            {
                return this.EditionField;
            }
            set
            {
                if ((object.ReferenceEquals(this.EditionField, value) == false))
                {
                    this.EditionField = value;
                    this.RaisePropertyChanged("Edition");
                }
            }
        }

        /// <summary>
        /// The setter does not convert to UTC or local time, so callers that compare this with
        /// DateTime.Now or UtcNow must know which Kind the service sent.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime Expiry
        {
            get
            {
                return this.ExpiryField;
            }
            set
            {
                if ((this.ExpiryField.Equals(value) == false))
                {
                    this.ExpiryField = value;
                    this.RaisePropertyChanged("Expiry");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string FileName
        {
            get
            {
                return this.FileNameField;
            }
            set
            {
                // Reference comparison again: re-assigning the same path from a new string raises
                // the event even though the text is unchanged.
                if ((object.ReferenceEquals(this.FileNameField, value) == false))
                {
                    this.FileNameField = value;
                    this.RaisePropertyChanged("FileName");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string ProductName
        {
            get
            {
                return this.ProductNameField;
            }
            set
            {
                if ((object.ReferenceEquals(this.ProductNameField, value) == false))
                {
                    this.ProductNameField = value;
                    this.RaisePropertyChanged("ProductName");
                }
            }
        }

        /// <summary>
        /// Stored as received, with no trimming or format check.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string SerialNumber
        {
            get
            {
                return this.SerialNumberField;
            }
            set
            {
                if ((object.ReferenceEquals(this.SerialNumberField, value) == false))
                {
                    this.SerialNumberField = value;
                    this.RaisePropertyChanged("SerialNumber");
                }
            }
        }

        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Uses the same snapshot-then-invoke pattern as ReportGrant, so a handler that
        /// unsubscribes during the call is still invoked this once.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName)
        {
            global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <summary>
    /// Per-product summary: a name, counts of keys available and used, and the grants currently
    /// recorded for that product.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.Runtime.Serialization.DataContractAttribute(Name = "ReportProduct", Namespace = "http://schemas.datacontract.org/2004/07/BrireLix.Licensing.Service")]
    public class ReportProduct : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Skipped by Serializable-based formatters and exposed to the data contract serializer
        /// through ExtensionData.
        /// </summary>
        [global::System.NonSerializedAttribute()]
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        /// <summary>
        /// May be null when the service omits the member, so callers should test it before
        /// enumerating.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private BrireLix.Spatial.SurveyXL.LicenseService.ReportGrant[] GrantsField;

        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int KeysAvailableField;

        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int KeysUsedField;

        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NameField;

        [global::System.ComponentModel.BrowsableAttribute(false)]
        public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }

        /// <summary>
        /// Only replacing the whole array counts as a change. Writing an element in place, as in
        /// Grants[0] = g, or changing a property of a contained ReportGrant raises no event on the
        /// product.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public BrireLix.Spatial.SurveyXL.LicenseService.ReportGrant[] Grants
        {
            get
            {
                return this.GrantsField;
            }
            set
            {
                // Assigning a new array with identical contents still raises the event, because
                // the test is on identity and not on element equality.
                if ((object.ReferenceEquals(this.GrantsField, value) == false))
                {
                    this.GrantsField = value;
                    this.RaisePropertyChanged("Grants");
                }
            }
        }

        /// <summary>
        /// Set independently of KeysUsed and Grants; the setter does not cross-check them, so any
        /// relation between these counts depends on the values the service sends.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int KeysAvailable
        {
            get
            {
                return this.KeysAvailableField;
            }
            set
            {
                if ((this.KeysAvailableField.Equals(value) == false))
                {
                    this.KeysAvailableField = value;
                    this.RaisePropertyChanged("KeysAvailable");
                }
            }
        }

        /// <summary>
        /// Raises PropertyChanged only when the integer value differs from the stored one.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int KeysUsed
        {
            get
            {
                return this.KeysUsedField;
            }
            set
            {
                if ((this.KeysUsedField.Equals(value) == false))
                {
                    this.KeysUsedField = value;
                    this.RaisePropertyChanged("KeysUsed");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Name
        {
            get
            {
                return this.NameField;
            }
            set
            {
                if ((object.ReferenceEquals(this.NameField, value) == false))
                {
                    this.NameField = value;
                    this.RaisePropertyChanged("Name");
                }
            }
        }

        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <summary>
    /// WCF proxy for IRequestService. Each operation has three entry points that share one channel:
    /// a blocking call, a Begin/End pair for the IAsyncResult pattern, and an XxxAsync method that
    /// raises XxxCompleted. The channel is created and opened by ClientBase on first use of
    /// Channel, and a faulted channel has to be replaced by a new client instance.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    public class RequestServiceClient : global::System.ServiceModel.ClientBase<BrireLix.Spatial.SurveyXL.LicenseService.IRequestService>, BrireLix.Spatial.SurveyXL.LicenseService.IRequestService
    {
        /// <summary>
        /// For each operation, three delegates built on the first XxxAsync call and then reused:
        /// one to begin the call, one to end it and unpack the result, and one to raise the
        /// completion event.
        /// </summary>
        private BeginOperationDelegate onBeginReLoadDelegate;

        private EndOperationDelegate onEndReLoadDelegate;

        /// <summary>
        /// Passed to ClientBase.InvokeAsync, which posts it through the synchronization context
        /// captured at call time. In a UI application the Completed event therefore runs on the UI
        /// thread.
        /// </summary>
        private global::System.Threading.SendOrPostCallback onReLoadCompletedDelegate;

        private BeginOperationDelegate onBeginGetKeyDelegate;

        private EndOperationDelegate onEndGetKeyDelegate;

        private global::System.Threading.SendOrPostCallback onGetKeyCompletedDelegate;

        private BeginOperationDelegate onBeginReleaseKeyDelegate;

        private EndOperationDelegate onEndReleaseKeyDelegate;

        private global::System.Threading.SendOrPostCallback onReleaseKeyCompletedDelegate;

        private BeginOperationDelegate onBeginGetProductsDelegate;

        private EndOperationDelegate onEndGetProductsDelegate;

        private global::System.Threading.SendOrPostCallback onGetProductsCompletedDelegate;

        private BeginOperationDelegate onBeginGetLicensesDelegate;

        private EndOperationDelegate onEndGetLicensesDelegate;

        private global::System.Threading.SendOrPostCallback onGetLicensesCompletedDelegate;

        private BeginOperationDelegate onBeginGetLicenseActionsDelegate;

        private EndOperationDelegate onEndGetLicenseActionsDelegate;

        private global::System.Threading.SendOrPostCallback onGetLicenseActionsCompletedDelegate;

        /// <summary>
        /// Uses the single client endpoint for IRequestService in the application configuration.
        /// Construction fails if there is none, or if there is more than one.
        /// </summary>
        public RequestServiceClient()
        {
        }

        /// <summary>
        /// Selects a named client endpoint from the configuration file, for use when several are
        /// defined for this contract.
        /// </summary>
        public RequestServiceClient(string endpointConfigurationName) :
                base(endpointConfigurationName)
        {
        }

        /// <summary>
        /// Takes the binding and behaviors from the named configuration endpoint but sends to the
        /// given address string instead of the configured one.
        /// </summary>
        public RequestServiceClient(string endpointConfigurationName, string remoteAddress) :
                base(endpointConfigurationName, remoteAddress)
        {
        }

        /// <summary>
        /// Same as the string overload, but the address is already parsed, so identity or headers
        /// can be set on the EndpointAddress.
        /// </summary>
        public RequestServiceClient(string endpointConfigurationName, global::System.ServiceModel.EndpointAddress remoteAddress) :
                base(endpointConfigurationName, remoteAddress)
        {
        }

        /// <summary>
        /// Configures the endpoint entirely in code, with no configuration file entry needed.
        /// </summary>
        public RequestServiceClient(global::System.ServiceModel.Channels.Binding binding, global::System.ServiceModel.EndpointAddress remoteAddress) :
                base(binding, remoteAddress)
        {
        }

        /// <summary>
        /// Raised once per ReLoadAsync call. Errors are not thrown here but arrive in the event
        /// arguments, so handlers must check Error before reading the result.
        /// </summary>
        public event System.EventHandler<ReLoadCompletedEventArgs> ReLoadCompleted;

        public event System.EventHandler<GetKeyCompletedEventArgs> GetKeyCompleted;

        public event System.EventHandler<ReleaseKeyCompletedEventArgs> ReleaseKeyCompleted;

        public event System.EventHandler<GetProductsCompletedEventArgs> GetProductsCompleted;

        public event System.EventHandler<GetLicensesCompletedEventArgs> GetLicensesCompleted;

        public event System.EventHandler<GetLicenseActionsCompletedEventArgs> GetLicenseActionsCompleted;

        // Invoke a service operation synchronously
        public BrireLix.Spatial.SurveyXL.LicenseService.ReLoadResponse ReLoad(BrireLix.Spatial.SurveyXL.LicenseService.ReLoadRequest request)
        {
            // Blocks until the reply arrives. Communication errors, timeouts and service faults
            // are thrown to the caller as exceptions.
            return base.Channel.ReLoad(request);
        }

        // Begin an asynchronous operation
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public global::System.IAsyncResult BeginReLoad(BrireLix.Spatial.SurveyXL.LicenseService.ReLoadRequest request, global::System.AsyncCallback callback, object asyncState)
        {
            // Starts the call without blocking. callback runs when the reply is ready, and
            // asyncState is handed back through the IAsyncResult.
            return base.Channel.BeginReLoad(request, callback, asyncState);
        }

        // Finish an asynchronous operation
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public BrireLix.Spatial.SurveyXL.LicenseService.ReLoadResponse EndReLoad(global::System.IAsyncResult result)
        {
            // Must get the IAsyncResult returned by BeginReLoad. Any error from the call is thrown
            // here, not from Begin.
            return base.Channel.EndReLoad(result);
        }

        /// <summary>
        /// Adapter that lets InvokeAsync drive the Begin/End pair. InvokeAsync hands over the
        /// packed arguments, and slot 0 always holds the single request passed by ReLoadAsync.
        /// </summary>
        private global::System.IAsyncResult OnBeginReLoad(object[] inValues, global::System.AsyncCallback callback, object asyncState)
        {
            BrireLix.Spatial.SurveyXL.LicenseService.ReLoadRequest request = ((BrireLix.Spatial.SurveyXL.LicenseService.ReLoadRequest)(inValues[0]));
            return this.BeginReLoad(request, callback, asyncState);
        }

        /// <summary>
        /// Wraps the response in a one-element array. InvokeAsync passes that array on as Results,
        /// so index 0 becomes the response seen by the ReLoadCompleted arguments.
        /// </summary>
        private object[] OnEndReLoad(global::System.IAsyncResult result)
        {
            BrireLix.Spatial.SurveyXL.LicenseService.ReLoadResponse retVal = this.EndReLoad(result);
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// Runs on the posted thread with the InvokeAsyncCompletedEventArgs that ClientBase built.
        /// Its Results, Error, Cancelled and UserState are copied into the typed arguments for
        /// subscribers.
        /// </summary>
        private void OnReLoadCompleted(object state)
        {
            // With no subscriber the completion is dropped, including any error, so a failed
            // ReLoadAsync with no handler goes unnoticed.
            if ((this.ReLoadCompleted != null))
            {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.ReLoadCompleted(this, new ReLoadCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        // Invoke a service operation asynchronously
        public void ReLoadAsync(BrireLix.Spatial.SurveyXL.LicenseService.ReLoadRequest request)
        {
            // A null userState is allowed here; it only matters when a caller needs to tell apart
            // several outstanding calls in one handler.
            this.ReLoadAsync(request, null);
        }

        // Invoke a service operation asynchronously
        public void ReLoadAsync(BrireLix.Spatial.SurveyXL.LicenseService.ReLoadRequest request, object userState)
        {
            // Building the three delegates only once means later calls reuse the same instances
            // instead of allocating new ones each time.
            if ((this.onBeginReLoadDelegate == null))
            {
                this.onBeginReLoadDelegate = new BeginOperationDelegate(this.OnBeginReLoad);
            }
            if ((this.onEndReLoadDelegate == null))
            {
                this.onEndReLoadDelegate = new EndOperationDelegate(this.OnEndReLoad);
            }
            if ((this.onReLoadCompletedDelegate == null))
            {
                this.onReLoadCompletedDelegate = new global::System.Threading.SendOrPostCallback(this.OnReLoadCompleted);
            }
            // Starts the call and returns at once. The request travels inside an object array to
            // OnBeginReLoad, and userState comes back unchanged in the completed arguments.
            base.InvokeAsync(this.onBeginReLoadDelegate, new object[] {
                        request}, this.onEndReLoadDelegate, this.onReLoadCompletedDelegate, userState);
        }

        // Invoke a service operation synchronously
        public BrireLix.Spatial.SurveyXL.LicenseService.GetKeyResponse GetKey(BrireLix.Spatial.SurveyXL.LicenseService.GetKeyRequest request)
        {
            // Blocking request for a key. Any fault or transport error is thrown as an exception,
            // and no GetKeyCompleted event is raised for this path.
            return base.Channel.GetKey(request);
        }

        // Begin an asynchronous operation
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public global::System.IAsyncResult BeginGetKey(BrireLix.Spatial.SurveyXL.LicenseService.GetKeyRequest request, global::System.AsyncCallback callback, object asyncState)
        {
            // Non-blocking start of GetKey. The caller owns the matching EndGetKey call.
            return base.Channel.BeginGetKey(request, callback, asyncState);
        }

        // Finish an asynchronous operation
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public BrireLix.Spatial.SurveyXL.LicenseService.GetKeyResponse EndGetKey(global::System.IAsyncResult result)
        {
            // Returns the response or throws the call's exception. Call it only once per
            // IAsyncResult.
            return base.Channel.EndGetKey(result);
        }

        private global::System.IAsyncResult OnBeginGetKey(object[] inValues, global::System.AsyncCallback callback, object asyncState)
        {
            BrireLix.Spatial.SurveyXL.LicenseService.GetKeyRequest request = ((BrireLix.Spatial.SurveyXL.LicenseService.GetKeyRequest)(inValues[0]));
            // The cast on the line above fails with InvalidCastException only if the array holds
            // something other than a GetKeyRequest, which GetKeyAsync never passes.
            return this.BeginGetKey(request, callback, asyncState);
        }

        private object[] OnEndGetKey(global::System.IAsyncResult result)
        {
            BrireLix.Spatial.SurveyXL.LicenseService.GetKeyResponse retVal = this.EndGetKey(result);
            // The single element here becomes Results[0] for GetKeyCompletedEventArgs.
            return new object[] {
                    retVal};
        }

        private void OnGetKeyCompleted(object state)
        {
            // Checked before the cast, so a call with no listener does no further work.
            if ((this.GetKeyCompleted != null))
            {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetKeyCompleted(this, new GetKeyCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        // Invoke a service operation asynchronously
        public void GetKeyAsync(BrireLix.Spatial.SurveyXL.LicenseService.GetKeyRequest request)
        {
            // Same as the two-argument overload with no user state.
            this.GetKeyAsync(request, null);
        }

        // Invoke a service operation asynchronously
        public void GetKeyAsync(BrireLix.Spatial.SurveyXL.LicenseService.GetKeyRequest request, object userState)
        {
            if ((this.onBeginGetKeyDelegate == null))
            {
                this.onBeginGetKeyDelegate = new BeginOperationDelegate(this.OnBeginGetKey);
            }
            if ((this.onEndGetKeyDelegate == null))
            {
                this.onEndGetKeyDelegate = new EndOperationDelegate(this.OnEndGetKey);
            }
            if ((this.onGetKeyCompletedDelegate == null))
            {
                this.onGetKeyCompletedDelegate = new global::System.Threading.SendOrPostCallback(this.OnGetKeyCompleted);
            }
            // Completion order: OnBeginGetKey starts the call, OnEndGetKey collects the response,
            // and OnGetKeyCompleted raises GetKeyCompleted through the captured context.
            base.InvokeAsync(this.onBeginGetKeyDelegate, new object[] {
                        request}, this.onEndGetKeyDelegate, this.onGetKeyCompletedDelegate, userState);
        }

        // Invoke a service operation synchronously
        public BrireLix.Spatial.SurveyXL.LicenseService.ReleaseKeyResponse ReleaseKey(BrireLix.Spatial.SurveyXL.LicenseService.ReleaseKeyRequest request)
        {
            // Blocking release call; exceptions reach the caller directly.
            return base.Channel.ReleaseKey(request);
        }

        // Begin an asynchronous operation
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public global::System.IAsyncResult BeginReleaseKey(BrireLix.Spatial.SurveyXL.LicenseService.ReleaseKeyRequest request, global::System.AsyncCallback callback, object asyncState)
        {
            // Starts ReleaseKey asynchronously; EndReleaseKey must be called with the returned
            // IAsyncResult.
            return base.Channel.BeginReleaseKey(request, callback, asyncState);
        }

        // Finish an asynchronous operation
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public BrireLix.Spatial.SurveyXL.LicenseService.ReleaseKeyResponse EndReleaseKey(global::System.IAsyncResult result)
        {
            // Throws any fault raised by the release call.
            return base.Channel.EndReleaseKey(result);
        }

        private global::System.IAsyncResult OnBeginReleaseKey(object[] inValues, global::System.AsyncCallback callback, object asyncState)
        {
            // Unpacks the one argument that ReleaseKeyAsync packs.
            BrireLix.Spatial.SurveyXL.LicenseService.ReleaseKeyRequest request = ((BrireLix.Spatial.SurveyXL.LicenseService.ReleaseKeyRequest)(inValues[0]));
            return this.BeginReleaseKey(request, callback, asyncState);
        }

        private object[] OnEndReleaseKey(global::System.IAsyncResult result)
        {
            BrireLix.Spatial.SurveyXL.LicenseService.ReleaseKeyResponse retVal = this.EndReleaseKey(result);
            // The response is returned as Results[0] for the ReleaseKeyCompleted event.
            return new object[] {
                    retVal};
        }

        private void OnReleaseKeyCompleted(object state)
        {
            if ((this.ReleaseKeyCompleted != null))
            {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                // Handlers receive the user state given to ReleaseKeyAsync, which lets them match
                // a completion to the call that started it.
                this.ReleaseKeyCompleted(this, new ReleaseKeyCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        // Invoke a service operation asynchronously
        public void ReleaseKeyAsync(BrireLix.Spatial.SurveyXL.LicenseService.ReleaseKeyRequest request)
        {
            // No user state is attached, so a handler cannot tell several of these calls apart by
            // UserState.
            this.ReleaseKeyAsync(request, null);
        }

        // Invoke a service operation asynchronously
        public void ReleaseKeyAsync(BrireLix.Spatial.SurveyXL.LicenseService.ReleaseKeyRequest request, object userState)
        {
            if ((this.onBeginReleaseKeyDelegate == null))
            {
                this.onBeginReleaseKeyDelegate = new BeginOperationDelegate(this.OnBeginReleaseKey);
            }
            if ((this.onEndReleaseKeyDelegate == null))
            {
                this.onEndReleaseKeyDelegate = new EndOperationDelegate(this.OnEndReleaseKey);
            }
            if ((this.onReleaseKeyCompletedDelegate == null))
            {
                this.onReleaseKeyCompletedDelegate = new global::System.Threading.SendOrPostCallback(this.OnReleaseKeyCompleted);
            }
            // Lazy delegate setup as above, followed by the non-blocking start; the method returns
            // before the service replies.
            base.InvokeAsync(this.onBeginReleaseKeyDelegate, new object[] {
                        request}, this.onEndReleaseKeyDelegate, this.onReleaseKeyCompletedDelegate, userState);
        }

        // Invoke a service operation synchronously
        public BrireLix.Spatial.SurveyXL.LicenseService.GetProductsResponse GetProducts(BrireLix.Spatial.SurveyXL.LicenseService.GetProductsRequest request)
        {
            // Blocking products query. Grants inside each returned ReportProduct may be null if
            // the service omits them.
            return base.Channel.GetProducts(request);
        }

        // Begin an asynchronous operation
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public global::System.IAsyncResult BeginGetProducts(BrireLix.Spatial.SurveyXL.LicenseService.GetProductsRequest request, global::System.AsyncCallback callback, object asyncState)
        {
            // Non-blocking start of GetProducts.
            return base.Channel.BeginGetProducts(request, callback, asyncState);
        }

        // Finish an asynchronous operation
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public BrireLix.Spatial.SurveyXL.LicenseService.GetProductsResponse EndGetProducts(global::System.IAsyncResult result)
        {
            // Completes GetProducts and throws any error from the call.
            return base.Channel.EndGetProducts(result);
        }

        private global::System.IAsyncResult OnBeginGetProducts(object[] inValues, global::System.AsyncCallback callback, object asyncState)
        {
            // Slot 0 holds the GetProductsRequest packed by GetProductsAsync.
            BrireLix.Spatial.SurveyXL.LicenseService.GetProductsRequest request = ((BrireLix.Spatial.SurveyXL.LicenseService.GetProductsRequest)(inValues[0]));
            return this.BeginGetProducts(request, callback, asyncState);
        }

        private object[] OnEndGetProducts(global::System.IAsyncResult result)
        {
            BrireLix.Spatial.SurveyXL.LicenseService.GetProductsResponse retVal = this.EndGetProducts(result);
            // Index 0 of this array becomes the response passed to GetProductsCompletedEventArgs.
            return new object[] {
                    retVal};
        }

        private void OnGetProductsCompleted(object state)
        {
            if ((this.GetProductsCompleted != null))
            {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                // Error and Cancelled are copied unchanged, so handlers must check them before
                // reading the result.
                this.GetProductsCompleted(this, new GetProductsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        // Invoke a service operation asynchronously
        public void GetProductsAsync(BrireLix.Spatial.SurveyXL.LicenseService.GetProductsRequest request)
        {
            // No user state is attached.
            this.GetProductsAsync(request, null);
        }

        // Invoke a service operation asynchronously
        public void GetProductsAsync(BrireLix.Spatial.SurveyXL.LicenseService.GetProductsRequest request, object userState)
        {
            if ((this.onBeginGetProductsDelegate == null))
            {
                this.onBeginGetProductsDelegate = new BeginOperationDelegate(this.OnBeginGetProducts);
            }
            if ((this.onEndGetProductsDelegate == null))
            {
                this.onEndGetProductsDelegate = new EndOperationDelegate(this.OnEndGetProducts);
            }
            if ((this.onGetProductsCompletedDelegate == null))
            {
                this.onGetProductsCompletedDelegate = new global::System.Threading.SendOrPostCallback(this.OnGetProductsCompleted);
            }
            // Wires up the three cached delegates and starts the call; GetProductsCompleted fires
            // later on the captured context.
            base.InvokeAsync(this.onBeginGetProductsDelegate, new object[] {
                        request}, this.onEndGetProductsDelegate, this.onGetProductsCompletedDelegate, userState);
        }

        // Invoke a service operation synchronously
        public BrireLix.Spatial.SurveyXL.LicenseService.GetLicensesResponse GetLicenses(BrireLix.Spatial.SurveyXL.LicenseService.GetLicensesRequest request)
        {
            // Blocking licenses query; faults are thrown as exceptions.
            return base.Channel.GetLicenses(request);
        }

        // Begin an asynchronous operation
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public global::System.IAsyncResult BeginGetLicenses(BrireLix.Spatial.SurveyXL.LicenseService.GetLicensesRequest request, global::System.AsyncCallback callback, object asyncState)
        {
            // Non-blocking start of GetLicenses.
            return base.Channel.BeginGetLicenses(request, callback, asyncState);
        }

        // Finish an asynchronous operation
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public BrireLix.Spatial.SurveyXL.LicenseService.GetLicensesResponse EndGetLicenses(global::System.IAsyncResult result)
        {
            // Finishes GetLicenses; pass the IAsyncResult from BeginGetLicenses.
            return base.Channel.EndGetLicenses(result);
        }

        private global::System.IAsyncResult OnBeginGetLicenses(object[] inValues, global::System.AsyncCallback callback, object asyncState)
        {
            BrireLix.Spatial.SurveyXL.LicenseService.GetLicensesRequest request = ((BrireLix.Spatial.SurveyXL.LicenseService.GetLicensesRequest)(inValues[0]));
            // The request comes from slot 0 of the array packed by GetLicensesAsync.
            return this.BeginGetLicenses(request, callback, asyncState);
        }

        private object[] OnEndGetLicenses(global::System.IAsyncResult result)
        {
            BrireLix.Spatial.SurveyXL.LicenseService.GetLicensesResponse retVal = this.EndGetLicenses(result);
            // The one response is placed at Results[0].
            return new object[] {
                    retVal};
        }

        private void OnGetLicensesCompleted(object state)
        {
            if ((this.GetLicensesCompleted != null))
            {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                // Raised only when a handler is attached; otherwise the result and any error are
                // discarded.
                this.GetLicensesCompleted(this, new GetLicensesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        // Invoke a service operation asynchronously
        public void GetLicensesAsync(BrireLix.Spatial.SurveyXL.LicenseService.GetLicensesRequest request)
        {
            // Defaults userState to null.
            this.GetLicensesAsync(request, null);
        }

        // Invoke a service operation asynchronously
        public void GetLicensesAsync(BrireLix.Spatial.SurveyXL.LicenseService.GetLicensesRequest request, object userState)
        {
            if ((this.onBeginGetLicensesDelegate == null))
            {
                this.onBeginGetLicensesDelegate = new BeginOperationDelegate(this.OnBeginGetLicenses);
            }
            if ((this.onEndGetLicensesDelegate == null))
            {
                this.onEndGetLicensesDelegate = new EndOperationDelegate(this.OnEndGetLicenses);
            }
            if ((this.onGetLicensesCompletedDelegate == null))
            {
                this.onGetLicensesCompletedDelegate = new global::System.Threading.SendOrPostCallback(this.OnGetLicensesCompleted);
            }
            // Starts GetLicenses without blocking, using delegates cached on the first call.
            base.InvokeAsync(this.onBeginGetLicensesDelegate, new object[] {
                        request}, this.onEndGetLicensesDelegate, this.onGetLicensesCompletedDelegate, userState);
        }

        // Invoke a service operation synchronously
        public BrireLix.Spatial.SurveyXL.LicenseService.GetLicenseActionsResponse GetLicenseActions(BrireLix.Spatial.SurveyXL.LicenseService.GetLicenseActionsRequest request)
        {
            // Blocking call for license actions; transport and service errors are thrown.
            return base.Channel.GetLicenseActions(request);
        }

        // Begin an asynchronous operation
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public global::System.IAsyncResult BeginGetLicenseActions(BrireLix.Spatial.SurveyXL.LicenseService.GetLicenseActionsRequest request, global::System.AsyncCallback callback, object asyncState)
        {
            // Non-blocking start of GetLicenseActions.
            return base.Channel.BeginGetLicenseActions(request, callback, asyncState);
        }

        // Finish an asynchronous operation
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public BrireLix.Spatial.SurveyXL.LicenseService.GetLicenseActionsResponse EndGetLicenseActions(global::System.IAsyncResult result)
        {
            // Completes GetLicenseActions and throws the call's error, if any.
            return base.Channel.EndGetLicenseActions(result);
        }

        private global::System.IAsyncResult OnBeginGetLicenseActions(object[] inValues, global::System.AsyncCallback callback, object asyncState)
        {
            // Slot 0 holds the request packed by GetLicenseActionsAsync.
            BrireLix.Spatial.SurveyXL.LicenseService.GetLicenseActionsRequest request = ((BrireLix.Spatial.SurveyXL.LicenseService.GetLicenseActionsRequest)(inValues[0]));
            return this.BeginGetLicenseActions(request, callback, asyncState);
        }

        private object[] OnEndGetLicenseActions(global::System.IAsyncResult result)
        {
            BrireLix.Spatial.SurveyXL.LicenseService.GetLicenseActionsResponse retVal = this.EndGetLicenseActions(result);
            // Wrapped so InvokeAsync can pass it on as Results[0].
            return new object[] {
                    retVal};
        }

        private void OnGetLicenseActionsCompleted(object state)
        {
            if ((this.GetLicenseActionsCompleted != null))
            {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                // Copies the completion data into the typed arguments and raises the event on the
                // posting thread.
                this.GetLicenseActionsCompleted(this, new GetLicenseActionsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        // Invoke a service operation asynchronously
        public void GetLicenseActionsAsync(BrireLix.Spatial.SurveyXL.LicenseService.GetLicenseActionsRequest request)
        {
            // Defaults userState to null.
            this.GetLicenseActionsAsync(request, null);
        }

        // Invoke a service operation asynchronously
        public void GetLicenseActionsAsync(BrireLix.Spatial.SurveyXL.LicenseService.GetLicenseActionsRequest request, object userState)
        {
            // The three delegates below are created on the first call and reused afterwards.
            if ((this.onBeginGetLicenseActionsDelegate == null))
            {
                this.onBeginGetLicenseActionsDelegate = new BeginOperationDelegate(this.OnBeginGetLicenseActions);
            }
            if ((this.onEndGetLicenseActionsDelegate == null))
            {
                this.onEndGetLicenseActionsDelegate = new EndOperationDelegate(this.OnEndGetLicenseActions);
            }
            if ((this.onGetLicenseActionsCompletedDelegate == null))
            {
                this.onGetLicenseActionsCompletedDelegate = new global::System.Threading.SendOrPostCallback(this.OnGetLicenseActionsCompleted);
            }
            // Returns at once; the outcome arrives only through GetLicenseActionsCompleted.
            base.InvokeAsync(this.onBeginGetLicenseActionsDelegate, new object[] {
                        request}, this.onEndGetLicenseActionsDelegate, this.onGetLicenseActionsCompletedDelegate, userState);
        }
    }
}
