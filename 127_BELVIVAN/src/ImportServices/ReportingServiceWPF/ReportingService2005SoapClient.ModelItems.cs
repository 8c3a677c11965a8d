/*
 * Exposes model operations of a report server: listing model perspectives, fetching a user model
 * definition, listing the children of a model item, and reading or changing a model item's
 * permissions and security policies. Each operation comes in up to three call styles: blocking, a
 * Begin/End pair, and an event-based Async form. The blocking and Begin methods pack their
 * parameters into a request message and pass it to an explicit contract member, which forwards it
 * to the WCF channel held by ClientBase. The End methods and the blocking methods unpack the
 * response, returning the server info header and handing any other data back through out
 * parameters. The Async form runs through ClientBase.InvokeAsync with three cached delegates per
 * operation: one unpacks an argument array, one repacks the outputs into a result array, and one
 * raises the operation's Completed event.
 */
namespace BELVIVAN.ImportServices.ReportingServiceWPF {
    public partial class ReportingService2005SoapClient : System.ServiceModel.ClientBase<ReportingService2005Soap>, ReportingService2005Soap {
        /// <summary>
        /// Begin step handed to ClientBase.InvokeAsync for ListModelPerspectivesAsync: index 0 of
        /// the argument array holds the model name, cast back to string, and ClientBase's callback
        /// and asyncState are passed on unchanged so that ClientBase can pair the later End step
        /// with this call.
        /// </summary>
        private System.IAsyncResult OnBeginListModelPerspectives(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Model = ((string)(inValues[0]));
            return this.BeginListModelPerspectives(Model, callback, asyncState);
        }
        
        /// <summary>
        /// End step for ListModelPerspectivesAsync: finishes the call and repacks its outputs as
        /// [perspectives, header], which ClientBase hands to OnListModelPerspectivesCompleted as
        /// e.Results. If EndListModelPerspectives throws, no array is built and ClientBase reports
        /// the exception through the completed event's Error instead.
        /// </summary>
        private object[] OnEndListModelPerspectives(System.IAsyncResult result) {
            ModelCatalogItem[] _returnValue;
            // Gives the out target a starting value, default(T), which is null for an array; on
            // success the out argument of the End call below replaces it.
            _returnValue = base.GetDefaultValueForInitialization<ModelCatalogItem[]>();
            
            ServerInfoHeader _serverInfoHeaderValue = this.EndListModelPerspectives(result, out _returnValue);
            return new object[] {
                    _returnValue,
                    _serverInfoHeaderValue};
        }
        
        /// <summary>
        /// Completion callback that ClientBase posts once the operation finishes; state is the
        /// InvokeAsyncCompletedEventArgs carrying Results, Error, Cancelled and UserState. When
        /// nothing is subscribed to ListModelPerspectivesCompleted, the outcome is dropped without
        /// any notice.
        /// </summary>
        private void OnListModelPerspectivesCompleted(object state) {
            if ((this.ListModelPerspectivesCompleted != null)) {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                // Rewraps the same four values in the operation's own event-args type, so a
                // handler gets a typed view of the result array built by
                // OnEndListModelPerspectives.
                this.ListModelPerspectivesCompleted(this, new ListModelPerspectivesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Same as the overload below with a null user state, so every call made this way reports
        /// UserState as null and its handlers can't tell such calls apart by that value.
        /// </summary>
        public void ListModelPerspectivesAsync(string Model) {
            this.ListModelPerspectivesAsync(Model, null);
        }
        
        /// <summary>
        /// Creates each of the three delegates on its first use and keeps it in a field for later
        /// calls, then queues the operation and returns without waiting; the outcome arrives only
        /// through ListModelPerspectivesCompleted.
        /// </summary>
        public void ListModelPerspectivesAsync(string Model, object userState) {
            if ((this.onBeginListModelPerspectivesDelegate == null)) {
                this.onBeginListModelPerspectivesDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginListModelPerspectives);
            }
            if ((this.onEndListModelPerspectivesDelegate == null)) {
                this.onEndListModelPerspectivesDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate(this.OnEndListModelPerspectives);
            }
            if ((this.onListModelPerspectivesCompletedDelegate == null)) {
                this.onListModelPerspectivesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnListModelPerspectivesCompleted);
            }
            // The order of this argument array must match the indices that
            // OnBeginListModelPerspectives reads; here the model name is the only entry, at index
            // 0.
            base.InvokeAsync(this.onBeginListModelPerspectivesDelegate, new object[] {
                        Model}, this.onEndListModelPerspectivesDelegate, this.onListModelPerspectivesCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Explicit contract member that sends the request message over the channel created by
        /// ClientBase; code can reach it only through a ReportingService2005Soap reference, which
        /// is why the public wrappers below cast this.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetUserModelResponse ReportingService2005Soap.GetUserModel(GetUserModelRequest request) {
            return base.Channel.GetUserModel(request);
        }
        
        /// <summary>
        /// Blocking call: fills a request with the model and the perspective, sends it, and splits
        /// the response so that the definition bytes come back through Definition and the server
        /// info header comes back as the return value.
        /// </summary>
        public ServerInfoHeader GetUserModel(string Model, string Perspective, out byte[] Definition) {
            GetUserModelRequest inValue = new GetUserModelRequest();
            inValue.Model = Model;
            inValue.Perspective = Perspective;
            // The cast to the contract type selects the explicit member above; without it, the
            // call on this would find no method that takes a GetUserModelRequest.
            GetUserModelResponse retVal = ((ReportingService2005Soap)(this)).GetUserModel(inValue);
            Definition = retVal.Definition;
            return retVal.ServerInfoHeader;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginGetUserModel(GetUserModelRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetUserModel(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetUserModel(string Model, string Perspective, System.AsyncCallback callback, object asyncState) {
            GetUserModelRequest inValue = new GetUserModelRequest();
            inValue.Model = Model;
            inValue.Perspective = Perspective;
            return ((ReportingService2005Soap)(this)).BeginGetUserModel(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetUserModelResponse ReportingService2005Soap.EndGetUserModel(System.IAsyncResult result) {
            return base.Channel.EndGetUserModel(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ServerInfoHeader EndGetUserModel(System.IAsyncResult result, out byte[] Definition) {
            GetUserModelResponse retVal = ((ReportingService2005Soap)(this)).EndGetUserModel(result);
            Definition = retVal.Definition;
            return retVal.ServerInfoHeader;
        }
        
        /// <summary>
        /// Unpacks the two-element array built by GetUserModelAsync: index 0 is Model and index 1
        /// is Perspective, each cast back to string before the Begin call.
        /// </summary>
        private System.IAsyncResult OnBeginGetUserModel(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Model = ((string)(inValues[0]));
            string Perspective = ((string)(inValues[1]));
            return this.BeginGetUserModel(Model, Perspective, callback, asyncState);
        }
        
        /// <summary>
        /// Repacks the outputs as [definition bytes, header], the array that
        /// OnGetUserModelCompleted receives as e.Results.
        /// </summary>
        private object[] OnEndGetUserModel(System.IAsyncResult result) {
            byte[] _Definition;
            // Null until the End call's out argument replaces it.
            _Definition = base.GetDefaultValueForInitialization<byte[]>();
            
            ServerInfoHeader _serverInfoHeaderValue = this.EndGetUserModel(result, out _Definition);
            return new object[] {
                    _Definition,
                    _serverInfoHeaderValue};
        }
        
        /// <summary>
        /// Raises GetUserModelCompleted only when it has a subscriber; the state object is
        /// ClientBase's completed-args type, carrying the result array or the error.
        /// </summary>
        private void OnGetUserModelCompleted(object state) {
            if ((this.GetUserModelCompleted != null)) {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetUserModelCompleted(this, new GetUserModelCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload that passes a null user state to the full form below.
        /// </summary>
        public void GetUserModelAsync(string Model, string Perspective) {
            this.GetUserModelAsync(Model, Perspective, null);
        }
        
        /// <summary>
        /// Builds the three delegates on the first call and reuses them on later calls, then hands
        /// the work to ClientBase and returns at once.
        /// </summary>
        public void GetUserModelAsync(string Model, string Perspective, object userState) {
            if ((this.onBeginGetUserModelDelegate == null)) {
                this.onBeginGetUserModelDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginGetUserModel);
            }
            if ((this.onEndGetUserModelDelegate == null)) {
                this.onEndGetUserModelDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate(this.OnEndGetUserModel);
            }
            if ((this.onGetUserModelCompletedDelegate == null)) {
                this.onGetUserModelCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetUserModelCompleted);
            }
            // For GetUserModelAsync("m", "p") this array is { "m", "p" }, which
            // OnBeginGetUserModel reads back at indices 0 and 1 in that same order.
            base.InvokeAsync(this.onBeginGetUserModelDelegate, new object[] {
                        Model,
                        Perspective}, this.onEndGetUserModelDelegate, this.onGetUserModelCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ListModelItemChildrenResponse ReportingService2005Soap.ListModelItemChildren(ListModelItemChildrenRequest request) {
            return base.Channel.ListModelItemChildren(request);
        }
        
        /// <summary>
        /// Blocking call taking a model, the id of the item to start from and a Recursive flag; the
        /// items come back through ModelItems and the header as the return value. The flag is
        /// copied into the request as given and is not examined here.
        /// </summary>
        public ServerInfoHeader ListModelItemChildren(string Model, string ModelItemID, bool Recursive, out ModelItem[] ModelItems) {
            ListModelItemChildrenRequest inValue = new ListModelItemChildrenRequest();
            inValue.Model = Model;
            inValue.ModelItemID = ModelItemID;
            inValue.Recursive = Recursive;
            // Casts to the contract type so that the explicit member above receives the request.
            ListModelItemChildrenResponse retVal = ((ReportingService2005Soap)(this)).ListModelItemChildren(inValue);
            ModelItems = retVal.ModelItems;
            return retVal.ServerInfoHeader;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginListModelItemChildren(ListModelItemChildrenRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginListModelItemChildren(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginListModelItemChildren(string Model, string ModelItemID, bool Recursive, System.AsyncCallback callback, object asyncState) {
            ListModelItemChildrenRequest inValue = new ListModelItemChildrenRequest();
            inValue.Model = Model;
            inValue.ModelItemID = ModelItemID;
            inValue.Recursive = Recursive;
            return ((ReportingService2005Soap)(this)).BeginListModelItemChildren(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ListModelItemChildrenResponse ReportingService2005Soap.EndListModelItemChildren(System.IAsyncResult result) {
            return base.Channel.EndListModelItemChildren(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ServerInfoHeader EndListModelItemChildren(System.IAsyncResult result, out ModelItem[] ModelItems) {
            ListModelItemChildrenResponse retVal = ((ReportingService2005Soap)(this)).EndListModelItemChildren(result);
            ModelItems = retVal.ModelItems;
            return retVal.ServerInfoHeader;
        }
        
        /// <summary>
        /// Unpacks three entries: strings at indices 0 and 1, and Recursive at index 2 as a boxed
        /// bool. The (bool) unboxing works because ListModelItemChildrenAsync stored a bool there;
        /// any other type at that index would throw InvalidCastException.
        /// </summary>
        private System.IAsyncResult OnBeginListModelItemChildren(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Model = ((string)(inValues[0]));
            string ModelItemID = ((string)(inValues[1]));
            bool Recursive = ((bool)(inValues[2]));
            return this.BeginListModelItemChildren(Model, ModelItemID, Recursive, callback, asyncState);
        }
        
        /// <summary>
        /// Repacks the outputs as [items, header] for e.Results; if the End call throws, ClientBase
        /// reports the exception as the event's Error instead.
        /// </summary>
        private object[] OnEndListModelItemChildren(System.IAsyncResult result) {
            ModelItem[] _ModelItems;
            _ModelItems = base.GetDefaultValueForInitialization<ModelItem[]>();
            
            ServerInfoHeader _serverInfoHeaderValue = this.EndListModelItemChildren(result, out _ModelItems);
            return new object[] {
                    _ModelItems,
                    _serverInfoHeaderValue};
        }
        
        /// <summary>
        /// Raises ListModelItemChildrenCompleted only when a handler is attached, turning
        /// ClientBase's args into the typed args for this operation.
        /// </summary>
        private void OnListModelItemChildrenCompleted(object state) {
            if ((this.ListModelItemChildrenCompleted != null)) {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.ListModelItemChildrenCompleted(this, new ListModelItemChildrenCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload with a null user state.
        /// </summary>
        public void ListModelItemChildrenAsync(string Model, string ModelItemID, bool Recursive) {
            this.ListModelItemChildrenAsync(Model, ModelItemID, Recursive, null);
        }
        
        /// <summary>
        /// Sets up the cached delegates on first use and queues the call without waiting for it.
        /// </summary>
        public void ListModelItemChildrenAsync(string Model, string ModelItemID, bool Recursive, object userState) {
            if ((this.onBeginListModelItemChildrenDelegate == null)) {
                this.onBeginListModelItemChildrenDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginListModelItemChildren);
            }
            if ((this.onEndListModelItemChildrenDelegate == null)) {
                this.onEndListModelItemChildrenDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate(this.OnEndListModelItemChildren);
            }
            if ((this.onListModelItemChildrenCompletedDelegate == null)) {
                this.onListModelItemChildrenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnListModelItemChildrenCompleted);
            }
            // For ListModelItemChildrenAsync("m", "id", true) this builds { "m", "id", true },
            // boxing the flag at index 2 where OnBeginListModelItemChildren unboxes it.
            base.InvokeAsync(this.onBeginListModelItemChildrenDelegate, new object[] {
                        Model,
                        ModelItemID,
                        Recursive}, this.onEndListModelItemChildrenDelegate, this.onListModelItemChildrenCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetModelItemPermissionsResponse ReportingService2005Soap.GetModelItemPermissions(GetModelItemPermissionsRequest request) {
            return base.Channel.GetModelItemPermissions(request);
        }
        
        /// <summary>
        /// Blocking call; the request carries only the model and the item id, and the permission
        /// names come back as a string array through Permissions.
        /// </summary>
        public ServerInfoHeader GetModelItemPermissions(string Model, string ModelItemID, out string[] Permissions) {
            GetModelItemPermissionsRequest inValue = new GetModelItemPermissionsRequest();
            inValue.Model = Model;
            inValue.ModelItemID = ModelItemID;
            // Casts to the contract type to reach the explicit member above.
            GetModelItemPermissionsResponse retVal = ((ReportingService2005Soap)(this)).GetModelItemPermissions(inValue);
            Permissions = retVal.Permissions;
            return retVal.ServerInfoHeader;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginGetModelItemPermissions(GetModelItemPermissionsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetModelItemPermissions(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetModelItemPermissions(string Model, string ModelItemID, System.AsyncCallback callback, object asyncState) {
            GetModelItemPermissionsRequest inValue = new GetModelItemPermissionsRequest();
            inValue.Model = Model;
            inValue.ModelItemID = ModelItemID;
            return ((ReportingService2005Soap)(this)).BeginGetModelItemPermissions(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetModelItemPermissionsResponse ReportingService2005Soap.EndGetModelItemPermissions(System.IAsyncResult result) {
            return base.Channel.EndGetModelItemPermissions(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ServerInfoHeader EndGetModelItemPermissions(System.IAsyncResult result, out string[] Permissions) {
            GetModelItemPermissionsResponse retVal = ((ReportingService2005Soap)(this)).EndGetModelItemPermissions(result);
            Permissions = retVal.Permissions;
            return retVal.ServerInfoHeader;
        }
        
        /// <summary>
        /// Reads Model from index 0 and ModelItemID from index 1 of the array built by
        /// GetModelItemPermissionsAsync.
        /// </summary>
        private System.IAsyncResult OnBeginGetModelItemPermissions(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Model = ((string)(inValues[0]));
            string ModelItemID = ((string)(inValues[1]));
            return this.BeginGetModelItemPermissions(Model, ModelItemID, callback, asyncState);
        }
        
        /// <summary>
        /// Repacks the outputs as [permissions, header] for e.Results.
        /// </summary>
        private object[] OnEndGetModelItemPermissions(System.IAsyncResult result) {
            string[] _Permissions;
            // Null until the End call's out argument replaces it.
            _Permissions = base.GetDefaultValueForInitialization<string[]>();
            
            ServerInfoHeader _serverInfoHeaderValue = this.EndGetModelItemPermissions(result, out _Permissions);
            return new object[] {
                    _Permissions,
                    _serverInfoHeaderValue};
        }
        
        /// <summary>
        /// Raises GetModelItemPermissionsCompleted only when a handler is attached.
        /// </summary>
        private void OnGetModelItemPermissionsCompleted(object state) {
            if ((this.GetModelItemPermissionsCompleted != null)) {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetModelItemPermissionsCompleted(this, new GetModelItemPermissionsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload with a null user state.
        /// </summary>
        public void GetModelItemPermissionsAsync(string Model, string ModelItemID) {
            this.GetModelItemPermissionsAsync(Model, ModelItemID, null);
        }
        
        /// <summary>
        /// Caches the three delegates on first use, then queues the call through ClientBase and
        /// returns without waiting.
        /// </summary>
        public void GetModelItemPermissionsAsync(string Model, string ModelItemID, object userState) {
            if ((this.onBeginGetModelItemPermissionsDelegate == null)) {
                this.onBeginGetModelItemPermissionsDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginGetModelItemPermissions);
            }
            if ((this.onEndGetModelItemPermissionsDelegate == null)) {
                this.onEndGetModelItemPermissionsDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate(this.OnEndGetModelItemPermissions);
            }
            if ((this.onGetModelItemPermissionsCompletedDelegate == null)) {
                this.onGetModelItemPermissionsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetModelItemPermissionsCompleted);
            }
            // The argument order here, model then item id, must stay in step with the indices read
            // in OnBeginGetModelItemPermissions.
            base.InvokeAsync(this.onBeginGetModelItemPermissionsDelegate, new object[] {
                        Model,
                        ModelItemID}, this.onEndGetModelItemPermissionsDelegate, this.onGetModelItemPermissionsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetModelItemPoliciesResponse ReportingService2005Soap.GetModelItemPolicies(GetModelItemPoliciesRequest request) {
            return base.Channel.GetModelItemPolicies(request);
        }
        
        /// <summary>
        /// Blocking call with two outputs copied from the response: the policy array and the
        /// InheritParent flag. The header is the return value.
        /// </summary>
        public ServerInfoHeader GetModelItemPolicies(string Model, string ModelItemID, out Policy[] Policies, out bool InheritParent) {
            GetModelItemPoliciesRequest inValue = new GetModelItemPoliciesRequest();
            inValue.Model = Model;
            inValue.ModelItemID = ModelItemID;
            // Casts to the contract type to reach the explicit member above.
            GetModelItemPoliciesResponse retVal = ((ReportingService2005Soap)(this)).GetModelItemPolicies(inValue);
            Policies = retVal.Policies;
            InheritParent = retVal.InheritParent;
            return retVal.ServerInfoHeader;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginGetModelItemPolicies(GetModelItemPoliciesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetModelItemPolicies(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetModelItemPolicies(string Model, string ModelItemID, System.AsyncCallback callback, object asyncState) {
            GetModelItemPoliciesRequest inValue = new GetModelItemPoliciesRequest();
            inValue.Model = Model;
            inValue.ModelItemID = ModelItemID;
            return ((ReportingService2005Soap)(this)).BeginGetModelItemPolicies(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetModelItemPoliciesResponse ReportingService2005Soap.EndGetModelItemPolicies(System.IAsyncResult result) {
            return base.Channel.EndGetModelItemPolicies(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ServerInfoHeader EndGetModelItemPolicies(System.IAsyncResult result, out Policy[] Policies, out bool InheritParent) {
            GetModelItemPoliciesResponse retVal = ((ReportingService2005Soap)(this)).EndGetModelItemPolicies(result);
            Policies = retVal.Policies;
            InheritParent = retVal.InheritParent;
            return retVal.ServerInfoHeader;
        }
        
        /// <summary>
        /// Reads Model from index 0 and ModelItemID from index 1.
        /// </summary>
        private System.IAsyncResult OnBeginGetModelItemPolicies(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Model = ((string)(inValues[0]));
            string ModelItemID = ((string)(inValues[1]));
            return this.BeginGetModelItemPolicies(Model, ModelItemID, callback, asyncState);
        }
        
        /// <summary>
        /// Builds a three-element result array [policies, inheritParent, header]; the flag is
        /// boxed, so a reader of e.Results must unbox index 1 as bool, and the header sits at index
        /// 2 here rather than at index 1.
        /// </summary>
        private object[] OnEndGetModelItemPolicies(System.IAsyncResult result) {
            Policy[] _Policies;
            _Policies = base.GetDefaultValueForInitialization<Policy[]>();
            bool _InheritParent;
            // The flag starts out false, the default for bool, until the End call overwrites it.
            _InheritParent = base.GetDefaultValueForInitialization<bool>();
            ServerInfoHeader _serverInfoHeaderValue = this.EndGetModelItemPolicies(result, out _Policies, out _InheritParent);
            return new object[] {
                    _Policies,
                    _InheritParent,
                    _serverInfoHeaderValue};
        }
        
        /// <summary>
        /// Raises GetModelItemPoliciesCompleted only when a handler is attached.
        /// </summary>
        private void OnGetModelItemPoliciesCompleted(object state) {
            if ((this.GetModelItemPoliciesCompleted != null)) {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetModelItemPoliciesCompleted(this, new GetModelItemPoliciesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload with a null user state.
        /// </summary>
        public void GetModelItemPoliciesAsync(string Model, string ModelItemID) {
            this.GetModelItemPoliciesAsync(Model, ModelItemID, null);
        }
        
        /// <summary>
        /// Caches the delegates on first use and queues the call.
        /// </summary>
        public void GetModelItemPoliciesAsync(string Model, string ModelItemID, object userState) {
            if ((this.onBeginGetModelItemPoliciesDelegate == null)) {
                this.onBeginGetModelItemPoliciesDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginGetModelItemPolicies);
            }
            if ((this.onEndGetModelItemPoliciesDelegate == null)) {
                this.onEndGetModelItemPoliciesDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate(this.OnEndGetModelItemPolicies);
            }
            if ((this.onGetModelItemPoliciesCompletedDelegate == null)) {
                this.onGetModelItemPoliciesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetModelItemPoliciesCompleted);
            }
            // Packs the model and then the item id, matching the indices that
            // OnBeginGetModelItemPolicies reads.
            base.InvokeAsync(this.onBeginGetModelItemPoliciesDelegate, new object[] {
                        Model,
                        ModelItemID}, this.onEndGetModelItemPoliciesDelegate, this.onGetModelItemPoliciesCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetModelItemPoliciesResponse ReportingService2005Soap.SetModelItemPolicies(SetModelItemPoliciesRequest request) {
            return base.Channel.SetModelItemPolicies(request);
        }
        
        /// <summary>
        /// Blocking update: sends a BatchHeader along with the model, the item id and the new
        /// policy array, then returns only the server info header, the one value this code reads
        /// from the response.
        /// </summary>
        public ServerInfoHeader SetModelItemPolicies(BatchHeader BatchHeader, string Model, string ModelItemID, Policy[] Policies) {
            SetModelItemPoliciesRequest inValue = new SetModelItemPoliciesRequest();
            inValue.BatchHeader = BatchHeader;
            inValue.Model = Model;
            inValue.ModelItemID = ModelItemID;
            inValue.Policies = Policies;
            // Casts to the contract type to reach the explicit member above.
            SetModelItemPoliciesResponse retVal = ((ReportingService2005Soap)(this)).SetModelItemPolicies(inValue);
            return retVal.ServerInfoHeader;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginSetModelItemPolicies(SetModelItemPoliciesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetModelItemPolicies(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetModelItemPolicies(BatchHeader BatchHeader, string Model, string ModelItemID, Policy[] Policies, System.AsyncCallback callback, object asyncState) {
            SetModelItemPoliciesRequest inValue = new SetModelItemPoliciesRequest();
            inValue.BatchHeader = BatchHeader;
            inValue.Model = Model;
            inValue.ModelItemID = ModelItemID;
            inValue.Policies = Policies;
            return ((ReportingService2005Soap)(this)).BeginSetModelItemPolicies(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetModelItemPoliciesResponse ReportingService2005Soap.EndSetModelItemPolicies(System.IAsyncResult result) {
            return base.Channel.EndSetModelItemPolicies(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ServerInfoHeader EndSetModelItemPolicies(System.IAsyncResult result) {
            SetModelItemPoliciesResponse retVal = ((ReportingService2005Soap)(this)).EndSetModelItemPolicies(result);
            return retVal.ServerInfoHeader;
        }
        
        /// <summary>
        /// Unpacks four entries: BatchHeader at index 0, Model at 1, ModelItemID at 2 and Policies
        /// at 3, each cast back to its declared type.
        /// </summary>
        private System.IAsyncResult OnBeginSetModelItemPolicies(object[] inValues, System.AsyncCallback callback, object asyncState) {
            BatchHeader BatchHeader = ((BatchHeader)(inValues[0]));
            string Model = ((string)(inValues[1]));
            string ModelItemID = ((string)(inValues[2]));
            Policy[] Policies = ((Policy[])(inValues[3]));
            return this.BeginSetModelItemPolicies(BatchHeader, Model, ModelItemID, Policies, callback, asyncState);
        }
        
        /// <summary>
        /// With no data to return, the result array holds only the header, at index 0.
        /// </summary>
        private object[] OnEndSetModelItemPolicies(System.IAsyncResult result) {
            ServerInfoHeader _serverInfoHeaderValue = this.EndSetModelItemPolicies(result);
            return new object[] {
                    _serverInfoHeaderValue};
        }
        
        /// <summary>
        /// Raises SetModelItemPoliciesCompleted only when a handler is attached, so a caller that
        /// needs to learn of a failed update must subscribe before starting the call.
        /// </summary>
        private void OnSetModelItemPoliciesCompleted(object state) {
            if ((this.SetModelItemPoliciesCompleted != null)) {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.SetModelItemPoliciesCompleted(this, new SetModelItemPoliciesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload with a null user state.
        /// </summary>
        public void SetModelItemPoliciesAsync(BatchHeader BatchHeader, string Model, string ModelItemID, Policy[] Policies) {
            this.SetModelItemPoliciesAsync(BatchHeader, Model, ModelItemID, Policies, null);
        }
        
        /// <summary>
        /// Caches the delegates on first use, then queues the update and returns without waiting.
        /// </summary>
        public void SetModelItemPoliciesAsync(BatchHeader BatchHeader, string Model, string ModelItemID, Policy[] Policies, object userState) {
            if ((this.onBeginSetModelItemPoliciesDelegate == null)) {
                this.onBeginSetModelItemPoliciesDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginSetModelItemPolicies);
            }
            if ((this.onEndSetModelItemPoliciesDelegate == null)) {
                this.onEndSetModelItemPoliciesDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate(this.OnEndSetModelItemPolicies);
            }
            if ((this.onSetModelItemPoliciesCompletedDelegate == null)) {
                this.onSetModelItemPoliciesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetModelItemPoliciesCompleted);
            }
            // The array order BatchHeader, Model, ModelItemID, Policies must match the four
            // indices read in OnBeginSetModelItemPolicies; swapping two strings here would go
            // unnoticed by the casts there.
            base.InvokeAsync(this.onBeginSetModelItemPoliciesDelegate, new object[] {
                        BatchHeader,
                        Model,
                        ModelItemID,
                        Policies}, this.onEndSetModelItemPoliciesDelegate, this.onSetModelItemPoliciesCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        InheritModelItemParentSecurityResponse ReportingService2005Soap.InheritModelItemParentSecurity(InheritModelItemParentSecurityRequest request) {
            return base.Channel.InheritModelItemParentSecurity(request);
        }
        
        /// <summary>
        /// Blocking call that sends only a BatchHeader and the identifiers of the model and the
        /// item; the response supplies nothing but the header.
        /// </summary>
        public ServerInfoHeader InheritModelItemParentSecurity(BatchHeader BatchHeader, string Model, string ModelItemID) {
            InheritModelItemParentSecurityRequest inValue = new InheritModelItemParentSecurityRequest();
            inValue.BatchHeader = BatchHeader;
            inValue.Model = Model;
            inValue.ModelItemID = ModelItemID;
            // Casts to the contract type to reach the explicit member above.
            InheritModelItemParentSecurityResponse retVal = ((ReportingService2005Soap)(this)).InheritModelItemParentSecurity(inValue);
            return retVal.ServerInfoHeader;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginInheritModelItemParentSecurity(InheritModelItemParentSecurityRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginInheritModelItemParentSecurity(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginInheritModelItemParentSecurity(BatchHeader BatchHeader, string Model, string ModelItemID, System.AsyncCallback callback, object asyncState) {
            InheritModelItemParentSecurityRequest inValue = new InheritModelItemParentSecurityRequest();
            inValue.BatchHeader = BatchHeader;
            inValue.Model = Model;
            inValue.ModelItemID = ModelItemID;
            return ((ReportingService2005Soap)(this)).BeginInheritModelItemParentSecurity(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        InheritModelItemParentSecurityResponse ReportingService2005Soap.EndInheritModelItemParentSecurity(System.IAsyncResult result) {
            return base.Channel.EndInheritModelItemParentSecurity(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ServerInfoHeader EndInheritModelItemParentSecurity(System.IAsyncResult result) {
            InheritModelItemParentSecurityResponse retVal = ((ReportingService2005Soap)(this)).EndInheritModelItemParentSecurity(result);
            return retVal.ServerInfoHeader;
        }
        
        /// <summary>
        /// Unpacks BatchHeader from index 0, Model from index 1 and ModelItemID from index 2.
        /// </summary>
        private System.IAsyncResult OnBeginInheritModelItemParentSecurity(object[] inValues, System.AsyncCallback callback, object asyncState) {
            BatchHeader BatchHeader = ((BatchHeader)(inValues[0]));
            string Model = ((string)(inValues[1]));
            string ModelItemID = ((string)(inValues[2]));
            return this.BeginInheritModelItemParentSecurity(BatchHeader, Model, ModelItemID, callback, asyncState);
        }
        
        /// <summary>
        /// The result array holds only the header, at index 0.
        /// </summary>
        private object[] OnEndInheritModelItemParentSecurity(System.IAsyncResult result) {
            ServerInfoHeader _serverInfoHeaderValue = this.EndInheritModelItemParentSecurity(result);
            return new object[] {
                    _serverInfoHeaderValue};
        }
        
        /// <summary>
        /// Raises InheritModelItemParentSecurityCompleted only when a handler is attached.
        /// </summary>
        private void OnInheritModelItemParentSecurityCompleted(object state) {
            if ((this.InheritModelItemParentSecurityCompleted != null)) {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.InheritModelItemParentSecurityCompleted(this, new InheritModelItemParentSecurityCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload with a null user state.
        /// </summary>
        public void InheritModelItemParentSecurityAsync(BatchHeader BatchHeader, string Model, string ModelItemID) {
            this.InheritModelItemParentSecurityAsync(BatchHeader, Model, ModelItemID, null);
        }
        
        /// <summary>
        /// Caches the delegates on first use and queues the call through ClientBase.
        /// </summary>
        public void InheritModelItemParentSecurityAsync(BatchHeader BatchHeader, string Model, string ModelItemID, object userState) {
            if ((this.onBeginInheritModelItemParentSecurityDelegate == null)) {
                this.onBeginInheritModelItemParentSecurityDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginInheritModelItemParentSecurity);
            }
            if ((this.onEndInheritModelItemParentSecurityDelegate == null)) {
                this.onEndInheritModelItemParentSecurityDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate(this.OnEndInheritModelItemParentSecurity);
            }
            if ((this.onInheritModelItemParentSecurityCompletedDelegate == null)) {
                this.onInheritModelItemParentSecurityCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnInheritModelItemParentSecurityCompleted);
            }
            // Packs BatchHeader, Model and ModelItemID in the order
            // OnBeginInheritModelItemParentSecurity reads them back.
            base.InvokeAsync(this.onBeginInheritModelItemParentSecurityDelegate, new object[] {
                        BatchHeader,
                        Model,
                        ModelItemID}, this.onEndInheritModelItemParentSecurityDelegate, this.onInheritModelItemParentSecurityCompletedDelegate, userState);
        }
    }
}
