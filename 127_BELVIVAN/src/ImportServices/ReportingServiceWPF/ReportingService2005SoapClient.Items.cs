/*
 * Exposes a group of report-server catalog operations through a WCF client: system and item
 * properties, deleting, moving, listing children and dependents, and item type. A synchronous
 * wrapper copies its flat arguments into a request object and calls the explicit contract member,
 * which forwards to base.Channel. It then unwraps the ServerInfoHeader and any out values from the
 * response. Begin/End wrappers do the same around the channel's asynchronous calls. The XxxAsync
 * methods hand lazily cached OnBegin, OnEnd and OnCompleted delegates to ClientBase.InvokeAsync,
 * passing arguments as a positional object array that OnBegin reads back in the same order; OnEnd
 * packs the results into an array that the matching Completed event receives.
 */
#pragma warning disable 1591

namespace BELVIVAN.ImportServices.ReportingServiceWPF {
    
    public partial class ReportingService2005SoapClient : System.ServiceModel.ClientBase<ReportingService2005Soap>, ReportingService2005Soap {
        
        /// <remarks/>
        public void GetSystemPropertiesAsync(Property[] Properties, object userState) {
            // The three delegates are built on the first GetSystemPropertiesAsync call on this
            // client and kept in fields, so every later call reuses the same instances instead of
            // allocating new ones.
            if ((this.onBeginGetSystemPropertiesDelegate == null)) {
                this.onBeginGetSystemPropertiesDelegate = new BeginOperationDelegate(this.OnBeginGetSystemProperties);
            }
            if ((this.onEndGetSystemPropertiesDelegate == null)) {
                this.onEndGetSystemPropertiesDelegate = new EndOperationDelegate(this.OnEndGetSystemProperties);
            }
            if ((this.onGetSystemPropertiesCompletedDelegate == null)) {
                this.onGetSystemPropertiesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetSystemPropertiesCompleted);
            }
            // InvokeAsync calls the begin delegate with this array and calls the end delegate when
            // the channel finishes. It then posts the completed callback with userState, so the
            // single Properties element must sit at index 0 for the begin handler to read it.
            base.InvokeAsync(this.onBeginGetSystemPropertiesDelegate, new object[] {
                        Properties}, this.onEndGetSystemPropertiesDelegate, this.onGetSystemPropertiesCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Explicit contract member: it passes the request straight to the channel that ClientBase
        /// manages, with no local checks, so a server fault comes back as an exception from this
        /// channel call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetSystemPropertiesResponse ReportingService2005Soap.SetSystemProperties(SetSystemPropertiesRequest request) {
            return base.Channel.SetSystemProperties(request);
        }
        
        /// <remarks/>
        public ServerInfoHeader SetSystemProperties(Property[] Properties) {
            // The contract works on message objects, so the caller's array is wrapped in a
            // request; a null Properties array is copied through unchanged.
            SetSystemPropertiesRequest inValue = new SetSystemPropertiesRequest();
            inValue.Properties = Properties;
            // The cast to the interface is what reaches the explicit member above; on the class
            // type only this public overload is visible, and its parameter type would not match
            // the request.
            SetSystemPropertiesResponse retVal = ((ReportingService2005Soap)(this)).SetSystemProperties(inValue);
            // Only the response's ServerInfoHeader is returned to the caller.
            return retVal.ServerInfoHeader;
        }
        
        /// <summary>
        /// Starts the channel's asynchronous send; callback and asyncState go through untouched,
        /// and the returned IAsyncResult is what EndSetSystemProperties expects later.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginSetSystemProperties(SetSystemPropertiesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetSystemProperties(request, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetSystemProperties(Property[] Properties, System.AsyncCallback callback, object asyncState) {
            // Builds the same request as the synchronous wrapper, so both call styles send
            // identical messages for the same Properties argument.
            SetSystemPropertiesRequest inValue = new SetSystemPropertiesRequest();
            inValue.Properties = Properties;
            return ((ReportingService2005Soap)(this)).BeginSetSystemProperties(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Finishes the channel call started by the explicit BeginSetSystemProperties; result must
        /// be the IAsyncResult that call returned.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetSystemPropertiesResponse ReportingService2005Soap.EndSetSystemProperties(System.IAsyncResult result) {
            return base.Channel.EndSetSystemProperties(result);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ServerInfoHeader EndSetSystemProperties(System.IAsyncResult result) {
            // Any failure of the call is raised here, at End time, rather than at Begin.
            SetSystemPropertiesResponse retVal = ((ReportingService2005Soap)(this)).EndSetSystemProperties(result);
            return retVal.ServerInfoHeader;
        }
        
        /// <summary>
        /// Matches BeginOperationDelegate for InvokeAsync, which passes the array built in
        /// SetSystemPropertiesAsync; index 0 holds the Properties array, and any other non-null
        /// type there makes the cast throw InvalidCastException.
        /// </summary>
        private System.IAsyncResult OnBeginSetSystemProperties(object[] inValues, System.AsyncCallback callback, object asyncState) {
            Property[] Properties = ((Property[])(inValues[0]));
            return this.BeginSetSystemProperties(Properties, callback, asyncState);
        }
        
        /// <summary>
        /// Matches EndOperationDelegate; this one-element array becomes the Results that
        /// InvokeAsync passes on to OnSetSystemPropertiesCompleted.
        /// </summary>
        private object[] OnEndSetSystemProperties(System.IAsyncResult result) {
            ServerInfoHeader retVal = this.EndSetSystemProperties(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Runs through the SendOrPostCallback that InvokeAsync posts when the call ends; state
        /// carries the results, error, cancel flag and userState. With no subscriber the outcome,
        /// including any error, goes nowhere.
        /// </summary>
        private void OnSetSystemPropertiesCompleted(object state) {
            if ((this.SetSystemPropertiesCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.SetSystemPropertiesCompleted(this, new SetSystemPropertiesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void SetSystemPropertiesAsync(Property[] Properties) {
            // Convenience overload that passes null as userState, so the Completed handler sees a
            // null UserState.
            this.SetSystemPropertiesAsync(Properties, null);
        }
        
        /// <remarks/>
        public void SetSystemPropertiesAsync(Property[] Properties, object userState) {
            // Delegates are created only while their fields are still null, so the allocation
            // happens once per client and not once per call.
            if ((this.onBeginSetSystemPropertiesDelegate == null)) {
                this.onBeginSetSystemPropertiesDelegate = new BeginOperationDelegate(this.OnBeginSetSystemProperties);
            }
            if ((this.onEndSetSystemPropertiesDelegate == null)) {
                this.onEndSetSystemPropertiesDelegate = new EndOperationDelegate(this.OnEndSetSystemProperties);
            }
            if ((this.onSetSystemPropertiesCompletedDelegate == null)) {
                this.onSetSystemPropertiesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetSystemPropertiesCompleted);
            }
            // The array built here is the only channel to OnBeginSetSystemProperties; its single
            // element lines up with the index 0 read there.
            base.InvokeAsync(this.onBeginSetSystemPropertiesDelegate, new object[] {
                        Properties}, this.onEndSetSystemPropertiesDelegate, this.onSetSystemPropertiesCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Forwards the delete request to the channel as is; errors from the server come back as
        /// exceptions from this call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DeleteItemResponse ReportingService2005Soap.DeleteItem(DeleteItemRequest request) {
            return base.Channel.DeleteItem(request);
        }
        
        /// <remarks/>
        public ServerInfoHeader DeleteItem(BatchHeader BatchHeader, string Item) {
            // BatchHeader and Item are both copied into the request exactly as given, including
            // null values.
            DeleteItemRequest inValue = new DeleteItemRequest();
            inValue.BatchHeader = BatchHeader;
            inValue.Item = Item;
            // The interface cast selects the explicit member, which takes the message object
            // rather than the two flat arguments.
            DeleteItemResponse retVal = ((ReportingService2005Soap)(this)).DeleteItem(inValue);
            return retVal.ServerInfoHeader;
        }
        
        /// <summary>
        /// Starts the asynchronous delete on the channel; the returned IAsyncResult must later be
        /// passed to EndDeleteItem.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginDeleteItem(DeleteItemRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDeleteItem(request, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginDeleteItem(BatchHeader BatchHeader, string Item, System.AsyncCallback callback, object asyncState) {
            // Builds the same request as the synchronous DeleteItem, so both paths send the same
            // message.
            DeleteItemRequest inValue = new DeleteItemRequest();
            inValue.BatchHeader = BatchHeader;
            inValue.Item = Item;
            return ((ReportingService2005Soap)(this)).BeginDeleteItem(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the channel call begun by BeginDeleteItem with the same IAsyncResult.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DeleteItemResponse ReportingService2005Soap.EndDeleteItem(System.IAsyncResult result) {
            return base.Channel.EndDeleteItem(result);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ServerInfoHeader EndDeleteItem(System.IAsyncResult result) {
            // Failures of the delete surface here, when the call is ended.
            DeleteItemResponse retVal = ((ReportingService2005Soap)(this)).EndDeleteItem(result);
            return retVal.ServerInfoHeader;
        }
        
        /// <summary>
        /// Reads the array by position, with BatchHeader at index 0 and Item at index 1, matching
        /// DeleteItemAsync. Swapping the two makes the BatchHeader cast throw when a non-null
        /// string sits at index 0.
        /// </summary>
        private System.IAsyncResult OnBeginDeleteItem(object[] inValues, System.AsyncCallback callback, object asyncState) {
            BatchHeader BatchHeader = ((BatchHeader)(inValues[0]));
            string Item = ((string)(inValues[1]));
            return this.BeginDeleteItem(BatchHeader, Item, callback, asyncState);
        }
        
        /// <summary>
        /// The header is the only result, so the Completed event receives a one-element Results
        /// array.
        /// </summary>
        private object[] OnEndDeleteItem(System.IAsyncResult result) {
            ServerInfoHeader retVal = this.EndDeleteItem(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises DeleteItemCompleted on the context InvokeAsync posts to; without a subscriber
        /// nothing is reported.
        /// </summary>
        private void OnDeleteItemCompleted(object state) {
            if ((this.DeleteItemCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.DeleteItemCompleted(this, new DeleteItemCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void DeleteItemAsync(BatchHeader BatchHeader, string Item) {
            // Forwards with a null userState.
            this.DeleteItemAsync(BatchHeader, Item, null);
        }
        
        /// <remarks/>
        public void DeleteItemAsync(BatchHeader BatchHeader, string Item, object userState) {
            // Caches the three delegates on first use; later DeleteItemAsync calls skip these
            // allocations.
            if ((this.onBeginDeleteItemDelegate == null)) {
                this.onBeginDeleteItemDelegate = new BeginOperationDelegate(this.OnBeginDeleteItem);
            }
            if ((this.onEndDeleteItemDelegate == null)) {
                this.onEndDeleteItemDelegate = new EndOperationDelegate(this.OnEndDeleteItem);
            }
            if ((this.onDeleteItemCompletedDelegate == null)) {
                this.onDeleteItemCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDeleteItemCompleted);
            }
            // The array order BatchHeader then Item is the contract with OnBeginDeleteItem's index
            // reads.
            base.InvokeAsync(this.onBeginDeleteItemDelegate, new object[] {
                        BatchHeader,
                        Item}, this.onEndDeleteItemDelegate, this.onDeleteItemCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Passes the move request to the channel unchanged.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        MoveItemResponse ReportingService2005Soap.MoveItem(MoveItemRequest request) {
            return base.Channel.MoveItem(request);
        }
        
        /// <remarks/>
        public ServerInfoHeader MoveItem(BatchHeader BatchHeader, string Item, string Target) {
            // Item and Target are both strings, so callers must keep their order: swapping them
            // compiles and sends the move with source and destination reversed.
            MoveItemRequest inValue = new MoveItemRequest();
            inValue.BatchHeader = BatchHeader;
            inValue.Item = Item;
            inValue.Target = Target;
            // The interface cast reaches the explicit member, which takes the request message.
            MoveItemResponse retVal = ((ReportingService2005Soap)(this)).MoveItem(inValue);
            return retVal.ServerInfoHeader;
        }
        
        /// <summary>
        /// Starts the asynchronous move; callback and asyncState pass through to the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginMoveItem(MoveItemRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginMoveItem(request, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginMoveItem(BatchHeader BatchHeader, string Item, string Target, System.AsyncCallback callback, object asyncState) {
            // Same request shape as the synchronous MoveItem.
            MoveItemRequest inValue = new MoveItemRequest();
            inValue.BatchHeader = BatchHeader;
            inValue.Item = Item;
            inValue.Target = Target;
            return ((ReportingService2005Soap)(this)).BeginMoveItem(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Ends the channel call begun by BeginMoveItem.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        MoveItemResponse ReportingService2005Soap.EndMoveItem(System.IAsyncResult result) {
            return base.Channel.EndMoveItem(result);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ServerInfoHeader EndMoveItem(System.IAsyncResult result) {
            // Only the ServerInfoHeader is taken from the response.
            MoveItemResponse retVal = ((ReportingService2005Soap)(this)).EndMoveItem(result);
            return retVal.ServerInfoHeader;
        }
        
        /// <summary>
        /// Positions 0, 1 and 2 are BatchHeader, Item and Target. Because indexes 1 and 2 are both
        /// strings, a reordered array in MoveItemAsync would pass every cast and silently swap
        /// source and destination.
        /// </summary>
        private System.IAsyncResult OnBeginMoveItem(object[] inValues, System.AsyncCallback callback, object asyncState) {
            BatchHeader BatchHeader = ((BatchHeader)(inValues[0]));
            string Item = ((string)(inValues[1]));
            string Target = ((string)(inValues[2]));
            return this.BeginMoveItem(BatchHeader, Item, Target, callback, asyncState);
        }
        
        /// <summary>
        /// Single-element Results for MoveItemCompleted.
        /// </summary>
        private object[] OnEndMoveItem(System.IAsyncResult result) {
            ServerInfoHeader retVal = this.EndMoveItem(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Rewraps InvokeAsync's completion data as MoveItemCompletedEventArgs; the event is raised
        /// only when it has subscribers.
        /// </summary>
        private void OnMoveItemCompleted(object state) {
            if ((this.MoveItemCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.MoveItemCompleted(this, new MoveItemCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void MoveItemAsync(BatchHeader BatchHeader, string Item, string Target) {
            // Null userState overload.
            this.MoveItemAsync(BatchHeader, Item, Target, null);
        }
        
        /// <remarks/>
        public void MoveItemAsync(BatchHeader BatchHeader, string Item, string Target, object userState) {
            // Cached on first use per client instance.
            if ((this.onBeginMoveItemDelegate == null)) {
                this.onBeginMoveItemDelegate = new BeginOperationDelegate(this.OnBeginMoveItem);
            }
            if ((this.onEndMoveItemDelegate == null)) {
                this.onEndMoveItemDelegate = new EndOperationDelegate(this.OnEndMoveItem);
            }
            if ((this.onMoveItemCompletedDelegate == null)) {
                this.onMoveItemCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnMoveItemCompleted);
            }
            // Array order BatchHeader, Item, Target must stay aligned with OnBeginMoveItem.
            base.InvokeAsync(this.onBeginMoveItemDelegate, new object[] {
                        BatchHeader,
                        Item,
                        Target}, this.onEndMoveItemDelegate, this.onMoveItemCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Hands the listing request to the channel without checks.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ListChildrenResponse ReportingService2005Soap.ListChildren(ListChildrenRequest request) {
            return base.Channel.ListChildren(request);
        }
        
        /// <remarks/>
        public ServerInfoHeader ListChildren(string Item, bool Recursive, out CatalogItem[] CatalogItems) {
            // Recursive is a bool and is copied as is; Item is the path whose children are listed.
            ListChildrenRequest inValue = new ListChildrenRequest();
            inValue.Item = Item;
            inValue.Recursive = Recursive;
            ListChildrenResponse retVal = ((ReportingService2005Soap)(this)).ListChildren(inValue);
            // The out array is taken from the response before the header is returned, so
            // CatalogItems is set whenever the call returns normally.
            CatalogItems = retVal.CatalogItems;
            return retVal.ServerInfoHeader;
        }
        
        /// <summary>
        /// Starts the asynchronous listing on the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginListChildren(ListChildrenRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginListChildren(request, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginListChildren(string Item, bool Recursive, System.AsyncCallback callback, object asyncState) {
            // Same request as the synchronous ListChildren, built from Item and Recursive.
            ListChildrenRequest inValue = new ListChildrenRequest();
            inValue.Item = Item;
            inValue.Recursive = Recursive;
            return ((ReportingService2005Soap)(this)).BeginListChildren(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the call begun by BeginListChildren.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ListChildrenResponse ReportingService2005Soap.EndListChildren(System.IAsyncResult result) {
            return base.Channel.EndListChildren(result);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ServerInfoHeader EndListChildren(System.IAsyncResult result, out CatalogItem[] CatalogItems) {
            // Assigns the out array from the response, then returns the header, mirroring the
            // synchronous wrapper.
            ListChildrenResponse retVal = ((ReportingService2005Soap)(this)).EndListChildren(result);
            CatalogItems = retVal.CatalogItems;
            return retVal.ServerInfoHeader;
        }
        
        /// <summary>
        /// Index 1 holds a boxed bool, and the (bool) unbox needs exactly that type.
        /// ListChildrenAsync stores the Recursive parameter there, so a value such as true unboxes
        /// cleanly.
        /// </summary>
        private System.IAsyncResult OnBeginListChildren(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Item = ((string)(inValues[0]));
            bool Recursive = ((bool)(inValues[1]));
            return this.BeginListChildren(Item, Recursive, callback, asyncState);
        }
        
        private object[] OnEndListChildren(System.IAsyncResult result) {
            // GetDefaultValueForInitialization returns default(T), which is null for an array; the
            // out argument on the next line overwrites it.
            CatalogItem[] CatalogItems = base.GetDefaultValueForInitialization<CatalogItem[]>();
            ServerInfoHeader retVal = this.EndListChildren(result, out CatalogItems);
            // CatalogItems goes first and the header second, so Results[0] is the item array and
            // Results[1] the ServerInfoHeader. ListChildrenCompletedEventArgs receives them in
            // that order.
            return new object[] {
                    CatalogItems,
                    retVal};
        }
        
        /// <summary>
        /// Raises ListChildrenCompleted with the two-element Results, the error and the cancel
        /// flag. If the call failed, those results were never filled in by OnEndListChildren.
        /// </summary>
        private void OnListChildrenCompleted(object state) {
            if ((this.ListChildrenCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.ListChildrenCompleted(this, new ListChildrenCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void ListChildrenAsync(string Item, bool Recursive) {
            // Null userState overload.
            this.ListChildrenAsync(Item, Recursive, null);
        }
        
        /// <remarks/>
        public void ListChildrenAsync(string Item, bool Recursive, object userState) {
            // Delegates are built once and then reused for every ListChildrenAsync call on this
            // client.
            if ((this.onBeginListChildrenDelegate == null)) {
                this.onBeginListChildrenDelegate = new BeginOperationDelegate(this.OnBeginListChildren);
            }
            if ((this.onEndListChildrenDelegate == null)) {
                this.onEndListChildrenDelegate = new EndOperationDelegate(this.OnEndListChildren);
            }
            if ((this.onListChildrenCompletedDelegate == null)) {
                this.onListChildrenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnListChildrenCompleted);
            }
            // Item at index 0 and Recursive at index 1, matching OnBeginListChildren's reads.
            base.InvokeAsync(this.onBeginListChildrenDelegate, new object[] {
                        Item,
                        Recursive}, this.onEndListChildrenDelegate, this.onListChildrenCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Passes the dependent-items request to the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ListDependentItemsResponse ReportingService2005Soap.ListDependentItems(ListDependentItemsRequest request) {
            return base.Channel.ListDependentItems(request);
        }
        
        /// <remarks/>
        public ServerInfoHeader ListDependentItems(string Item, out CatalogItem[] CatalogItems) {
            // Only Item is sent; the response supplies both the item array and the header.
            ListDependentItemsRequest inValue = new ListDependentItemsRequest();
            inValue.Item = Item;
            ListDependentItemsResponse retVal = ((ReportingService2005Soap)(this)).ListDependentItems(inValue);
            // The out array comes straight from the response object.
            CatalogItems = retVal.CatalogItems;
            return retVal.ServerInfoHeader;
        }
        
        /// <summary>
        /// Starts the asynchronous dependent-items lookup.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginListDependentItems(ListDependentItemsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginListDependentItems(request, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginListDependentItems(string Item, System.AsyncCallback callback, object asyncState) {
            // Same single-field request as the synchronous ListDependentItems.
            ListDependentItemsRequest inValue = new ListDependentItemsRequest();
            inValue.Item = Item;
            return ((ReportingService2005Soap)(this)).BeginListDependentItems(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Ends the call begun by BeginListDependentItems.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ListDependentItemsResponse ReportingService2005Soap.EndListDependentItems(System.IAsyncResult result) {
            return base.Channel.EndListDependentItems(result);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ServerInfoHeader EndListDependentItems(System.IAsyncResult result, out CatalogItem[] CatalogItems) {
            // Sets the out array before returning the header, as the synchronous path does.
            ListDependentItemsResponse retVal = ((ReportingService2005Soap)(this)).EndListDependentItems(result);
            CatalogItems = retVal.CatalogItems;
            return retVal.ServerInfoHeader;
        }
        
        /// <summary>
        /// Index 0 is the only argument, the Item string.
        /// </summary>
        private System.IAsyncResult OnBeginListDependentItems(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Item = ((string)(inValues[0]));
            return this.BeginListDependentItems(Item, callback, asyncState);
        }
        
        private object[] OnEndListDependentItems(System.IAsyncResult result) {
            // Starts as default(CatalogItem[]), null, until the End call assigns the real array.
            CatalogItem[] CatalogItems = base.GetDefaultValueForInitialization<CatalogItem[]>();
            ServerInfoHeader retVal = this.EndListDependentItems(result, out CatalogItems);
            // Results[0] is the item array and Results[1] the header, the same layout ListChildren
            // uses.
            return new object[] {
                    CatalogItems,
                    retVal};
        }
        
        /// <summary>
        /// Raises ListDependentItemsCompleted when subscribed; otherwise the completion is dropped.
        /// </summary>
        private void OnListDependentItemsCompleted(object state) {
            if ((this.ListDependentItemsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.ListDependentItemsCompleted(this, new ListDependentItemsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void ListDependentItemsAsync(string Item) {
            // Null userState overload.
            this.ListDependentItemsAsync(Item, null);
        }
        
        /// <remarks/>
        public void ListDependentItemsAsync(string Item, object userState) {
            // Lazy, one-time creation of the three delegates for this operation.
            if ((this.onBeginListDependentItemsDelegate == null)) {
                this.onBeginListDependentItemsDelegate = new BeginOperationDelegate(this.OnBeginListDependentItems);
            }
            if ((this.onEndListDependentItemsDelegate == null)) {
                this.onEndListDependentItemsDelegate = new EndOperationDelegate(this.OnEndListDependentItems);
            }
            if ((this.onListDependentItemsCompletedDelegate == null)) {
                this.onListDependentItemsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnListDependentItemsCompleted);
            }
            // One-element argument array read back at index 0 by OnBeginListDependentItems.
            base.InvokeAsync(this.onBeginListDependentItemsDelegate, new object[] {
                        Item}, this.onEndListDependentItemsDelegate, this.onListDependentItemsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Forwards the property query to the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetPropertiesResponse ReportingService2005Soap.GetProperties(GetPropertiesRequest request) {
            return base.Channel.GetProperties(request);
        }
        
        /// <remarks/>
        public ServerInfoHeader GetProperties(ItemNamespaceHeader ItemNamespaceHeader, string Item, Property[] Properties, out Property[] Values) {
            // ItemNamespaceHeader travels inside the request along with Item and the list of
            // Properties to read.
            GetPropertiesRequest inValue = new GetPropertiesRequest();
            inValue.ItemNamespaceHeader = ItemNamespaceHeader;
            inValue.Item = Item;
            inValue.Properties = Properties;
            // The interface cast reaches the explicit message-based member.
            GetPropertiesResponse retVal = ((ReportingService2005Soap)(this)).GetProperties(inValue);
            // Values is the server's answer to the requested Properties, taken from the response
            // before the header is returned.
            Values = retVal.Values;
            return retVal.ServerInfoHeader;
        }
        
        /// <summary>
        /// Starts the asynchronous property query.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginGetProperties(GetPropertiesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetProperties(request, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetProperties(ItemNamespaceHeader ItemNamespaceHeader, string Item, Property[] Properties, System.AsyncCallback callback, object asyncState) {
            // Same three-field request as the synchronous GetProperties.
            GetPropertiesRequest inValue = new GetPropertiesRequest();
            inValue.ItemNamespaceHeader = ItemNamespaceHeader;
            inValue.Item = Item;
            inValue.Properties = Properties;
            return ((ReportingService2005Soap)(this)).BeginGetProperties(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Ends the call begun by BeginGetProperties.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetPropertiesResponse ReportingService2005Soap.EndGetProperties(System.IAsyncResult result) {
            return base.Channel.EndGetProperties(result);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ServerInfoHeader EndGetProperties(System.IAsyncResult result, out Property[] Values) {
            // Sets Values from the response, then returns the header.
            GetPropertiesResponse retVal = ((ReportingService2005Soap)(this)).EndGetProperties(result);
            Values = retVal.Values;
            return retVal.ServerInfoHeader;
        }
        
        /// <summary>
        /// Reads ItemNamespaceHeader, Item and Properties from indexes 0, 1 and 2. A reordered
        /// array with non-null values makes one of these casts throw InvalidCastException, while
        /// nulls pass any of them.
        /// </summary>
        private System.IAsyncResult OnBeginGetProperties(object[] inValues, System.AsyncCallback callback, object asyncState) {
            ItemNamespaceHeader ItemNamespaceHeader = ((ItemNamespaceHeader)(inValues[0]));
            string Item = ((string)(inValues[1]));
            Property[] Properties = ((Property[])(inValues[2]));
            return this.BeginGetProperties(ItemNamespaceHeader, Item, Properties, callback, asyncState);
        }
        
        private object[] OnEndGetProperties(System.IAsyncResult result) {
            // default(Property[]) is null, replaced by the End call's out value.
            Property[] Values = base.GetDefaultValueForInitialization<Property[]>();
            ServerInfoHeader retVal = this.EndGetProperties(result, out Values);
            // Values first, then the header: Results[0] is the Property array and Results[1] the
            // ServerInfoHeader.
            return new object[] {
                    Values,
                    retVal};
        }
        
        /// <summary>
        /// Builds GetPropertiesCompletedEventArgs from the posted completion data, only when a
        /// handler is attached.
        /// </summary>
        private void OnGetPropertiesCompleted(object state) {
            if ((this.GetPropertiesCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetPropertiesCompleted(this, new GetPropertiesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void GetPropertiesAsync(ItemNamespaceHeader ItemNamespaceHeader, string Item, Property[] Properties) {
            // Null userState overload.
            this.GetPropertiesAsync(ItemNamespaceHeader, Item, Properties, null);
        }
        
        /// <remarks/>
        public void GetPropertiesAsync(ItemNamespaceHeader ItemNamespaceHeader, string Item, Property[] Properties, object userState) {
            // Delegates are created once per client and reused.
            if ((this.onBeginGetPropertiesDelegate == null)) {
                this.onBeginGetPropertiesDelegate = new BeginOperationDelegate(this.OnBeginGetProperties);
            }
            if ((this.onEndGetPropertiesDelegate == null)) {
                this.onEndGetPropertiesDelegate = new EndOperationDelegate(this.OnEndGetProperties);
            }
            if ((this.onGetPropertiesCompletedDelegate == null)) {
                this.onGetPropertiesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetPropertiesCompleted);
            }
            // Argument order here must match the three index reads in OnBeginGetProperties.
            base.InvokeAsync(this.onBeginGetPropertiesDelegate, new object[] {
                        ItemNamespaceHeader,
                        Item,
                        Properties}, this.onEndGetPropertiesDelegate, this.onGetPropertiesCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Passes the property update to the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetPropertiesResponse ReportingService2005Soap.SetProperties(SetPropertiesRequest request) {
            return base.Channel.SetProperties(request);
        }
        
        /// <remarks/>
        public ServerInfoHeader SetProperties(BatchHeader BatchHeader, string Item, Property[] Properties) {
            // BatchHeader, Item and the Properties to write are copied into the request as given.
            SetPropertiesRequest inValue = new SetPropertiesRequest();
            inValue.BatchHeader = BatchHeader;
            inValue.Item = Item;
            inValue.Properties = Properties;
            // The response carries back only the header for the caller.
            SetPropertiesResponse retVal = ((ReportingService2005Soap)(this)).SetProperties(inValue);
            return retVal.ServerInfoHeader;
        }
        
        /// <summary>
        /// Starts the asynchronous property update.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginSetProperties(SetPropertiesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetProperties(request, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetProperties(BatchHeader BatchHeader, string Item, Property[] Properties, System.AsyncCallback callback, object asyncState) {
            // Same request as the synchronous SetProperties.
            SetPropertiesRequest inValue = new SetPropertiesRequest();
            inValue.BatchHeader = BatchHeader;
            inValue.Item = Item;
            inValue.Properties = Properties;
            return ((ReportingService2005Soap)(this)).BeginSetProperties(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Ends the call begun by BeginSetProperties.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetPropertiesResponse ReportingService2005Soap.EndSetProperties(System.IAsyncResult result) {
            return base.Channel.EndSetProperties(result);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ServerInfoHeader EndSetProperties(System.IAsyncResult result) {
            // Update failures surface here, when the call is ended.
            SetPropertiesResponse retVal = ((ReportingService2005Soap)(this)).EndSetProperties(result);
            return retVal.ServerInfoHeader;
        }
        
        /// <summary>
        /// Positions 0, 1 and 2 hold BatchHeader, Item and Properties, as built by
        /// SetPropertiesAsync.
        /// </summary>
        private System.IAsyncResult OnBeginSetProperties(object[] inValues, System.AsyncCallback callback, object asyncState) {
            BatchHeader BatchHeader = ((BatchHeader)(inValues[0]));
            string Item = ((string)(inValues[1]));
            Property[] Properties = ((Property[])(inValues[2]));
            return this.BeginSetProperties(BatchHeader, Item, Properties, callback, asyncState);
        }
        
        /// <summary>
        /// One-element Results holding the header.
        /// </summary>
        private object[] OnEndSetProperties(System.IAsyncResult result) {
            ServerInfoHeader retVal = this.EndSetProperties(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises SetPropertiesCompleted with the completion data when subscribed.
        /// </summary>
        private void OnSetPropertiesCompleted(object state) {
            if ((this.SetPropertiesCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.SetPropertiesCompleted(this, new SetPropertiesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void SetPropertiesAsync(BatchHeader BatchHeader, string Item, Property[] Properties) {
            // Null userState overload.
            this.SetPropertiesAsync(BatchHeader, Item, Properties, null);
        }
        
        /// <remarks/>
        public void SetPropertiesAsync(BatchHeader BatchHeader, string Item, Property[] Properties, object userState) {
            // First-call creation of the cached delegates.
            if ((this.onBeginSetPropertiesDelegate == null)) {
                this.onBeginSetPropertiesDelegate = new BeginOperationDelegate(this.OnBeginSetProperties);
            }
            if ((this.onEndSetPropertiesDelegate == null)) {
                this.onEndSetPropertiesDelegate = new EndOperationDelegate(this.OnEndSetProperties);
            }
            if ((this.onSetPropertiesCompletedDelegate == null)) {
                this.onSetPropertiesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetPropertiesCompleted);
            }
            // Array order BatchHeader, Item, Properties lines up with OnBeginSetProperties.
            base.InvokeAsync(this.onBeginSetPropertiesDelegate, new object[] {
                        BatchHeader,
                        Item,
                        Properties}, this.onEndSetPropertiesDelegate, this.onSetPropertiesCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Passes the item-type query to the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetItemTypeResponse ReportingService2005Soap.GetItemType(GetItemTypeRequest request) {
            return base.Channel.GetItemType(request);
        }
        
        /// <remarks/>
        public ServerInfoHeader GetItemType(string Item, out ItemTypeEnum Type) {
            // Only the item path is sent.
            GetItemTypeRequest inValue = new GetItemTypeRequest();
            inValue.Item = Item;
            GetItemTypeResponse retVal = ((ReportingService2005Soap)(this)).GetItemType(inValue);
            // Type is an enum, a value type, so the out parameter receives a copy of the
            // response's value.
            Type = retVal.Type;
            return retVal.ServerInfoHeader;
        }
    }
}

#pragma warning restore 1591
