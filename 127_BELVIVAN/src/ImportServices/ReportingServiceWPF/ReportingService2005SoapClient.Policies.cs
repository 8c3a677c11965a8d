/*
 * Gives callers of a SOAP reporting service three ways to reach the role, policy, inheritance and
 * system-permission operations: blocking calls, Begin/End pairs over IAsyncResult, and
 * fire-and-forget XxxAsync methods that report back through Completed events. Each public method
 * packs its loose arguments into a request message and hands it to an explicit interface member,
 * which is the only code here that touches base.Channel. For the event-based style,
 * ClientBase.InvokeAsync drives a fixed chain per operation: the OnBegin method unpacks an object
 * array, the OnEnd method packs the results into another array, and the OnCompleted callback wraps
 * them in event arguments. The three delegates for each chain are kept in fields, created on first
 * use and reused by every later call on the same client.
 */
namespace BELVIVAN.ImportServices.ReportingServiceWPF
{
    using System;

    public partial class ReportingService2005SoapClient : System.ServiceModel.ClientBase<BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap>, BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap
    {
        /// <summary>
        /// Blocking call: wraps Name in a request message, waits for the reply, then splits it into
        /// the two out parameters plus the returned header.
        /// </summary>
        public ServerInfoHeader GetRoleProperties(string Name, out Task[] Tasks, out string Description)
        {
            GetRolePropertiesRequest inValue = new GetRolePropertiesRequest();
            inValue.Name = Name;
            // The cast is needed because the message-based GetRoleProperties is an explicit
            // interface member and is reachable only through the interface type. Without it, the
            // call would resolve to this public overload or fail to compile.
            GetRolePropertiesResponse retVal = ((ReportingService2005Soap)(this)).GetRoleProperties(inValue);
            // Both out values come straight from the response object, with no copy or null check,
            // so a null Tasks array from the service reaches the caller unchanged.
            Tasks = retVal.Tasks;
            Description = retVal.Description;
            return retVal.ServerInfoHeader;
        }

        /// <summary>
        /// Channel-level Begin: it passes the request, callback and state through untouched. The
        /// IAsyncResult it returns must later go to EndGetRoleProperties on the same client.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginGetRoleProperties(GetRolePropertiesRequest request, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginGetRoleProperties(request, callback, asyncState);
        }

        /// <summary>
        /// Starts the same request without blocking. The caller must later pass the returned
        /// IAsyncResult, usually from inside callback, to the public EndGetRoleProperties to
        /// collect Tasks and Description.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetRoleProperties(string Name, System.AsyncCallback callback, object asyncState)
        {
            GetRolePropertiesRequest inValue = new GetRolePropertiesRequest();
            inValue.Name = Name;
            return ((ReportingService2005Soap)(this)).BeginGetRoleProperties(inValue, callback, asyncState);
        }

        /// <summary>
        /// Completes the channel call. A fault or communication error raised by the service comes
        /// out here, not in Begin.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetRolePropertiesResponse ReportingService2005Soap.EndGetRoleProperties(System.IAsyncResult result)
        {
            return base.Channel.EndGetRoleProperties(result);
        }

        /// <summary>
        /// Blocks until the call started by BeginGetRoleProperties ends. It then unpacks the
        /// response the same way the synchronous overload does, so both paths give identical out
        /// values.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ServerInfoHeader EndGetRoleProperties(System.IAsyncResult result, out Task[] Tasks, out string Description)
        {
            GetRolePropertiesResponse retVal = ((ReportingService2005Soap)(this)).EndGetRoleProperties(result);
            Tasks = retVal.Tasks;
            Description = retVal.Description;
            return retVal.ServerInfoHeader;
        }

        /// <summary>
        /// Called by ClientBase.InvokeAsync, not by user code. inValues is the array built in
        /// GetRolePropertiesAsync, so index 0 must be the role name.
        /// </summary>
        private System.IAsyncResult OnBeginGetRoleProperties(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            string Name = ((string)(inValues[0]));
            return this.BeginGetRoleProperties(Name, callback, asyncState);
        }

        /// <summary>
        /// Runs when the channel call completes and turns the typed outputs into the untyped
        /// Results array that the completed-event arguments receive.
        /// </summary>
        private object[] OnEndGetRoleProperties(System.IAsyncResult result)
        {
            // GetDefaultValueForInitialization yields default(T), here null. These values are
            // replaced by the out arguments on the next line before anything reads them.
            Task[] Tasks = base.GetDefaultValueForInitialization<Task[]>();
            string Description = base.GetDefaultValueForInitialization<string>();
            ServerInfoHeader retVal = this.EndGetRoleProperties(result, out Tasks, out Description);
            // Result order is Tasks, Description, then the header. A change here must be matched
            // in GetRolePropertiesCompletedEventArgs, which is built from this array.
            return new object[] {
                    Tasks,
                    Description,
                    retVal};
        }

        /// <summary>
        /// Receives the InvokeAsyncCompletedEventArgs that ClientBase posts through the
        /// SendOrPostCallback once the operation finishes, including failed or cancelled ones.
        /// </summary>
        private void OnGetRolePropertiesCompleted(object state)
        {
            // With no subscriber, the results and any Error are dropped silently. Subscribe before
            // calling GetRolePropertiesAsync, or the outcome is lost.
            if ((this.GetRolePropertiesCompleted != null))
            {
                System.ServiceModel.ClientBase<BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                // Error, Cancelled and UserState pass through unchanged, so a handler must check
                // Error before reading any result from the event arguments.
                this.GetRolePropertiesCompleted(this, new GetRolePropertiesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Event-based start with no caller state; UserState in the completed event will be null.
        /// </summary>
        public void GetRolePropertiesAsync(string Name)
        {
            this.GetRolePropertiesAsync(Name, null);
        }

        /// <summary>
        /// userState is handed back unchanged in the completed event and lets one handler tell
        /// apart several calls that are running at once.
        /// </summary>
        public void GetRolePropertiesAsync(string Name, object userState)
        {
            // Each of the three delegates is built only once, the first time it is needed, and
            // then reused from its field by every later GetRolePropertiesAsync call on this
            // client.
            if ((this.onBeginGetRolePropertiesDelegate == null))
            {
                this.onBeginGetRolePropertiesDelegate = new System.ServiceModel.ClientBase<BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginGetRoleProperties);
            }
            if ((this.onEndGetRolePropertiesDelegate == null))
            {
                this.onEndGetRolePropertiesDelegate = new System.ServiceModel.ClientBase<BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap>.EndOperationDelegate(this.OnEndGetRoleProperties);
            }
            if ((this.onGetRolePropertiesCompletedDelegate == null))
            {
                this.onGetRolePropertiesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetRolePropertiesCompleted);
            }
            // InvokeAsync calls OnBeginGetRoleProperties with this one-element array. It later
            // runs OnEndGetRoleProperties and posts OnGetRolePropertiesCompleted, in that order.
            base.InvokeAsync(this.onBeginGetRolePropertiesDelegate, new object[] {
                        Name}, this.onEndGetRolePropertiesDelegate, this.onGetRolePropertiesCompletedDelegate, userState);
        }

        /// <summary>
        /// Sends the message-based SetRoleProperties request over the channel; the reply carries
        /// nothing but the server header.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetRolePropertiesResponse ReportingService2005Soap.SetRoleProperties(SetRolePropertiesRequest request)
        {
            return base.Channel.SetRoleProperties(request);
        }

        /// <summary>
        /// Blocking update of a role: it copies all four values into one request. The response is
        /// reduced to its ServerInfoHeader, because the message holds no other result.
        /// </summary>
        public ServerInfoHeader SetRoleProperties(BatchHeader BatchHeader, string Name, string Description, Task[] Tasks)
        {
            SetRolePropertiesRequest inValue = new SetRolePropertiesRequest();
            inValue.BatchHeader = BatchHeader;
            inValue.Name = Name;
            inValue.Description = Description;
            inValue.Tasks = Tasks;
            // The cast picks the explicit interface member; the chained .ServerInfoHeader reads
            // the header straight off the response object.
            return ((ReportingService2005Soap)(this)).SetRoleProperties(inValue).ServerInfoHeader;
        }

        /// <summary>
        /// Channel-level Begin for SetRoleProperties; the returned IAsyncResult belongs to
        /// EndSetRoleProperties on this client.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginSetRoleProperties(SetRolePropertiesRequest request, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginSetRoleProperties(request, callback, asyncState);
        }

        /// <summary>
        /// Non-blocking form of SetRoleProperties. It builds the request the same way and returns
        /// before the service replies.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetRoleProperties(BatchHeader BatchHeader, string Name, string Description, Task[] Tasks, System.AsyncCallback callback, object asyncState)
        {
            SetRolePropertiesRequest inValue = new SetRolePropertiesRequest();
            inValue.BatchHeader = BatchHeader;
            inValue.Name = Name;
            inValue.Description = Description;
            inValue.Tasks = Tasks;
            return ((ReportingService2005Soap)(this)).BeginSetRoleProperties(inValue, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetRolePropertiesResponse ReportingService2005Soap.EndSetRoleProperties(System.IAsyncResult result)
        {
            return base.Channel.EndSetRoleProperties(result);
        }

        /// <summary>
        /// Finishes a BeginSetRoleProperties call and returns only the header, which matches what
        /// the synchronous overload gives back.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ServerInfoHeader EndSetRoleProperties(System.IAsyncResult result)
        {
            return ((ReportingService2005Soap)(this)).EndSetRoleProperties(result).ServerInfoHeader;
        }

        /// <summary>
        /// The index order 0 to 3 (BatchHeader, Name, Description, Tasks) must match the array
        /// built in SetRolePropertiesAsync. If the two differ, the cast throws InvalidCastException
        /// or passes values into the wrong slots.
        /// </summary>
        private System.IAsyncResult OnBeginSetRoleProperties(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            BatchHeader BatchHeader = ((BatchHeader)(inValues[0]));
            string Name = ((string)(inValues[1]));
            string Description = ((string)(inValues[2]));
            Task[] Tasks = ((Task[])(inValues[3]));
            return this.BeginSetRoleProperties(BatchHeader, Name, Description, Tasks, callback, asyncState);
        }

        /// <summary>
        /// The only result is the header, so the Results array has exactly one element.
        /// </summary>
        private object[] OnEndSetRoleProperties(System.IAsyncResult result)
        {
            ServerInfoHeader retVal = this.EndSetRoleProperties(result);
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// Raises SetRolePropertiesCompleted with the packed header or the error. Nothing happens
        /// if no handler is attached.
        /// </summary>
        private void OnSetRolePropertiesCompleted(object state)
        {
            if ((this.SetRolePropertiesCompleted != null))
            {
                System.ServiceModel.ClientBase<BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.SetRolePropertiesCompleted(this, new SetRolePropertiesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Event-based start with null userState.
        /// </summary>
        public void SetRolePropertiesAsync(BatchHeader BatchHeader, string Name, string Description, Task[] Tasks)
        {
            this.SetRolePropertiesAsync(BatchHeader, Name, Description, Tasks, null);
        }

        /// <summary>
        /// Lazily creates and caches the begin, end and completion delegates for SetRoleProperties,
        /// then hands the four arguments to InvokeAsync.
        /// </summary>
        public void SetRolePropertiesAsync(BatchHeader BatchHeader, string Name, string Description, Task[] Tasks, object userState)
        {
            if ((this.onBeginSetRolePropertiesDelegate == null))
            {
                this.onBeginSetRolePropertiesDelegate = new System.ServiceModel.ClientBase<BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginSetRoleProperties);
            }
            if ((this.onEndSetRolePropertiesDelegate == null))
            {
                this.onEndSetRolePropertiesDelegate = new System.ServiceModel.ClientBase<BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap>.EndOperationDelegate(this.OnEndSetRoleProperties);
            }
            if ((this.onSetRolePropertiesCompletedDelegate == null))
            {
                this.onSetRolePropertiesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetRolePropertiesCompleted);
            }
            // The array order must stay in step with the indexes read in OnBeginSetRoleProperties.
            base.InvokeAsync(this.onBeginSetRolePropertiesDelegate, new object[] {
                        BatchHeader,
                        Name,
                        Description,
                        Tasks}, this.onEndSetRolePropertiesDelegate, this.onSetRolePropertiesCompletedDelegate, userState);
        }

        /// <summary>
        /// Channel call for GetSystemPolicies; the request message has no fields set here.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetSystemPoliciesResponse ReportingService2005Soap.GetSystemPolicies(GetSystemPoliciesRequest request)
        {
            return base.Channel.GetSystemPolicies(request);
        }

        /// <summary>
        /// Blocking call that takes no input: it sends an empty request and returns the policy
        /// array through an out parameter next to the header.
        /// </summary>
        public ServerInfoHeader GetSystemPolicies(out Policy[] Policies)
        {
            GetSystemPoliciesRequest inValue = new GetSystemPoliciesRequest();
            GetSystemPoliciesResponse retVal = ((ReportingService2005Soap)(this)).GetSystemPolicies(inValue);
            Policies = retVal.Policies;
            return retVal.ServerInfoHeader;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginGetSystemPolicies(GetSystemPoliciesRequest request, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginGetSystemPolicies(request, callback, asyncState);
        }

        /// <summary>
        /// Begin form that creates a fresh empty request on each call, so the caller passes only
        /// the callback and state.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetSystemPolicies(System.AsyncCallback callback, object asyncState)
        {
            // The cast routes to the explicit interface Begin, which forwards to the channel.
            return ((ReportingService2005Soap)(this)).BeginGetSystemPolicies(new GetSystemPoliciesRequest(), callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetSystemPoliciesResponse ReportingService2005Soap.EndGetSystemPolicies(System.IAsyncResult result)
        {
            return base.Channel.EndGetSystemPolicies(result);
        }

        /// <summary>
        /// Completes BeginGetSystemPolicies and copies Policies out of the response, with no check
        /// on its contents.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ServerInfoHeader EndGetSystemPolicies(System.IAsyncResult result, out Policy[] Policies)
        {
            GetSystemPoliciesResponse retVal = ((ReportingService2005Soap)(this)).EndGetSystemPolicies(result);
            Policies = retVal.Policies;
            return retVal.ServerInfoHeader;
        }

        /// <summary>
        /// inValues is not read here, which is why GetSystemPoliciesAsync can pass null instead of
        /// an array.
        /// </summary>
        private System.IAsyncResult OnBeginGetSystemPolicies(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            return this.BeginGetSystemPolicies(callback, asyncState);
        }

        /// <summary>
        /// Packs Policies first and the header second; GetSystemPoliciesCompletedEventArgs is built
        /// from this order.
        /// </summary>
        private object[] OnEndGetSystemPolicies(System.IAsyncResult result)
        {
            Policy[] Policies = base.GetDefaultValueForInitialization<Policy[]>();
            ServerInfoHeader retVal = this.EndGetSystemPolicies(result, out Policies);
            return new object[] {
                    Policies,
                    retVal};
        }

        /// <summary>
        /// Raises GetSystemPoliciesCompleted from the posted InvokeAsyncCompletedEventArgs, unless
        /// no handler is attached.
        /// </summary>
        private void OnGetSystemPoliciesCompleted(object state)
        {
            if ((this.GetSystemPoliciesCompleted != null))
            {
                System.ServiceModel.ClientBase<BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetSystemPoliciesCompleted(this, new GetSystemPoliciesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Event-based start with null userState.
        /// </summary>
        public void GetSystemPoliciesAsync()
        {
            this.GetSystemPoliciesAsync(null);
        }

        /// <summary>
        /// Same delegate caching as the other XxxAsync methods, but with no input values.
        /// </summary>
        public void GetSystemPoliciesAsync(object userState)
        {
            if ((this.onBeginGetSystemPoliciesDelegate == null))
            {
                this.onBeginGetSystemPoliciesDelegate = new System.ServiceModel.ClientBase<BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginGetSystemPolicies);
            }
            if ((this.onEndGetSystemPoliciesDelegate == null))
            {
                this.onEndGetSystemPoliciesDelegate = new System.ServiceModel.ClientBase<BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap>.EndOperationDelegate(this.OnEndGetSystemPolicies);
            }
            if ((this.onGetSystemPoliciesCompletedDelegate == null))
            {
                this.onGetSystemPoliciesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetSystemPoliciesCompleted);
            }
            // Passing null as the argument array works only because OnBeginGetSystemPolicies never
            // indexes it. Adding a parameter would need an array here as well.
            base.InvokeAsync(this.onBeginGetSystemPoliciesDelegate, null, this.onEndGetSystemPoliciesDelegate, this.onGetSystemPoliciesCompletedDelegate, userState);
        }

        /// <summary>
        /// Channel call that sends a SetSystemPolicies request; the reply carries only the header.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetSystemPoliciesResponse ReportingService2005Soap.SetSystemPolicies(SetSystemPoliciesRequest request)
        {
            return base.Channel.SetSystemPolicies(request);
        }

        /// <summary>
        /// Blocking replacement of the system policies: BatchHeader and Policies go into one
        /// request, and the reply is reduced to its header.
        /// </summary>
        public ServerInfoHeader SetSystemPolicies(BatchHeader BatchHeader, Policy[] Policies)
        {
            SetSystemPoliciesRequest inValue = new SetSystemPoliciesRequest();
            inValue.BatchHeader = BatchHeader;
            inValue.Policies = Policies;
            return ((ReportingService2005Soap)(this)).SetSystemPolicies(inValue).ServerInfoHeader;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginSetSystemPolicies(SetSystemPoliciesRequest request, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginSetSystemPolicies(request, callback, asyncState);
        }

        /// <summary>
        /// Non-blocking SetSystemPolicies. The returned IAsyncResult goes to EndSetSystemPolicies.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetSystemPolicies(BatchHeader BatchHeader, Policy[] Policies, System.AsyncCallback callback, object asyncState)
        {
            SetSystemPoliciesRequest inValue = new SetSystemPoliciesRequest();
            inValue.BatchHeader = BatchHeader;
            inValue.Policies = Policies;
            return ((ReportingService2005Soap)(this)).BeginSetSystemPolicies(inValue, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetSystemPoliciesResponse ReportingService2005Soap.EndSetSystemPolicies(System.IAsyncResult result)
        {
            return base.Channel.EndSetSystemPolicies(result);
        }

        /// <summary>
        /// Ends the call and returns just the header from the response.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ServerInfoHeader EndSetSystemPolicies(System.IAsyncResult result)
        {
            return ((ReportingService2005Soap)(this)).EndSetSystemPolicies(result).ServerInfoHeader;
        }

        /// <summary>
        /// Reads BatchHeader at index 0 and Policies at index 1, the same order
        /// SetSystemPoliciesAsync writes them.
        /// </summary>
        private System.IAsyncResult OnBeginSetSystemPolicies(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            BatchHeader BatchHeader = ((BatchHeader)(inValues[0]));
            Policy[] Policies = ((Policy[])(inValues[1]));
            return this.BeginSetSystemPolicies(BatchHeader, Policies, callback, asyncState);
        }

        /// <summary>
        /// Wraps the header in a one-element Results array.
        /// </summary>
        private object[] OnEndSetSystemPolicies(System.IAsyncResult result)
        {
            ServerInfoHeader retVal = this.EndSetSystemPolicies(result);
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// Raises SetSystemPoliciesCompleted. Any error stays inside the event arguments and is not
        /// thrown.
        /// </summary>
        private void OnSetSystemPoliciesCompleted(object state)
        {
            if ((this.SetSystemPoliciesCompleted != null))
            {
                System.ServiceModel.ClientBase<BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.SetSystemPoliciesCompleted(this, new SetSystemPoliciesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Event-based start with null userState.
        /// </summary>
        public void SetSystemPoliciesAsync(BatchHeader BatchHeader, Policy[] Policies)
        {
            this.SetSystemPoliciesAsync(BatchHeader, Policies, null);
        }

        /// <summary>
        /// Caches the three SetSystemPolicies delegates on first use and starts the call through
        /// InvokeAsync.
        /// </summary>
        public void SetSystemPoliciesAsync(BatchHeader BatchHeader, Policy[] Policies, object userState)
        {
            if ((this.onBeginSetSystemPoliciesDelegate == null))
            {
                this.onBeginSetSystemPoliciesDelegate = new System.ServiceModel.ClientBase<BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginSetSystemPolicies);
            }
            if ((this.onEndSetSystemPoliciesDelegate == null))
            {
                this.onEndSetSystemPoliciesDelegate = new System.ServiceModel.ClientBase<BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap>.EndOperationDelegate(this.OnEndSetSystemPolicies);
            }
            if ((this.onSetSystemPoliciesCompletedDelegate == null))
            {
                this.onSetSystemPoliciesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetSystemPoliciesCompleted);
            }
            // Two-element argument array; its order is bound to the indexes in
            // OnBeginSetSystemPolicies.
            base.InvokeAsync(this.onBeginSetSystemPoliciesDelegate, new object[] {
                        BatchHeader,
                        Policies}, this.onEndSetSystemPoliciesDelegate, this.onSetSystemPoliciesCompletedDelegate, userState);
        }

        /// <summary>
        /// Channel call for the policies of one item.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetPoliciesResponse ReportingService2005Soap.GetPolicies(GetPoliciesRequest request)
        {
            return base.Channel.GetPolicies(request);
        }

        /// <summary>
        /// Blocking read of the policies on the item at path Item. InheritParent reports the flag
        /// carried by the response alongside the policy array.
        /// </summary>
        public ServerInfoHeader GetPolicies(string Item, out Policy[] Policies, out bool InheritParent)
        {
            GetPoliciesRequest inValue = new GetPoliciesRequest();
            inValue.Item = Item;
            GetPoliciesResponse retVal = ((ReportingService2005Soap)(this)).GetPolicies(inValue);
            Policies = retVal.Policies;
            // The bool is assigned from the response field as it is, so if the reply leaves it
            // unset the caller gets false.
            InheritParent = retVal.InheritParent;
            return retVal.ServerInfoHeader;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginGetPolicies(GetPoliciesRequest request, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginGetPolicies(request, callback, asyncState);
        }

        /// <summary>
        /// Begin form of GetPolicies that wraps Item in a request before the channel call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetPolicies(string Item, System.AsyncCallback callback, object asyncState)
        {
            GetPoliciesRequest inValue = new GetPoliciesRequest();
            inValue.Item = Item;
            return ((ReportingService2005Soap)(this)).BeginGetPolicies(inValue, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetPoliciesResponse ReportingService2005Soap.EndGetPolicies(System.IAsyncResult result)
        {
            return base.Channel.EndGetPolicies(result);
        }

        /// <summary>
        /// Ends a BeginGetPolicies call and unpacks Policies and InheritParent in the same way as
        /// the synchronous overload.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ServerInfoHeader EndGetPolicies(System.IAsyncResult result, out Policy[] Policies, out bool InheritParent)
        {
            GetPoliciesResponse retVal = ((ReportingService2005Soap)(this)).EndGetPolicies(result);
            Policies = retVal.Policies;
            InheritParent = retVal.InheritParent;
            return retVal.ServerInfoHeader;
        }

        /// <summary>
        /// Index 0 must be the Item string placed there by GetPoliciesAsync.
        /// </summary>
        private System.IAsyncResult OnBeginGetPolicies(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            string Item = ((string)(inValues[0]));
            return this.BeginGetPolicies(Item, callback, asyncState);
        }

        /// <summary>
        /// Packs three results: Policies, InheritParent as a boxed bool, then the header.
        /// </summary>
        private object[] OnEndGetPolicies(System.IAsyncResult result)
        {
            Policy[] Policies = base.GetDefaultValueForInitialization<Policy[]>();
            // default(bool) is false; the out argument on the next line overwrites it in every
            // case where End returns normally.
            bool InheritParent = base.GetDefaultValueForInitialization<bool>();
            ServerInfoHeader retVal = this.EndGetPolicies(result, out Policies, out InheritParent);
            return new object[] {
                    Policies,
                    InheritParent,
                    retVal};
        }

        /// <summary>
        /// Builds GetPoliciesCompletedEventArgs from the posted state when a handler is attached.
        /// </summary>
        private void OnGetPoliciesCompleted(object state)
        {
            if ((this.GetPoliciesCompleted != null))
            {
                System.ServiceModel.ClientBase<BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetPoliciesCompleted(this, new GetPoliciesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Event-based start with null userState.
        /// </summary>
        public void GetPoliciesAsync(string Item)
        {
            this.GetPoliciesAsync(Item, null);
        }

        /// <summary>
        /// Lazily creates the three GetPolicies delegates and passes Item as the only argument.
        /// </summary>
        public void GetPoliciesAsync(string Item, object userState)
        {
            if ((this.onBeginGetPoliciesDelegate == null))
            {
                this.onBeginGetPoliciesDelegate = new System.ServiceModel.ClientBase<BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginGetPolicies);
            }
            if ((this.onEndGetPoliciesDelegate == null))
            {
                this.onEndGetPoliciesDelegate = new System.ServiceModel.ClientBase<BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap>.EndOperationDelegate(this.OnEndGetPolicies);
            }
            if ((this.onGetPoliciesCompletedDelegate == null))
            {
                this.onGetPoliciesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetPoliciesCompleted);
            }
            // This one-element array is what OnBeginGetPolicies receives as inValues.
            base.InvokeAsync(this.onBeginGetPoliciesDelegate, new object[] {
                        Item}, this.onEndGetPoliciesDelegate, this.onGetPoliciesCompletedDelegate, userState);
        }

        /// <summary>
        /// Channel call that writes the policies of a single item.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetPoliciesResponse ReportingService2005Soap.SetPolicies(SetPoliciesRequest request)
        {
            return base.Channel.SetPolicies(request);
        }

        /// <summary>
        /// Blocking write of the policies for Item. Only the returned header shows the result,
        /// since the response holds nothing else.
        /// </summary>
        public ServerInfoHeader SetPolicies(BatchHeader BatchHeader, string Item, Policy[] Policies)
        {
            SetPoliciesRequest inValue = new SetPoliciesRequest();
            inValue.BatchHeader = BatchHeader;
            inValue.Item = Item;
            inValue.Policies = Policies;
            return ((ReportingService2005Soap)(this)).SetPolicies(inValue).ServerInfoHeader;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginSetPolicies(SetPoliciesRequest request, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginSetPolicies(request, callback, asyncState);
        }

        /// <summary>
        /// Non-blocking SetPolicies; argument handling matches the synchronous form.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetPolicies(BatchHeader BatchHeader, string Item, Policy[] Policies, System.AsyncCallback callback, object asyncState)
        {
            SetPoliciesRequest inValue = new SetPoliciesRequest();
            inValue.BatchHeader = BatchHeader;
            inValue.Item = Item;
            inValue.Policies = Policies;
            return ((ReportingService2005Soap)(this)).BeginSetPolicies(inValue, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetPoliciesResponse ReportingService2005Soap.EndSetPolicies(System.IAsyncResult result)
        {
            return base.Channel.EndSetPolicies(result);
        }

        /// <summary>
        /// Completes SetPolicies and returns the header from the response.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ServerInfoHeader EndSetPolicies(System.IAsyncResult result)
        {
            return ((ReportingService2005Soap)(this)).EndSetPolicies(result).ServerInfoHeader;
        }

        /// <summary>
        /// Positions 0 to 2 hold BatchHeader, Item and Policies, in the same order as
        /// SetPoliciesAsync builds them.
        /// </summary>
        private System.IAsyncResult OnBeginSetPolicies(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            BatchHeader BatchHeader = ((BatchHeader)(inValues[0]));
            string Item = ((string)(inValues[1]));
            Policy[] Policies = ((Policy[])(inValues[2]));
            return this.BeginSetPolicies(BatchHeader, Item, Policies, callback, asyncState);
        }

        /// <summary>
        /// The single result is the header.
        /// </summary>
        private object[] OnEndSetPolicies(System.IAsyncResult result)
        {
            ServerInfoHeader retVal = this.EndSetPolicies(result);
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// Raises SetPoliciesCompleted if a handler is attached; otherwise the outcome is
        /// discarded.
        /// </summary>
        private void OnSetPoliciesCompleted(object state)
        {
            if ((this.SetPoliciesCompleted != null))
            {
                System.ServiceModel.ClientBase<BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.SetPoliciesCompleted(this, new SetPoliciesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Event-based start with null userState.
        /// </summary>
        public void SetPoliciesAsync(BatchHeader BatchHeader, string Item, Policy[] Policies)
        {
            this.SetPoliciesAsync(BatchHeader, Item, Policies, null);
        }

        /// <summary>
        /// Caches the SetPolicies delegates on first use, then starts the call through InvokeAsync.
        /// </summary>
        public void SetPoliciesAsync(BatchHeader BatchHeader, string Item, Policy[] Policies, object userState)
        {
            if ((this.onBeginSetPoliciesDelegate == null))
            {
                this.onBeginSetPoliciesDelegate = new System.ServiceModel.ClientBase<BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginSetPolicies);
            }
            if ((this.onEndSetPoliciesDelegate == null))
            {
                this.onEndSetPoliciesDelegate = new System.ServiceModel.ClientBase<BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap>.EndOperationDelegate(this.OnEndSetPolicies);
            }
            if ((this.onSetPoliciesCompletedDelegate == null))
            {
                this.onSetPoliciesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetPoliciesCompleted);
            }
            // The order BatchHeader, Item, Policies is bound to the indexes used in
            // OnBeginSetPolicies.
            base.InvokeAsync(this.onBeginSetPoliciesDelegate, new object[] {
                        BatchHeader,
                        Item,
                        Policies}, this.onEndSetPoliciesDelegate, this.onSetPoliciesCompletedDelegate, userState);
        }

        /// <summary>
        /// Channel call for InheritParentSecurity; the reply holds only the header.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        InheritParentSecurityResponse ReportingService2005Soap.InheritParentSecurity(InheritParentSecurityRequest request)
        {
            return base.Channel.InheritParentSecurity(request);
        }

        /// <summary>
        /// Blocking call that sends only BatchHeader and Item, with no policy data. The caller gets
        /// back just the server header.
        /// </summary>
        public ServerInfoHeader InheritParentSecurity(BatchHeader BatchHeader, string Item)
        {
            InheritParentSecurityRequest inValue = new InheritParentSecurityRequest();
            inValue.BatchHeader = BatchHeader;
            inValue.Item = Item;
            return ((ReportingService2005Soap)(this)).InheritParentSecurity(inValue).ServerInfoHeader;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginInheritParentSecurity(InheritParentSecurityRequest request, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginInheritParentSecurity(request, callback, asyncState);
        }

        /// <summary>
        /// Non-blocking InheritParentSecurity; pair it with EndInheritParentSecurity.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginInheritParentSecurity(BatchHeader BatchHeader, string Item, System.AsyncCallback callback, object asyncState)
        {
            InheritParentSecurityRequest inValue = new InheritParentSecurityRequest();
            inValue.BatchHeader = BatchHeader;
            inValue.Item = Item;
            return ((ReportingService2005Soap)(this)).BeginInheritParentSecurity(inValue, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        InheritParentSecurityResponse ReportingService2005Soap.EndInheritParentSecurity(System.IAsyncResult result)
        {
            return base.Channel.EndInheritParentSecurity(result);
        }

        /// <summary>
        /// Ends the call and returns the header from the response.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ServerInfoHeader EndInheritParentSecurity(System.IAsyncResult result)
        {
            return ((ReportingService2005Soap)(this)).EndInheritParentSecurity(result).ServerInfoHeader;
        }

        /// <summary>
        /// BatchHeader is read from index 0 and Item from index 1, matching
        /// InheritParentSecurityAsync.
        /// </summary>
        private System.IAsyncResult OnBeginInheritParentSecurity(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            BatchHeader BatchHeader = ((BatchHeader)(inValues[0]));
            string Item = ((string)(inValues[1]));
            return this.BeginInheritParentSecurity(BatchHeader, Item, callback, asyncState);
        }

        /// <summary>
        /// One-element Results array holding the header.
        /// </summary>
        private object[] OnEndInheritParentSecurity(System.IAsyncResult result)
        {
            ServerInfoHeader retVal = this.EndInheritParentSecurity(result);
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// Raises InheritParentSecurityCompleted from the posted state when a handler exists.
        /// </summary>
        private void OnInheritParentSecurityCompleted(object state)
        {
            if ((this.InheritParentSecurityCompleted != null))
            {
                System.ServiceModel.ClientBase<BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.InheritParentSecurityCompleted(this, new InheritParentSecurityCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Event-based start with null userState.
        /// </summary>
        public void InheritParentSecurityAsync(BatchHeader BatchHeader, string Item)
        {
            this.InheritParentSecurityAsync(BatchHeader, Item, null);
        }

        /// <summary>
        /// Same lazy delegate setup as the other operations, with BatchHeader and Item as the
        /// arguments.
        /// </summary>
        public void InheritParentSecurityAsync(BatchHeader BatchHeader, string Item, object userState)
        {
            if ((this.onBeginInheritParentSecurityDelegate == null))
            {
                this.onBeginInheritParentSecurityDelegate = new System.ServiceModel.ClientBase<BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginInheritParentSecurity);
            }
            if ((this.onEndInheritParentSecurityDelegate == null))
            {
                this.onEndInheritParentSecurityDelegate = new System.ServiceModel.ClientBase<BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap>.EndOperationDelegate(this.OnEndInheritParentSecurity);
            }
            if ((this.onInheritParentSecurityCompletedDelegate == null))
            {
                this.onInheritParentSecurityCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnInheritParentSecurityCompleted);
            }
            // The two-element array reaches OnBeginInheritParentSecurity as inValues.
            base.InvokeAsync(this.onBeginInheritParentSecurityDelegate, new object[] {
                        BatchHeader,
                        Item}, this.onEndInheritParentSecurityDelegate, this.onInheritParentSecurityCompletedDelegate, userState);
        }

        /// <summary>
        /// Channel call for GetSystemPermissions; no request fields are set.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetSystemPermissionsResponse ReportingService2005Soap.GetSystemPermissions(GetSystemPermissionsRequest request)
        {
            return base.Channel.GetSystemPermissions(request);
        }

        /// <summary>
        /// Blocking call that sends an empty request and returns the permission strings through the
        /// out parameter, together with the header.
        /// </summary>
        public ServerInfoHeader GetSystemPermissions(out string[] Permissions)
        {
            GetSystemPermissionsRequest inValue = new GetSystemPermissionsRequest();
            GetSystemPermissionsResponse retVal = ((ReportingService2005Soap)(this)).GetSystemPermissions(inValue);
            // The array is passed on exactly as the response holds it, so null or empty results
            // reach the caller unchanged.
            Permissions = retVal.Permissions;
            return retVal.ServerInfoHeader;
        }
    }
}
