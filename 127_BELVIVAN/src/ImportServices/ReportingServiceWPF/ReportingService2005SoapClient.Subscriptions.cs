/*
 * Wraps the report server's subscription operations (creating, changing and reading subscriptions,
 * plain and data-driven) in three calling styles over one ClientBase channel: blocking calls,
 * Begin/End pairs and event-based ...Async methods. The flat public methods copy their arguments
 * into a request message object and pass it to an explicit interface member, which forwards it to
 * base.Channel. Responses are unpacked back into out parameters plus a returned ServerInfoHeader.
 * The ...Async path runs through ClientBase.InvokeAsync: arguments travel as an object[] into an
 * OnBegin adapter, results return as an object[] from an OnEnd adapter, and an OnCompleted adapter
 * raises the matching event. Each operation's three adapter delegates are cached in instance
 * fields and built on first use.
 */
namespace BELVIVAN.ImportServices.ReportingServiceWPF {
    
    public partial class ReportingService2005SoapClient : System.ServiceModel.ClientBase<ReportingService2005Soap>, ReportingService2005Soap {
        
        /// <summary>
        /// Starts the call without blocking and returns at once; the outcome arrives later through
        /// the completion delegate, not through a return value.
        /// </summary>
        public void CreateSubscriptionAsync(BatchHeader BatchHeader, string Report, ExtensionSettings ExtensionSettings, string Description, string EventType, string MatchData, ParameterValue[] Parameters, object userState) {
            // Each of the three delegates is built only when its field is still null, so one
            // client instance reuses the same delegate objects on every later call instead of
            // allocating new ones.
            if ((this.onBeginCreateSubscriptionDelegate == null)) {
                this.onBeginCreateSubscriptionDelegate = new BeginOperationDelegate(this.OnBeginCreateSubscription);
            }
            if ((this.onEndCreateSubscriptionDelegate == null)) {
                this.onEndCreateSubscriptionDelegate = new EndOperationDelegate(this.OnEndCreateSubscription);
            }
            if ((this.onCreateSubscriptionCompletedDelegate == null)) {
                this.onCreateSubscriptionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateSubscriptionCompleted);
            }
            // InvokeAsync hands this array to the begin delegate as its inValues, so the element
            // order here is the positional contract with that delegate; reordering the items would
            // feed arguments into the wrong slots. userState is carried through to the completion
            // arguments unchanged.
            base.InvokeAsync(this.onBeginCreateSubscriptionDelegate, new object[] {
                        BatchHeader,
                        Report,
                        ExtensionSettings,
                        Description,
                        EventType,
                        MatchData,
                        Parameters}, this.onEndCreateSubscriptionDelegate, this.onCreateSubscriptionCompletedDelegate, userState);
        }
        
        /// <summary>
        /// EditorBrowsable Advanced hides this message-contract form from default IntelliSense. As
        /// an explicit interface implementation it is reachable only through a
        /// ReportingService2005Soap reference, which is how the flat wrappers below reach it.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CreateDataDrivenSubscriptionResponse ReportingService2005Soap.CreateDataDrivenSubscription(CreateDataDrivenSubscriptionRequest request) {
            // base.Channel is the proxy ClientBase builds for the contract; this line adds no
            // handling of its own, so faults and communication errors from the channel reach the
            // caller unchanged.
            return base.Channel.CreateDataDrivenSubscription(request);
        }
        
        /// <summary>
        /// Blocking flat form: the caller passes fields one by one and gets the new subscription's
        /// ID through the out parameter, while the method's return value is the server header from
        /// the response.
        /// </summary>
        public ServerInfoHeader CreateDataDrivenSubscription(BatchHeader BatchHeader, string Report, ExtensionSettings ExtensionSettings, DataRetrievalPlan DataRetrievalPlan, string Description, string EventType, string MatchData, ParameterValueOrFieldReference[] Parameters, out string SubscriptionID) {
            CreateDataDrivenSubscriptionRequest inValue = new CreateDataDrivenSubscriptionRequest();
            inValue.BatchHeader = BatchHeader;
            inValue.Report = Report;
            inValue.ExtensionSettings = ExtensionSettings;
            inValue.DataRetrievalPlan = DataRetrievalPlan;
            inValue.Description = Description;
            inValue.EventType = EventType;
            inValue.MatchData = MatchData;
            inValue.Parameters = Parameters;
            // The cast to the interface is required because the explicit implementation is not
            // visible through this; without it the call would resolve to this public overload's
            // name group and fail to compile.
            CreateDataDrivenSubscriptionResponse retVal = ((ReportingService2005Soap)(this)).CreateDataDrivenSubscription(inValue);
            // The out parameter is assigned only after the channel call returns; if that call
            // throws, the method exits without a return value, so SubscriptionID is never read.
            SubscriptionID = retVal.SubscriptionID;
            return retVal.ServerInfoHeader;
        }
        
        /// <summary>
        /// Same forwarding role as the synchronous explicit member, but it starts the call and
        /// returns an IAsyncResult that must later be passed to the matching End member.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginCreateDataDrivenSubscription(CreateDataDrivenSubscriptionRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCreateDataDrivenSubscription(request, callback, asyncState);
        }
        
        /// <summary>
        /// Builds the same request as the blocking form, then starts the call; callback and
        /// asyncState go to the channel untouched, and the caller must finish with
        /// EndCreateDataDrivenSubscription using the returned IAsyncResult.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginCreateDataDrivenSubscription(BatchHeader BatchHeader, string Report, ExtensionSettings ExtensionSettings, DataRetrievalPlan DataRetrievalPlan, string Description, string EventType, string MatchData, ParameterValueOrFieldReference[] Parameters, System.AsyncCallback callback, object asyncState) {
            CreateDataDrivenSubscriptionRequest inValue = new CreateDataDrivenSubscriptionRequest();
            inValue.BatchHeader = BatchHeader;
            inValue.Report = Report;
            inValue.ExtensionSettings = ExtensionSettings;
            inValue.DataRetrievalPlan = DataRetrievalPlan;
            inValue.Description = Description;
            inValue.EventType = EventType;
            inValue.MatchData = MatchData;
            inValue.Parameters = Parameters;
            // Returns the channel's IAsyncResult directly, so the caller's callback fires when the
            // channel completes and the same object identifies the call for End.
            return ((ReportingService2005Soap)(this)).BeginCreateDataDrivenSubscription(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Completes a call started by the Begin member; the result must come from that Begin call
        /// on this client.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CreateDataDrivenSubscriptionResponse ReportingService2005Soap.EndCreateDataDrivenSubscription(System.IAsyncResult result) {
            return base.Channel.EndCreateDataDrivenSubscription(result);
        }
        
        /// <summary>
        /// Finishes a Begin call and splits the response the same way the blocking form does: ID
        /// through the out parameter, header as the return value.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ServerInfoHeader EndCreateDataDrivenSubscription(System.IAsyncResult result, out string SubscriptionID) {
            // Any fault from the remote call surfaces here, at End time, rather than at Begin.
            CreateDataDrivenSubscriptionResponse retVal = ((ReportingService2005Soap)(this)).EndCreateDataDrivenSubscription(result);
            SubscriptionID = retVal.SubscriptionID;
            return retVal.ServerInfoHeader;
        }
        
        /// <summary>
        /// Adapter InvokeAsync calls with the array built in CreateDataDrivenSubscriptionAsync; it
        /// restores each typed argument by position and starts the call through the flat Begin
        /// method.
        /// </summary>
        private System.IAsyncResult OnBeginCreateDataDrivenSubscription(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // Indices 0 to 7 mirror the array order in CreateDataDrivenSubscriptionAsync; a null
            // element casts to null without error, so missing arguments flow through as null
            // fields of the request.
            BatchHeader BatchHeader = ((BatchHeader)(inValues[0]));
            string Report = ((string)(inValues[1]));
            ExtensionSettings ExtensionSettings = ((ExtensionSettings)(inValues[2]));
            DataRetrievalPlan DataRetrievalPlan = ((DataRetrievalPlan)(inValues[3]));
            string Description = ((string)(inValues[4]));
            string EventType = ((string)(inValues[5]));
            string MatchData = ((string)(inValues[6]));
            ParameterValueOrFieldReference[] Parameters = ((ParameterValueOrFieldReference[])(inValues[7]));
            // callback and asyncState here come from InvokeAsync, not from user code, so
            // completion is routed back into ClientBase.
            return this.BeginCreateDataDrivenSubscription(BatchHeader, Report, ExtensionSettings, DataRetrievalPlan, Description, EventType, MatchData, Parameters, callback, asyncState);
        }
        
        /// <summary>
        /// Adapter InvokeAsync calls once the channel finishes; it turns the out parameter and
        /// return value into the object[] that becomes the completion arguments' Results.
        /// </summary>
        private object[] OnEndCreateDataDrivenSubscription(System.IAsyncResult result) {
            string SubscriptionID;
            ServerInfoHeader retVal = this.EndCreateDataDrivenSubscription(result, out SubscriptionID);
            // Order is ID first, header second: for a new subscription with ID S and header H,
            // Results is {S, H}. The completed-event arguments receive this array as it stands, so
            // changing the order changes what they read.
            return new object[] {
                    SubscriptionID,
                    retVal};
        }
        
        /// <summary>
        /// Runs as the completion callback of InvokeAsync; state is the
        /// InvokeAsyncCompletedEventArgs that ClientBase builds from the OnEnd results or from the
        /// caught error.
        /// </summary>
        private void OnCreateDataDrivenSubscriptionCompleted(object state) {
            // With no subscribers the results, including any error, are silently dropped, because
            // nothing else observes them.
            if ((this.CreateDataDrivenSubscriptionCompleted != null)) {
                // Results, Error, Cancelled and UserState are copied into the typed event
                // arguments, so a failed call reaches handlers as e.Error rather than as a thrown
                // exception.
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.CreateDataDrivenSubscriptionCompleted(this, new CreateDataDrivenSubscriptionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Convenience overload that passes a null userState, so handlers cannot tell concurrent
        /// calls apart by state.
        /// </summary>
        public void CreateDataDrivenSubscriptionAsync(BatchHeader BatchHeader, string Report, ExtensionSettings ExtensionSettings, DataRetrievalPlan DataRetrievalPlan, string Description, string EventType, string MatchData, ParameterValueOrFieldReference[] Parameters) {
            this.CreateDataDrivenSubscriptionAsync(BatchHeader, Report, ExtensionSettings, DataRetrievalPlan, Description, EventType, MatchData, Parameters, null);
        }
        
        /// <summary>
        /// Event-based entry point: it returns at once, and the outcome is reported only through
        /// the CreateDataDrivenSubscriptionCompleted event.
        /// </summary>
        public void CreateDataDrivenSubscriptionAsync(BatchHeader BatchHeader, string Report, ExtensionSettings ExtensionSettings, DataRetrievalPlan DataRetrievalPlan, string Description, string EventType, string MatchData, ParameterValueOrFieldReference[] Parameters, object userState) {
            // The three cached delegates tie this operation's OnBegin, OnEnd and OnCompleted
            // adapters to InvokeAsync; they are built once per client and reused.
            if ((this.onBeginCreateDataDrivenSubscriptionDelegate == null)) {
                this.onBeginCreateDataDrivenSubscriptionDelegate = new BeginOperationDelegate(this.OnBeginCreateDataDrivenSubscription);
            }
            if ((this.onEndCreateDataDrivenSubscriptionDelegate == null)) {
                this.onEndCreateDataDrivenSubscriptionDelegate = new EndOperationDelegate(this.OnEndCreateDataDrivenSubscription);
            }
            if ((this.onCreateDataDrivenSubscriptionCompletedDelegate == null)) {
                this.onCreateDataDrivenSubscriptionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateDataDrivenSubscriptionCompleted);
            }
            // Eight elements, in the order OnBeginCreateDataDrivenSubscription reads them by
            // index: BatchHeader at 0 through Parameters at 7.
            base.InvokeAsync(this.onBeginCreateDataDrivenSubscriptionDelegate, new object[] {
                        BatchHeader,
                        Report,
                        ExtensionSettings,
                        DataRetrievalPlan,
                        Description,
                        EventType,
                        MatchData,
                        Parameters}, this.onEndCreateDataDrivenSubscriptionDelegate, this.onCreateDataDrivenSubscriptionCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Message-contract form hidden from default IntelliSense and reachable only through the
        /// interface; it forwards the request to the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetSubscriptionPropertiesResponse ReportingService2005Soap.SetSubscriptionProperties(SetSubscriptionPropertiesRequest request) {
            return base.Channel.SetSubscriptionProperties(request);
        }
        
        /// <summary>
        /// Blocking flat form for changing an existing subscription; the response carries only the
        /// server header, so that is the whole result.
        /// </summary>
        public ServerInfoHeader SetSubscriptionProperties(BatchHeader BatchHeader, string SubscriptionID, ExtensionSettings ExtensionSettings, string Description, string EventType, string MatchData, ParameterValue[] Parameters) {
            SetSubscriptionPropertiesRequest inValue = new SetSubscriptionPropertiesRequest();
            inValue.BatchHeader = BatchHeader;
            inValue.SubscriptionID = SubscriptionID;
            inValue.ExtensionSettings = ExtensionSettings;
            inValue.Description = Description;
            inValue.EventType = EventType;
            inValue.MatchData = MatchData;
            inValue.Parameters = Parameters;
            // The interface cast reaches the explicit member; a channel fault propagates out of
            // this method before retVal is used.
            SetSubscriptionPropertiesResponse retVal = ((ReportingService2005Soap)(this)).SetSubscriptionProperties(inValue);
            return retVal.ServerInfoHeader;
        }
        
        /// <summary>
        /// Starts the change on the channel and returns the IAsyncResult to pass to the matching
        /// End member.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginSetSubscriptionProperties(SetSubscriptionPropertiesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetSubscriptionProperties(request, callback, asyncState);
        }
        
        /// <summary>
        /// Builds the same request as the blocking form and starts it; the caller finishes the call
        /// with EndSetSubscriptionProperties.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetSubscriptionProperties(BatchHeader BatchHeader, string SubscriptionID, ExtensionSettings ExtensionSettings, string Description, string EventType, string MatchData, ParameterValue[] Parameters, System.AsyncCallback callback, object asyncState) {
            SetSubscriptionPropertiesRequest inValue = new SetSubscriptionPropertiesRequest();
            inValue.BatchHeader = BatchHeader;
            inValue.SubscriptionID = SubscriptionID;
            inValue.ExtensionSettings = ExtensionSettings;
            inValue.Description = Description;
            inValue.EventType = EventType;
            inValue.MatchData = MatchData;
            inValue.Parameters = Parameters;
            return ((ReportingService2005Soap)(this)).BeginSetSubscriptionProperties(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Completes a call begun by the Begin member on this client and returns the raw response.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetSubscriptionPropertiesResponse ReportingService2005Soap.EndSetSubscriptionProperties(System.IAsyncResult result) {
            return base.Channel.EndSetSubscriptionProperties(result);
        }
        
        /// <summary>
        /// Unwraps the response to its header; any remote fault is raised here.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ServerInfoHeader EndSetSubscriptionProperties(System.IAsyncResult result) {
            SetSubscriptionPropertiesResponse retVal = ((ReportingService2005Soap)(this)).EndSetSubscriptionProperties(result);
            return retVal.ServerInfoHeader;
        }
        
        /// <summary>
        /// Adapter for InvokeAsync: indices 0 to 6 follow the array built in
        /// SetSubscriptionPropertiesAsync, with SubscriptionID at 1 where the create forms carry
        /// Report.
        /// </summary>
        private System.IAsyncResult OnBeginSetSubscriptionProperties(object[] inValues, System.AsyncCallback callback, object asyncState) {
            BatchHeader BatchHeader = ((BatchHeader)(inValues[0]));
            string SubscriptionID = ((string)(inValues[1]));
            ExtensionSettings ExtensionSettings = ((ExtensionSettings)(inValues[2]));
            string Description = ((string)(inValues[3]));
            string EventType = ((string)(inValues[4]));
            string MatchData = ((string)(inValues[5]));
            ParameterValue[] Parameters = ((ParameterValue[])(inValues[6]));
            return this.BeginSetSubscriptionProperties(BatchHeader, SubscriptionID, ExtensionSettings, Description, EventType, MatchData, Parameters, callback, asyncState);
        }
        
        /// <summary>
        /// The result array has a single element, the header, since this operation returns no other
        /// data.
        /// </summary>
        private object[] OnEndSetSubscriptionProperties(System.IAsyncResult result) {
            ServerInfoHeader retVal = this.EndSetSubscriptionProperties(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises SetSubscriptionPropertiesCompleted from the InvokeAsyncCompletedEventArgs that
        /// ClientBase supplies; nothing happens when no handler is attached.
        /// </summary>
        private void OnSetSubscriptionPropertiesCompleted(object state) {
            if ((this.SetSubscriptionPropertiesCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.SetSubscriptionPropertiesCompleted(this, new SetSubscriptionPropertiesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload that supplies a null userState.
        /// </summary>
        public void SetSubscriptionPropertiesAsync(BatchHeader BatchHeader, string SubscriptionID, ExtensionSettings ExtensionSettings, string Description, string EventType, string MatchData, ParameterValue[] Parameters) {
            this.SetSubscriptionPropertiesAsync(BatchHeader, SubscriptionID, ExtensionSettings, Description, EventType, MatchData, Parameters, null);
        }
        
        /// <summary>
        /// Event-based form; the cached delegates are created on the first call and reused
        /// afterwards.
        /// </summary>
        public void SetSubscriptionPropertiesAsync(BatchHeader BatchHeader, string SubscriptionID, ExtensionSettings ExtensionSettings, string Description, string EventType, string MatchData, ParameterValue[] Parameters, object userState) {
            if ((this.onBeginSetSubscriptionPropertiesDelegate == null)) {
                this.onBeginSetSubscriptionPropertiesDelegate = new BeginOperationDelegate(this.OnBeginSetSubscriptionProperties);
            }
            if ((this.onEndSetSubscriptionPropertiesDelegate == null)) {
                this.onEndSetSubscriptionPropertiesDelegate = new EndOperationDelegate(this.OnEndSetSubscriptionProperties);
            }
            if ((this.onSetSubscriptionPropertiesCompletedDelegate == null)) {
                this.onSetSubscriptionPropertiesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetSubscriptionPropertiesCompleted);
            }
            // Seven elements; their order must match the indices read in
            // OnBeginSetSubscriptionProperties.
            base.InvokeAsync(this.onBeginSetSubscriptionPropertiesDelegate, new object[] {
                        BatchHeader,
                        SubscriptionID,
                        ExtensionSettings,
                        Description,
                        EventType,
                        MatchData,
                        Parameters}, this.onEndSetSubscriptionPropertiesDelegate, this.onSetSubscriptionPropertiesCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Interface-only message-contract form for changing a data-driven subscription; it
        /// forwards to the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetDataDrivenSubscriptionPropertiesResponse ReportingService2005Soap.SetDataDrivenSubscriptionProperties(SetDataDrivenSubscriptionPropertiesRequest request) {
            return base.Channel.SetDataDrivenSubscriptionProperties(request);
        }
        
        /// <summary>
        /// Blocking flat form: like the plain change but with a DataRetrievalPlan and
        /// field-reference parameters, keyed by DataDrivenSubscriptionID; only the header comes
        /// back.
        /// </summary>
        public ServerInfoHeader SetDataDrivenSubscriptionProperties(BatchHeader BatchHeader, string DataDrivenSubscriptionID, ExtensionSettings ExtensionSettings, DataRetrievalPlan DataRetrievalPlan, string Description, string EventType, string MatchData, ParameterValueOrFieldReference[] Parameters) {
            SetDataDrivenSubscriptionPropertiesRequest inValue = new SetDataDrivenSubscriptionPropertiesRequest();
            inValue.BatchHeader = BatchHeader;
            inValue.DataDrivenSubscriptionID = DataDrivenSubscriptionID;
            inValue.ExtensionSettings = ExtensionSettings;
            inValue.DataRetrievalPlan = DataRetrievalPlan;
            inValue.Description = Description;
            inValue.EventType = EventType;
            inValue.MatchData = MatchData;
            inValue.Parameters = Parameters;
            SetDataDrivenSubscriptionPropertiesResponse retVal = ((ReportingService2005Soap)(this)).SetDataDrivenSubscriptionProperties(inValue);
            return retVal.ServerInfoHeader;
        }
        
        /// <summary>
        /// Starts the data-driven change on the channel; the returned IAsyncResult must go to the
        /// matching End member.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginSetDataDrivenSubscriptionProperties(SetDataDrivenSubscriptionPropertiesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetDataDrivenSubscriptionProperties(request, callback, asyncState);
        }
        
        /// <summary>
        /// Packs the eight fields into the request and starts the call; the caller finishes it with
        /// EndSetDataDrivenSubscriptionProperties.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetDataDrivenSubscriptionProperties(BatchHeader BatchHeader, string DataDrivenSubscriptionID, ExtensionSettings ExtensionSettings, DataRetrievalPlan DataRetrievalPlan, string Description, string EventType, string MatchData, ParameterValueOrFieldReference[] Parameters, System.AsyncCallback callback, object asyncState) {
            SetDataDrivenSubscriptionPropertiesRequest inValue = new SetDataDrivenSubscriptionPropertiesRequest();
            inValue.BatchHeader = BatchHeader;
            inValue.DataDrivenSubscriptionID = DataDrivenSubscriptionID;
            inValue.ExtensionSettings = ExtensionSettings;
            inValue.DataRetrievalPlan = DataRetrievalPlan;
            inValue.Description = Description;
            inValue.EventType = EventType;
            inValue.MatchData = MatchData;
            inValue.Parameters = Parameters;
            return ((ReportingService2005Soap)(this)).BeginSetDataDrivenSubscriptionProperties(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Completes a call begun by the interface Begin member and returns the raw response.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetDataDrivenSubscriptionPropertiesResponse ReportingService2005Soap.EndSetDataDrivenSubscriptionProperties(System.IAsyncResult result) {
            return base.Channel.EndSetDataDrivenSubscriptionProperties(result);
        }
        
        /// <summary>
        /// Returns the header from the response; faults from the remote call surface here.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ServerInfoHeader EndSetDataDrivenSubscriptionProperties(System.IAsyncResult result) {
            SetDataDrivenSubscriptionPropertiesResponse retVal = ((ReportingService2005Soap)(this)).EndSetDataDrivenSubscriptionProperties(result);
            return retVal.ServerInfoHeader;
        }
        
        /// <summary>
        /// Indices 0 to 7 match the array in SetDataDrivenSubscriptionPropertiesAsync, with the
        /// DataRetrievalPlan at 3 shifting the later fields up by one compared with the plain form.
        /// </summary>
        private System.IAsyncResult OnBeginSetDataDrivenSubscriptionProperties(object[] inValues, System.AsyncCallback callback, object asyncState) {
            BatchHeader BatchHeader = ((BatchHeader)(inValues[0]));
            string DataDrivenSubscriptionID = ((string)(inValues[1]));
            ExtensionSettings ExtensionSettings = ((ExtensionSettings)(inValues[2]));
            DataRetrievalPlan DataRetrievalPlan = ((DataRetrievalPlan)(inValues[3]));
            string Description = ((string)(inValues[4]));
            string EventType = ((string)(inValues[5]));
            string MatchData = ((string)(inValues[6]));
            ParameterValueOrFieldReference[] Parameters = ((ParameterValueOrFieldReference[])(inValues[7]));
            return this.BeginSetDataDrivenSubscriptionProperties(BatchHeader, DataDrivenSubscriptionID, ExtensionSettings, DataRetrievalPlan, Description, EventType, MatchData, Parameters, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the single header result into the one-element Results array.
        /// </summary>
        private object[] OnEndSetDataDrivenSubscriptionProperties(System.IAsyncResult result) {
            ServerInfoHeader retVal = this.EndSetDataDrivenSubscriptionProperties(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises SetDataDrivenSubscriptionPropertiesCompleted when a handler is attached;
        /// otherwise the outcome is discarded.
        /// </summary>
        private void OnSetDataDrivenSubscriptionPropertiesCompleted(object state) {
            if ((this.SetDataDrivenSubscriptionPropertiesCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.SetDataDrivenSubscriptionPropertiesCompleted(this, new SetDataDrivenSubscriptionPropertiesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload that supplies a null userState.
        /// </summary>
        public void SetDataDrivenSubscriptionPropertiesAsync(BatchHeader BatchHeader, string DataDrivenSubscriptionID, ExtensionSettings ExtensionSettings, DataRetrievalPlan DataRetrievalPlan, string Description, string EventType, string MatchData, ParameterValueOrFieldReference[] Parameters) {
            this.SetDataDrivenSubscriptionPropertiesAsync(BatchHeader, DataDrivenSubscriptionID, ExtensionSettings, DataRetrievalPlan, Description, EventType, MatchData, Parameters, null);
        }
        
        /// <summary>
        /// Event-based form backed by the three cached delegates for this operation.
        /// </summary>
        public void SetDataDrivenSubscriptionPropertiesAsync(BatchHeader BatchHeader, string DataDrivenSubscriptionID, ExtensionSettings ExtensionSettings, DataRetrievalPlan DataRetrievalPlan, string Description, string EventType, string MatchData, ParameterValueOrFieldReference[] Parameters, object userState) {
            if ((this.onBeginSetDataDrivenSubscriptionPropertiesDelegate == null)) {
                this.onBeginSetDataDrivenSubscriptionPropertiesDelegate = new BeginOperationDelegate(this.OnBeginSetDataDrivenSubscriptionProperties);
            }
            if ((this.onEndSetDataDrivenSubscriptionPropertiesDelegate == null)) {
                this.onEndSetDataDrivenSubscriptionPropertiesDelegate = new EndOperationDelegate(this.OnEndSetDataDrivenSubscriptionProperties);
            }
            if ((this.onSetDataDrivenSubscriptionPropertiesCompletedDelegate == null)) {
                this.onSetDataDrivenSubscriptionPropertiesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetDataDrivenSubscriptionPropertiesCompleted);
            }
            // Eight elements in the positional order OnBeginSetDataDrivenSubscriptionProperties
            // expects.
            base.InvokeAsync(this.onBeginSetDataDrivenSubscriptionPropertiesDelegate, new object[] {
                        BatchHeader,
                        DataDrivenSubscriptionID,
                        ExtensionSettings,
                        DataRetrievalPlan,
                        Description,
                        EventType,
                        MatchData,
                        Parameters}, this.onEndSetDataDrivenSubscriptionPropertiesDelegate, this.onSetDataDrivenSubscriptionPropertiesCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Interface-only message-contract form for reading a subscription; it forwards to the
        /// channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetSubscriptionPropertiesResponse ReportingService2005Soap.GetSubscriptionProperties(GetSubscriptionPropertiesRequest request) {
            return base.Channel.GetSubscriptionProperties(request);
        }
        
        /// <summary>
        /// Blocking read: one input ID, with every returned field spread across eight out
        /// parameters and the header returned.
        /// </summary>
        public ServerInfoHeader GetSubscriptionProperties(string SubscriptionID, out string Owner, out ExtensionSettings ExtensionSettings, out string Description, out ActiveState Active, out string Status, out string EventType, out string MatchData, out ParameterValue[] Parameters) {
            GetSubscriptionPropertiesRequest inValue = new GetSubscriptionPropertiesRequest();
            inValue.SubscriptionID = SubscriptionID;
            // If the call throws, none of the out parameters are assigned and the exception
            // reaches the caller.
            GetSubscriptionPropertiesResponse retVal = ((ReportingService2005Soap)(this)).GetSubscriptionProperties(inValue);
            Owner = retVal.Owner;
            ExtensionSettings = retVal.ExtensionSettings;
            Description = retVal.Description;
            Active = retVal.Active;
            Status = retVal.Status;
            EventType = retVal.EventType;
            MatchData = retVal.MatchData;
            Parameters = retVal.Parameters;
            return retVal.ServerInfoHeader;
        }
        
        /// <summary>
        /// Starts the read on the channel; pair it with EndGetSubscriptionProperties.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginGetSubscriptionProperties(GetSubscriptionPropertiesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetSubscriptionProperties(request, callback, asyncState);
        }
        
        /// <summary>
        /// Only the subscription ID goes into the request; all of the data comes back at End time.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetSubscriptionProperties(string SubscriptionID, System.AsyncCallback callback, object asyncState) {
            GetSubscriptionPropertiesRequest inValue = new GetSubscriptionPropertiesRequest();
            inValue.SubscriptionID = SubscriptionID;
            return ((ReportingService2005Soap)(this)).BeginGetSubscriptionProperties(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Completes a read begun by the Begin member and returns the raw response.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetSubscriptionPropertiesResponse ReportingService2005Soap.EndGetSubscriptionProperties(System.IAsyncResult result) {
            return base.Channel.EndGetSubscriptionProperties(result);
        }
        
        /// <summary>
        /// Unpacks the finished read the same way as the blocking form, field for field into the
        /// out parameters.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ServerInfoHeader EndGetSubscriptionProperties(System.IAsyncResult result, out string Owner, out ExtensionSettings ExtensionSettings, out string Description, out ActiveState Active, out string Status, out string EventType, out string MatchData, out ParameterValue[] Parameters) {
            GetSubscriptionPropertiesResponse retVal = ((ReportingService2005Soap)(this)).EndGetSubscriptionProperties(result);
            Owner = retVal.Owner;
            ExtensionSettings = retVal.ExtensionSettings;
            Description = retVal.Description;
            Active = retVal.Active;
            Status = retVal.Status;
            EventType = retVal.EventType;
            MatchData = retVal.MatchData;
            Parameters = retVal.Parameters;
            return retVal.ServerInfoHeader;
        }
        
        /// <summary>
        /// The read has a single input, so the InvokeAsync array holds just the ID at index 0.
        /// </summary>
        private System.IAsyncResult OnBeginGetSubscriptionProperties(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string SubscriptionID = ((string)(inValues[0]));
            return this.BeginGetSubscriptionProperties(SubscriptionID, callback, asyncState);
        }
        
        /// <summary>
        /// Locals receive the out values so they can be boxed into the result array.
        /// </summary>
        private object[] OnEndGetSubscriptionProperties(System.IAsyncResult result) {
            string Owner;
            ExtensionSettings ExtensionSettings;
            string Description;
            ActiveState Active;
            string Status;
            string EventType;
            string MatchData;
            ParameterValue[] Parameters;
            ServerInfoHeader retVal = this.EndGetSubscriptionProperties(result, out Owner, out ExtensionSettings, out Description, out Active, out Status, out EventType, out MatchData, out Parameters);
            // Nine elements: the eight fields in out-parameter order, then the header last. For
            // example, a read returning owner O and status St yields {O, settings, description,
            // active, St, event type, match data, parameters, header}; the event arguments receive
            // this array as it stands.
            return new object[] {
                    Owner,
                    ExtensionSettings,
                    Description,
                    Active,
                    Status,
                    EventType,
                    MatchData,
                    Parameters,
                    retVal};
        }
        
        /// <summary>
        /// Raises GetSubscriptionPropertiesCompleted with the nine-element results when a handler
        /// is attached.
        /// </summary>
        private void OnGetSubscriptionPropertiesCompleted(object state) {
            if ((this.GetSubscriptionPropertiesCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetSubscriptionPropertiesCompleted(this, new GetSubscriptionPropertiesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload that supplies a null userState.
        /// </summary>
        public void GetSubscriptionPropertiesAsync(string SubscriptionID) {
            this.GetSubscriptionPropertiesAsync(SubscriptionID, null);
        }
        
        /// <summary>
        /// Event-based read; the delegates are cached on first use like those of the other
        /// operations.
        /// </summary>
        public void GetSubscriptionPropertiesAsync(string SubscriptionID, object userState) {
            if ((this.onBeginGetSubscriptionPropertiesDelegate == null)) {
                this.onBeginGetSubscriptionPropertiesDelegate = new BeginOperationDelegate(this.OnBeginGetSubscriptionProperties);
            }
            if ((this.onEndGetSubscriptionPropertiesDelegate == null)) {
                this.onEndGetSubscriptionPropertiesDelegate = new EndOperationDelegate(this.OnEndGetSubscriptionProperties);
            }
            if ((this.onGetSubscriptionPropertiesCompletedDelegate == null)) {
                this.onGetSubscriptionPropertiesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetSubscriptionPropertiesCompleted);
            }
            // The one-element array matches the single index read in
            // OnBeginGetSubscriptionProperties.
            base.InvokeAsync(this.onBeginGetSubscriptionPropertiesDelegate, new object[] {
                        SubscriptionID}, this.onEndGetSubscriptionPropertiesDelegate, this.onGetSubscriptionPropertiesCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Interface-only message-contract form for reading a data-driven subscription; it forwards
        /// to the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetDataDrivenSubscriptionPropertiesResponse ReportingService2005Soap.GetDataDrivenSubscriptionProperties(GetDataDrivenSubscriptionPropertiesRequest request) {
            return base.Channel.GetDataDrivenSubscriptionProperties(request);
        }
        
        /// <summary>
        /// Blocking read of a data-driven subscription: nine out parameters, including the
        /// DataRetrievalPlan and field-reference parameters, plus the returned header.
        /// </summary>
        public ServerInfoHeader GetDataDrivenSubscriptionProperties(string DataDrivenSubscriptionID, out string Owner, out ExtensionSettings ExtensionSettings, out DataRetrievalPlan DataRetrievalPlan, out string Description, out ActiveState Active, out string Status, out string EventType, out string MatchData, out ParameterValueOrFieldReference[] Parameters) {
            GetDataDrivenSubscriptionPropertiesRequest inValue = new GetDataDrivenSubscriptionPropertiesRequest();
            inValue.DataDrivenSubscriptionID = DataDrivenSubscriptionID;
            GetDataDrivenSubscriptionPropertiesResponse retVal = ((ReportingService2005Soap)(this)).GetDataDrivenSubscriptionProperties(inValue);
            Owner = retVal.Owner;
            ExtensionSettings = retVal.ExtensionSettings;
            DataRetrievalPlan = retVal.DataRetrievalPlan;
            Description = retVal.Description;
            Active = retVal.Active;
            Status = retVal.Status;
            EventType = retVal.EventType;
            MatchData = retVal.MatchData;
            Parameters = retVal.Parameters;
            return retVal.ServerInfoHeader;
        }
        
        /// <summary>
        /// Starts the data-driven read on the channel; pair it with
        /// EndGetDataDrivenSubscriptionProperties.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginGetDataDrivenSubscriptionProperties(GetDataDrivenSubscriptionPropertiesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetDataDrivenSubscriptionProperties(request, callback, asyncState);
        }
        
        /// <summary>
        /// Only the data-driven subscription ID is sent; all other fields arrive at End time.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetDataDrivenSubscriptionProperties(string DataDrivenSubscriptionID, System.AsyncCallback callback, object asyncState) {
            GetDataDrivenSubscriptionPropertiesRequest inValue = new GetDataDrivenSubscriptionPropertiesRequest();
            inValue.DataDrivenSubscriptionID = DataDrivenSubscriptionID;
            return ((ReportingService2005Soap)(this)).BeginGetDataDrivenSubscriptionProperties(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Completes a read begun by the Begin member and returns the raw response.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetDataDrivenSubscriptionPropertiesResponse ReportingService2005Soap.EndGetDataDrivenSubscriptionProperties(System.IAsyncResult result) {
            return base.Channel.EndGetDataDrivenSubscriptionProperties(result);
        }
        
        /// <summary>
        /// Finishes the data-driven read and copies every response field into the out parameters; a
        /// remote fault raised here leaves them unassigned.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ServerInfoHeader EndGetDataDrivenSubscriptionProperties(System.IAsyncResult result, out string Owner, out ExtensionSettings ExtensionSettings, out DataRetrievalPlan DataRetrievalPlan, out string Description, out ActiveState Active, out string Status, out string EventType, out string MatchData, out ParameterValueOrFieldReference[] Parameters) {
            GetDataDrivenSubscriptionPropertiesResponse retVal = ((ReportingService2005Soap)(this)).EndGetDataDrivenSubscriptionProperties(result);
            Owner = retVal.Owner;
            ExtensionSettings = retVal.ExtensionSettings;
            DataRetrievalPlan = retVal.DataRetrievalPlan;
            Description = retVal.Description;
            Active = retVal.Active;
            Status = retVal.Status;
            EventType = retVal.EventType;
            MatchData = retVal.MatchData;
            Parameters = retVal.Parameters;
            return retVal.ServerInfoHeader;
        }
    }
}
