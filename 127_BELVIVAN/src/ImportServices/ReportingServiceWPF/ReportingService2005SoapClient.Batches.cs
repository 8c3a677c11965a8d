/*
 * Wraps a WCF channel for the report server's SOAP contract in a client that offers each operation
 * in three shapes: a blocking call, a Begin/End pair, and an event-based Async method. The
 * explicit interface members send a request message object straight to base.Channel. The public
 * members build that request from plain arguments, then split the response into out parameters
 * plus a returned ServerInfoHeader. The Async methods hand OnBegin, OnEnd and OnCompleted adapters
 * to ClientBase.InvokeAsync, which starts the call, packs the results into an object array and
 * raises the matching Completed event; each adapter delegate is created on first use and kept in a
 * field.
 */
namespace BELVIVAN.ImportServices.ReportingServiceWPF
{
    public partial class ReportingService2005SoapClient : System.ServiceModel.ClientBase<ReportingService2005Soap>, ReportingService2005Soap
    {
        
        /// <summary>
        /// Initializes a new instance of the <see cref="ReportingService2005SoapClient"/> class.
        /// </summary>
        public ReportingService2005SoapClient()
        {
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="ReportingService2005SoapClient"/> class.
        /// </summary>
        /// <param name="endpointConfigurationName">The endpoint configuration name</param>
        public ReportingService2005SoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName)
        {
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="ReportingService2005SoapClient"/> class.
        /// </summary>
        /// <param name="endpointConfigurationName">The endpoint configuration name</param>
        /// <param name="remoteAddress">The remote address</param>
        public ReportingService2005SoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="ReportingService2005SoapClient"/> class.
        /// </summary>
        /// <param name="endpointConfigurationName">The endpoint configuration name</param>
        /// <param name="remoteAddress">The remote address</param>
        public ReportingService2005SoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="ReportingService2005SoapClient"/> class.
        /// </summary>
        /// <param name="binding">The binding to use</param>
        /// <param name="remoteAddress">The remote address</param>
        public ReportingService2005SoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress)
        {
        }
        
        /// <summary>
        /// Completed events are raised through the synchronization context that
        /// ClientBase.InvokeAsync captures when the Async method is called. A WPF caller on the UI
        /// thread therefore gets its handler on that thread. A handler attached after the call
        /// starts still receives the result, because the null check happens only at completion.
        /// </summary>
        public event System.EventHandler<ListSecureMethodsCompletedEventArgs> ListSecureMethodsCompleted;
        
        /// <summary>
        /// Raised when CreateBatchAsync finishes. The event args are built from a two-element
        /// result array whose first element is the batch ID and whose second is the
        /// ServerInfoHeader.
        /// </summary>
        public event System.EventHandler<CreateBatchCompletedEventArgs> CreateBatchCompleted;
        
        /// <summary>
        /// Raised when CancelBatchAsync finishes. Its result array holds only the ServerInfoHeader,
        /// because the cancel response carries no other payload.
        /// </summary>
        public event System.EventHandler<CancelBatchCompletedEventArgs> CancelBatchCompleted;
        
        /// <summary>
        /// Raised when ExecuteBatchAsync finishes. As with cancel, the single result element is the
        /// ServerInfoHeader.
        /// </summary>
        public event System.EventHandler<ExecuteBatchCompletedEventArgs> ExecuteBatchCompleted;
        
        /// <summary>
        /// Raised when GetSystemPropertiesAsync finishes. The result array holds the returned
        /// property values first and the ServerInfoHeader second.
        /// </summary>
        public event System.EventHandler<GetSystemPropertiesCompletedEventArgs> GetSystemPropertiesCompleted;
        
        public event System.EventHandler<SetSystemPropertiesCompletedEventArgs> SetSystemPropertiesCompleted;
        
        public event System.EventHandler<DeleteItemCompletedEventArgs> DeleteItemCompleted;
        
        public event System.EventHandler<MoveItemCompletedEventArgs> MoveItemCompleted;
        
        public event System.EventHandler<ListChildrenCompletedEventArgs> ListChildrenCompleted;
        
        public event System.EventHandler<ListDependentItemsCompletedEventArgs> ListDependentItemsCompleted;
        
        public event System.EventHandler<GetPropertiesCompletedEventArgs> GetPropertiesCompleted;
        
        public event System.EventHandler<SetPropertiesCompletedEventArgs> SetPropertiesCompleted;
        
        public event System.EventHandler<GetItemTypeCompletedEventArgs> GetItemTypeCompleted;
        
        public event System.EventHandler<CreateFolderCompletedEventArgs> CreateFolderCompleted;
        
        public event System.EventHandler<CreateReportCompletedEventArgs> CreateReportCompleted;
        
        public event System.EventHandler<GetReportDefinitionCompletedEventArgs> GetReportDefinitionCompleted;
        
        public event System.EventHandler<SetReportDefinitionCompletedEventArgs> SetReportDefinitionCompleted;
        
        public event System.EventHandler<CreateResourceCompletedEventArgs> CreateResourceCompleted;
        
        public event System.EventHandler<SetResourceContentsCompletedEventArgs> SetResourceContentsCompleted;
        
        public event System.EventHandler<GetResourceContentsCompletedEventArgs> GetResourceContentsCompleted;
        
        public event System.EventHandler<GetReportParametersCompletedEventArgs> GetReportParametersCompleted;
        
        public event System.EventHandler<SetReportParametersCompletedEventArgs> SetReportParametersCompleted;
        
        public event System.EventHandler<CreateLinkedReportCompletedEventArgs> CreateLinkedReportCompleted;
        
        public event System.EventHandler<GetReportLinkCompletedEventArgs> GetReportLinkCompleted;
        
        public event System.EventHandler<SetReportLinkCompletedEventArgs> SetReportLinkCompleted;
        
        public event System.EventHandler<GetRenderResourceCompletedEventArgs> GetRenderResourceCompleted;
        
        public event System.EventHandler<SetExecutionOptionsCompletedEventArgs> SetExecutionOptionsCompleted;
        
        public event System.EventHandler<GetExecutionOptionsCompletedEventArgs> GetExecutionOptionsCompleted;
        
        public event System.EventHandler<SetCacheOptionsCompletedEventArgs> SetCacheOptionsCompleted;
        
        public event System.EventHandler<GetCacheOptionsCompletedEventArgs> GetCacheOptionsCompleted;
        
        public event System.EventHandler<UpdateReportExecutionSnapshotCompletedEventArgs> UpdateReportExecutionSnapshotCompleted;
        
        public event System.EventHandler<FlushCacheCompletedEventArgs> FlushCacheCompleted;
        
        public event System.EventHandler<ListJobsCompletedEventArgs> ListJobsCompleted;
        
        public event System.EventHandler<CancelJobCompletedEventArgs> CancelJobCompleted;
        
        public event System.EventHandler<CreateDataSourceCompletedEventArgs> CreateDataSourceCompleted;
        
        public event System.EventHandler<GetDataSourceContentsCompletedEventArgs> GetDataSourceContentsCompleted;
        
        public event System.EventHandler<SetDataSourceContentsCompletedEventArgs> SetDataSourceContentsCompleted;
        
        public event System.EventHandler<EnableDataSourceCompletedEventArgs> EnableDataSourceCompleted;
        
        public event System.EventHandler<DisableDataSourceCompletedEventArgs> DisableDataSourceCompleted;
        
        public event System.EventHandler<SetItemDataSourcesCompletedEventArgs> SetItemDataSourcesCompleted;
        
        public event System.EventHandler<GetItemDataSourcesCompletedEventArgs> GetItemDataSourcesCompleted;
        
        public event System.EventHandler<GetItemDataSourcePromptsCompletedEventArgs> GetItemDataSourcePromptsCompleted;
        
        public event System.EventHandler<CreateReportHistorySnapshotCompletedEventArgs> CreateReportHistorySnapshotCompleted;
        
        public event System.EventHandler<SetReportHistoryOptionsCompletedEventArgs> SetReportHistoryOptionsCompleted;
        
        public event System.EventHandler<GetReportHistoryOptionsCompletedEventArgs> GetReportHistoryOptionsCompleted;
        
        public event System.EventHandler<SetReportHistoryLimitCompletedEventArgs> SetReportHistoryLimitCompleted;
        
        public event System.EventHandler<GetReportHistoryLimitCompletedEventArgs> GetReportHistoryLimitCompleted;
        
        public event System.EventHandler<ListReportHistoryCompletedEventArgs> ListReportHistoryCompleted;
        
        public event System.EventHandler<DeleteReportHistorySnapshotCompletedEventArgs> DeleteReportHistorySnapshotCompleted;
        
        public event System.EventHandler<FindItemsCompletedEventArgs> FindItemsCompleted;
        
        public event System.EventHandler<CreateScheduleCompletedEventArgs> CreateScheduleCompleted;
        
        public event System.EventHandler<DeleteScheduleCompletedEventArgs> DeleteScheduleCompleted;
        
        public event System.EventHandler<SetSchedulePropertiesCompletedEventArgs> SetSchedulePropertiesCompleted;
        
        public event System.EventHandler<GetSchedulePropertiesCompletedEventArgs> GetSchedulePropertiesCompleted;
        
        public event System.EventHandler<ListScheduledReportsCompletedEventArgs> ListScheduledReportsCompleted;
        
        public event System.EventHandler<ListSchedulesCompletedEventArgs> ListSchedulesCompleted;
        
        public event System.EventHandler<PauseScheduleCompletedEventArgs> PauseScheduleCompleted;
        
        public event System.EventHandler<ResumeScheduleCompletedEventArgs> ResumeScheduleCompleted;
        
        public event System.EventHandler<CreateSubscriptionCompletedEventArgs> CreateSubscriptionCompleted;
        
        public event System.EventHandler<CreateDataDrivenSubscriptionCompletedEventArgs> CreateDataDrivenSubscriptionCompleted;
        
        public event System.EventHandler<SetSubscriptionPropertiesCompletedEventArgs> SetSubscriptionPropertiesCompleted;
        
        public event System.EventHandler<SetDataDrivenSubscriptionPropertiesCompletedEventArgs> SetDataDrivenSubscriptionPropertiesCompleted;
        
        public event System.EventHandler<GetSubscriptionPropertiesCompletedEventArgs> GetSubscriptionPropertiesCompleted;
        
        public event System.EventHandler<GetDataDrivenSubscriptionPropertiesCompletedEventArgs> GetDataDrivenSubscriptionPropertiesCompleted;
        
        public event System.EventHandler<DeleteSubscriptionCompletedEventArgs> DeleteSubscriptionCompleted;
        
        public event System.EventHandler<PrepareQueryCompletedEventArgs> PrepareQueryCompleted;
        
        public event System.EventHandler<GetExtensionSettingsCompletedEventArgs> GetExtensionSettingsCompleted;
        
        public event System.EventHandler<ValidateExtensionSettingsCompletedEventArgs> ValidateExtensionSettingsCompleted;
        
        public event System.EventHandler<ListSubscriptionsCompletedEventArgs> ListSubscriptionsCompleted;
        
        public event System.EventHandler<ListSubscriptionsUsingDataSourceCompletedEventArgs> ListSubscriptionsUsingDataSourceCompleted;
        
        public event System.EventHandler<ListExtensionsCompletedEventArgs> ListExtensionsCompleted;
        
        public event System.EventHandler<ListEventsCompletedEventArgs> ListEventsCompleted;
        
        public event System.EventHandler<FireEventCompletedEventArgs> FireEventCompleted;
        
        public event System.EventHandler<ListTasksCompletedEventArgs> ListTasksCompleted;
        
        public event System.EventHandler<ListRolesCompletedEventArgs> ListRolesCompleted;
        
        public event System.EventHandler<CreateRoleCompletedEventArgs> CreateRoleCompleted;
        
        public event System.EventHandler<DeleteRoleCompletedEventArgs> DeleteRoleCompleted;
        
        public event System.EventHandler<GetRolePropertiesCompletedEventArgs> GetRolePropertiesCompleted;
        
        public event System.EventHandler<SetRolePropertiesCompletedEventArgs> SetRolePropertiesCompleted;
        
        public event System.EventHandler<GetSystemPoliciesCompletedEventArgs> GetSystemPoliciesCompleted;
        
        public event System.EventHandler<SetSystemPoliciesCompletedEventArgs> SetSystemPoliciesCompleted;
        
        public event System.EventHandler<GetPoliciesCompletedEventArgs> GetPoliciesCompleted;
        
        public event System.EventHandler<SetPoliciesCompletedEventArgs> SetPoliciesCompleted;
        
        public event System.EventHandler<InheritParentSecurityCompletedEventArgs> InheritParentSecurityCompleted;
        
        public event System.EventHandler<GetSystemPermissionsCompletedEventArgs> GetSystemPermissionsCompleted;
        
        public event System.EventHandler<GetPermissionsCompletedEventArgs> GetPermissionsCompleted;
        
        public event System.EventHandler<LogonUserCompletedEventArgs> LogonUserCompleted;
        
        public event System.EventHandler<LogoffCompletedEventArgs> LogoffCompleted;
        
        public event System.EventHandler<CreateModelCompletedEventArgs> CreateModelCompleted;
        
        public event System.EventHandler<GetModelDefinitionCompletedEventArgs> GetModelDefinitionCompleted;
        
        public event System.EventHandler<SetModelDefinitionCompletedEventArgs> SetModelDefinitionCompleted;
        
        public event System.EventHandler<ListModelPerspectivesCompletedEventArgs> ListModelPerspectivesCompleted;
        
        public event System.EventHandler<GetUserModelCompletedEventArgs> GetUserModelCompleted;
        
        public event System.EventHandler<ListModelItemChildrenCompletedEventArgs> ListModelItemChildrenCompleted;
        
        public event System.EventHandler<GetModelItemPermissionsCompletedEventArgs> GetModelItemPermissionsCompleted;
        
        public event System.EventHandler<GetModelItemPoliciesCompletedEventArgs> GetModelItemPoliciesCompleted;
        
        public event System.EventHandler<SetModelItemPoliciesCompletedEventArgs> SetModelItemPoliciesCompleted;
        
        public event System.EventHandler<InheritModelItemParentSecurityCompletedEventArgs> InheritModelItemParentSecurityCompleted;
        
        public event System.EventHandler<RemoveAllModelItemPoliciesCompletedEventArgs> RemoveAllModelItemPoliciesCompleted;
        
        public event System.EventHandler<SetModelDrillthroughReportsCompletedEventArgs> SetModelDrillthroughReportsCompleted;
        
        public event System.EventHandler<ListModelDrillthroughReportsCompletedEventArgs> ListModelDrillthroughReportsCompleted;
        
        public event System.EventHandler<GenerateModelCompletedEventArgs> GenerateModelCompleted;
        
        public event System.EventHandler<RegenerateModelCompletedEventArgs> RegenerateModelCompleted;
        
        /// <summary>
        /// Explicit implementation of the contract member, reachable only through a
        /// ReportingService2005Soap reference. It passes the request message to the channel
        /// untouched, so any fault or communication exception from the channel propagates to the
        /// caller.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ListSecureMethodsResponse ReportingService2005Soap.ListSecureMethods(ListSecureMethodsRequest request)
        {
            // base.Channel is the proxy that ClientBase creates for the configured binding and
            // endpoint. Touching it can open the client if it is not yet open.
            return base.Channel.ListSecureMethods(request);
        }
        
        /// <summary>
        /// Blocking form that hides the message types from the caller. The string array comes back
        /// through the out parameter and the ServerInfoHeader is the return value. The request has
        /// no fields to fill, so a fresh empty request is all that is sent.
        /// </summary>
        public ServerInfoHeader ListSecureMethods(out string[] ListSecureMethodsResult)
        {
            ListSecureMethodsRequest inValue = new ListSecureMethodsRequest();
            // The cast is required to reach the explicit interface member. Without it the name
            // resolves only to the public overloads on this class, and no overload here takes a
            // ListSecureMethodsRequest.
            ListSecureMethodsResponse retVal = ((ReportingService2005Soap)(this)).ListSecureMethods(inValue);
            ListSecureMethodsResult = retVal.ListSecureMethodsResult;
            // Every wrapper in this client returns the response's ServerInfoHeader and moves the
            // rest of the payload into out parameters. Callers that ignore the return value lose
            // only that header.
            return retVal.ServerInfoHeader;
        }
        
        /// <summary>
        /// Starts the asynchronous channel call with the caller's callback and state passed through
        /// unchanged. The matching EndListSecureMethods must later receive the IAsyncResult
        /// returned here.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginListSecureMethods(ListSecureMethodsRequest request, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginListSecureMethods(request, callback, asyncState);
        }
        
        /// <summary>
        /// Parameterless Begin form used by OnBeginListSecureMethods. Like the other Begin and End
        /// wrappers, it is marked Advanced so that editors can hide it from ordinary completion
        /// lists in favour of the event-based Async method.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginListSecureMethods(System.AsyncCallback callback, object asyncState)
        {
            // An empty request is enough because this operation takes no input. The cancel,
            // execute and system-property Begin methods below differ only in copying their
            // arguments onto the request first.
            ListSecureMethodsRequest inValue = new ListSecureMethodsRequest();
            return ((ReportingService2005Soap)(this)).BeginListSecureMethods(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the channel call started by the explicit BeginListSecureMethods and returns
        /// the raw response message. A fault raised by the server surfaces here, not at Begin time.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ListSecureMethodsResponse ReportingService2005Soap.EndListSecureMethods(System.IAsyncResult result)
        {
            return base.Channel.EndListSecureMethods(result);
        }
        
        /// <summary>
        /// Unpacks the raw response the same way the blocking ListSecureMethods does, so the
        /// synchronous and asynchronous paths give callers identical out values and headers.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ServerInfoHeader EndListSecureMethods(System.IAsyncResult result, out string[] ListSecureMethodsResult)
        {
            ListSecureMethodsResponse retVal = ((ReportingService2005Soap)(this)).EndListSecureMethods(result);
            ListSecureMethodsResult = retVal.ListSecureMethodsResult;
            return retVal.ServerInfoHeader;
        }
        
        /// <summary>
        /// Adapter matching ClientBase.BeginOperationDelegate. The inValues argument is ignored
        /// here, which matches the null passed for it by ListSecureMethodsAsync.
        /// </summary>
        private System.IAsyncResult OnBeginListSecureMethods(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            return this.BeginListSecureMethods(callback, asyncState);
        }
        
        /// <summary>
        /// Adapter matching ClientBase.EndOperationDelegate. It turns the typed End call into the
        /// object array that InvokeAsync stores as Results.
        /// </summary>
        private object[] OnEndListSecureMethods(System.IAsyncResult result)
        {
            // The local starts at the default value for string[] and is then overwritten through
            // the out argument on the next line.
            string[] ListSecureMethodsResult = this.GetDefaultValueForInitialization<string[]>();
            ServerInfoHeader ServerInfoHeader = this.EndListSecureMethods(result, out ListSecureMethodsResult);
            // The element order matters. This array reaches ListSecureMethodsCompletedEventArgs
            // unchanged as e.Results, with the string array at index 0 and the header at index 1.
            return new object[] {
                    ListSecureMethodsResult,
                    ServerInfoHeader};
        }
        
        /// <summary>
        /// SendOrPostCallback run by InvokeAsync once the operation has ended, whether it
        /// succeeded, failed or was cancelled. If no handler is attached the outcome is dropped,
        /// including any error.
        /// </summary>
        private void OnListSecureMethodsCompleted(object state)
        {
            if ((this.ListSecureMethodsCompleted != null))
            {
                // InvokeAsync always passes its InvokeAsyncCompletedEventArgs as the state object,
                // so this cast matches what the base class supplies.
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                // When the End call throws, e.Error carries the exception and e.Results is not
                // filled with values. The typed event args receive all four parts, so handlers
                // should look at Error before using the results.
                this.ListSecureMethodsCompleted(this, new ListSecureMethodsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Convenience overload that starts the call with a null user state.
        /// </summary>
        public void ListSecureMethodsAsync()
        {
            this.ListSecureMethodsAsync(null);
        }
        
        /// <summary>
        /// Event-based entry point: it returns at once, and the outcome arrives later through
        /// ListSecureMethodsCompleted.
        /// </summary>
        public void ListSecureMethodsAsync(object userState)
        {
            // The three adapter delegates are built only when their fields are still null and are
            // then reused by every later call on this client instance. Repeated calls therefore
            // allocate no new delegates.
            if ((this.onBeginListSecureMethodsDelegate == null))
            {
                this.onBeginListSecureMethodsDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginListSecureMethods);
            }
            if ((this.onEndListSecureMethodsDelegate == null))
            {
                this.onEndListSecureMethodsDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate(this.OnEndListSecureMethods);
            }
            if ((this.onListSecureMethodsCompletedDelegate == null))
            {
                this.onListSecureMethodsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnListSecureMethodsCompleted);
            }
            // Passing null for inValues is consistent with OnBeginListSecureMethods, which never
            // reads them. The userState given here comes back as e.UserState in the Completed
            // event.
            base.InvokeAsync(this.onBeginListSecureMethodsDelegate, null, this.onEndListSecureMethodsDelegate, this.onListSecureMethodsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Explicit contract member for batch creation. It forwards the request to the channel and
        /// returns the raw response without inspecting it.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CreateBatchResponse ReportingService2005Soap.CreateBatch(CreateBatchRequest request)
        {
            return base.Channel.CreateBatch(request);
        }
        
        /// <summary>
        /// Asks the server for a new batch and hands the server-issued BatchID back through the out
        /// parameter. The request itself is empty.
        /// </summary>
        public ServerInfoHeader CreateBatch(out string BatchID)
        {
            CreateBatchRequest inValue = new CreateBatchRequest();
            CreateBatchResponse retVal = ((ReportingService2005Soap)(this)).CreateBatch(inValue);
            // BatchID is copied from the response as is. This code does not check it for null or
            // empty, so that is left to the caller.
            BatchID = retVal.BatchID;
            return retVal.ServerInfoHeader;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginCreateBatch(CreateBatchRequest request, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginCreateBatch(request, callback, asyncState);
        }
        
        /// <summary>
        /// Begin form with no arguments besides the callback and state, because a batch-creation
        /// request carries no input.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginCreateBatch(System.AsyncCallback callback, object asyncState)
        {
            CreateBatchRequest inValue = new CreateBatchRequest();
            return ((ReportingService2005Soap)(this)).BeginCreateBatch(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CreateBatchResponse ReportingService2005Soap.EndCreateBatch(System.IAsyncResult result)
        {
            return base.Channel.EndCreateBatch(result);
        }
        
        /// <summary>
        /// Completes an asynchronous batch creation and unpacks it the same way as the blocking
        /// CreateBatch. The IAsyncResult must come from BeginCreateBatch on this client.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ServerInfoHeader EndCreateBatch(System.IAsyncResult result, out string BatchID)
        {
            CreateBatchResponse retVal = ((ReportingService2005Soap)(this)).EndCreateBatch(result);
            BatchID = retVal.BatchID;
            return retVal.ServerInfoHeader;
        }
        
        /// <summary>
        /// InvokeAsync adapter that ignores inValues, since CreateBatchAsync passes null for them.
        /// </summary>
        private System.IAsyncResult OnBeginCreateBatch(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            return this.BeginCreateBatch(callback, asyncState);
        }
        
        /// <summary>
        /// Converts the End call into the result array handed to CreateBatchCompletedEventArgs: the
        /// BatchID at index 0 and the ServerInfoHeader at index 1.
        /// </summary>
        private object[] OnEndCreateBatch(System.IAsyncResult result)
        {
            // Default initial value that the out argument of EndCreateBatch then replaces.
            string BatchID = this.GetDefaultValueForInitialization<string>();
            ServerInfoHeader ServerInfoHeader = this.EndCreateBatch(result, out BatchID);
            return new object[] {
                    BatchID,
                    ServerInfoHeader};
        }
        
        /// <summary>
        /// Raises CreateBatchCompleted only when a handler is attached. Any exception from
        /// EndCreateBatch reaches handlers as e.Error rather than being thrown here.
        /// </summary>
        private void OnCreateBatchCompleted(object state)
        {
            if ((this.CreateBatchCompleted != null))
            {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.CreateBatchCompleted(this, new CreateBatchCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Starts batch creation with a null user state.
        /// </summary>
        public void CreateBatchAsync()
        {
            this.CreateBatchAsync(null);
        }
        
        /// <summary>
        /// The delegate fields follow the same create-once rule as the other operations. Each
        /// operation has its own trio of fields, so the batch calls never share adapters with
        /// ListSecureMethods.
        /// </summary>
        public void CreateBatchAsync(object userState)
        {
            if ((this.onBeginCreateBatchDelegate == null))
            {
                this.onBeginCreateBatchDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginCreateBatch);
            }
            if ((this.onEndCreateBatchDelegate == null))
            {
                this.onEndCreateBatchDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate(this.OnEndCreateBatch);
            }
            if ((this.onCreateBatchCompletedDelegate == null))
            {
                this.onCreateBatchCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateBatchCompleted);
            }
            // No inValues are needed, for the same reason as in ListSecureMethodsAsync: the
            // request has nothing to carry.
            base.InvokeAsync(this.onBeginCreateBatchDelegate, null, this.onEndCreateBatchDelegate, this.onCreateBatchCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Explicit contract member for cancelling a batch. It passes the request straight through
        /// to the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CancelBatchResponse ReportingService2005Soap.CancelBatch(CancelBatchRequest request)
        {
            return base.Channel.CancelBatch(request);
        }
        
        /// <summary>
        /// Cancels the batch identified by the caller's BatchHeader. The header is copied onto the
        /// request without a null check and sent unchanged. The response has no payload other than
        /// the ServerInfoHeader, which is returned.
        /// </summary>
        public ServerInfoHeader CancelBatch(BatchHeader BatchHeader)
        {
            CancelBatchRequest inValue = new CancelBatchRequest();
            // The header is the only input, so this assignment is all the request needs before it
            // is sent.
            inValue.BatchHeader = BatchHeader;
            CancelBatchResponse retVal = ((ReportingService2005Soap)(this)).CancelBatch(inValue);
            return retVal.ServerInfoHeader;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginCancelBatch(CancelBatchRequest request, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginCancelBatch(request, callback, asyncState);
        }
        
        /// <summary>
        /// Builds the same request as the blocking CancelBatch, then starts the channel call with
        /// the caller's callback and state.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginCancelBatch(BatchHeader BatchHeader, System.AsyncCallback callback, object asyncState)
        {
            CancelBatchRequest inValue = new CancelBatchRequest();
            inValue.BatchHeader = BatchHeader;
            return ((ReportingService2005Soap)(this)).BeginCancelBatch(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CancelBatchResponse ReportingService2005Soap.EndCancelBatch(System.IAsyncResult result)
        {
            return base.Channel.EndCancelBatch(result);
        }
        
        /// <summary>
        /// Only the ServerInfoHeader is returned, so there is no out parameter for the asynchronous
        /// cancel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ServerInfoHeader EndCancelBatch(System.IAsyncResult result)
        {
            CancelBatchResponse retVal = ((ReportingService2005Soap)(this)).EndCancelBatch(result);
            return retVal.ServerInfoHeader;
        }
        
        /// <summary>
        /// Unpacks the argument array that CancelBatchAsync built. For example, CancelBatchAsync(h)
        /// builds { h }, this cast recovers h from index 0, and BeginCancelBatch(h, ...) puts it on
        /// a new CancelBatchRequest.
        /// </summary>
        private System.IAsyncResult OnBeginCancelBatch(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            // Index 0 must match where CancelBatchAsync places the header. Reordering or adding
            // elements there without changing this cast would throw an invalid-cast or index error
            // when the call starts.
            BatchHeader BatchHeader = ((BatchHeader)(inValues[0]));
            return this.BeginCancelBatch(BatchHeader, callback, asyncState);
        }
        
        /// <summary>
        /// Returns a one-element result array, because a cancel response carries nothing but the
        /// header.
        /// </summary>
        private object[] OnEndCancelBatch(System.IAsyncResult result)
        {
            ServerInfoHeader ServerInfoHeader = this.EndCancelBatch(result);
            return new object[] {
                    ServerInfoHeader};
        }
        
        /// <summary>
        /// Delivers the cancel outcome to CancelBatchCompleted handlers, or drops it when none are
        /// attached.
        /// </summary>
        private void OnCancelBatchCompleted(object state)
        {
            if ((this.CancelBatchCompleted != null))
            {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.CancelBatchCompleted(this, new CancelBatchCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Cancels asynchronously with a null user state.
        /// </summary>
        public void CancelBatchAsync(BatchHeader BatchHeader)
        {
            this.CancelBatchAsync(BatchHeader, null);
        }
        
        /// <summary>
        /// Event-based cancel. The header travels inside the inValues array and is later unpacked
        /// by OnBeginCancelBatch.
        /// </summary>
        public void CancelBatchAsync(BatchHeader BatchHeader, object userState)
        {
            if ((this.onBeginCancelBatchDelegate == null))
            {
                this.onBeginCancelBatchDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginCancelBatch);
            }
            if ((this.onEndCancelBatchDelegate == null))
            {
                this.onEndCancelBatchDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate(this.OnEndCancelBatch);
            }
            if ((this.onCancelBatchCompletedDelegate == null))
            {
                this.onCancelBatchCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCancelBatchCompleted);
            }
            // The header is wrapped in a one-element array because InvokeAsync carries arguments
            // to the begin adapter only as object[].
            base.InvokeAsync(this.onBeginCancelBatchDelegate, new object[] {
                        BatchHeader}, this.onEndCancelBatchDelegate, this.onCancelBatchCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Explicit contract member for running a batch. It forwards the request to the channel
        /// without change.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ExecuteBatchResponse ReportingService2005Soap.ExecuteBatch(ExecuteBatchRequest request)
        {
            return base.Channel.ExecuteBatch(request);
        }
        
        /// <summary>
        /// Executes the batch named by the BatchHeader. Apart from the request type and the target
        /// operation, it is built exactly like CancelBatch, and it likewise returns only the
        /// ServerInfoHeader.
        /// </summary>
        public ServerInfoHeader ExecuteBatch(BatchHeader BatchHeader)
        {
            ExecuteBatchRequest inValue = new ExecuteBatchRequest();
            inValue.BatchHeader = BatchHeader;
            ExecuteBatchResponse retVal = ((ReportingService2005Soap)(this)).ExecuteBatch(inValue);
            return retVal.ServerInfoHeader;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginExecuteBatch(ExecuteBatchRequest request, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginExecuteBatch(request, callback, asyncState);
        }
        
        /// <summary>
        /// Begin form for batch execution. It copies the header onto a fresh request before
        /// starting the channel call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginExecuteBatch(BatchHeader BatchHeader, System.AsyncCallback callback, object asyncState)
        {
            ExecuteBatchRequest inValue = new ExecuteBatchRequest();
            inValue.BatchHeader = BatchHeader;
            return ((ReportingService2005Soap)(this)).BeginExecuteBatch(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ExecuteBatchResponse ReportingService2005Soap.EndExecuteBatch(System.IAsyncResult result)
        {
            return base.Channel.EndExecuteBatch(result);
        }
        
        /// <summary>
        /// Finishes batch execution and returns the header. Server faults raised for the batch
        /// surface from this call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ServerInfoHeader EndExecuteBatch(System.IAsyncResult result)
        {
            ExecuteBatchResponse retVal = ((ReportingService2005Soap)(this)).EndExecuteBatch(result);
            return retVal.ServerInfoHeader;
        }
        
        /// <summary>
        /// Recovers the header from index 0 of the array built by ExecuteBatchAsync. The two sides
        /// must stay in step, just as they do for cancel.
        /// </summary>
        private System.IAsyncResult OnBeginExecuteBatch(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            BatchHeader BatchHeader = ((BatchHeader)(inValues[0]));
            return this.BeginExecuteBatch(BatchHeader, callback, asyncState);
        }
        
        /// <summary>
        /// One-element result array holding just the ServerInfoHeader.
        /// </summary>
        private object[] OnEndExecuteBatch(System.IAsyncResult result)
        {
            ServerInfoHeader ServerInfoHeader = this.EndExecuteBatch(result);
            return new object[] {
                    ServerInfoHeader};
        }
        
        /// <summary>
        /// Raises ExecuteBatchCompleted with the result, error, cancellation flag and user state
        /// that InvokeAsync gathered.
        /// </summary>
        private void OnExecuteBatchCompleted(object state)
        {
            if ((this.ExecuteBatchCompleted != null))
            {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.ExecuteBatchCompleted(this, new ExecuteBatchCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Executes asynchronously with a null user state.
        /// </summary>
        public void ExecuteBatchAsync(BatchHeader BatchHeader)
        {
            this.ExecuteBatchAsync(BatchHeader, null);
        }
        
        /// <summary>
        /// Lazily creates this operation's own three adapter delegates, then starts the call
        /// through InvokeAsync.
        /// </summary>
        public void ExecuteBatchAsync(BatchHeader BatchHeader, object userState)
        {
            if ((this.onBeginExecuteBatchDelegate == null))
            {
                this.onBeginExecuteBatchDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginExecuteBatch);
            }
            if ((this.onEndExecuteBatchDelegate == null))
            {
                this.onEndExecuteBatchDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate(this.OnEndExecuteBatch);
            }
            if ((this.onExecuteBatchCompletedDelegate == null))
            {
                this.onExecuteBatchCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnExecuteBatchCompleted);
            }
            // The array's single element is the header read back by OnBeginExecuteBatch.
            base.InvokeAsync(this.onBeginExecuteBatchDelegate, new object[] {
                        BatchHeader}, this.onEndExecuteBatchDelegate, this.onExecuteBatchCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Explicit contract member for reading server-wide properties. It passes the request
        /// through to the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetSystemPropertiesResponse ReportingService2005Soap.GetSystemProperties(GetSystemPropertiesRequest request)
        {
            return base.Channel.GetSystemProperties(request);
        }
        
        /// <summary>
        /// The Properties array names what to read. The server's answer comes back through Values
        /// and the header is returned. Both arrays pass through without length or null checks, so
        /// an empty or null input array is sent exactly as given.
        /// </summary>
        public ServerInfoHeader GetSystemProperties(Property[] Properties, out Property[] Values)
        {
            GetSystemPropertiesRequest inValue = new GetSystemPropertiesRequest();
            // The caller's array reference is placed on the request as is.
            inValue.Properties = Properties;
            GetSystemPropertiesResponse retVal = ((ReportingService2005Soap)(this)).GetSystemProperties(inValue);
            // Values is whatever array the response holds. This code does not check that its
            // length or order matches the requested Properties.
            Values = retVal.Values;
            return retVal.ServerInfoHeader;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginGetSystemProperties(GetSystemPropertiesRequest request, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginGetSystemProperties(request, callback, asyncState);
        }
        
        /// <summary>
        /// Begin form that builds the request from the property list before starting the channel
        /// call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetSystemProperties(Property[] Properties, System.AsyncCallback callback, object asyncState)
        {
            GetSystemPropertiesRequest inValue = new GetSystemPropertiesRequest();
            inValue.Properties = Properties;
            return ((ReportingService2005Soap)(this)).BeginGetSystemProperties(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetSystemPropertiesResponse ReportingService2005Soap.EndGetSystemProperties(System.IAsyncResult result)
        {
            return base.Channel.EndGetSystemProperties(result);
        }
        
        /// <summary>
        /// Completes an asynchronous property read and unpacks it like the blocking
        /// GetSystemProperties: Values through the out parameter, the header as the return value.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ServerInfoHeader EndGetSystemProperties(System.IAsyncResult result, out Property[] Values)
        {
            GetSystemPropertiesResponse retVal = ((ReportingService2005Soap)(this)).EndGetSystemProperties(result);
            Values = retVal.Values;
            return retVal.ServerInfoHeader;
        }
        
        /// <summary>
        /// Casts index 0 of inValues back to Property[]. That is where the Async path is expected
        /// to place the requested property list.
        /// </summary>
        private System.IAsyncResult OnBeginGetSystemProperties(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            // A null element at index 0 casts to a null array without error, and that null is then
            // forwarded on the request.
            Property[] Properties = ((Property[])(inValues[0]));
            return this.BeginGetSystemProperties(Properties, callback, asyncState);
        }
        
        /// <summary>
        /// Builds the result array for GetSystemPropertiesCompletedEventArgs with the property
        /// values at index 0 and the header at index 1.
        /// </summary>
        private object[] OnEndGetSystemProperties(System.IAsyncResult result)
        {
            Property[] Values = this.GetDefaultValueForInitialization<Property[]>();
            // The out argument replaces the default value assigned on the previous line.
            ServerInfoHeader ServerInfoHeader = this.EndGetSystemProperties(result, out Values);
            return new object[] {
                    Values,
                    ServerInfoHeader};
        }
        
        /// <summary>
        /// Raises GetSystemPropertiesCompleted when at least one handler is attached, passing along
        /// the results or the captured error.
        /// </summary>
        private void OnGetSystemPropertiesCompleted(object state)
        {
            if ((this.GetSystemPropertiesCompleted != null))
            {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetSystemPropertiesCompleted(this, new GetSystemPropertiesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Convenience overload that passes a null user state to the two-argument
        /// GetSystemPropertiesAsync.
        /// </summary>
        public void GetSystemPropertiesAsync(Property[] Properties)
        {
            this.GetSystemPropertiesAsync(Properties, null);
        }
    }
}
