/*
 * Client-side wrappers for a set of SOAP operations (job listing and cancelling, plus creating,
 * reading, updating, enabling and disabling data sources and assigning them to items), each
 * forwarded to the WCF channel held by ClientBase. Most operations come in layers: an interface
 * method that passes a request/response message object to base.Channel, a public overload that
 * builds the request from plain arguments and unpacks the response into out parameters and a
 * returned ServerInfoHeader, and a Begin/End pair built the same way. The event-style *Async
 * methods sit on top of the Begin/End pair through ClientBase.InvokeAsync. InvokeAsync calls an
 * OnBegin* adapter that unpacks an object[] of arguments, then an OnEnd* adapter that packs the
 * results back into an object[], then an On*Completed handler that raises the public *Completed
 * event. The three adapter delegates for each operation are cached in instance fields on first use
 * and reused by later calls on the same client.
 */
namespace BELVIVAN.ImportServices.ReportingServiceWPF {

    public partial class ReportingService2005SoapClient : System.ServiceModel.ClientBase<ReportingService2005Soap>, ReportingService2005Soap {

        /// <summary>
        /// Interface form of the ListJobs end step: hands the IAsyncResult to the channel and
        /// returns the whole response message, leaving the caller to pull out the jobs and header.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ListJobsResponse ReportingService2005Soap.EndListJobs(System.IAsyncResult result) {
            return base.Channel.EndListJobs(result);
        }

        /// <summary>
        /// Friendlier end step for ListJobs: splits the response message into the Jobs array (out)
        /// and the ServerInfoHeader (return value).
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ServerInfoHeader EndListJobs(System.IAsyncResult result, out Job[] Jobs) {
            // The interface method is implemented explicitly, so it can only be reached through a
            // ReportingService2005Soap-typed reference. This class has no public one-argument
            // EndListJobs that the cast could otherwise be bypassed for.
            ListJobsResponse retVal = ((ReportingService2005Soap)(this)).EndListJobs(result);
            Jobs = retVal.Jobs;
            return retVal.ServerInfoHeader;
        }

        /// <summary>
        /// Begin adapter for InvokeAsync. ListJobs takes no inputs, so inValues is ignored;
        /// ListJobsAsync passes null for it.
        /// </summary>
        private System.IAsyncResult OnBeginListJobs(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginListJobs(callback, asyncState);
        }

        /// <summary>
        /// End adapter for InvokeAsync: finishes the call and returns its outputs as an object[] in
        /// the fixed order [jobs, header]. The completed-event args receive this array unchanged,
        /// so reordering it changes what their consumers see.
        /// </summary>
        private object[] OnEndListJobs(System.IAsyncResult result) {
            // GetDefaultValueForInitialization returns default(T), here null. The out argument on
            // the next line overwrites it, so this only gives the local a value before use.
            Job[] jobs = this.GetDefaultValueForInitialization<Job[]>();
            ServerInfoHeader retVal = this.EndListJobs(result, out jobs);
            return new object[] {
                    jobs,
                    retVal};
        }

        /// <summary>
        /// Completion handler that InvokeAsync posts through the synchronization context captured
        /// when the call began, so under WPF it runs on the thread that started the call. If
        /// nothing is subscribed to ListJobsCompleted, the results, including any error, are
        /// dropped.
        /// </summary>
        private void OnListJobsCompleted(object state) {
            if ((this.ListJobsCompleted != null)) {
                // InvokeAsync always passes its own InvokeAsyncCompletedEventArgs as state.
                // Results, Error, Cancelled and UserState are copied into the operation-specific
                // args type.
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.ListJobsCompleted(this, new ListJobsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Starts ListJobs without a user state token, so handlers see null UserState.
        /// </summary>
        public void ListJobsAsync() {
            this.ListJobsAsync(null);
        }

        /// <summary>
        /// Event-based entry point: returns at once, and the outcome arrives via ListJobsCompleted.
        /// userState comes back in the event args, which lets a handler tell overlapping calls
        /// apart.
        /// </summary>
        public void ListJobsAsync(object userState) {
            // The three delegates are created on the first call and kept in fields, so later calls
            // reuse the same instances instead of allocating new ones.
            if ((this.onBeginListJobsDelegate == null)) {
                this.onBeginListJobsDelegate = new BeginOperationDelegate(this.OnBeginListJobs);
            }
            if ((this.onEndListJobsDelegate == null)) {
                this.onEndListJobsDelegate = new EndOperationDelegate(this.OnEndListJobs);
            }
            if ((this.onListJobsCompletedDelegate == null)) {
                this.onListJobsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnListJobsCompleted);
            }
            // No input values are passed (null), which matches OnBeginListJobs ignoring its
            // inValues argument.
            base.InvokeAsync(this.onBeginListJobsDelegate, null, this.onEndListJobsDelegate, this.onListJobsCompletedDelegate, userState);
        }

        /// <summary>
        /// Interface form of CancelJob: a blocking call through the channel that takes and returns
        /// message-contract objects.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CancelJobResponse ReportingService2005Soap.CancelJob(CancelJobRequest request) {
            return base.Channel.CancelJob(request);
        }

        /// <summary>
        /// Blocking CancelJob: wraps JobID in a request, sends it, and splits the response into the
        /// bool result (out) and the server header (return value).
        /// </summary>
        public ServerInfoHeader CancelJob(string JobID, out bool CancelJobResult) {
            CancelJobRequest inValue = new CancelJobRequest();
            inValue.JobID = JobID;
            // The cast routes the call to the explicit interface implementation above rather than
            // recursing into this overload.
            CancelJobResponse retVal = ((ReportingService2005Soap)(this)).CancelJob(inValue);
            CancelJobResult = retVal.CancelJobResult;
            return retVal.ServerInfoHeader;
        }

        /// <summary>
        /// Interface form of the CancelJob begin step. It starts the channel call; completion is
        /// signalled through callback or by waiting on the returned IAsyncResult.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginCancelJob(CancelJobRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCancelJob(request, callback, asyncState);
        }

        /// <summary>
        /// Begin step taking a plain JobID. It builds the request here, so the matching
        /// EndCancelJob only needs the IAsyncResult.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginCancelJob(string JobID, System.AsyncCallback callback, object asyncState) {
            CancelJobRequest inValue = new CancelJobRequest();
            inValue.JobID = JobID;
            return ((ReportingService2005Soap)(this)).BeginCancelJob(inValue, callback, asyncState);
        }

        /// <summary>
        /// Interface form of the CancelJob end step; it must receive the IAsyncResult returned by
        /// the matching begin step.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CancelJobResponse ReportingService2005Soap.EndCancelJob(System.IAsyncResult result) {
            return base.Channel.EndCancelJob(result);
        }

        /// <summary>
        /// End step that unwraps the response into CancelJobResult and the returned
        /// ServerInfoHeader.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ServerInfoHeader EndCancelJob(System.IAsyncResult result, out bool CancelJobResult) {
            CancelJobResponse retVal = ((ReportingService2005Soap)(this)).EndCancelJob(result);
            CancelJobResult = retVal.CancelJobResult;
            return retVal.ServerInfoHeader;
        }

        /// <summary>
        /// Unpacks the single argument that CancelJobAsync placed at index 0 of inValues. A
        /// non-string there would make the cast throw.
        /// </summary>
        private System.IAsyncResult OnBeginCancelJob(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string jobID = ((string)(inValues[0]));
            return this.BeginCancelJob(jobID, callback, asyncState);
        }

        /// <summary>
        /// Packs the outputs as [cancelJobResult, header]. The local starts as default(bool),
        /// false, but the out call always replaces it before the array is built.
        /// </summary>
        private object[] OnEndCancelJob(System.IAsyncResult result) {
            bool cancelJobResult = this.GetDefaultValueForInitialization<bool>();
            ServerInfoHeader retVal = this.EndCancelJob(result, out cancelJobResult);
            return new object[] {
                    cancelJobResult,
                    retVal};
        }

        /// <summary>
        /// Raises CancelJobCompleted when someone is subscribed. Without a subscriber the outcome
        /// is discarded.
        /// </summary>
        private void OnCancelJobCompleted(object state) {
            if ((this.CancelJobCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.CancelJobCompleted(this, new CancelJobCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Overload without a user state token; it delegates with null.
        /// </summary>
        public void CancelJobAsync(string JobID) {
            this.CancelJobAsync(JobID, null);
        }

        /// <summary>
        /// Event-based CancelJob. Results, error or cancellation arrive through CancelJobCompleted
        /// rather than as a return value.
        /// </summary>
        public void CancelJobAsync(string JobID, object userState) {
            if ((this.onBeginCancelJobDelegate == null)) {
                this.onBeginCancelJobDelegate = new BeginOperationDelegate(this.OnBeginCancelJob);
            }
            if ((this.onEndCancelJobDelegate == null)) {
                this.onEndCancelJobDelegate = new EndOperationDelegate(this.OnEndCancelJob);
            }
            if ((this.onCancelJobCompletedDelegate == null)) {
                this.onCancelJobCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCancelJobCompleted);
            }
            // JobID travels boxed in a one-element array; OnBeginCancelJob reads it back from
            // index 0.
            base.InvokeAsync(this.onBeginCancelJobDelegate, new object[] {
                        JobID}, this.onEndCancelJobDelegate, this.onCancelJobCompletedDelegate, userState);
        }

        /// <summary>
        /// Interface form of CreateDataSource: forwards the full request message to the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CreateDataSourceResponse ReportingService2005Soap.CreateDataSource(CreateDataSourceRequest request) {
            return base.Channel.CreateDataSource(request);
        }

        /// <summary>
        /// Blocking CreateDataSource: copies all six arguments onto one request. The response
        /// carries only the server header back, so that is what is returned. Overwrite is passed
        /// through unchanged for the server to act on.
        /// </summary>
        public ServerInfoHeader CreateDataSource(BatchHeader BatchHeader, string DataSource, string Parent, bool Overwrite, DataSourceDefinition Definition, Property[] Properties) {
            CreateDataSourceRequest inValue = new CreateDataSourceRequest();
            inValue.BatchHeader = BatchHeader;
            inValue.DataSource = DataSource;
            inValue.Parent = Parent;
            inValue.Overwrite = Overwrite;
            inValue.Definition = Definition;
            inValue.Properties = Properties;
            // The response message is read for ServerInfoHeader only; no other output exists for
            // this operation.
            return ((ReportingService2005Soap)(this)).CreateDataSource(inValue).ServerInfoHeader;
        }

        /// <summary>
        /// Interface form of the CreateDataSource begin step.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginCreateDataSource(CreateDataSourceRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCreateDataSource(request, callback, asyncState);
        }

        /// <summary>
        /// Begin step that assembles the same request as the blocking overload before starting the
        /// channel call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginCreateDataSource(BatchHeader BatchHeader, string DataSource, string Parent, bool Overwrite, DataSourceDefinition Definition, Property[] Properties, System.AsyncCallback callback, object asyncState) {
            CreateDataSourceRequest inValue = new CreateDataSourceRequest();
            inValue.BatchHeader = BatchHeader;
            inValue.DataSource = DataSource;
            inValue.Parent = Parent;
            inValue.Overwrite = Overwrite;
            inValue.Definition = Definition;
            inValue.Properties = Properties;
            return ((ReportingService2005Soap)(this)).BeginCreateDataSource(inValue, callback, asyncState);
        }

        /// <summary>
        /// Interface form of the CreateDataSource end step.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CreateDataSourceResponse ReportingService2005Soap.EndCreateDataSource(System.IAsyncResult result) {
            return base.Channel.EndCreateDataSource(result);
        }

        /// <summary>
        /// End step returning just the ServerInfoHeader, since creation yields no other data.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ServerInfoHeader EndCreateDataSource(System.IAsyncResult result) {
            return ((ReportingService2005Soap)(this)).EndCreateDataSource(result).ServerInfoHeader;
        }

        /// <summary>
        /// Reverses the packing done in CreateDataSourceAsync: indices 0 to 5 hold batch header,
        /// path, parent, overwrite flag, definition and properties, in that order. For example, a
        /// call with ("Sales", "/Shared", true, ...) puts "Sales" at 1, "/Shared" at 2 and a boxed
        /// true at 3.
        /// </summary>
        private System.IAsyncResult OnBeginCreateDataSource(object[] inValues, System.AsyncCallback callback, object asyncState) {
            BatchHeader batchHeader = ((BatchHeader)(inValues[0]));
            string dataSource = ((string)(inValues[1]));
            string parent = ((string)(inValues[2]));
            // Unboxes the flag. CreateDataSourceAsync always stores a boxed bool here, so the cast
            // matches. Moving it to another index would make this line throw InvalidCastException
            // or read the wrong value.
            bool overwrite = ((bool)(inValues[3]));
            DataSourceDefinition definition = ((DataSourceDefinition)(inValues[4]));
            Property[] properties = ((Property[])(inValues[5]));
            return this.BeginCreateDataSource(batchHeader, dataSource, parent, overwrite, definition, properties, callback, asyncState);
        }

        /// <summary>
        /// Returns a one-element result array holding the header.
        /// </summary>
        private object[] OnEndCreateDataSource(System.IAsyncResult result) {
            ServerInfoHeader retVal = this.EndCreateDataSource(result);
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// Raises CreateDataSourceCompleted if a handler is attached; otherwise the outcome is
        /// silently dropped.
        /// </summary>
        private void OnCreateDataSourceCompleted(object state) {
            if ((this.CreateDataSourceCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.CreateDataSourceCompleted(this, new CreateDataSourceCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Convenience overload that passes a null user state.
        /// </summary>
        public void CreateDataSourceAsync(BatchHeader BatchHeader, string DataSource, string Parent, bool Overwrite, DataSourceDefinition Definition, Property[] Properties) {
            this.CreateDataSourceAsync(BatchHeader, DataSource, Parent, Overwrite, Definition, Properties, null);
        }

        /// <summary>
        /// Event-based CreateDataSource. Each call packs its own argument array, so concurrent
        /// calls do not share inputs, though they do share the cached delegates.
        /// </summary>
        public void CreateDataSourceAsync(BatchHeader BatchHeader, string DataSource, string Parent, bool Overwrite, DataSourceDefinition Definition, Property[] Properties, object userState) {
            if ((this.onBeginCreateDataSourceDelegate == null)) {
                this.onBeginCreateDataSourceDelegate = new BeginOperationDelegate(this.OnBeginCreateDataSource);
            }
            if ((this.onEndCreateDataSourceDelegate == null)) {
                this.onEndCreateDataSourceDelegate = new EndOperationDelegate(this.OnEndCreateDataSource);
            }
            if ((this.onCreateDataSourceCompletedDelegate == null)) {
                this.onCreateDataSourceCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateDataSourceCompleted);
            }
            // The order of this array is the contract with OnBeginCreateDataSource, which reads it
            // by position. Adding or reordering parameters means changing both places together.
            base.InvokeAsync(this.onBeginCreateDataSourceDelegate, new object[] {
                        BatchHeader,
                        DataSource,
                        Parent,
                        Overwrite,
                        Definition,
                        Properties}, this.onEndCreateDataSourceDelegate, this.onCreateDataSourceCompletedDelegate, userState);
        }

        /// <summary>
        /// Interface form of GetDataSourceContents.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetDataSourceContentsResponse ReportingService2005Soap.GetDataSourceContents(GetDataSourceContentsRequest request) {
            return base.Channel.GetDataSourceContents(request);
        }

        /// <summary>
        /// Blocking read of a data source definition: the definition comes back through the out
        /// parameter, and the server header as the return value.
        /// </summary>
        public ServerInfoHeader GetDataSourceContents(string DataSource, out DataSourceDefinition Definition) {
            GetDataSourceContentsRequest inValue = new GetDataSourceContentsRequest();
            inValue.DataSource = DataSource;
            GetDataSourceContentsResponse retVal = ((ReportingService2005Soap)(this)).GetDataSourceContents(inValue);
            Definition = retVal.Definition;
            return retVal.ServerInfoHeader;
        }

        /// <summary>
        /// Interface form of the GetDataSourceContents begin step.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginGetDataSourceContents(GetDataSourceContentsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetDataSourceContents(request, callback, asyncState);
        }

        /// <summary>
        /// Begin step that builds the request from the data source path.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetDataSourceContents(string DataSource, System.AsyncCallback callback, object asyncState) {
            GetDataSourceContentsRequest inValue = new GetDataSourceContentsRequest();
            inValue.DataSource = DataSource;
            return ((ReportingService2005Soap)(this)).BeginGetDataSourceContents(inValue, callback, asyncState);
        }

        /// <summary>
        /// Interface form of the GetDataSourceContents end step.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetDataSourceContentsResponse ReportingService2005Soap.EndGetDataSourceContents(System.IAsyncResult result) {
            return base.Channel.EndGetDataSourceContents(result);
        }

        /// <summary>
        /// End step that copies the definition from the response into the out parameter and returns
        /// the header.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ServerInfoHeader EndGetDataSourceContents(System.IAsyncResult result, out DataSourceDefinition Definition) {
            GetDataSourceContentsResponse retVal = ((ReportingService2005Soap)(this)).EndGetDataSourceContents(result);
            Definition = retVal.Definition;
            return retVal.ServerInfoHeader;
        }

        /// <summary>
        /// Reads the path stored at index 0 by GetDataSourceContentsAsync.
        /// </summary>
        private System.IAsyncResult OnBeginGetDataSourceContents(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string dataSource = ((string)(inValues[0]));
            return this.BeginGetDataSourceContents(dataSource, callback, asyncState);
        }

        /// <summary>
        /// Packs [definition, header]; the definition comes first, matching the order used by the
        /// other End adapters with outputs.
        /// </summary>
        private object[] OnEndGetDataSourceContents(System.IAsyncResult result) {
            // Starts as default(DataSourceDefinition), which is null for a reference type. The out
            // call then assigns the value read from the response.
            DataSourceDefinition definition = this.GetDefaultValueForInitialization<DataSourceDefinition>();
            ServerInfoHeader retVal = this.EndGetDataSourceContents(result, out definition);
            return new object[] {
                    definition,
                    retVal};
        }

        /// <summary>
        /// Raises GetDataSourceContentsCompleted with the packed results when subscribed.
        /// </summary>
        private void OnGetDataSourceContentsCompleted(object state) {
            if ((this.GetDataSourceContentsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetDataSourceContentsCompleted(this, new GetDataSourceContentsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Overload with a null user state.
        /// </summary>
        public void GetDataSourceContentsAsync(string DataSource) {
            this.GetDataSourceContentsAsync(DataSource, null);
        }

        /// <summary>
        /// Event-based read. The definition reaches the handler through the event args built from
        /// the result array.
        /// </summary>
        public void GetDataSourceContentsAsync(string DataSource, object userState) {
            if ((this.onBeginGetDataSourceContentsDelegate == null)) {
                this.onBeginGetDataSourceContentsDelegate = new BeginOperationDelegate(this.OnBeginGetDataSourceContents);
            }
            if ((this.onEndGetDataSourceContentsDelegate == null)) {
                this.onEndGetDataSourceContentsDelegate = new EndOperationDelegate(this.OnEndGetDataSourceContents);
            }
            if ((this.onGetDataSourceContentsCompletedDelegate == null)) {
                this.onGetDataSourceContentsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetDataSourceContentsCompleted);
            }
            // Only the path is packed; index 0 is what OnBeginGetDataSourceContents reads.
            base.InvokeAsync(this.onBeginGetDataSourceContentsDelegate, new object[] {
                        DataSource}, this.onEndGetDataSourceContentsDelegate, this.onGetDataSourceContentsCompletedDelegate, userState);
        }

        /// <summary>
        /// Interface form of SetDataSourceContents.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetDataSourceContentsResponse ReportingService2005Soap.SetDataSourceContents(SetDataSourceContentsRequest request) {
            return base.Channel.SetDataSourceContents(request);
        }

        /// <summary>
        /// Blocking update of an existing data source's definition. Only the server header is
        /// returned.
        /// </summary>
        public ServerInfoHeader SetDataSourceContents(BatchHeader BatchHeader, string DataSource, DataSourceDefinition Definition) {
            SetDataSourceContentsRequest inValue = new SetDataSourceContentsRequest();
            inValue.BatchHeader = BatchHeader;
            inValue.DataSource = DataSource;
            inValue.Definition = Definition;
            return ((ReportingService2005Soap)(this)).SetDataSourceContents(inValue).ServerInfoHeader;
        }

        /// <summary>
        /// Interface form of the SetDataSourceContents begin step.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginSetDataSourceContents(SetDataSourceContentsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetDataSourceContents(request, callback, asyncState);
        }

        /// <summary>
        /// Begin step that fills the request with batch header, path and definition.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetDataSourceContents(BatchHeader BatchHeader, string DataSource, DataSourceDefinition Definition, System.AsyncCallback callback, object asyncState) {
            SetDataSourceContentsRequest inValue = new SetDataSourceContentsRequest();
            inValue.BatchHeader = BatchHeader;
            inValue.DataSource = DataSource;
            inValue.Definition = Definition;
            return ((ReportingService2005Soap)(this)).BeginSetDataSourceContents(inValue, callback, asyncState);
        }

        /// <summary>
        /// Interface form of the SetDataSourceContents end step.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetDataSourceContentsResponse ReportingService2005Soap.EndSetDataSourceContents(System.IAsyncResult result) {
            return base.Channel.EndSetDataSourceContents(result);
        }

        /// <summary>
        /// End step returning only the header from the response.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ServerInfoHeader EndSetDataSourceContents(System.IAsyncResult result) {
            return ((ReportingService2005Soap)(this)).EndSetDataSourceContents(result).ServerInfoHeader;
        }

        /// <summary>
        /// Unpacks batch header (0), path (1) and definition (2) in the order
        /// SetDataSourceContentsAsync stored them.
        /// </summary>
        private System.IAsyncResult OnBeginSetDataSourceContents(object[] inValues, System.AsyncCallback callback, object asyncState) {
            BatchHeader batchHeader = ((BatchHeader)(inValues[0]));
            string dataSource = ((string)(inValues[1]));
            DataSourceDefinition definition = ((DataSourceDefinition)(inValues[2]));
            return this.BeginSetDataSourceContents(batchHeader, dataSource, definition, callback, asyncState);
        }

        /// <summary>
        /// Wraps the header as the only entry of the result array.
        /// </summary>
        private object[] OnEndSetDataSourceContents(System.IAsyncResult result) {
            ServerInfoHeader retVal = this.EndSetDataSourceContents(result);
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// Raises SetDataSourceContentsCompleted when subscribed.
        /// </summary>
        private void OnSetDataSourceContentsCompleted(object state) {
            if ((this.SetDataSourceContentsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.SetDataSourceContentsCompleted(this, new SetDataSourceContentsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Overload with a null user state.
        /// </summary>
        public void SetDataSourceContentsAsync(BatchHeader BatchHeader, string DataSource, DataSourceDefinition Definition) {
            this.SetDataSourceContentsAsync(BatchHeader, DataSource, Definition, null);
        }

        /// <summary>
        /// Event-based update: lazily caches its three adapters, then hands off to InvokeAsync.
        /// </summary>
        public void SetDataSourceContentsAsync(BatchHeader BatchHeader, string DataSource, DataSourceDefinition Definition, object userState) {
            if ((this.onBeginSetDataSourceContentsDelegate == null)) {
                this.onBeginSetDataSourceContentsDelegate = new BeginOperationDelegate(this.OnBeginSetDataSourceContents);
            }
            if ((this.onEndSetDataSourceContentsDelegate == null)) {
                this.onEndSetDataSourceContentsDelegate = new EndOperationDelegate(this.OnEndSetDataSourceContents);
            }
            if ((this.onSetDataSourceContentsCompletedDelegate == null)) {
                this.onSetDataSourceContentsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetDataSourceContentsCompleted);
            }
            // The three values must stay in this order to match the indices in
            // OnBeginSetDataSourceContents.
            base.InvokeAsync(this.onBeginSetDataSourceContentsDelegate, new object[] {
                        BatchHeader,
                        DataSource,
                        Definition}, this.onEndSetDataSourceContentsDelegate, this.onSetDataSourceContentsCompletedDelegate, userState);
        }

        /// <summary>
        /// Interface form of EnableDataSource.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        EnableDataSourceResponse ReportingService2005Soap.EnableDataSource(EnableDataSourceRequest request) {
            return base.Channel.EnableDataSource(request);
        }

        /// <summary>
        /// Blocking enable call taking a batch header and a data source path; returns the server
        /// header.
        /// </summary>
        public ServerInfoHeader EnableDataSource(BatchHeader BatchHeader, string DataSource) {
            EnableDataSourceRequest inValue = new EnableDataSourceRequest();
            inValue.BatchHeader = BatchHeader;
            inValue.DataSource = DataSource;
            return ((ReportingService2005Soap)(this)).EnableDataSource(inValue).ServerInfoHeader;
        }

        /// <summary>
        /// Interface form of the EnableDataSource begin step.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginEnableDataSource(EnableDataSourceRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginEnableDataSource(request, callback, asyncState);
        }

        /// <summary>
        /// Begin step that builds the enable request from plain arguments.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginEnableDataSource(BatchHeader BatchHeader, string DataSource, System.AsyncCallback callback, object asyncState) {
            EnableDataSourceRequest inValue = new EnableDataSourceRequest();
            inValue.BatchHeader = BatchHeader;
            inValue.DataSource = DataSource;
            return ((ReportingService2005Soap)(this)).BeginEnableDataSource(inValue, callback, asyncState);
        }

        /// <summary>
        /// Interface form of the EnableDataSource end step.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        EnableDataSourceResponse ReportingService2005Soap.EndEnableDataSource(System.IAsyncResult result) {
            return base.Channel.EndEnableDataSource(result);
        }

        /// <summary>
        /// End step that returns only the header.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ServerInfoHeader EndEnableDataSource(System.IAsyncResult result) {
            return ((ReportingService2005Soap)(this)).EndEnableDataSource(result).ServerInfoHeader;
        }

        /// <summary>
        /// Index 0 is the batch header and index 1 the path, as packed by EnableDataSourceAsync.
        /// </summary>
        private System.IAsyncResult OnBeginEnableDataSource(object[] inValues, System.AsyncCallback callback, object asyncState) {
            BatchHeader batchHeader = ((BatchHeader)(inValues[0]));
            string dataSource = ((string)(inValues[1]));
            return this.BeginEnableDataSource(batchHeader, dataSource, callback, asyncState);
        }

        /// <summary>
        /// One-element result array holding the header.
        /// </summary>
        private object[] OnEndEnableDataSource(System.IAsyncResult result) {
            ServerInfoHeader retVal = this.EndEnableDataSource(result);
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// Raises EnableDataSourceCompleted if subscribed; otherwise the outcome is dropped.
        /// </summary>
        private void OnEnableDataSourceCompleted(object state) {
            if ((this.EnableDataSourceCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.EnableDataSourceCompleted(this, new EnableDataSourceCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Overload with a null user state.
        /// </summary>
        public void EnableDataSourceAsync(BatchHeader BatchHeader, string DataSource) {
            this.EnableDataSourceAsync(BatchHeader, DataSource, null);
        }

        /// <summary>
        /// Event-based enable, following the same cache-then-InvokeAsync sequence as the other
        /// *Async methods.
        /// </summary>
        public void EnableDataSourceAsync(BatchHeader BatchHeader, string DataSource, object userState) {
            if ((this.onBeginEnableDataSourceDelegate == null)) {
                this.onBeginEnableDataSourceDelegate = new BeginOperationDelegate(this.OnBeginEnableDataSource);
            }
            if ((this.onEndEnableDataSourceDelegate == null)) {
                this.onEndEnableDataSourceDelegate = new EndOperationDelegate(this.OnEndEnableDataSource);
            }
            if ((this.onEnableDataSourceCompletedDelegate == null)) {
                this.onEnableDataSourceCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnEnableDataSourceCompleted);
            }
            // Packs [BatchHeader, DataSource], matching the reads in OnBeginEnableDataSource.
            base.InvokeAsync(this.onBeginEnableDataSourceDelegate, new object[] {
                        BatchHeader,
                        DataSource}, this.onEndEnableDataSourceDelegate, this.onEnableDataSourceCompletedDelegate, userState);
        }

        /// <summary>
        /// Interface form of DisableDataSource.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DisableDataSourceResponse ReportingService2005Soap.DisableDataSource(DisableDataSourceRequest request) {
            return base.Channel.DisableDataSource(request);
        }

        /// <summary>
        /// Blocking disable call with the same argument shape as EnableDataSource, but built on its
        /// own request type.
        /// </summary>
        public ServerInfoHeader DisableDataSource(BatchHeader BatchHeader, string DataSource) {
            DisableDataSourceRequest inValue = new DisableDataSourceRequest();
            inValue.BatchHeader = BatchHeader;
            inValue.DataSource = DataSource;
            return ((ReportingService2005Soap)(this)).DisableDataSource(inValue).ServerInfoHeader;
        }

        /// <summary>
        /// Interface form of the DisableDataSource begin step.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginDisableDataSource(DisableDataSourceRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDisableDataSource(request, callback, asyncState);
        }

        /// <summary>
        /// Begin step that builds the disable request.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginDisableDataSource(BatchHeader BatchHeader, string DataSource, System.AsyncCallback callback, object asyncState) {
            DisableDataSourceRequest inValue = new DisableDataSourceRequest();
            inValue.BatchHeader = BatchHeader;
            inValue.DataSource = DataSource;
            return ((ReportingService2005Soap)(this)).BeginDisableDataSource(inValue, callback, asyncState);
        }

        /// <summary>
        /// Interface form of the DisableDataSource end step.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DisableDataSourceResponse ReportingService2005Soap.EndDisableDataSource(System.IAsyncResult result) {
            return base.Channel.EndDisableDataSource(result);
        }

        /// <summary>
        /// End step that returns only the header.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ServerInfoHeader EndDisableDataSource(System.IAsyncResult result) {
            return ((ReportingService2005Soap)(this)).EndDisableDataSource(result).ServerInfoHeader;
        }

        /// <summary>
        /// Reads batch header and path back from indices 0 and 1.
        /// </summary>
        private System.IAsyncResult OnBeginDisableDataSource(object[] inValues, System.AsyncCallback callback, object asyncState) {
            BatchHeader batchHeader = ((BatchHeader)(inValues[0]));
            string dataSource = ((string)(inValues[1]));
            return this.BeginDisableDataSource(batchHeader, dataSource, callback, asyncState);
        }

        /// <summary>
        /// One-element result array holding the header.
        /// </summary>
        private object[] OnEndDisableDataSource(System.IAsyncResult result) {
            ServerInfoHeader retVal = this.EndDisableDataSource(result);
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// Raises DisableDataSourceCompleted if subscribed.
        /// </summary>
        private void OnDisableDataSourceCompleted(object state) {
            if ((this.DisableDataSourceCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.DisableDataSourceCompleted(this, new DisableDataSourceCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Overload with a null user state.
        /// </summary>
        public void DisableDataSourceAsync(BatchHeader BatchHeader, string DataSource) {
            this.DisableDataSourceAsync(BatchHeader, DataSource, null);
        }

        /// <summary>
        /// Event-based disable, using the same delegate caching and InvokeAsync hand-off as the
        /// others.
        /// </summary>
        public void DisableDataSourceAsync(BatchHeader BatchHeader, string DataSource, object userState) {
            if ((this.onBeginDisableDataSourceDelegate == null)) {
                this.onBeginDisableDataSourceDelegate = new BeginOperationDelegate(this.OnBeginDisableDataSource);
            }
            if ((this.onEndDisableDataSourceDelegate == null)) {
                this.onEndDisableDataSourceDelegate = new EndOperationDelegate(this.OnEndDisableDataSource);
            }
            if ((this.onDisableDataSourceCompletedDelegate == null)) {
                this.onDisableDataSourceCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDisableDataSourceCompleted);
            }
            // Packs [BatchHeader, DataSource] for OnBeginDisableDataSource.
            base.InvokeAsync(this.onBeginDisableDataSourceDelegate, new object[] {
                        BatchHeader,
                        DataSource}, this.onEndDisableDataSourceDelegate, this.onDisableDataSourceCompletedDelegate, userState);
        }

        /// <summary>
        /// Interface form of SetItemDataSources.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetItemDataSourcesResponse ReportingService2005Soap.SetItemDataSources(SetItemDataSourcesRequest request) {
            return base.Channel.SetItemDataSources(request);
        }

        /// <summary>
        /// Blocking call that assigns the given DataSource array to the item at the given path; the
        /// array is placed on the request as passed.
        /// </summary>
        public ServerInfoHeader SetItemDataSources(BatchHeader BatchHeader, string Item, DataSource[] DataSources) {
            SetItemDataSourcesRequest inValue = new SetItemDataSourcesRequest();
            inValue.BatchHeader = BatchHeader;
            inValue.Item = Item;
            inValue.DataSources = DataSources;
            return ((ReportingService2005Soap)(this)).SetItemDataSources(inValue).ServerInfoHeader;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginSetItemDataSources(SetItemDataSourcesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetItemDataSources(request, callback, asyncState);
        }

        /// <summary>
        /// Begin step for SetItemDataSources that builds the same request as the blocking overload
        /// and starts the channel call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetItemDataSources(BatchHeader BatchHeader, string Item, DataSource[] DataSources, System.AsyncCallback callback, object asyncState) {
            SetItemDataSourcesRequest inValue = new SetItemDataSourcesRequest();
            inValue.BatchHeader = BatchHeader;
            inValue.Item = Item;
            inValue.DataSources = DataSources;
            return ((ReportingService2005Soap)(this)).BeginSetItemDataSources(inValue, callback, asyncState);
        }
    }
}
