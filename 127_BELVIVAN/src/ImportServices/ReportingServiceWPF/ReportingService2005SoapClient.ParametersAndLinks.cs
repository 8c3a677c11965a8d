/*
 * Wraps report-server SOAP operations for resource contents, report parameters, linked reports,
 * report links and render resources in the WCF ClientBase proxy pattern, offering blocking,
 * Begin/End and event-based ...Async entry points. Each explicit interface member passes a request
 * message object to base.Channel. The public overloads pack loose arguments into that request and
 * spread the response's fields over out parameters, returning the ServerInfoHeader. The ...Async
 * methods lazily build three delegates per operation, cache them in fields and pass them to
 * ClientBase.InvokeAsync. InvokeAsync calls the OnBegin adapter with an argument array, then the
 * OnEnd adapter, then posts the OnCompleted handler carrying the OnEnd result array, so array
 * orders on each side must agree.
 */
namespace BELVIVAN.ImportServices.ReportingServiceWPF {
    using System;
    
    
    public partial class ReportingService2005SoapClient : System.ServiceModel.ClientBase<ReportingService2005Soap>, ReportingService2005Soap {
        
        /// <summary>
        /// Starts SetResourceContents without blocking the caller. The begin, end and completed
        /// delegates are built only when their cached fields are still null, so the first call pays
        /// the allocation and later calls reuse them. userState travels untouched to the completed
        /// event, which lets a caller tell overlapping requests apart.
        /// </summary>
        public void SetResourceContentsAsync(BatchHeader BatchHeader, string Resource, byte[] Contents, string MimeType, object userState) {
            if ((this.onBeginSetResourceContentsDelegate == null)) {
                this.onBeginSetResourceContentsDelegate = new BeginOperationDelegate(this.OnBeginSetResourceContents);
            }
            if ((this.onEndSetResourceContentsDelegate == null)) {
                this.onEndSetResourceContentsDelegate = new EndOperationDelegate(this.OnEndSetResourceContents);
            }
            if ((this.onSetResourceContentsCompletedDelegate == null)) {
                this.onSetResourceContentsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetResourceContentsCompleted);
            }
            // The four arguments are boxed into an object array in the order BatchHeader,
            // Resource, Contents, MimeType, and the begin delegate reads them back by index, so
            // reordering this array without changing that reader would hand values to the wrong
            // parameters. InvokeAsync returns at once, and failures surface later through the
            // completed event's Error rather than being thrown here.
            base.InvokeAsync(this.onBeginSetResourceContentsDelegate, new object[] {
                        BatchHeader,
                        Resource,
                        Contents,
                        MimeType}, this.onEndSetResourceContentsDelegate, this.onSetResourceContentsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Explicit interface member: it hands the request message straight to the channel and
        /// blocks until the response message arrives. It can only be reached through a
        /// ReportingService2005Soap reference, which is why the public overloads cast this before
        /// calling it.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetResourceContentsResponse ReportingService2005Soap.GetResourceContents(GetResourceContentsRequest request) {
            return base.Channel.GetResourceContents(request);
        }
        
        /// <summary>
        /// Blocking convenience form. It wraps Resource in a GetResourceContentsRequest, calls the
        /// explicit member, and splits the response into the Contents and MimeType out parameters
        /// plus the ServerInfoHeader return value.
        /// </summary>
        public ServerInfoHeader GetResourceContents(string Resource, out byte[] Contents, out string MimeType) {
            GetResourceContentsRequest inValue = new GetResourceContentsRequest();
            inValue.Resource = Resource;
            // The cast selects the explicit interface implementation. No public instance method
            // here takes a GetResourceContentsRequest, so the call would not resolve without it.
            GetResourceContentsResponse retVal = ((ReportingService2005Soap)(this)).GetResourceContents(inValue);
            Contents = retVal.Contents;
            MimeType = retVal.MimeType;
            return retVal.ServerInfoHeader;
        }
        
        /// <summary>
        /// Forwards the request, callback and asyncState unchanged to the channel's Begin method;
        /// the returned IAsyncResult must later be passed to the matching End method.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginGetResourceContents(GetResourceContentsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetResourceContents(request, callback, asyncState);
        }
        
        /// <summary>
        /// Builds the request from Resource and starts the call. The caller must pass the returned
        /// handle to EndGetResourceContents to get the data, and the callback, if given, fires when
        /// the call completes.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetResourceContents(string Resource, System.AsyncCallback callback, object asyncState) {
            GetResourceContentsRequest inValue = new GetResourceContentsRequest();
            inValue.Resource = Resource;
            return ((ReportingService2005Soap)(this)).BeginGetResourceContents(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetResourceContentsResponse ReportingService2005Soap.EndGetResourceContents(System.IAsyncResult result) {
            return base.Channel.EndGetResourceContents(result);
        }
        
        /// <summary>
        /// Completes a call started by BeginGetResourceContents. It fetches the response message
        /// through the explicit End member, then copies Contents and MimeType into the out
        /// parameters and returns the header. A failed call surfaces here when End is called.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ServerInfoHeader EndGetResourceContents(System.IAsyncResult result, out byte[] Contents, out string MimeType) {
            GetResourceContentsResponse retVal = ((ReportingService2005Soap)(this)).EndGetResourceContents(result);
            Contents = retVal.Contents;
            MimeType = retVal.MimeType;
            return retVal.ServerInfoHeader;
        }
        
        /// <summary>
        /// Adapter matching BeginOperationDelegate so InvokeAsync can start the call. Slot 0 holds
        /// Resource because GetResourceContentsAsync builds a one-element array with it. The string
        /// cast succeeds for null as well as for a real string.
        /// </summary>
        private System.IAsyncResult OnBeginGetResourceContents(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Resource = ((string)(inValues[0]));
            return this.BeginGetResourceContents(Resource, callback, asyncState);
        }
        
        /// <summary>
        /// Adapter matching EndOperationDelegate. It turns the typed End results into an object
        /// array that InvokeAsync stores as the completed event's Results.
        /// </summary>
        private object[] OnEndGetResourceContents(System.IAsyncResult result) {
            // Both locals start at their default values, null here, and the End call overwrites
            // them through the out parameters before they are read.
            byte[] Contents = this.GetDefaultValueForInitialization<byte[]>();
            string MimeType = this.GetDefaultValueForInitialization<string>();
            ServerInfoHeader retVal = this.EndGetResourceContents(result, out Contents, out MimeType);
            // The order Contents, MimeType, header fixes each value's index in Results, so
            // GetResourceContentsCompletedEventArgs reads them by these positions and the two must
            // stay in step.
            return new object[] {
                    Contents,
                    MimeType,
                    retVal};
        }
        
        /// <summary>
        /// Posted by ClientBase through the SendOrPostCallback once the operation ends, so it runs
        /// on the context captured when the call started. If no handler is attached, the results
        /// are simply dropped. Otherwise the base event args are unpacked and re-wrapped in the
        /// operation-specific type, carrying Results, Error, Cancelled and UserState unchanged.
        /// </summary>
        private void OnGetResourceContentsCompleted(object state) {
            if ((this.GetResourceContentsCompleted != null)) {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetResourceContentsCompleted(this, new GetResourceContentsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload without a state object; it passes null as userState, so handlers of the
        /// completed event see a null UserState.
        /// </summary>
        public void GetResourceContentsAsync(string Resource) {
            this.GetResourceContentsAsync(Resource, null);
        }
        
        /// <summary>
        /// Event-based form: each of the three delegates is created once, on first use, and kept
        /// for reuse on every later call. The result is delivered only through the
        /// GetResourceContentsCompleted event.
        /// </summary>
        public void GetResourceContentsAsync(string Resource, object userState) {
            if ((this.onBeginGetResourceContentsDelegate == null)) {
                this.onBeginGetResourceContentsDelegate = new BeginOperationDelegate(this.OnBeginGetResourceContents);
            }
            if ((this.onEndGetResourceContentsDelegate == null)) {
                this.onEndGetResourceContentsDelegate = new EndOperationDelegate(this.OnEndGetResourceContents);
            }
            if ((this.onGetResourceContentsCompletedDelegate == null)) {
                this.onGetResourceContentsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetResourceContentsCompleted);
            }
            // The single-element array puts Resource at index 0, which is where
            // OnBeginGetResourceContents reads it.
            base.InvokeAsync(this.onBeginGetResourceContentsDelegate, new object[] {
                        Resource}, this.onEndGetResourceContentsDelegate, this.onGetResourceContentsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Explicit interface member for GetReportParameters: passes the request message to the
        /// channel and blocks for the response.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetReportParametersResponse ReportingService2005Soap.GetReportParameters(GetReportParametersRequest request) {
            return base.Channel.GetReportParameters(request);
        }
        
        /// <summary>
        /// Blocking form. It copies all five inputs into a GetReportParametersRequest and returns
        /// the server's parameter list through the Parameters out argument, with the
        /// ServerInfoHeader as the return value. Values and Credentials are stored by reference in
        /// the request, so the request and the caller share the same arrays.
        /// </summary>
        public ServerInfoHeader GetReportParameters(string Report, string HistoryID, bool ForRendering, ParameterValue[] Values, DataSourceCredentials[] Credentials, out ReportParameter[] Parameters) {
            GetReportParametersRequest inValue = new GetReportParametersRequest();
            inValue.Report = Report;
            inValue.HistoryID = HistoryID;
            inValue.ForRendering = ForRendering;
            inValue.Values = Values;
            inValue.Credentials = Credentials;
            // Cast to the interface so the explicit member, the one that takes the request
            // message, is the one called.
            GetReportParametersResponse retVal = ((ReportingService2005Soap)(this)).GetReportParameters(inValue);
            Parameters = retVal.Parameters;
            return retVal.ServerInfoHeader;
        }
        
        /// <summary>
        /// Forwards the request, callback and state to the channel's Begin method without change.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginGetReportParameters(GetReportParametersRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetReportParameters(request, callback, asyncState);
        }
        
        /// <summary>
        /// Builds the same request as the blocking form, then starts the call and returns the
        /// handle that EndGetReportParameters needs.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetReportParameters(string Report, string HistoryID, bool ForRendering, ParameterValue[] Values, DataSourceCredentials[] Credentials, System.AsyncCallback callback, object asyncState) {
            GetReportParametersRequest inValue = new GetReportParametersRequest();
            inValue.Report = Report;
            inValue.HistoryID = HistoryID;
            inValue.ForRendering = ForRendering;
            inValue.Values = Values;
            inValue.Credentials = Credentials;
            return ((ReportingService2005Soap)(this)).BeginGetReportParameters(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Explicit End member: gets the response message for a call started through the Begin
        /// member.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetReportParametersResponse ReportingService2005Soap.EndGetReportParameters(System.IAsyncResult result) {
            return base.Channel.EndGetReportParameters(result);
        }
        
        /// <summary>
        /// Completes the call: pulls the response, copies its Parameters array into the out
        /// argument and returns the header.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ServerInfoHeader EndGetReportParameters(System.IAsyncResult result, out ReportParameter[] Parameters) {
            GetReportParametersResponse retVal = ((ReportingService2005Soap)(this)).EndGetReportParameters(result);
            Parameters = retVal.Parameters;
            return retVal.ServerInfoHeader;
        }
        
        /// <summary>
        /// Unpacks the argument array built by GetReportParametersAsync by fixed index, in the
        /// order Report, HistoryID, ForRendering, Values, Credentials, then starts the call through
        /// the public Begin overload.
        /// </summary>
        private System.IAsyncResult OnBeginGetReportParameters(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Report = ((string)(inValues[0]));
            string HistoryID = ((string)(inValues[1]));
            // Unboxing cast: it works because slot 2 always holds the boxed bool that
            // GetReportParametersAsync placed there, whereas a null or differently typed value
            // would throw here.
            bool ForRendering = ((bool)(inValues[2]));
            ParameterValue[] Values = ((ParameterValue[])(inValues[3]));
            DataSourceCredentials[] Credentials = ((DataSourceCredentials[])(inValues[4]));
            return this.BeginGetReportParameters(Report, HistoryID, ForRendering, Values, Credentials, callback, asyncState);
        }
        
        /// <summary>
        /// Adapter for InvokeAsync's end step. Parameters starts at its default, null, and is
        /// overwritten by the End call before it is returned.
        /// </summary>
        private object[] OnEndGetReportParameters(System.IAsyncResult result) {
            ReportParameter[] Parameters = this.GetDefaultValueForInitialization<ReportParameter[]>();
            ServerInfoHeader retVal = this.EndGetReportParameters(result, out Parameters);
            // Results layout is Parameters at index 0 and the header at index 1;
            // GetReportParametersCompletedEventArgs reads by these positions.
            return new object[] {
                    Parameters,
                    retVal};
        }
        
        /// <summary>
        /// Runs when the operation finishes; it raises GetReportParametersCompleted with the result
        /// array, error, cancel flag and user state, or does nothing if no handler is attached.
        /// </summary>
        private void OnGetReportParametersCompleted(object state) {
            if ((this.GetReportParametersCompleted != null)) {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetReportParametersCompleted(this, new GetReportParametersCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Convenience overload that forwards with a null userState.
        /// </summary>
        public void GetReportParametersAsync(string Report, string HistoryID, bool ForRendering, ParameterValue[] Values, DataSourceCredentials[] Credentials) {
            this.GetReportParametersAsync(Report, HistoryID, ForRendering, Values, Credentials, null);
        }
        
        /// <summary>
        /// Lazily creates and caches the begin, end and completed delegates, then starts the
        /// operation through InvokeAsync.
        /// </summary>
        public void GetReportParametersAsync(string Report, string HistoryID, bool ForRendering, ParameterValue[] Values, DataSourceCredentials[] Credentials, object userState) {
            if ((this.onBeginGetReportParametersDelegate == null)) {
                this.onBeginGetReportParametersDelegate = new BeginOperationDelegate(this.OnBeginGetReportParameters);
            }
            if ((this.onEndGetReportParametersDelegate == null)) {
                this.onEndGetReportParametersDelegate = new EndOperationDelegate(this.OnEndGetReportParameters);
            }
            if ((this.onGetReportParametersCompletedDelegate == null)) {
                this.onGetReportParametersCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetReportParametersCompleted);
            }
            // The five arguments are boxed in the order Report, HistoryID, ForRendering, Values,
            // Credentials; this order must match the index reads in OnBeginGetReportParameters.
            base.InvokeAsync(this.onBeginGetReportParametersDelegate, new object[] {
                        Report,
                        HistoryID,
                        ForRendering,
                        Values,
                        Credentials}, this.onEndGetReportParametersDelegate, this.onGetReportParametersCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Explicit interface member for SetReportParameters: a blocking call with the request
        /// message on the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetReportParametersResponse ReportingService2005Soap.SetReportParameters(SetReportParametersRequest request) {
            return base.Channel.SetReportParameters(request);
        }
        
        /// <summary>
        /// Blocking form. It sends BatchHeader, Report and the new Parameters, and returns only the
        /// response's ServerInfoHeader, since this operation has no out values.
        /// </summary>
        public ServerInfoHeader SetReportParameters(BatchHeader BatchHeader, string Report, ReportParameter[] Parameters) {
            SetReportParametersRequest inValue = new SetReportParametersRequest();
            inValue.BatchHeader = BatchHeader;
            inValue.Report = Report;
            inValue.Parameters = Parameters;
            SetReportParametersResponse retVal = ((ReportingService2005Soap)(this)).SetReportParameters(inValue);
            return retVal.ServerInfoHeader;
        }
        
        /// <summary>
        /// Forwards the request, callback and state to the channel's Begin method unchanged.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginSetReportParameters(SetReportParametersRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetReportParameters(request, callback, asyncState);
        }
        
        /// <summary>
        /// Builds the SetReportParametersRequest from three arguments and starts the call;
        /// EndSetReportParameters must receive the returned handle.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetReportParameters(BatchHeader BatchHeader, string Report, ReportParameter[] Parameters, System.AsyncCallback callback, object asyncState) {
            SetReportParametersRequest inValue = new SetReportParametersRequest();
            inValue.BatchHeader = BatchHeader;
            inValue.Report = Report;
            inValue.Parameters = Parameters;
            return ((ReportingService2005Soap)(this)).BeginSetReportParameters(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Explicit End member for SetReportParameters: gets the response message from the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetReportParametersResponse ReportingService2005Soap.EndSetReportParameters(System.IAsyncResult result) {
            return base.Channel.EndSetReportParameters(result);
        }
        
        /// <summary>
        /// Completes the call and returns just the header, the only value read from the response.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ServerInfoHeader EndSetReportParameters(System.IAsyncResult result) {
            SetReportParametersResponse retVal = ((ReportingService2005Soap)(this)).EndSetReportParameters(result);
            return retVal.ServerInfoHeader;
        }
        
        /// <summary>
        /// Reads BatchHeader at index 0, Report at 1 and Parameters at 2, as placed by
        /// SetReportParametersAsync. Reference-type casts let a null argument pass through
        /// unchanged.
        /// </summary>
        private System.IAsyncResult OnBeginSetReportParameters(object[] inValues, System.AsyncCallback callback, object asyncState) {
            BatchHeader BatchHeader = ((BatchHeader)(inValues[0]));
            string Report = ((string)(inValues[1]));
            ReportParameter[] Parameters = ((ReportParameter[])(inValues[2]));
            return this.BeginSetReportParameters(BatchHeader, Report, Parameters, callback, asyncState);
        }
        
        /// <summary>
        /// The result array has one element, the header, so the completed event's Results holds
        /// only index 0.
        /// </summary>
        private object[] OnEndSetReportParameters(System.IAsyncResult result) {
            ServerInfoHeader retVal = this.EndSetReportParameters(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises SetReportParametersCompleted on the posted context when a handler is attached;
        /// otherwise the outcome, including any error, is dropped.
        /// </summary>
        private void OnSetReportParametersCompleted(object state) {
            if ((this.SetReportParametersCompleted != null)) {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.SetReportParametersCompleted(this, new SetReportParametersCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards with null userState.
        /// </summary>
        public void SetReportParametersAsync(BatchHeader BatchHeader, string Report, ReportParameter[] Parameters) {
            this.SetReportParametersAsync(BatchHeader, Report, Parameters, null);
        }
        
        /// <summary>
        /// Builds and caches the three delegates on first use, then hands them and the boxed
        /// arguments to InvokeAsync.
        /// </summary>
        public void SetReportParametersAsync(BatchHeader BatchHeader, string Report, ReportParameter[] Parameters, object userState) {
            if ((this.onBeginSetReportParametersDelegate == null)) {
                this.onBeginSetReportParametersDelegate = new BeginOperationDelegate(this.OnBeginSetReportParameters);
            }
            if ((this.onEndSetReportParametersDelegate == null)) {
                this.onEndSetReportParametersDelegate = new EndOperationDelegate(this.OnEndSetReportParameters);
            }
            if ((this.onSetReportParametersCompletedDelegate == null)) {
                this.onSetReportParametersCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetReportParametersCompleted);
            }
            // Argument order BatchHeader, Report, Parameters matches indexes 0 to 2 read in
            // OnBeginSetReportParameters.
            base.InvokeAsync(this.onBeginSetReportParametersDelegate, new object[] {
                        BatchHeader,
                        Report,
                        Parameters}, this.onEndSetReportParametersDelegate, this.onSetReportParametersCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Explicit interface member for CreateLinkedReport: sends the request message on the
        /// channel and blocks for the reply.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CreateLinkedReportResponse ReportingService2005Soap.CreateLinkedReport(CreateLinkedReportRequest request) {
            return base.Channel.CreateLinkedReport(request);
        }
        
        /// <summary>
        /// Blocking form: copies BatchHeader, Report, Parent, Link and Properties into the request
        /// and returns the response's ServerInfoHeader, the only value it reads.
        /// </summary>
        public ServerInfoHeader CreateLinkedReport(BatchHeader BatchHeader, string Report, string Parent, string Link, Property[] Properties) {
            CreateLinkedReportRequest inValue = new CreateLinkedReportRequest();
            inValue.BatchHeader = BatchHeader;
            inValue.Report = Report;
            inValue.Parent = Parent;
            inValue.Link = Link;
            inValue.Properties = Properties;
            CreateLinkedReportResponse retVal = ((ReportingService2005Soap)(this)).CreateLinkedReport(inValue);
            return retVal.ServerInfoHeader;
        }
        
        /// <summary>
        /// Forwards the request, callback and state to the channel's Begin method.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginCreateLinkedReport(CreateLinkedReportRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCreateLinkedReport(request, callback, asyncState);
        }
        
        /// <summary>
        /// Builds the five-field request like the blocking form and starts the call, returning the
        /// handle that EndCreateLinkedReport needs.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginCreateLinkedReport(BatchHeader BatchHeader, string Report, string Parent, string Link, Property[] Properties, System.AsyncCallback callback, object asyncState) {
            CreateLinkedReportRequest inValue = new CreateLinkedReportRequest();
            inValue.BatchHeader = BatchHeader;
            inValue.Report = Report;
            inValue.Parent = Parent;
            inValue.Link = Link;
            inValue.Properties = Properties;
            return ((ReportingService2005Soap)(this)).BeginCreateLinkedReport(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Explicit End member: gets the CreateLinkedReport response message for a pending call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CreateLinkedReportResponse ReportingService2005Soap.EndCreateLinkedReport(System.IAsyncResult result) {
            return base.Channel.EndCreateLinkedReport(result);
        }
        
        /// <summary>
        /// Completes the call and returns the header from the response.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ServerInfoHeader EndCreateLinkedReport(System.IAsyncResult result) {
            CreateLinkedReportResponse retVal = ((ReportingService2005Soap)(this)).EndCreateLinkedReport(result);
            return retVal.ServerInfoHeader;
        }
        
        /// <summary>
        /// Unpacks indexes 0 to 4 in the order BatchHeader, Report, Parent, Link, Properties, which
        /// is the layout CreateLinkedReportAsync builds. Report, Parent and Link are all strings,
        /// so swapping them in either place would still compile yet send wrong values.
        /// </summary>
        private System.IAsyncResult OnBeginCreateLinkedReport(object[] inValues, System.AsyncCallback callback, object asyncState) {
            BatchHeader BatchHeader = ((BatchHeader)(inValues[0]));
            string Report = ((string)(inValues[1]));
            string Parent = ((string)(inValues[2]));
            string Link = ((string)(inValues[3]));
            Property[] Properties = ((Property[])(inValues[4]));
            return this.BeginCreateLinkedReport(BatchHeader, Report, Parent, Link, Properties, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the returned header as the only element of the result array that InvokeAsync hands
        /// to the completed handler.
        /// </summary>
        private object[] OnEndCreateLinkedReport(System.IAsyncResult result) {
            ServerInfoHeader retVal = this.EndCreateLinkedReport(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Re-wraps ClientBase's completion args as CreateLinkedReportCompletedEventArgs and raises
        /// the event, provided a handler is attached.
        /// </summary>
        private void OnCreateLinkedReportCompleted(object state) {
            if ((this.CreateLinkedReportCompleted != null)) {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.CreateLinkedReportCompleted(this, new CreateLinkedReportCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void CreateLinkedReportAsync(BatchHeader BatchHeader, string Report, string Parent, string Link, Property[] Properties) {
            this.CreateLinkedReportAsync(BatchHeader, Report, Parent, Link, Properties, null);
        }
        
        /// <summary>
        /// Lazily builds the three delegates, caches them for reuse, and starts the operation.
        /// </summary>
        public void CreateLinkedReportAsync(BatchHeader BatchHeader, string Report, string Parent, string Link, Property[] Properties, object userState) {
            if ((this.onBeginCreateLinkedReportDelegate == null)) {
                this.onBeginCreateLinkedReportDelegate = new BeginOperationDelegate(this.OnBeginCreateLinkedReport);
            }
            if ((this.onEndCreateLinkedReportDelegate == null)) {
                this.onEndCreateLinkedReportDelegate = new EndOperationDelegate(this.OnEndCreateLinkedReport);
            }
            if ((this.onCreateLinkedReportCompletedDelegate == null)) {
                this.onCreateLinkedReportCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateLinkedReportCompleted);
            }
            // Boxes the five arguments in the order OnBeginCreateLinkedReport reads them by index.
            base.InvokeAsync(this.onBeginCreateLinkedReportDelegate, new object[] {
                        BatchHeader,
                        Report,
                        Parent,
                        Link,
                        Properties}, this.onEndCreateLinkedReportDelegate, this.onCreateLinkedReportCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Explicit interface member for GetReportLink: a blocking channel call with the request
        /// message.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetReportLinkResponse ReportingService2005Soap.GetReportLink(GetReportLinkRequest request) {
            return base.Channel.GetReportLink(request);
        }
        
        /// <summary>
        /// Blocking form: sends Report and returns the response's Link through the out parameter,
        /// with the header as the return value.
        /// </summary>
        public ServerInfoHeader GetReportLink(string Report, out string Link) {
            GetReportLinkRequest inValue = new GetReportLinkRequest();
            inValue.Report = Report;
            GetReportLinkResponse retVal = ((ReportingService2005Soap)(this)).GetReportLink(inValue);
            Link = retVal.Link;
            return retVal.ServerInfoHeader;
        }
        
        /// <summary>
        /// Forwards the request, callback and state to the channel's Begin method.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginGetReportLink(GetReportLinkRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetReportLink(request, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps Report in a GetReportLinkRequest and starts the call; the returned handle must go
        /// to EndGetReportLink.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetReportLink(string Report, System.AsyncCallback callback, object asyncState) {
            GetReportLinkRequest inValue = new GetReportLinkRequest();
            inValue.Report = Report;
            return ((ReportingService2005Soap)(this)).BeginGetReportLink(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Explicit End member: gets the GetReportLink response for a pending call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetReportLinkResponse ReportingService2005Soap.EndGetReportLink(System.IAsyncResult result) {
            return base.Channel.EndGetReportLink(result);
        }
        
        /// <summary>
        /// Completes the call, copying the response's Link into the out parameter and returning the
        /// header.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ServerInfoHeader EndGetReportLink(System.IAsyncResult result, out string Link) {
            GetReportLinkResponse retVal = ((ReportingService2005Soap)(this)).EndGetReportLink(result);
            Link = retVal.Link;
            return retVal.ServerInfoHeader;
        }
        
        /// <summary>
        /// Reads Report from index 0 of the one-element array built by GetReportLinkAsync.
        /// </summary>
        private System.IAsyncResult OnBeginGetReportLink(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Report = ((string)(inValues[0]));
            return this.BeginGetReportLink(Report, callback, asyncState);
        }
        
        /// <summary>
        /// Link starts null and is overwritten by the End call. The result array then holds Link at
        /// index 0 and the header at index 1.
        /// </summary>
        private object[] OnEndGetReportLink(System.IAsyncResult result) {
            string Link = this.GetDefaultValueForInitialization<string>();
            ServerInfoHeader retVal = this.EndGetReportLink(result, out Link);
            return new object[] {
                    Link,
                    retVal};
        }
        
        /// <summary>
        /// Raises GetReportLinkCompleted with the unpacked completion data when a handler is
        /// attached.
        /// </summary>
        private void OnGetReportLinkCompleted(object state) {
            if ((this.GetReportLinkCompleted != null)) {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetReportLinkCompleted(this, new GetReportLinkCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards with null userState.
        /// </summary>
        public void GetReportLinkAsync(string Report) {
            this.GetReportLinkAsync(Report, null);
        }
        
        /// <summary>
        /// Creates the cached delegates on first use and starts the operation through InvokeAsync.
        /// </summary>
        public void GetReportLinkAsync(string Report, object userState) {
            if ((this.onBeginGetReportLinkDelegate == null)) {
                this.onBeginGetReportLinkDelegate = new BeginOperationDelegate(this.OnBeginGetReportLink);
            }
            if ((this.onEndGetReportLinkDelegate == null)) {
                this.onEndGetReportLinkDelegate = new EndOperationDelegate(this.OnEndGetReportLink);
            }
            if ((this.onGetReportLinkCompletedDelegate == null)) {
                this.onGetReportLinkCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetReportLinkCompleted);
            }
            base.InvokeAsync(this.onBeginGetReportLinkDelegate, new object[] {
                        Report}, this.onEndGetReportLinkDelegate, this.onGetReportLinkCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Explicit interface member for SetReportLink: sends the request message and blocks for
        /// the response.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetReportLinkResponse ReportingService2005Soap.SetReportLink(SetReportLinkRequest request) {
            return base.Channel.SetReportLink(request);
        }
        
        /// <summary>
        /// Blocking form: sends BatchHeader, Report and Link and returns only the header, since the
        /// response carries no other value used here.
        /// </summary>
        public ServerInfoHeader SetReportLink(BatchHeader BatchHeader, string Report, string Link) {
            SetReportLinkRequest inValue = new SetReportLinkRequest();
            inValue.BatchHeader = BatchHeader;
            inValue.Report = Report;
            inValue.Link = Link;
            SetReportLinkResponse retVal = ((ReportingService2005Soap)(this)).SetReportLink(inValue);
            return retVal.ServerInfoHeader;
        }
        
        /// <summary>
        /// Forwards the request, callback and state to the channel's Begin method.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginSetReportLink(SetReportLinkRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetReportLink(request, callback, asyncState);
        }
        
        /// <summary>
        /// Builds the three-field request and starts the call; EndSetReportLink must receive the
        /// returned handle.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetReportLink(BatchHeader BatchHeader, string Report, string Link, System.AsyncCallback callback, object asyncState) {
            SetReportLinkRequest inValue = new SetReportLinkRequest();
            inValue.BatchHeader = BatchHeader;
            inValue.Report = Report;
            inValue.Link = Link;
            return ((ReportingService2005Soap)(this)).BeginSetReportLink(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Explicit End member: gets the SetReportLink response message from the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetReportLinkResponse ReportingService2005Soap.EndSetReportLink(System.IAsyncResult result) {
            return base.Channel.EndSetReportLink(result);
        }
        
        /// <summary>
        /// Completes the call and returns the response header.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ServerInfoHeader EndSetReportLink(System.IAsyncResult result) {
            SetReportLinkResponse retVal = ((ReportingService2005Soap)(this)).EndSetReportLink(result);
            return retVal.ServerInfoHeader;
        }
        
        /// <summary>
        /// Reads BatchHeader, Report and Link from indexes 0 to 2, in the order SetReportLinkAsync
        /// writes them. Report and Link are both strings, so a swap would go unnoticed by the
        /// compiler.
        /// </summary>
        private System.IAsyncResult OnBeginSetReportLink(object[] inValues, System.AsyncCallback callback, object asyncState) {
            BatchHeader BatchHeader = ((BatchHeader)(inValues[0]));
            string Report = ((string)(inValues[1]));
            string Link = ((string)(inValues[2]));
            return this.BeginSetReportLink(BatchHeader, Report, Link, callback, asyncState);
        }
        
        /// <summary>
        /// Single-element result array holding the header, read as index 0 by the completed event
        /// args.
        /// </summary>
        private object[] OnEndSetReportLink(System.IAsyncResult result) {
            ServerInfoHeader retVal = this.EndSetReportLink(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises SetReportLinkCompleted on the posted context when a handler is attached.
        /// </summary>
        private void OnSetReportLinkCompleted(object state) {
            if ((this.SetReportLinkCompleted != null)) {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.SetReportLinkCompleted(this, new SetReportLinkCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards with null userState.
        /// </summary>
        public void SetReportLinkAsync(BatchHeader BatchHeader, string Report, string Link) {
            this.SetReportLinkAsync(BatchHeader, Report, Link, null);
        }
        
        /// <summary>
        /// Builds and caches the three delegates on the first call, then starts the operation.
        /// </summary>
        public void SetReportLinkAsync(BatchHeader BatchHeader, string Report, string Link, object userState) {
            if ((this.onBeginSetReportLinkDelegate == null)) {
                this.onBeginSetReportLinkDelegate = new BeginOperationDelegate(this.OnBeginSetReportLink);
            }
            if ((this.onEndSetReportLinkDelegate == null)) {
                this.onEndSetReportLinkDelegate = new EndOperationDelegate(this.OnEndSetReportLink);
            }
            if ((this.onSetReportLinkCompletedDelegate == null)) {
                this.onSetReportLinkCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetReportLinkCompleted);
            }
            // Boxes BatchHeader, Report and Link in the order OnBeginSetReportLink expects by
            // index.
            base.InvokeAsync(this.onBeginSetReportLinkDelegate, new object[] {
                        BatchHeader,
                        Report,
                        Link}, this.onEndSetReportLinkDelegate, this.onSetReportLinkCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Explicit interface member for GetRenderResource: a blocking channel call with the
        /// request message.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetRenderResourceResponse ReportingService2005Soap.GetRenderResource(GetRenderResourceRequest request) {
            return base.Channel.GetRenderResource(request);
        }
        
        /// <summary>
        /// Blocking form: sends Format and DeviceInfo and returns the resource bytes and MIME type
        /// through out parameters, with the header as the return value.
        /// </summary>
        public ServerInfoHeader GetRenderResource(string Format, string DeviceInfo, out byte[] Result, out string MimeType) {
            GetRenderResourceRequest inValue = new GetRenderResourceRequest();
            inValue.Format = Format;
            inValue.DeviceInfo = DeviceInfo;
            GetRenderResourceResponse retVal = ((ReportingService2005Soap)(this)).GetRenderResource(inValue);
            Result = retVal.Result;
            MimeType = retVal.MimeType;
            return retVal.ServerInfoHeader;
        }
        
        /// <summary>
        /// Forwards the request, callback and state to the channel's Begin method.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginGetRenderResource(GetRenderResourceRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetRenderResource(request, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps Format and DeviceInfo in a request and starts the call, returning the handle that
        /// EndGetRenderResource needs.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetRenderResource(string Format, string DeviceInfo, System.AsyncCallback callback, object asyncState) {
            GetRenderResourceRequest inValue = new GetRenderResourceRequest();
            inValue.Format = Format;
            inValue.DeviceInfo = DeviceInfo;
            return ((ReportingService2005Soap)(this)).BeginGetRenderResource(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Explicit End member: gets the GetRenderResource response for a pending call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetRenderResourceResponse ReportingService2005Soap.EndGetRenderResource(System.IAsyncResult result) {
            return base.Channel.EndGetRenderResource(result);
        }
        
        /// <summary>
        /// Completes the call. The out parameter Result1 receives the response's Result bytes and
        /// MimeType its MIME type, and the header is returned.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ServerInfoHeader EndGetRenderResource(System.IAsyncResult result, out byte[] Result1, out string MimeType) {
            GetRenderResourceResponse retVal = ((ReportingService2005Soap)(this)).EndGetRenderResource(result);
            Result1 = retVal.Result;
            MimeType = retVal.MimeType;
            return retVal.ServerInfoHeader;
        }
        
        /// <summary>
        /// Reads Format from index 0 and DeviceInfo from index 1 of the argument array, then starts
        /// the call through the public Begin overload.
        /// </summary>
        private System.IAsyncResult OnBeginGetRenderResource(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Format = ((string)(inValues[0]));
            string DeviceInfo = ((string)(inValues[1]));
            return this.BeginGetRenderResource(Format, DeviceInfo, callback, asyncState);
        }
        
        /// <summary>
        /// End adapter. Result and MimeType start at their null defaults and are overwritten by the
        /// End call, then returned in the order Result, MimeType, header as the completion Results.
        /// </summary>
        private object[] OnEndGetRenderResource(System.IAsyncResult result) {
            byte[] Result = this.GetDefaultValueForInitialization<byte[]>();
            string MimeType = this.GetDefaultValueForInitialization<string>();
            ServerInfoHeader retVal = this.EndGetRenderResource(result, out Result, out MimeType);
            return new object[] {
                    Result,
                    MimeType,
                    retVal};
        }
    }
}
