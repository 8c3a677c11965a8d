/*
 * Wraps a set of report-server SOAP operations behind a WCF client, each offered in three call
 * styles. A synchronous method builds a request message, sends it through the channel and unpacks
 * the response into out parameters plus a returned ServerInfoHeader. A Begin/End pair does the
 * same with the IAsyncResult pattern. An ...Async method hands private OnBegin/OnEnd adapters to
 * ClientBase.InvokeAsync, and an On...Completed callback raises a typed Completed event, so data
 * flows from an object[] of arguments, through Begin and End, into an object[] of results read by
 * the event arguments.
 */
namespace BELVIVAN.ImportServices.ReportingServiceWPF {
    
    
    public partial class ReportingService2005SoapClient : System.ServiceModel.ClientBase<ReportingService2005Soap>, ReportingService2005Soap {

        /// <summary>
        /// Begin adapter that InvokeAsync calls with the argument array built in
        /// GetDataDrivenSubscriptionPropertiesAsync. The cast expects a string at index 0: a null
        /// passes through, but any other type throws InvalidCastException.
        /// </summary>
        private System.IAsyncResult OnBeginGetDataDrivenSubscriptionProperties(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string dataDrivenSubscriptionID = ((string)(inValues[0]));
            return this.BeginGetDataDrivenSubscriptionProperties(dataDrivenSubscriptionID, callback, asyncState);
        }

        /// <summary>
        /// End adapter that InvokeAsync calls once the call finishes. It collects the nine out
        /// values and the header into one array, which InvokeAsync exposes as e.Results.
        /// </summary>
        private object[] OnEndGetDataDrivenSubscriptionProperties(System.IAsyncResult result) {
            string extension;
            ExtensionSettings extensionSettings;
            DataRetrievalPlan dataRetrievalPlan;
            string description;
            ActiveState activeState;
            string status;
            string eventType;
            string matchData;
            ParameterValueOrFieldReference[] values;
            // End must be given the IAsyncResult that Begin returned. A fault raised by the
            // service surfaces here, and InvokeAsync then reports it through e.Error rather than
            // Results.
            ServerInfoHeader retVal = this.EndGetDataDrivenSubscriptionProperties(result, out extension, out extensionSettings, out dataRetrievalPlan, out description, out activeState, out status, out eventType, out matchData, out values);
            // Position in this array is the contract with the event args. The nine out values take
            // indexes 0 to 8 in the order they were declared, and the ServerInfoHeader always sits
            // last, at index 9; reordering shifts every value the event args read.
            return new object[] {
                    extension,
                    extensionSettings,
                    dataRetrievalPlan,
                    description,
                    activeState,
                    status,
                    eventType,
                    matchData,
                    values,
                    retVal};
        }
        
        /// <summary>
        /// Completion callback that InvokeAsync posts through the synchronization context captured
        /// when the call started, so handlers run on that context, for example the UI thread. If no
        /// handler is attached, the result is discarded without error.
        /// </summary>
        private void OnGetDataDrivenSubscriptionPropertiesCompleted(object state) {
            // Raising the event with no subscribers would throw NullReferenceException, so the
            // whole step is skipped instead.
            if ((this.GetDataDrivenSubscriptionPropertiesCompleted != null)) {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                // Error, Cancelled and UserState are copied unchanged. When Error is set, Results
                // may be null, so handlers should check Error before reading any result.
                this.GetDataDrivenSubscriptionPropertiesCompleted(this, new GetDataDrivenSubscriptionPropertiesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Starts the call with a null userState, so overlapping calls cannot be told apart in the
        /// Completed handler.
        /// </summary>
        public void GetDataDrivenSubscriptionPropertiesAsync(string DataDrivenSubscriptionID) {
            this.GetDataDrivenSubscriptionPropertiesAsync(DataDrivenSubscriptionID, null);
        }
        
        /// <summary>
        /// Event-based entry point that returns at once. The three delegates are created on the
        /// first call and cached in fields for reuse, and the result arrives later through
        /// GetDataDrivenSubscriptionPropertiesCompleted together with the userState given here.
        /// </summary>
        public void GetDataDrivenSubscriptionPropertiesAsync(string DataDrivenSubscriptionID, object userState) {
            if ((this.onBeginGetDataDrivenSubscriptionPropertiesDelegate == null)) {
                this.onBeginGetDataDrivenSubscriptionPropertiesDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginGetDataDrivenSubscriptionProperties);
            }
            if ((this.onEndGetDataDrivenSubscriptionPropertiesDelegate == null)) {
                this.onEndGetDataDrivenSubscriptionPropertiesDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate(this.OnEndGetDataDrivenSubscriptionProperties);
            }
            if ((this.onGetDataDrivenSubscriptionPropertiesCompletedDelegate == null)) {
                this.onGetDataDrivenSubscriptionPropertiesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetDataDrivenSubscriptionPropertiesCompleted);
            }
            // The argument array built here is what OnBeginGetDataDrivenSubscriptionProperties
            // indexes, so its element order must match the indexes read there.
            base.InvokeAsync(this.onBeginGetDataDrivenSubscriptionPropertiesDelegate, new object[] {
                        DataDrivenSubscriptionID}, this.onEndGetDataDrivenSubscriptionPropertiesDelegate, this.onGetDataDrivenSubscriptionPropertiesCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Explicit interface implementation that passes the whole request message to the channel.
        /// The EditorBrowsable Advanced attribute hides it from normal IntelliSense listings,
        /// steering callers to the flattened overloads.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DeleteSubscriptionResponse ReportingService2005Soap.DeleteSubscription(DeleteSubscriptionRequest request) {
            return base.Channel.DeleteSubscription(request);
        }
        
        /// <summary>
        /// Synchronous form. It wraps the two arguments in a DeleteSubscriptionRequest, sends it
        /// and returns only the ServerInfoHeader, because the response carries nothing else that
        /// this method uses.
        /// </summary>
        public ServerInfoHeader DeleteSubscription(BatchHeader BatchHeader, string SubscriptionID) {
            DeleteSubscriptionRequest inValue = new DeleteSubscriptionRequest();
            inValue.BatchHeader = BatchHeader;
            inValue.SubscriptionID = SubscriptionID;
            // The cast is required because the explicit implementation can only be reached through
            // the interface type. Calling through it keeps a single path to base.Channel for this
            // operation.
            DeleteSubscriptionResponse retVal = ((ReportingService2005Soap)(this)).DeleteSubscription(inValue);
            return retVal.ServerInfoHeader;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginDeleteSubscription(DeleteSubscriptionRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDeleteSubscription(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginDeleteSubscription(BatchHeader BatchHeader, string SubscriptionID, System.AsyncCallback callback, object asyncState) {
            DeleteSubscriptionRequest inValue = new DeleteSubscriptionRequest();
            inValue.BatchHeader = BatchHeader;
            inValue.SubscriptionID = SubscriptionID;
            return ((ReportingService2005Soap)(this)).BeginDeleteSubscription(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DeleteSubscriptionResponse ReportingService2005Soap.EndDeleteSubscription(System.IAsyncResult result) {
            return base.Channel.EndDeleteSubscription(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ServerInfoHeader EndDeleteSubscription(System.IAsyncResult result) {
            DeleteSubscriptionResponse retVal = ((ReportingService2005Soap)(this)).EndDeleteSubscription(result);
            return retVal.ServerInfoHeader;
        }
        
        /// <summary>
        /// Index 0 must hold a BatchHeader and index 1 the subscription ID, in the order
        /// DeleteSubscriptionAsync puts them into the array; a null BatchHeader casts without
        /// error.
        /// </summary>
        private System.IAsyncResult OnBeginDeleteSubscription(object[] inValues, System.AsyncCallback callback, object asyncState) {
            BatchHeader BatchHeader = ((BatchHeader)(inValues[0]));
            string SubscriptionID = ((string)(inValues[1]));
            return this.BeginDeleteSubscription(BatchHeader, SubscriptionID, callback, asyncState);
        }
        
        /// <summary>
        /// The result array has a single element, the ServerInfoHeader, at index 0 of e.Results.
        /// </summary>
        private object[] OnEndDeleteSubscription(System.IAsyncResult result) {
            ServerInfoHeader retVal = this.EndDeleteSubscription(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Posted through the captured synchronization context after the delete finishes. It turns
        /// the generic completion args into DeleteSubscriptionCompletedEventArgs and raises the
        /// event only when a handler is attached.
        /// </summary>
        private void OnDeleteSubscriptionCompleted(object state) {
            if ((this.DeleteSubscriptionCompleted != null)) {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.DeleteSubscriptionCompleted(this, new DeleteSubscriptionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Convenience overload that supplies a null userState.
        /// </summary>
        public void DeleteSubscriptionAsync(BatchHeader BatchHeader, string SubscriptionID) {
            this.DeleteSubscriptionAsync(BatchHeader, SubscriptionID, null);
        }
        
        /// <summary>
        /// Each operation keeps its own trio of cached delegates, so starting a delete does not
        /// touch the delegates of other operations. The returned value is void; outcome and errors
        /// arrive only through DeleteSubscriptionCompleted.
        /// </summary>
        public void DeleteSubscriptionAsync(BatchHeader BatchHeader, string SubscriptionID, object userState) {
            if ((this.onBeginDeleteSubscriptionDelegate == null)) {
                this.onBeginDeleteSubscriptionDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginDeleteSubscription);
            }
            if ((this.onEndDeleteSubscriptionDelegate == null)) {
                this.onEndDeleteSubscriptionDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate(this.OnEndDeleteSubscription);
            }
            if ((this.onDeleteSubscriptionCompletedDelegate == null)) {
                this.onDeleteSubscriptionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDeleteSubscriptionCompleted);
            }
            base.InvokeAsync(this.onBeginDeleteSubscriptionDelegate, new object[] {
                        BatchHeader,
                        SubscriptionID}, this.onEndDeleteSubscriptionDelegate, this.onDeleteSubscriptionCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Explicit interface member that forwards the PrepareQuery message to the channel
        /// unchanged.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        PrepareQueryResponse ReportingService2005Soap.PrepareQuery(PrepareQueryRequest request) {
            return base.Channel.PrepareQuery(request);
        }
        
        /// <summary>
        /// Sends the header, data source and data set definition in one request, then copies
        /// DataSettings, Changed and ParameterNames from the response into the out parameters. If
        /// the call throws, the method exits before any out value reaches the caller.
        /// </summary>
        public ServerInfoHeader PrepareQuery(BatchHeader BatchHeader, DataSource DataSource, DataSetDefinition DataSet, out DataSetDefinition DataSettings, out bool Changed, out string[] ParameterNames) {
            PrepareQueryRequest inValue = new PrepareQueryRequest();
            inValue.BatchHeader = BatchHeader;
            inValue.DataSource = DataSource;
            inValue.DataSet = DataSet;
            // Calls through the interface cast so that the explicit implementation, and with it
            // base.Channel, handles the request.
            PrepareQueryResponse retVal = ((ReportingService2005Soap)(this)).PrepareQuery(inValue);
            DataSettings = retVal.DataSettings;
            Changed = retVal.Changed;
            ParameterNames = retVal.ParameterNames;
            return retVal.ServerInfoHeader;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginPrepareQuery(PrepareQueryRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginPrepareQuery(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginPrepareQuery(BatchHeader BatchHeader, DataSource DataSource, DataSetDefinition DataSet, System.AsyncCallback callback, object asyncState) {
            PrepareQueryRequest inValue = new PrepareQueryRequest();
            inValue.BatchHeader = BatchHeader;
            inValue.DataSource = DataSource;
            inValue.DataSet = DataSet;
            return ((ReportingService2005Soap)(this)).BeginPrepareQuery(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        PrepareQueryResponse ReportingService2005Soap.EndPrepareQuery(System.IAsyncResult result) {
            return base.Channel.EndPrepareQuery(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ServerInfoHeader EndPrepareQuery(System.IAsyncResult result, out DataSetDefinition DataSettings, out bool Changed, out string[] ParameterNames) {
            PrepareQueryResponse retVal = ((ReportingService2005Soap)(this)).EndPrepareQuery(result);
            DataSettings = retVal.DataSettings;
            Changed = retVal.Changed;
            ParameterNames = retVal.ParameterNames;
            return retVal.ServerInfoHeader;
        }
        
        /// <summary>
        /// Reads the arguments at indexes 0, 1 and 2, matching the order in which PrepareQueryAsync
        /// builds its array; a value of the wrong type throws InvalidCastException.
        /// </summary>
        private System.IAsyncResult OnBeginPrepareQuery(object[] inValues, System.AsyncCallback callback, object asyncState) {
            BatchHeader BatchHeader = ((BatchHeader)(inValues[0]));
            DataSource DataSource = ((DataSource)(inValues[1]));
            DataSetDefinition DataSet = ((DataSetDefinition)(inValues[2]));
            return this.BeginPrepareQuery(BatchHeader, DataSource, DataSet, callback, asyncState);
        }
        
        /// <summary>
        /// Converts the out-parameter form of EndPrepareQuery into the object[] form that
        /// InvokeAsync needs.
        /// </summary>
        private object[] OnEndPrepareQuery(System.IAsyncResult result) {
            DataSetDefinition DataSettings;
            bool Changed;
            string[] ParameterNames;
            ServerInfoHeader retVal = this.EndPrepareQuery(result, out DataSettings, out Changed, out ParameterNames);
            // Changed is boxed into the array as a bool. The layout is index 0 DataSettings, 1
            // Changed, 2 ParameterNames and 3 the header, for example { settings, true, names,
            // header }.
            return new object[] {
                    DataSettings,
                    Changed,
                    ParameterNames,
                    retVal};
        }
        
        /// <summary>
        /// Raises PrepareQueryCompleted on the captured context. Handlers should check Error and
        /// Cancelled before reading any result.
        /// </summary>
        private void OnPrepareQueryCompleted(object state) {
            if ((this.PrepareQueryCompleted != null)) {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.PrepareQueryCompleted(this, new PrepareQueryCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload that starts PrepareQuery without a userState.
        /// </summary>
        public void PrepareQueryAsync(BatchHeader BatchHeader, DataSource DataSource, DataSetDefinition DataSet) {
            this.PrepareQueryAsync(BatchHeader, DataSource, DataSet, null);
        }
        
        /// <summary>
        /// Creates the PrepareQuery delegates on first use and then starts the call through
        /// InvokeAsync; the method returns before the request is sent.
        /// </summary>
        public void PrepareQueryAsync(BatchHeader BatchHeader, DataSource DataSource, DataSetDefinition DataSet, object userState) {
            if ((this.onBeginPrepareQueryDelegate == null)) {
                this.onBeginPrepareQueryDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginPrepareQuery);
            }
            if ((this.onEndPrepareQueryDelegate == null)) {
                this.onEndPrepareQueryDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate(this.OnEndPrepareQuery);
            }
            if ((this.onPrepareQueryCompletedDelegate == null)) {
                this.onPrepareQueryCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnPrepareQueryCompleted);
            }
            base.InvokeAsync(this.onBeginPrepareQueryDelegate, new object[] {
                        BatchHeader,
                        DataSource,
                        DataSet}, this.onEndPrepareQueryDelegate, this.onPrepareQueryCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetExtensionSettingsResponse ReportingService2005Soap.GetExtensionSettings(GetExtensionSettingsRequest request) {
            return base.Channel.GetExtensionSettings(request);
        }
        
        /// <summary>
        /// Takes one extension name and returns its ExtensionParameters through the out parameter.
        /// The name is placed in the request as given, with no check for null or empty.
        /// </summary>
        public ServerInfoHeader GetExtensionSettings(string Extension, out ExtensionParameter[] ExtensionParameters) {
            GetExtensionSettingsRequest inValue = new GetExtensionSettingsRequest();
            inValue.Extension = Extension;
            GetExtensionSettingsResponse retVal = ((ReportingService2005Soap)(this)).GetExtensionSettings(inValue);
            ExtensionParameters = retVal.ExtensionParameters;
            return retVal.ServerInfoHeader;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginGetExtensionSettings(GetExtensionSettingsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetExtensionSettings(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetExtensionSettings(string Extension, System.AsyncCallback callback, object asyncState) {
            GetExtensionSettingsRequest inValue = new GetExtensionSettingsRequest();
            inValue.Extension = Extension;
            return ((ReportingService2005Soap)(this)).BeginGetExtensionSettings(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetExtensionSettingsResponse ReportingService2005Soap.EndGetExtensionSettings(System.IAsyncResult result) {
            return base.Channel.EndGetExtensionSettings(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ServerInfoHeader EndGetExtensionSettings(System.IAsyncResult result, out ExtensionParameter[] ExtensionParameters) {
            GetExtensionSettingsResponse retVal = ((ReportingService2005Soap)(this)).EndGetExtensionSettings(result);
            ExtensionParameters = retVal.ExtensionParameters;
            return retVal.ServerInfoHeader;
        }
        
        /// <summary>
        /// Index 0 of the argument array holds the extension name placed there by
        /// GetExtensionSettingsAsync.
        /// </summary>
        private System.IAsyncResult OnBeginGetExtensionSettings(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Extension = ((string)(inValues[0]));
            return this.BeginGetExtensionSettings(Extension, callback, asyncState);
        }
        
        /// <summary>
        /// Packs the parameters at index 0 and the header at index 1 of e.Results.
        /// </summary>
        private object[] OnEndGetExtensionSettings(System.IAsyncResult result) {
            ExtensionParameter[] ExtensionParameters;
            ServerInfoHeader retVal = this.EndGetExtensionSettings(result, out ExtensionParameters);
            return new object[] {
                    ExtensionParameters,
                    retVal};
        }
        
        /// <summary>
        /// Builds GetExtensionSettingsCompletedEventArgs from the generic completion args and
        /// raises the event when a handler is attached.
        /// </summary>
        private void OnGetExtensionSettingsCompleted(object state) {
            if ((this.GetExtensionSettingsCompleted != null)) {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetExtensionSettingsCompleted(this, new GetExtensionSettingsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Starts GetExtensionSettings with a null userState.
        /// </summary>
        public void GetExtensionSettingsAsync(string Extension) {
            this.GetExtensionSettingsAsync(Extension, null);
        }
        
        /// <summary>
        /// Caches the three GetExtensionSettings delegates on first use, then hands the one-element
        /// argument array to InvokeAsync.
        /// </summary>
        public void GetExtensionSettingsAsync(string Extension, object userState) {
            if ((this.onBeginGetExtensionSettingsDelegate == null)) {
                this.onBeginGetExtensionSettingsDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginGetExtensionSettings);
            }
            if ((this.onEndGetExtensionSettingsDelegate == null)) {
                this.onEndGetExtensionSettingsDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate(this.OnEndGetExtensionSettings);
            }
            if ((this.onGetExtensionSettingsCompletedDelegate == null)) {
                this.onGetExtensionSettingsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetExtensionSettingsCompleted);
            }
            base.InvokeAsync(this.onBeginGetExtensionSettingsDelegate, new object[] {
                        Extension}, this.onEndGetExtensionSettingsDelegate, this.onGetExtensionSettingsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ValidateExtensionSettingsResponse ReportingService2005Soap.ValidateExtensionSettings(ValidateExtensionSettingsRequest request) {
            return base.Channel.ValidateExtensionSettings(request);
        }
        
        /// <summary>
        /// Sends the extension name and candidate parameter values, and returns any ParameterErrors
        /// through the out parameter. The array reference is stored in the request as given, with
        /// no client-side checking.
        /// </summary>
        public ServerInfoHeader ValidateExtensionSettings(string Extension, ParameterValueOrFieldReference[] ParameterValues, out ExtensionParameter[] ParameterErrors) {
            ValidateExtensionSettingsRequest inValue = new ValidateExtensionSettingsRequest();
            inValue.Extension = Extension;
            inValue.ParameterValues = ParameterValues;
            ValidateExtensionSettingsResponse retVal = ((ReportingService2005Soap)(this)).ValidateExtensionSettings(inValue);
            ParameterErrors = retVal.ParameterErrors;
            return retVal.ServerInfoHeader;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginValidateExtensionSettings(ValidateExtensionSettingsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginValidateExtensionSettings(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginValidateExtensionSettings(string Extension, ParameterValueOrFieldReference[] ParameterValues, System.AsyncCallback callback, object asyncState) {
            ValidateExtensionSettingsRequest inValue = new ValidateExtensionSettingsRequest();
            inValue.Extension = Extension;
            inValue.ParameterValues = ParameterValues;
            return ((ReportingService2005Soap)(this)).BeginValidateExtensionSettings(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ValidateExtensionSettingsResponse ReportingService2005Soap.EndValidateExtensionSettings(System.IAsyncResult result) {
            return base.Channel.EndValidateExtensionSettings(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ServerInfoHeader EndValidateExtensionSettings(System.IAsyncResult result, out ExtensionParameter[] ParameterErrors) {
            ValidateExtensionSettingsResponse retVal = ((ReportingService2005Soap)(this)).EndValidateExtensionSettings(result);
            ParameterErrors = retVal.ParameterErrors;
            return retVal.ServerInfoHeader;
        }
        
        /// <summary>
        /// Index 0 must be the extension name and index 1 the ParameterValueOrFieldReference array,
        /// in ValidateExtensionSettingsAsync's order; a null array casts without error.
        /// </summary>
        private System.IAsyncResult OnBeginValidateExtensionSettings(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Extension = ((string)(inValues[0]));
            ParameterValueOrFieldReference[] ParameterValues = ((ParameterValueOrFieldReference[])(inValues[1]));
            return this.BeginValidateExtensionSettings(Extension, ParameterValues, callback, asyncState);
        }
        
        /// <summary>
        /// Puts ParameterErrors at index 0 and the header at index 1 of e.Results.
        /// </summary>
        private object[] OnEndValidateExtensionSettings(System.IAsyncResult result) {
            ExtensionParameter[] ParameterErrors;
            ServerInfoHeader retVal = this.EndValidateExtensionSettings(result, out ParameterErrors);
            return new object[] {
                    ParameterErrors,
                    retVal};
        }
        
        /// <summary>
        /// Raises ValidateExtensionSettingsCompleted with the results, error, cancel flag and
        /// userState from InvokeAsync.
        /// </summary>
        private void OnValidateExtensionSettingsCompleted(object state) {
            if ((this.ValidateExtensionSettingsCompleted != null)) {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.ValidateExtensionSettingsCompleted(this, new ValidateExtensionSettingsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload that supplies a null userState.
        /// </summary>
        public void ValidateExtensionSettingsAsync(string Extension, ParameterValueOrFieldReference[] ParameterValues) {
            this.ValidateExtensionSettingsAsync(Extension, ParameterValues, null);
        }
        
        /// <summary>
        /// Caches the validate delegates on first use and starts the call through InvokeAsync with
        /// the name and values in order.
        /// </summary>
        public void ValidateExtensionSettingsAsync(string Extension, ParameterValueOrFieldReference[] ParameterValues, object userState) {
            if ((this.onBeginValidateExtensionSettingsDelegate == null)) {
                this.onBeginValidateExtensionSettingsDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginValidateExtensionSettings);
            }
            if ((this.onEndValidateExtensionSettingsDelegate == null)) {
                this.onEndValidateExtensionSettingsDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate(this.OnEndValidateExtensionSettings);
            }
            if ((this.onValidateExtensionSettingsCompletedDelegate == null)) {
                this.onValidateExtensionSettingsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnValidateExtensionSettingsCompleted);
            }
            base.InvokeAsync(this.onBeginValidateExtensionSettingsDelegate, new object[] {
                        Extension,
                        ParameterValues}, this.onEndValidateExtensionSettingsDelegate, this.onValidateExtensionSettingsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ListSubscriptionsResponse ReportingService2005Soap.ListSubscriptions(ListSubscriptionsRequest request) {
            return base.Channel.ListSubscriptions(request);
        }
        
        /// <summary>
        /// Places Report and Owner unchanged into the request and returns the SubscriptionItems
        /// array from the response through the out parameter; no filtering happens on the client
        /// side.
        /// </summary>
        public ServerInfoHeader ListSubscriptions(string Report, string Owner, out Subscription[] SubscriptionItems) {
            ListSubscriptionsRequest inValue = new ListSubscriptionsRequest();
            inValue.Report = Report;
            inValue.Owner = Owner;
            ListSubscriptionsResponse retVal = ((ReportingService2005Soap)(this)).ListSubscriptions(inValue);
            SubscriptionItems = retVal.SubscriptionItems;
            return retVal.ServerInfoHeader;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginListSubscriptions(ListSubscriptionsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginListSubscriptions(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginListSubscriptions(string Report, string Owner, System.AsyncCallback callback, object asyncState) {
            ListSubscriptionsRequest inValue = new ListSubscriptionsRequest();
            inValue.Report = Report;
            inValue.Owner = Owner;
            return ((ReportingService2005Soap)(this)).BeginListSubscriptions(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ListSubscriptionsResponse ReportingService2005Soap.EndListSubscriptions(System.IAsyncResult result) {
            return base.Channel.EndListSubscriptions(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ServerInfoHeader EndListSubscriptions(System.IAsyncResult result, out Subscription[] SubscriptionItems) {
            ListSubscriptionsResponse retVal = ((ReportingService2005Soap)(this)).EndListSubscriptions(result);
            SubscriptionItems = retVal.SubscriptionItems;
            return retVal.ServerInfoHeader;
        }
        
        /// <summary>
        /// Reads Report at index 0 and Owner at index 1, in the order ListSubscriptionsAsync uses.
        /// </summary>
        private System.IAsyncResult OnBeginListSubscriptions(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Report = ((string)(inValues[0]));
            string Owner = ((string)(inValues[1]));
            return this.BeginListSubscriptions(Report, Owner, callback, asyncState);
        }
        
        /// <summary>
        /// Puts SubscriptionItems at index 0 and the header at index 1 of e.Results.
        /// </summary>
        private object[] OnEndListSubscriptions(System.IAsyncResult result) {
            Subscription[] SubscriptionItems;
            ServerInfoHeader retVal = this.EndListSubscriptions(result, out SubscriptionItems);
            return new object[] {
                    SubscriptionItems,
                    retVal};
        }
        
        /// <summary>
        /// Raises ListSubscriptionsCompleted on the captured context; with no handler attached, the
        /// listing is discarded.
        /// </summary>
        private void OnListSubscriptionsCompleted(object state) {
            if ((this.ListSubscriptionsCompleted != null)) {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.ListSubscriptionsCompleted(this, new ListSubscriptionsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload that starts ListSubscriptions with a null userState.
        /// </summary>
        public void ListSubscriptionsAsync(string Report, string Owner) {
            this.ListSubscriptionsAsync(Report, Owner, null);
        }
        
        /// <summary>
        /// Caches the ListSubscriptions delegates on first use, then passes Report and Owner to
        /// InvokeAsync in index order.
        /// </summary>
        public void ListSubscriptionsAsync(string Report, string Owner, object userState) {
            if ((this.onBeginListSubscriptionsDelegate == null)) {
                this.onBeginListSubscriptionsDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginListSubscriptions);
            }
            if ((this.onEndListSubscriptionsDelegate == null)) {
                this.onEndListSubscriptionsDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate(this.OnEndListSubscriptions);
            }
            if ((this.onListSubscriptionsCompletedDelegate == null)) {
                this.onListSubscriptionsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnListSubscriptionsCompleted);
            }
            base.InvokeAsync(this.onBeginListSubscriptionsDelegate, new object[] {
                        Report,
                        Owner}, this.onEndListSubscriptionsDelegate, this.onListSubscriptionsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ListSubscriptionsUsingDataSourceResponse ReportingService2005Soap.ListSubscriptionsUsingDataSource(ListSubscriptionsUsingDataSourceRequest request) {
            return base.Channel.ListSubscriptionsUsingDataSource(request);
        }
        
        /// <summary>
        /// Takes a single data source string and returns the matching SubscriptionItems through the
        /// out parameter, together with the header.
        /// </summary>
        public ServerInfoHeader ListSubscriptionsUsingDataSource(string DataSource, out Subscription[] SubscriptionItems) {
            ListSubscriptionsUsingDataSourceRequest inValue = new ListSubscriptionsUsingDataSourceRequest();
            inValue.DataSource = DataSource;
            ListSubscriptionsUsingDataSourceResponse retVal = ((ReportingService2005Soap)(this)).ListSubscriptionsUsingDataSource(inValue);
            SubscriptionItems = retVal.SubscriptionItems;
            return retVal.ServerInfoHeader;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginListSubscriptionsUsingDataSource(ListSubscriptionsUsingDataSourceRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginListSubscriptionsUsingDataSource(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginListSubscriptionsUsingDataSource(string DataSource, System.AsyncCallback callback, object asyncState) {
            ListSubscriptionsUsingDataSourceRequest inValue = new ListSubscriptionsUsingDataSourceRequest();
            inValue.DataSource = DataSource;
            return ((ReportingService2005Soap)(this)).BeginListSubscriptionsUsingDataSource(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ListSubscriptionsUsingDataSourceResponse ReportingService2005Soap.EndListSubscriptionsUsingDataSource(System.IAsyncResult result) {
            return base.Channel.EndListSubscriptionsUsingDataSource(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ServerInfoHeader EndListSubscriptionsUsingDataSource(System.IAsyncResult result, out Subscription[] SubscriptionItems) {
            ListSubscriptionsUsingDataSourceResponse retVal = ((ReportingService2005Soap)(this)).EndListSubscriptionsUsingDataSource(result);
            SubscriptionItems = retVal.SubscriptionItems;
            return retVal.ServerInfoHeader;
        }
        
        /// <summary>
        /// Begin adapter that expects the data source string at index 0 of the argument array.
        /// </summary>
        private System.IAsyncResult OnBeginListSubscriptionsUsingDataSource(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string DataSource = ((string)(inValues[0]));
            return this.BeginListSubscriptionsUsingDataSource(DataSource, callback, asyncState);
        }
        
        /// <summary>
        /// End adapter that places SubscriptionItems at index 0 and the ServerInfoHeader at index 1
        /// of the result array.
        /// </summary>
        private object[] OnEndListSubscriptionsUsingDataSource(System.IAsyncResult result) {
            Subscription[] SubscriptionItems;
            ServerInfoHeader retVal = this.EndListSubscriptionsUsingDataSource(result, out SubscriptionItems);
            return new object[] {
                    SubscriptionItems,
                    retVal};
        }
    }
}
