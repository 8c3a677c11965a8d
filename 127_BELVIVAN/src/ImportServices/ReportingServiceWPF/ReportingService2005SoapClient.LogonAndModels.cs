/*
 * Wraps a SOAP reporting-service contract in a WCF client for permission queries, user logon and
 * logoff, and model creation, retrieval, update and perspective listing. Explicit interface
 * members pass a prebuilt request message straight to the ClientBase channel. Public overloads
 * take plain arguments, fill a request object, call back through an interface cast, then split the
 * response into out parameters and a returned ServerInfoHeader. The event-style Async methods
 * cache three delegates per operation and give them to ClientBase.InvokeAsync. InvokeAsync calls
 * OnBeginX with the packed arguments, then OnEndX to pack results into an object array, then
 * OnXCompleted to raise the matching Completed event. Both arrays are positional, so the packing
 * order in each Async and OnEnd method must match the unpacking in OnBegin and whatever reads
 * Results.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.ServiceModel;
using System.Xml.Serialization;
using System.ServiceModel.Description;
using System.ServiceModel.Channels;

#pragma warning disable
namespace BELVIVAN.ImportServices.ReportingServiceWPF {
    public partial class ReportingService2005SoapClient : System.ServiceModel.ClientBase<ReportingServiceWPF.ReportingService2005Soap>, ReportingServiceWPF.ReportingService2005Soap {
        #region Implementation of ReportingServiceWPF.ReportingService2005Soap
        
        /// <summary>
        /// Explicit implementation that forwards the request to base.Channel unchanged. The public
        /// BeginGetSystemPermissions reaches it through a cast to the interface, because explicit
        /// members cannot be called on the class type directly.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingServiceWPF.ReportingService2005Soap.BeginGetSystemPermissions(ReportingServiceWPF.GetSystemPermissionsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetSystemPermissions(request, callback, asyncState);
        }
        
        /// <summary>
        /// Builds an empty request because the operation takes no arguments. Callback and
        /// asyncState pass through untouched, so the caller's callback receives the IAsyncResult
        /// produced by the channel.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetSystemPermissions(System.AsyncCallback callback, object asyncState) {
            ReportingServiceWPF.GetSystemPermissionsRequest inValue = new ReportingServiceWPF.GetSystemPermissionsRequest();
            return ((ReportingServiceWPF.ReportingService2005Soap)(this)).BeginGetSystemPermissions(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the channel call. It must be given the IAsyncResult returned by the matching
        /// BeginGetSystemPermissions, not one from another operation.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        ReportingServiceWPF.GetSystemPermissionsResponse ReportingServiceWPF.ReportingService2005Soap.EndGetSystemPermissions(System.IAsyncResult result) {
            return base.Channel.EndGetSystemPermissions(result);
        }
        
        /// <summary>
        /// Splits the response into the Permissions out value and the returned header. If the
        /// channel's End call throws, the exception propagates before Permissions is assigned.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public ReportingServiceWPF.ServerInfoHeader EndGetSystemPermissions(System.IAsyncResult result, out string[] Permissions) {
            ReportingServiceWPF.GetSystemPermissionsResponse retVal = ((ReportingServiceWPF.ReportingService2005Soap)(this)).EndGetSystemPermissions(result);
            Permissions = retVal.Permissions;
            return retVal.ServerInfoHeader;
        }
        
        /// <summary>
        /// Matches the BeginOperationDelegate shape InvokeAsync expects. inValues is never read
        /// here, which is why GetSystemPermissionsAsync can pass null for it.
        /// </summary>
        private System.IAsyncResult OnBeginGetSystemPermissions(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetSystemPermissions(callback, asyncState);
        }
        
        /// <summary>
        /// Result layout is fixed: index 0 holds the permissions array and index 1 the header, and
        /// the completed-event args receive this array as Results in that order.
        /// </summary>
        private object[] OnEndGetSystemPermissions(System.IAsyncResult result) {
            // GetDefaultValueForInitialization returns the type's default, null for an array. The
            // value only initializes the local and is replaced by the out argument on the next
            // line.
            string[] permissions = base.GetDefaultValueForInitialization<string[]>();
            ReportingServiceWPF.ServerInfoHeader serverInfoHeaderValue = this.EndGetSystemPermissions(result, out permissions);
            return new object[] {
                    permissions,
                    serverInfoHeaderValue};
        }
        
        /// <summary>
        /// Completion callback that InvokeAsync runs once the end step has finished; state is the
        /// InvokeAsyncCompletedEventArgs that ClientBase built. With no subscriber attached,
        /// nothing is raised and the outcome, including any error, is dropped.
        /// </summary>
        private void OnGetSystemPermissionsCompleted(object state) {
            if ((this.GetSystemPermissionsCompleted != null)) {
                System.ServiceModel.ClientBase<ReportingServiceWPF.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingServiceWPF.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                // Copies Results, Error, Cancelled and UserState unchanged into the
                // operation-specific args, so subscribers see the array from
                // OnEndGetSystemPermissions through that object.
                this.GetSystemPermissionsCompleted(this, new ReportingServiceWPF.GetSystemPermissionsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Convenience overload that passes a null userState, so the Completed event args carry
        /// null as UserState.
        /// </summary>
        public void GetSystemPermissionsAsync() {
            this.GetSystemPermissionsAsync(null);
        }
        
        public void GetSystemPermissionsAsync(object userState) {
            // The three delegates are created on the first call and kept in instance fields. Later
            // calls on the same client reuse them instead of allocating new ones.
            if ((this.onBeginGetSystemPermissionsDelegate == null)) {
                this.onBeginGetSystemPermissionsDelegate = new System.ServiceModel.ClientBase<ReportingServiceWPF.ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginGetSystemPermissions);
            }
            if ((this.onEndGetSystemPermissionsDelegate == null)) {
                this.onEndGetSystemPermissionsDelegate = new System.ServiceModel.ClientBase<ReportingServiceWPF.ReportingService2005Soap>.EndOperationDelegate(this.OnEndGetSystemPermissions);
            }
            if ((this.onGetSystemPermissionsCompletedDelegate == null)) {
                this.onGetSystemPermissionsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetSystemPermissionsCompleted);
            }
            // inValues is null because OnBeginGetSystemPermissions reads nothing from it.
            // userState travels through InvokeAsync and comes back in the Completed event args.
            base.InvokeAsync(this.onBeginGetSystemPermissionsDelegate, null, this.onEndGetSystemPermissionsDelegate, this.onGetSystemPermissionsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Synchronous explicit member. It blocks on the channel until the response message arrives
        /// or the call fails.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        ReportingServiceWPF.GetPermissionsResponse ReportingServiceWPF.ReportingService2005Soap.GetPermissions(ReportingServiceWPF.GetPermissionsRequest request) {
            return base.Channel.GetPermissions(request);
        }
        
        /// <summary>
        /// Puts Item into the request, calls through the interface cast so the explicit member
        /// above reaches the channel, then copies Permissions out and returns the header. For
        /// example, GetPermissions("/Reports", out p) sends Item "/Reports" and leaves p holding
        /// whatever array the response carried, possibly null.
        /// </summary>
        public ReportingServiceWPF.ServerInfoHeader GetPermissions(string Item, out string[] Permissions) {
            ReportingServiceWPF.GetPermissionsRequest inValue = new ReportingServiceWPF.GetPermissionsRequest();
            inValue.Item = Item;
            ReportingServiceWPF.GetPermissionsResponse retVal = ((ReportingServiceWPF.ReportingService2005Soap)(this)).GetPermissions(inValue);
            Permissions = retVal.Permissions;
            return retVal.ServerInfoHeader;
        }
        
        /// <summary>
        /// Async begin step for GetPermissions, passed to the channel with the caller's callback
        /// and state intact.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingServiceWPF.ReportingService2005Soap.BeginGetPermissions(ReportingServiceWPF.GetPermissionsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetPermissions(request, callback, asyncState);
        }
        
        /// <summary>
        /// Builds the same request as the synchronous overload, but returns at once with an
        /// IAsyncResult. The result must later be given to EndGetPermissions.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetPermissions(string Item, System.AsyncCallback callback, object asyncState) {
            ReportingServiceWPF.GetPermissionsRequest inValue = new ReportingServiceWPF.GetPermissionsRequest();
            inValue.Item = Item;
            return ((ReportingServiceWPF.ReportingService2005Soap)(this)).BeginGetPermissions(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Explicit end step that returns the whole response message from the channel.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        ReportingServiceWPF.GetPermissionsResponse ReportingServiceWPF.ReportingService2005Soap.EndGetPermissions(System.IAsyncResult result) {
            return base.Channel.EndGetPermissions(result);
        }
        
        /// <summary>
        /// Unpacks the end result the same way the synchronous GetPermissions does: Permissions
        /// out, header returned.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public ReportingServiceWPF.ServerInfoHeader EndGetPermissions(System.IAsyncResult result, out string[] Permissions) {
            ReportingServiceWPF.GetPermissionsResponse retVal = ((ReportingServiceWPF.ReportingService2005Soap)(this)).EndGetPermissions(result);
            Permissions = retVal.Permissions;
            return retVal.ServerInfoHeader;
        }
        
        /// <summary>
        /// Reads Item from position 0, the only element in the array that GetPermissionsAsync
        /// packs. The cast throws if that slot holds anything other than a string or null.
        /// </summary>
        private System.IAsyncResult OnBeginGetPermissions(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Item = ((string)(inValues[0]));
            return this.BeginGetPermissions(Item, callback, asyncState);
        }
        
        /// <summary>
        /// Result array order is permissions first, header second, the same layout as
        /// OnEndGetSystemPermissions.
        /// </summary>
        private object[] OnEndGetPermissions(System.IAsyncResult result) {
            string[] permissions = base.GetDefaultValueForInitialization<string[]>();
            ReportingServiceWPF.ServerInfoHeader serverInfoHeaderValue = this.EndGetPermissions(result, out permissions);
            return new object[] {
                    permissions,
                    serverInfoHeaderValue};
        }
        
        /// <summary>
        /// Raises GetPermissionsCompleted only when a handler is attached. The args object wraps
        /// the packed results together with the error and cancellation flags from ClientBase.
        /// </summary>
        private void OnGetPermissionsCompleted(object state) {
            if ((this.GetPermissionsCompleted != null)) {
                System.ServiceModel.ClientBase<ReportingServiceWPF.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingServiceWPF.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetPermissionsCompleted(this, new ReportingServiceWPF.GetPermissionsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Shorthand that forwards Item with a null userState.
        /// </summary>
        public void GetPermissionsAsync(string Item) {
            this.GetPermissionsAsync(Item, null);
        }
        
        public void GetPermissionsAsync(string Item, object userState) {
            // Each delegate field is filled only while it is null, so a client instance builds
            // them at most once in ordinary single-threaded use.
            if ((this.onBeginGetPermissionsDelegate == null)) {
                this.onBeginGetPermissionsDelegate = new System.ServiceModel.ClientBase<ReportingServiceWPF.ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginGetPermissions);
            }
            if ((this.onEndGetPermissionsDelegate == null)) {
                this.onEndGetPermissionsDelegate = new System.ServiceModel.ClientBase<ReportingServiceWPF.ReportingService2005Soap>.EndOperationDelegate(this.OnEndGetPermissions);
            }
            if ((this.onGetPermissionsCompletedDelegate == null)) {
                this.onGetPermissionsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetPermissionsCompleted);
            }
            // One-element argument array whose slot 0 is read back by OnBeginGetPermissions.
            // Adding an argument means changing both places in step.
            base.InvokeAsync(this.onBeginGetPermissionsDelegate, new object[] {
                        Item}, this.onEndGetPermissionsDelegate, this.onGetPermissionsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Explicit LogonUser member that sends the request message on the channel and returns the
        /// full response.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        ReportingServiceWPF.LogonUserResponse ReportingServiceWPF.ReportingService2005Soap.LogonUser(ReportingServiceWPF.LogonUserRequest request) {
            return base.Channel.LogonUser(request);
        }
        
        /// <summary>
        /// Copies the three strings into the request without checking them and returns only
        /// ServerInfoHeader from the response. No other response field is read here.
        /// </summary>
        public ReportingServiceWPF.ServerInfoHeader LogonUser(string userName, string password, string authority) {
            ReportingServiceWPF.LogonUserRequest inValue = new ReportingServiceWPF.LogonUserRequest();
            inValue.userName = userName;
            inValue.password = password;
            inValue.authority = authority;
            return ((ReportingServiceWPF.ReportingService2005Soap)(this)).LogonUser(inValue).ServerInfoHeader;
        }
        
        /// <summary>
        /// Begin step for LogonUser on the channel.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingServiceWPF.ReportingService2005Soap.BeginLogonUser(ReportingServiceWPF.LogonUserRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLogonUser(request, callback, asyncState);
        }
        
        /// <summary>
        /// Builds the same three-field request as the synchronous LogonUser and starts the call
        /// without blocking.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLogonUser(string userName, string password, string authority, System.AsyncCallback callback, object asyncState) {
            ReportingServiceWPF.LogonUserRequest inValue = new ReportingServiceWPF.LogonUserRequest();
            inValue.userName = userName;
            inValue.password = password;
            inValue.authority = authority;
            return ((ReportingServiceWPF.ReportingService2005Soap)(this)).BeginLogonUser(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// End step for LogonUser, returning the raw response message.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        ReportingServiceWPF.LogonUserResponse ReportingServiceWPF.ReportingService2005Soap.EndLogonUser(System.IAsyncResult result) {
            return base.Channel.EndLogonUser(result);
        }
        
        /// <summary>
        /// Reduces the end result to its header, mirroring the synchronous overload.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public ReportingServiceWPF.ServerInfoHeader EndLogonUser(System.IAsyncResult result) {
            return ((ReportingServiceWPF.ReportingService2005Soap)(this)).EndLogonUser(result).ServerInfoHeader;
        }
        
        /// <summary>
        /// Positions 0, 1 and 2 hold userName, password and authority. All three are strings, so
        /// packing them in a different order would pass every cast and send the values in the wrong
        /// request fields.
        /// </summary>
        private System.IAsyncResult OnBeginLogonUser(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string userName = ((string)(inValues[0]));
            string password = ((string)(inValues[1]));
            string authority = ((string)(inValues[2]));
            return this.BeginLogonUser(userName, password, authority, callback, asyncState);
        }
        
        /// <summary>
        /// One-element result array: logon returns no out values, so only the header is packed.
        /// </summary>
        private object[] OnEndLogonUser(System.IAsyncResult result) {
            ReportingServiceWPF.ServerInfoHeader serverInfoHeaderValue = this.EndLogonUser(result);
            return new object[] {
                    serverInfoHeaderValue};
        }
        
        /// <summary>
        /// Raises LogonUserCompleted with the header-only results when a handler is attached.
        /// </summary>
        private void OnLogonUserCompleted(object state) {
            if ((this.LogonUserCompleted != null)) {
                System.ServiceModel.ClientBase<ReportingServiceWPF.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingServiceWPF.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.LogonUserCompleted(this, new ReportingServiceWPF.LogonUserCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards the credentials with a null userState.
        /// </summary>
        public void LogonUserAsync(string userName, string password, string authority) {
            this.LogonUserAsync(userName, password, authority, null);
        }
        
        /// <summary>
        /// Lazily creates the begin, end and completion delegates for LogonUser, then starts the
        /// event-based call.
        /// </summary>
        public void LogonUserAsync(string userName, string password, string authority, object userState) {
            if ((this.onBeginLogonUserDelegate == null)) {
                this.onBeginLogonUserDelegate = new System.ServiceModel.ClientBase<ReportingServiceWPF.ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginLogonUser);
            }
            if ((this.onEndLogonUserDelegate == null)) {
                this.onEndLogonUserDelegate = new System.ServiceModel.ClientBase<ReportingServiceWPF.ReportingService2005Soap>.EndOperationDelegate(this.OnEndLogonUser);
            }
            if ((this.onLogonUserCompletedDelegate == null)) {
                this.onLogonUserCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLogonUserCompleted);
            }
            // The argument order here must stay userName, password, authority, matching the reads
            // in OnBeginLogonUser.
            base.InvokeAsync(this.onBeginLogonUserDelegate, new object[] {
                        userName,
                        password,
                        authority}, this.onEndLogonUserDelegate, this.onLogonUserCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Explicit Logoff member that forwards the empty request to the channel.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        ReportingServiceWPF.LogoffResponse ReportingServiceWPF.ReportingService2005Soap.Logoff(ReportingServiceWPF.LogoffRequest request) {
            return base.Channel.Logoff(request);
        }
        
        /// <summary>
        /// Sends an empty request because Logoff carries no arguments, and returns only the header
        /// from the response.
        /// </summary>
        public ReportingServiceWPF.ServerInfoHeader Logoff() {
            ReportingServiceWPF.LogoffRequest inValue = new ReportingServiceWPF.LogoffRequest();
            return ((ReportingServiceWPF.ReportingService2005Soap)(this)).Logoff(inValue).ServerInfoHeader;
        }
        
        /// <summary>
        /// Begin step for Logoff on the channel.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingServiceWPF.ReportingService2005Soap.BeginLogoff(ReportingServiceWPF.LogoffRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLogoff(request, callback, asyncState);
        }

        /// <summary>
        /// Builds the empty request and starts the call.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLogoff(System.AsyncCallback callback, object asyncState) {
            ReportingServiceWPF.LogoffRequest inValue = new ReportingServiceWPF.LogoffRequest();
            return ((ReportingServiceWPF.ReportingService2005Soap)(this)).BeginLogoff(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// End step for Logoff, returning the response message.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        ReportingServiceWPF.LogoffResponse ReportingServiceWPF.ReportingService2005Soap.EndLogoff(System.IAsyncResult result) {
            return base.Channel.EndLogoff(result);
        }

        /// <summary>
        /// Returns only the header from the finished Logoff call.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public ReportingServiceWPF.ServerInfoHeader EndLogoff(System.IAsyncResult result) {
            return ((ReportingServiceWPF.ReportingService2005Soap)(this)).EndLogoff(result).ServerInfoHeader;
        }
        
        /// <summary>
        /// inValues is ignored, which allows LogoffAsync to pass null for the arguments.
        /// </summary>
        private System.IAsyncResult OnBeginLogoff(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginLogoff(callback, asyncState);
        }
        
        /// <summary>
        /// Packs the header as the single result element.
        /// </summary>
        private object[] OnEndLogoff(System.IAsyncResult result) {
            ReportingServiceWPF.ServerInfoHeader serverInfoHeaderValue = this.EndLogoff(result);
            return new object[] {
                    serverInfoHeaderValue};
        }
        
        /// <summary>
        /// Raises LogoffCompleted when a handler is attached, passing along results, error,
        /// cancellation flag and user state.
        /// </summary>
        private void OnLogoffCompleted(object state) {
            if ((this.LogoffCompleted != null)) {
                System.ServiceModel.ClientBase<ReportingServiceWPF.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingServiceWPF.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.LogoffCompleted(this, new ReportingServiceWPF.LogoffCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Shorthand with a null userState.
        /// </summary>
        public void LogoffAsync() {
            this.LogoffAsync(null);
        }
        
        /// <summary>
        /// Same lazy delegate setup as the other Async methods, here with no input arguments.
        /// </summary>
        public void LogoffAsync(object userState) {
            if ((this.onBeginLogoffDelegate == null)) {
                this.onBeginLogoffDelegate = new System.ServiceModel.ClientBase<ReportingServiceWPF.ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginLogoff);
            }
            if ((this.onEndLogoffDelegate == null)) {
                this.onEndLogoffDelegate = new System.ServiceModel.ClientBase<ReportingServiceWPF.ReportingService2005Soap>.EndOperationDelegate(this.OnEndLogoff);
            }
            if ((this.onLogoffCompletedDelegate == null)) {
                this.onLogoffCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLogoffCompleted);
            }
            // Null inValues is acceptable because OnBeginLogoff never reads it.
            base.InvokeAsync(this.onBeginLogoffDelegate, null, this.onEndLogoffDelegate, this.onLogoffCompletedDelegate, userState);
        }

        /// <summary>
        /// Explicit CreateModel member that sends the assembled request on the channel.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        ReportingServiceWPF.CreateModelResponse ReportingServiceWPF.ReportingService2005Soap.CreateModel(ReportingServiceWPF.CreateModelRequest request) {
            return base.Channel.CreateModel(request);
        }
        
        /// <summary>
        /// Fills all five request fields from the arguments as given; the Definition bytes and
        /// Properties array are assigned by reference into the request. Warnings comes out from the
        /// response, and the header is returned.
        /// </summary>
        public ReportingServiceWPF.ServerInfoHeader CreateModel(ReportingServiceWPF.BatchHeader BatchHeader, string Model, string Parent, byte[] Definition, ReportingServiceWPF.Property[] Properties, out ReportingServiceWPF.Warning[] Warnings) {
            ReportingServiceWPF.CreateModelRequest inValue = new ReportingServiceWPF.CreateModelRequest();
            inValue.BatchHeader = BatchHeader;
            inValue.Model = Model;
            inValue.Parent = Parent;
            inValue.Definition = Definition;
            inValue.Properties = Properties;
            ReportingServiceWPF.CreateModelResponse retVal = ((ReportingServiceWPF.ReportingService2005Soap)(this)).CreateModel(inValue);
            Warnings = retVal.Warnings;
            return retVal.ServerInfoHeader;
        }
        
        /// <summary>
        /// Begin step for CreateModel on the channel.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingServiceWPF.ReportingService2005Soap.BeginCreateModel(ReportingServiceWPF.CreateModelRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCreateModel(request, callback, asyncState);
        }
        
        /// <summary>
        /// Builds the five-field request and starts the call; the matching end call is
        /// EndCreateModel.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginCreateModel(ReportingServiceWPF.BatchHeader BatchHeader, string Model, string Parent, byte[] Definition, ReportingServiceWPF.Property[] Properties, System.AsyncCallback callback, object asyncState) {
            ReportingServiceWPF.CreateModelRequest inValue = new ReportingServiceWPF.CreateModelRequest();
            inValue.BatchHeader = BatchHeader;
            inValue.Model = Model;
            inValue.Parent = Parent;
            inValue.Definition = Definition;
            inValue.Properties = Properties;
            return ((ReportingServiceWPF.ReportingService2005Soap)(this)).BeginCreateModel(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// End step for CreateModel, returning the response message.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        ReportingServiceWPF.CreateModelResponse ReportingServiceWPF.ReportingService2005Soap.EndCreateModel(System.IAsyncResult result) {
            return base.Channel.EndCreateModel(result);
        }
        
        /// <summary>
        /// Splits the finished response into the Warnings out value and the returned header.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public ReportingServiceWPF.ServerInfoHeader EndCreateModel(System.IAsyncResult result, out ReportingServiceWPF.Warning[] Warnings) {
            ReportingServiceWPF.CreateModelResponse retVal = ((ReportingServiceWPF.ReportingService2005Soap)(this)).EndCreateModel(result);
            Warnings = retVal.Warnings;
            return retVal.ServerInfoHeader;
        }
        
        /// <summary>
        /// Unpacks five positions: 0 BatchHeader, 1 Model, 2 Parent, 3 Definition, 4 Properties.
        /// Model and Parent are both strings, so swapping them when packing would not trip a cast
        /// and would create the model under the wrong names.
        /// </summary>
        private System.IAsyncResult OnBeginCreateModel(object[] inValues, System.AsyncCallback callback, object asyncState) {
            ReportingServiceWPF.BatchHeader BatchHeader = ((ReportingServiceWPF.BatchHeader)(inValues[0]));
            string Model = ((string)(inValues[1]));
            string Parent = ((string)(inValues[2]));
            byte[] Definition = ((byte[])(inValues[3]));
            ReportingServiceWPF.Property[] Properties = ((ReportingServiceWPF.Property[])(inValues[4]));
            return this.BeginCreateModel(BatchHeader, Model, Parent, Definition, Properties, callback, asyncState);
        }
        
        /// <summary>
        /// Result array is Warnings at index 0 and the header at index 1. Warnings starts as the
        /// default null and is overwritten by the out argument.
        /// </summary>
        private object[] OnEndCreateModel(System.IAsyncResult result) {
            ReportingServiceWPF.Warning[] Warnings = base.GetDefaultValueForInitialization<ReportingServiceWPF.Warning[]>();
            ReportingServiceWPF.ServerInfoHeader serverInfoHeaderValue = this.EndCreateModel(result, out Warnings);
            return new object[] {
                    Warnings,
                    serverInfoHeaderValue};
        }
        
        /// <summary>
        /// Raises CreateModelCompleted with the packed results if anyone subscribed.
        /// </summary>
        private void OnCreateModelCompleted(object state) {
            if ((this.CreateModelCompleted != null)) {
                System.ServiceModel.ClientBase<ReportingServiceWPF.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingServiceWPF.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.CreateModelCompleted(this, new ReportingServiceWPF.CreateModelCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards all five model arguments with a null userState.
        /// </summary>
        public void CreateModelAsync(ReportingServiceWPF.BatchHeader BatchHeader, string Model, string Parent, byte[] Definition, ReportingServiceWPF.Property[] Properties) {
            this.CreateModelAsync(BatchHeader, Model, Parent, Definition, Properties, null);
        }
        
        /// <summary>
        /// Creates the CreateModel delegates on first use, then queues the call through
        /// InvokeAsync.
        /// </summary>
        public void CreateModelAsync(ReportingServiceWPF.BatchHeader BatchHeader, string Model, string Parent, byte[] Definition, ReportingServiceWPF.Property[] Properties, object userState) {
            if ((this.onBeginCreateModelDelegate == null)) {
                this.onBeginCreateModelDelegate = new System.ServiceModel.ClientBase<ReportingServiceWPF.ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginCreateModel);
            }
            if ((this.onEndCreateModelDelegate == null)) {
                this.onEndCreateModelDelegate = new System.ServiceModel.ClientBase<ReportingServiceWPF.ReportingService2005Soap>.EndOperationDelegate(this.OnEndCreateModel);
            }
            if ((this.onCreateModelCompletedDelegate == null)) {
                this.onCreateModelCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateModelCompleted);
            }
            // Packing order must match OnBeginCreateModel exactly: header, model, parent,
            // definition bytes, properties.
            base.InvokeAsync(this.onBeginCreateModelDelegate, new object[] {
                        BatchHeader,
                        Model,
                        Parent,
                        Definition,
                        Properties}, this.onEndCreateModelDelegate, this.onCreateModelCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Explicit GetModelDefinition member that sends the request on the channel and returns the
        /// response.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        ReportingServiceWPF.GetModelDefinitionResponse ReportingServiceWPF.ReportingService2005Soap.GetModelDefinition(ReportingServiceWPF.GetModelDefinitionRequest request) {
            return base.Channel.GetModelDefinition(request);
        }
        
        /// <summary>
        /// Sends only the Model name. The response's Definition byte array is handed out and the
        /// header returned.
        /// </summary>
        public ReportingServiceWPF.ServerInfoHeader GetModelDefinition(string Model, out byte[] Definition) {
            ReportingServiceWPF.GetModelDefinitionRequest inValue = new ReportingServiceWPF.GetModelDefinitionRequest();
            inValue.Model = Model;
            ReportingServiceWPF.GetModelDefinitionResponse retVal = ((ReportingServiceWPF.ReportingService2005Soap)(this)).GetModelDefinition(inValue);
            Definition = retVal.Definition;
            return retVal.ServerInfoHeader;
        }
        
        /// <summary>
        /// Begin step for GetModelDefinition on the channel.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingServiceWPF.ReportingService2005Soap.BeginGetModelDefinition(ReportingServiceWPF.GetModelDefinitionRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetModelDefinition(request, callback, asyncState);
        }
        
        /// <summary>
        /// Builds the one-field request and starts the call.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetModelDefinition(string Model, System.AsyncCallback callback, object asyncState) {
            ReportingServiceWPF.GetModelDefinitionRequest inValue = new ReportingServiceWPF.GetModelDefinitionRequest();
            inValue.Model = Model;
            return ((ReportingServiceWPF.ReportingService2005Soap)(this)).BeginGetModelDefinition(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// End step for GetModelDefinition, returning the response message.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        ReportingServiceWPF.GetModelDefinitionResponse ReportingServiceWPF.ReportingService2005Soap.EndGetModelDefinition(System.IAsyncResult result) {
            return base.Channel.EndGetModelDefinition(result);
        }
        
        /// <summary>
        /// Copies the Definition bytes out of the finished response and returns the header.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public ReportingServiceWPF.ServerInfoHeader EndGetModelDefinition(System.IAsyncResult result, out byte[] Definition) {
            ReportingServiceWPF.GetModelDefinitionResponse retVal = ((ReportingServiceWPF.ReportingService2005Soap)(this)).EndGetModelDefinition(result);
            Definition = retVal.Definition;
            return retVal.ServerInfoHeader;
        }
        
        /// <summary>
        /// Reads the model name from slot 0, the single element packed by GetModelDefinitionAsync.
        /// </summary>
        private System.IAsyncResult OnBeginGetModelDefinition(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Model = ((string)(inValues[0]));
            return this.BeginGetModelDefinition(Model, callback, asyncState);
        }
        
        /// <summary>
        /// Result array is the definition bytes at index 0 and the header at index 1.
        /// </summary>
        private object[] OnEndGetModelDefinition(System.IAsyncResult result) {
            byte[] Definition = base.GetDefaultValueForInitialization<byte[]>();
            ReportingServiceWPF.ServerInfoHeader serverInfoHeaderValue = this.EndGetModelDefinition(result, out Definition);
            return new object[] {
                    Definition,
                    serverInfoHeaderValue};
        }
        
        /// <summary>
        /// Raises GetModelDefinitionCompleted when a handler is attached.
        /// </summary>
        private void OnGetModelDefinitionCompleted(object state) {
            if ((this.GetModelDefinitionCompleted != null)) {
                System.ServiceModel.ClientBase<ReportingServiceWPF.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingServiceWPF.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetModelDefinitionCompleted(this, new ReportingServiceWPF.GetModelDefinitionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Shorthand that passes a null userState.
        /// </summary>
        public void GetModelDefinitionAsync(string Model) {
            this.GetModelDefinitionAsync(Model, null);
        }
        
        /// <summary>
        /// Lazily builds the three GetModelDefinition delegates before starting the call.
        /// </summary>
        public void GetModelDefinitionAsync(string Model, object userState) {
            if ((this.onBeginGetModelDefinitionDelegate == null)) {
                this.onBeginGetModelDefinitionDelegate = new System.ServiceModel.ClientBase<ReportingServiceWPF.ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginGetModelDefinition);
            }
            if ((this.onEndGetModelDefinitionDelegate == null)) {
                this.onEndGetModelDefinitionDelegate = new System.ServiceModel.ClientBase<ReportingServiceWPF.ReportingService2005Soap>.EndOperationDelegate(this.OnEndGetModelDefinition);
            }
            if ((this.onGetModelDefinitionCompletedDelegate == null)) {
                this.onGetModelDefinitionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetModelDefinitionCompleted);
            }
            // One-element argument array holding the model name, read back at index 0 by
            // OnBeginGetModelDefinition.
            base.InvokeAsync(this.onBeginGetModelDefinitionDelegate, new object[] {
                        Model}, this.onEndGetModelDefinitionDelegate, this.onGetModelDefinitionCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Explicit SetModelDefinition member that sends the request message on the channel.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        ReportingServiceWPF.SetModelDefinitionResponse ReportingServiceWPF.ReportingService2005Soap.SetModelDefinition(ReportingServiceWPF.SetModelDefinitionRequest request) {
            return base.Channel.SetModelDefinition(request);
        }
        
        /// <summary>
        /// Sends the batch header, model name and new definition bytes, then returns the header and
        /// hands out any Warnings from the response.
        /// </summary>
        public ReportingServiceWPF.ServerInfoHeader SetModelDefinition(ReportingServiceWPF.BatchHeader BatchHeader, string Model, byte[] Definition, out ReportingServiceWPF.Warning[] Warnings) {
            ReportingServiceWPF.SetModelDefinitionRequest inValue = new ReportingServiceWPF.SetModelDefinitionRequest();
            inValue.BatchHeader = BatchHeader;
            inValue.Model = Model;
            inValue.Definition = Definition;
            ReportingServiceWPF.SetModelDefinitionResponse retVal = ((ReportingServiceWPF.ReportingService2005Soap)(this)).SetModelDefinition(inValue);
            Warnings = retVal.Warnings;
            return retVal.ServerInfoHeader;
        }
        
        /// <summary>
        /// Begin step for SetModelDefinition on the channel.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingServiceWPF.ReportingService2005Soap.BeginSetModelDefinition(ReportingServiceWPF.SetModelDefinitionRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetModelDefinition(request, callback, asyncState);
        }
        
        /// <summary>
        /// Builds the three-field request and starts the call without blocking.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetModelDefinition(ReportingServiceWPF.BatchHeader BatchHeader, string Model, byte[] Definition, System.AsyncCallback callback, object asyncState) {
            ReportingServiceWPF.SetModelDefinitionRequest inValue = new ReportingServiceWPF.SetModelDefinitionRequest();
            inValue.BatchHeader = BatchHeader;
            inValue.Model = Model;
            inValue.Definition = Definition;
            return ((ReportingServiceWPF.ReportingService2005Soap)(this)).BeginSetModelDefinition(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// End step for SetModelDefinition, returning the response message.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        ReportingServiceWPF.SetModelDefinitionResponse ReportingServiceWPF.ReportingService2005Soap.EndSetModelDefinition(System.IAsyncResult result) {
            return base.Channel.EndSetModelDefinition(result);
        }
        
        /// <summary>
        /// Splits the finished response into the Warnings out value and the returned header.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public ReportingServiceWPF.ServerInfoHeader EndSetModelDefinition(System.IAsyncResult result, out ReportingServiceWPF.Warning[] Warnings) {
            ReportingServiceWPF.SetModelDefinitionResponse retVal = ((ReportingServiceWPF.ReportingService2005Soap)(this)).EndSetModelDefinition(result);
            Warnings = retVal.Warnings;
            return retVal.ServerInfoHeader;
        }
        
        /// <summary>
        /// Positions 0, 1 and 2 are BatchHeader, Model and Definition, each cast to its own type,
        /// so a misordered array throws InvalidCastException here.
        /// </summary>
        private System.IAsyncResult OnBeginSetModelDefinition(object[] inValues, System.AsyncCallback callback, object asyncState) {
            ReportingServiceWPF.BatchHeader BatchHeader = ((ReportingServiceWPF.BatchHeader)(inValues[0]));
            string Model = ((string)(inValues[1]));
            byte[] Definition = ((byte[])(inValues[2]));
            return this.BeginSetModelDefinition(BatchHeader, Model, Definition, callback, asyncState);
        }
        
        /// <summary>
        /// Result array is Warnings first and the header second, the same layout as
        /// OnEndCreateModel.
        /// </summary>
        private object[] OnEndSetModelDefinition(System.IAsyncResult result) {
            ReportingServiceWPF.Warning[] Warnings = base.GetDefaultValueForInitialization<ReportingServiceWPF.Warning[]>();
            ReportingServiceWPF.ServerInfoHeader serverInfoHeaderValue = this.EndSetModelDefinition(result, out Warnings);
            return new object[] {
                    Warnings,
                    serverInfoHeaderValue};
        }
        
        /// <summary>
        /// Raises SetModelDefinitionCompleted with the packed results when subscribed.
        /// </summary>
        private void OnSetModelDefinitionCompleted(object state) {
            if ((this.SetModelDefinitionCompleted != null)) {
                System.ServiceModel.ClientBase<ReportingServiceWPF.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingServiceWPF.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.SetModelDefinitionCompleted(this, new ReportingServiceWPF.SetModelDefinitionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards the three arguments with a null userState.
        /// </summary>
        public void SetModelDefinitionAsync(ReportingServiceWPF.BatchHeader BatchHeader, string Model, byte[] Definition) {
            this.SetModelDefinitionAsync(BatchHeader, Model, Definition, null);
        }
        
        /// <summary>
        /// Creates the SetModelDefinition delegates once and then starts the event-based call.
        /// </summary>
        public void SetModelDefinitionAsync(ReportingServiceWPF.BatchHeader BatchHeader, string Model, byte[] Definition, object userState) {
            if ((this.onBeginSetModelDefinitionDelegate == null)) {
                this.onBeginSetModelDefinitionDelegate = new System.ServiceModel.ClientBase<ReportingServiceWPF.ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginSetModelDefinition);
            }
            if ((this.onEndSetModelDefinitionDelegate == null)) {
                this.onEndSetModelDefinitionDelegate = new System.ServiceModel.ClientBase<ReportingServiceWPF.ReportingService2005Soap>.EndOperationDelegate(this.OnEndSetModelDefinition);
            }
            if ((this.onSetModelDefinitionCompletedDelegate == null)) {
                this.onSetModelDefinitionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetModelDefinitionCompleted);
            }
            // Packing order here must match the three casts in OnBeginSetModelDefinition.
            base.InvokeAsync(this.onBeginSetModelDefinitionDelegate, new object[] {
                        BatchHeader,
                        Model,
                        Definition}, this.onEndSetModelDefinitionDelegate, this.onSetModelDefinitionCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Explicit ListModelPerspectives member that sends the request on the channel and returns
        /// the response.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        ReportingServiceWPF.ListModelPerspectivesResponse ReportingServiceWPF.ReportingService2005Soap.ListModelPerspectives(ReportingServiceWPF.ListModelPerspectivesRequest request) {
            return base.Channel.ListModelPerspectives(request);
        }
        
        /// <summary>
        /// Sends the model name; the response's ModelCatalogItems array is handed out and the
        /// header returned.
        /// </summary>
        public ReportingServiceWPF.ServerInfoHeader ListModelPerspectives(string Model, out ReportingServiceWPF.ModelCatalogItem[] ModelCatalogItems) {
            ReportingServiceWPF.ListModelPerspectivesRequest inValue = new ReportingServiceWPF.ListModelPerspectivesRequest();
            inValue.Model = Model;
            ReportingServiceWPF.ListModelPerspectivesResponse retVal = ((ReportingServiceWPF.ReportingService2005Soap)(this)).ListModelPerspectives(inValue);
            ModelCatalogItems = retVal.ModelCatalogItems;
            return retVal.ServerInfoHeader;
        }
        
        /// <summary>
        /// Begin step for ListModelPerspectives on the channel.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingServiceWPF.ReportingService2005Soap.BeginListModelPerspectives(ReportingServiceWPF.ListModelPerspectivesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginListModelPerspectives(request, callback, asyncState);
        }
        
        /// <summary>
        /// Builds the one-field request and starts the call; complete it with
        /// EndListModelPerspectives.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginListModelPerspectives(string Model, System.AsyncCallback callback, object asyncState) {
            ReportingServiceWPF.ListModelPerspectivesRequest inValue = new ReportingServiceWPF.ListModelPerspectivesRequest();
            inValue.Model = Model;
            return ((ReportingServiceWPF.ReportingService2005Soap)(this)).BeginListModelPerspectives(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// End step for ListModelPerspectives, returning the response message.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        ReportingServiceWPF.ListModelPerspectivesResponse ReportingServiceWPF.ReportingService2005Soap.EndListModelPerspectives(System.IAsyncResult result) {
            return base.Channel.EndListModelPerspectives(result);
        }
        
        /// <summary>
        /// Copies ModelCatalogItems from the finished response and returns the header, as the
        /// synchronous overload does.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public ReportingServiceWPF.ServerInfoHeader EndListModelPerspectives(System.IAsyncResult result, out ReportingServiceWPF.ModelCatalogItem[] ModelCatalogItems) {
            ReportingServiceWPF.ListModelPerspectivesResponse retVal = ((ReportingServiceWPF.ReportingService2005Soap)(this)).EndListModelPerspectives(result);
            ModelCatalogItems = retVal.ModelCatalogItems;
            return retVal.ServerInfoHeader;
        }
        #endregion
    }
}
#pragma warning restore
