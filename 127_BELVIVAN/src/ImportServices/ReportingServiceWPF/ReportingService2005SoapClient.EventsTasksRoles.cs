namespace BELVIVAN.ImportServices.ReportingServiceWPF {


    public partial class ReportingService2005SoapClient : System.ServiceModel.ClientBase<ReportingService2005Soap>, ReportingService2005Soap {
        private void OnListSubscriptionsUsingDataSourceCompleted(object state) {
            if ((this.ListSubscriptionsUsingDataSourceCompleted != null)) {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.ListSubscriptionsUsingDataSourceCompleted(this, new ListSubscriptionsUsingDataSourceCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ListSubscriptionsUsingDataSourceAsync(string DataSource) {
            this.ListSubscriptionsUsingDataSourceAsync(DataSource, null);
        }
        
        public void ListSubscriptionsUsingDataSourceAsync(string DataSource, object userState) {
            if ((this.onBeginListSubscriptionsUsingDataSourceDelegate == null)) {
                this.onBeginListSubscriptionsUsingDataSourceDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginListSubscriptionsUsingDataSource);
            }
            if ((this.onEndListSubscriptionsUsingDataSourceDelegate == null)) {
                this.onEndListSubscriptionsUsingDataSourceDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate(this.OnEndListSubscriptionsUsingDataSource);
            }
            if ((this.onListSubscriptionsUsingDataSourceCompletedDelegate == null)) {
                this.onListSubscriptionsUsingDataSourceCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnListSubscriptionsUsingDataSourceCompleted);
            }
            base.InvokeAsync(this.onBeginListSubscriptionsUsingDataSourceDelegate, new object[] {
                        DataSource}, this.onEndListSubscriptionsUsingDataSourceDelegate, this.onListSubscriptionsUsingDataSourceCompletedDelegate, userState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ListExtensionsResponse ReportingService2005Soap.ListExtensions(ListExtensionsRequest request) {
            return base.Channel.ListExtensions(request);
        }
        
        public ServerInfoHeader ListExtensions(ExtensionTypeEnum ExtensionType, out Extension[] Extensions) {
            ListExtensionsRequest inValue = new ListExtensionsRequest();
            inValue.ExtensionType = ExtensionType;
            ListExtensionsResponse retVal = ((ReportingService2005Soap)(this)).ListExtensions(inValue);
            Extensions = retVal.Extensions;
            return retVal.ServerInfoHeader;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginListExtensions(ListExtensionsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginListExtensions(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginListExtensions(ExtensionTypeEnum ExtensionType, System.AsyncCallback callback, object asyncState) {
            ListExtensionsRequest inValue = new ListExtensionsRequest();
            inValue.ExtensionType = ExtensionType;
            return ((ReportingService2005Soap)(this)).BeginListExtensions(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ListExtensionsResponse ReportingService2005Soap.EndListExtensions(System.IAsyncResult result) {
            return base.Channel.EndListExtensions(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ServerInfoHeader EndListExtensions(System.IAsyncResult result, out Extension[] Extensions) {
            ListExtensionsResponse retVal = ((ReportingService2005Soap)(this)).EndListExtensions(result);
            Extensions = retVal.Extensions;
            return retVal.ServerInfoHeader;
        }
        
        private System.IAsyncResult OnBeginListExtensions(object[] inValues, System.AsyncCallback callback, object asyncState) {
            ExtensionTypeEnum ExtensionType = ((ExtensionTypeEnum)(inValues[0]));
            return this.BeginListExtensions(ExtensionType, callback, asyncState);
        }
        
        private object[] OnEndListExtensions(System.IAsyncResult result) {
            Extension[] Extensions = base.GetDefaultValueForInitialization<Extension[]>();
            ServerInfoHeader retVal = this.EndListExtensions(result, out Extensions);
            return new object[] {
                    Extensions,
                    retVal};
        }
        
        private void OnListExtensionsCompleted(object state) {
            if ((this.ListExtensionsCompleted != null)) {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.ListExtensionsCompleted(this, new ListExtensionsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ListExtensionsAsync(ExtensionTypeEnum ExtensionType) {
            this.ListExtensionsAsync(ExtensionType, null);
        }
        
        public void ListExtensionsAsync(ExtensionTypeEnum ExtensionType, object userState) {
            if ((this.onBeginListExtensionsDelegate == null)) {
                this.onBeginListExtensionsDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginListExtensions);
            }
            if ((this.onEndListExtensionsDelegate == null)) {
                this.onEndListExtensionsDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate(this.OnEndListExtensions);
            }
            if ((this.onListExtensionsCompletedDelegate == null)) {
                this.onListExtensionsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnListExtensionsCompleted);
            }
            base.InvokeAsync(this.onBeginListExtensionsDelegate, new object[] {
                        ExtensionType}, this.onEndListExtensionsDelegate, this.onListExtensionsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ListEventsResponse ReportingService2005Soap.ListEvents(ListEventsRequest request) {
            return base.Channel.ListEvents(request);
        }
        
        public ServerInfoHeader ListEvents(out Event[] Events) {
            ListEventsRequest inValue = new ListEventsRequest();
            ListEventsResponse retVal = ((ReportingService2005Soap)(this)).ListEvents(inValue);
            Events = retVal.Events;
            return retVal.ServerInfoHeader;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginListEvents(ListEventsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginListEvents(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginListEvents(System.AsyncCallback callback, object asyncState) {
            ListEventsRequest inValue = new ListEventsRequest();
            return ((ReportingService2005Soap)(this)).BeginListEvents(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ListEventsResponse ReportingService2005Soap.EndListEvents(System.IAsyncResult result) {
            return base.Channel.EndListEvents(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ServerInfoHeader EndListEvents(System.IAsyncResult result, out Event[] Events) {
            ListEventsResponse retVal = ((ReportingService2005Soap)(this)).EndListEvents(result);
            Events = retVal.Events;
            return retVal.ServerInfoHeader;
        }
        
        private System.IAsyncResult OnBeginListEvents(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginListEvents(callback, asyncState);
        }
        
        private object[] OnEndListEvents(System.IAsyncResult result) {
            Event[] Events = base.GetDefaultValueForInitialization<Event[]>();
            ServerInfoHeader retVal = this.EndListEvents(result, out Events);
            return new object[] {
                    Events,
                    retVal};
        }
        
        private void OnListEventsCompleted(object state) {
            if ((this.ListEventsCompleted != null)) {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.ListEventsCompleted(this, new ListEventsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ListEventsAsync() {
            this.ListEventsAsync(null);
        }
        
        public void ListEventsAsync(object userState) {
            if ((this.onBeginListEventsDelegate == null)) {
                this.onBeginListEventsDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginListEvents);
            }
            if ((this.onEndListEventsDelegate == null)) {
                this.onEndListEventsDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate(this.OnEndListEvents);
            }
            if ((this.onListEventsCompletedDelegate == null)) {
                this.onListEventsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnListEventsCompleted);
            }
            base.InvokeAsync(this.onBeginListEventsDelegate, null, this.onEndListEventsDelegate, this.onListEventsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        FireEventResponse ReportingService2005Soap.FireEvent(FireEventRequest request) {
            return base.Channel.FireEvent(request);
        }
        
        public ServerInfoHeader FireEvent(BatchHeader BatchHeader, string EventType, string EventData) {
            FireEventRequest inValue = new FireEventRequest();
            inValue.BatchHeader = BatchHeader;
            inValue.EventType = EventType;
            inValue.EventData = EventData;
            FireEventResponse retVal = ((ReportingService2005Soap)(this)).FireEvent(inValue);
            return retVal.ServerInfoHeader;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginFireEvent(FireEventRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginFireEvent(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginFireEvent(BatchHeader BatchHeader, string EventType, string EventData, System.AsyncCallback callback, object asyncState) {
            FireEventRequest inValue = new FireEventRequest();
            inValue.BatchHeader = BatchHeader;
            inValue.EventType = EventType;
            inValue.EventData = EventData;
            return ((ReportingService2005Soap)(this)).BeginFireEvent(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        FireEventResponse ReportingService2005Soap.EndFireEvent(System.IAsyncResult result) {
            return base.Channel.EndFireEvent(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ServerInfoHeader EndFireEvent(System.IAsyncResult result) {
            FireEventResponse retVal = ((ReportingService2005Soap)(this)).EndFireEvent(result);
            return retVal.ServerInfoHeader;
        }
        
        private System.IAsyncResult OnBeginFireEvent(object[] inValues, System.AsyncCallback callback, object asyncState) {
            BatchHeader BatchHeader = ((BatchHeader)(inValues[0]));
            string EventType = ((string)(inValues[1]));
            string EventData = ((string)(inValues[2]));
            return this.BeginFireEvent(BatchHeader, EventType, EventData, callback, asyncState);
        }
        
        private object[] OnEndFireEvent(System.IAsyncResult result) {
            ServerInfoHeader retVal = this.EndFireEvent(result);
            return new object[] {
                    retVal};
        }
        
        private void OnFireEventCompleted(object state) {
            if ((this.FireEventCompleted != null)) {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.FireEventCompleted(this, new FireEventCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void FireEventAsync(BatchHeader BatchHeader, string EventType, string EventData) {
            this.FireEventAsync(BatchHeader, EventType, EventData, null);
        }
        
        public void FireEventAsync(BatchHeader BatchHeader, string EventType, string EventData, object userState) {
            if ((this.onBeginFireEventDelegate == null)) {
                this.onBeginFireEventDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginFireEvent);
            }
            if ((this.onEndFireEventDelegate == null)) {
                this.onEndFireEventDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate(this.OnEndFireEvent);
            }
            if ((this.onFireEventCompletedDelegate == null)) {
                this.onFireEventCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnFireEventCompleted);
            }
            base.InvokeAsync(this.onBeginFireEventDelegate, new object[] {
                        BatchHeader,
                        EventType,
                        EventData}, this.onEndFireEventDelegate, this.onFireEventCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ListTasksResponse ReportingService2005Soap.ListTasks(ListTasksRequest request) {
            return base.Channel.ListTasks(request);
        }
        
        public ServerInfoHeader ListTasks(SecurityScopeEnum SecurityScope, out Task[] Tasks) {
            ListTasksRequest inValue = new ListTasksRequest();
            inValue.SecurityScope = SecurityScope;
            ListTasksResponse retVal = ((ReportingService2005Soap)(this)).ListTasks(inValue);
            Tasks = retVal.Tasks;
            return retVal.ServerInfoHeader;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginListTasks(ListTasksRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginListTasks(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginListTasks(SecurityScopeEnum SecurityScope, System.AsyncCallback callback, object asyncState) {
            ListTasksRequest inValue = new ListTasksRequest();
            inValue.SecurityScope = SecurityScope;
            return ((ReportingService2005Soap)(this)).BeginListTasks(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ListTasksResponse ReportingService2005Soap.EndListTasks(System.IAsyncResult result) {
            return base.Channel.EndListTasks(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ServerInfoHeader EndListTasks(System.IAsyncResult result, out Task[] Tasks) {
            ListTasksResponse retVal = ((ReportingService2005Soap)(this)).EndListTasks(result);
            Tasks = retVal.Tasks;
            return retVal.ServerInfoHeader;
        }
        
        private System.IAsyncResult OnBeginListTasks(object[] inValues, System.AsyncCallback callback, object asyncState) {
            SecurityScopeEnum SecurityScope = ((SecurityScopeEnum)(inValues[0]));
            return this.BeginListTasks(SecurityScope, callback, asyncState);
        }
        
        private object[] OnEndListTasks(System.IAsyncResult result) {
            Task[] Tasks = base.GetDefaultValueForInitialization<Task[]>();
            ServerInfoHeader retVal = this.EndListTasks(result, out Tasks);
            return new object[] {
                    Tasks,
                    retVal};
        }
        
        private void OnListTasksCompleted(object state) {
            if ((this.ListTasksCompleted != null)) {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.ListTasksCompleted(this, new ListTasksCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ListTasksAsync(SecurityScopeEnum SecurityScope) {
            this.ListTasksAsync(SecurityScope, null);
        }
        
        public void ListTasksAsync(SecurityScopeEnum SecurityScope, object userState) {
            if ((this.onBeginListTasksDelegate == null)) {
                this.onBeginListTasksDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginListTasks);
            }
            if ((this.onEndListTasksDelegate == null)) {
                this.onEndListTasksDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate(this.OnEndListTasks);
            }
            if ((this.onListTasksCompletedDelegate == null)) {
                this.onListTasksCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnListTasksCompleted);
            }
            base.InvokeAsync(this.onBeginListTasksDelegate, new object[] {
                        SecurityScope}, this.onEndListTasksDelegate, this.onListTasksCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ListRolesResponse ReportingService2005Soap.ListRoles(ListRolesRequest request) {
            return base.Channel.ListRoles(request);
        }
        
        public ServerInfoHeader ListRoles(SecurityScopeEnum SecurityScope, out Role[] Roles) {
            ListRolesRequest inValue = new ListRolesRequest();
            inValue.SecurityScope = SecurityScope;
            ListRolesResponse retVal = ((ReportingService2005Soap)(this)).ListRoles(inValue);
            Roles = retVal.Roles;
            return retVal.ServerInfoHeader;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginListRoles(ListRolesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginListRoles(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginListRoles(SecurityScopeEnum SecurityScope, System.AsyncCallback callback, object asyncState) {
            ListRolesRequest inValue = new ListRolesRequest();
            inValue.SecurityScope = SecurityScope;
            return ((ReportingService2005Soap)(this)).BeginListRoles(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ListRolesResponse ReportingService2005Soap.EndListRoles(System.IAsyncResult result) {
            return base.Channel.EndListRoles(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ServerInfoHeader EndListRoles(System.IAsyncResult result, out Role[] Roles) {
            ListRolesResponse retVal = ((ReportingService2005Soap)(this)).EndListRoles(result);
            Roles = retVal.Roles;
            return retVal.ServerInfoHeader;
        }
        
        private System.IAsyncResult OnBeginListRoles(object[] inValues, System.AsyncCallback callback, object asyncState) {
            SecurityScopeEnum SecurityScope = ((SecurityScopeEnum)(inValues[0]));
            return this.BeginListRoles(SecurityScope, callback, asyncState);
        }
        
        private object[] OnEndListRoles(System.IAsyncResult result) {
            Role[] Roles = base.GetDefaultValueForInitialization<Role[]>();
            ServerInfoHeader retVal = this.EndListRoles(result, out Roles);
            return new object[] {
                    Roles,
                    retVal};
        }
        
        private void OnListRolesCompleted(object state) {
            if ((this.ListRolesCompleted != null)) {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.ListRolesCompleted(this, new ListRolesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ListRolesAsync(SecurityScopeEnum SecurityScope) {
            this.ListRolesAsync(SecurityScope, null);
        }
        
        public void ListRolesAsync(SecurityScopeEnum SecurityScope, object userState) {
            if ((this.onBeginListRolesDelegate == null)) {
                this.onBeginListRolesDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginListRoles);
            }
            if ((this.onEndListRolesDelegate == null)) {
                this.onEndListRolesDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate(this.OnEndListRoles);
            }
            if ((this.onListRolesCompletedDelegate == null)) {
                this.onListRolesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnListRolesCompleted);
            }
            base.InvokeAsync(this.onBeginListRolesDelegate, new object[] {
                        SecurityScope}, this.onEndListRolesDelegate, this.onListRolesCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CreateRoleResponse ReportingService2005Soap.CreateRole(CreateRoleRequest request) {
            return base.Channel.CreateRole(request);
        }
        
        public ServerInfoHeader CreateRole(BatchHeader BatchHeader, string Name, string Description, Task[] Tasks) {
            CreateRoleRequest inValue = new CreateRoleRequest();
            inValue.BatchHeader = BatchHeader;
            inValue.Name = Name;
            inValue.Description = Description;
            inValue.Tasks = Tasks;
            CreateRoleResponse retVal = ((ReportingService2005Soap)(this)).CreateRole(inValue);
            return retVal.ServerInfoHeader;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginCreateRole(CreateRoleRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCreateRole(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginCreateRole(BatchHeader BatchHeader, string Name, string Description, Task[] Tasks, System.AsyncCallback callback, object asyncState) {
            CreateRoleRequest inValue = new CreateRoleRequest();
            inValue.BatchHeader = BatchHeader;
            inValue.Name = Name;
            inValue.Description = Description;
            inValue.Tasks = Tasks;
            return ((ReportingService2005Soap)(this)).BeginCreateRole(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CreateRoleResponse ReportingService2005Soap.EndCreateRole(System.IAsyncResult result) {
            return base.Channel.EndCreateRole(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ServerInfoHeader EndCreateRole(System.IAsyncResult result) {
            CreateRoleResponse retVal = ((ReportingService2005Soap)(this)).EndCreateRole(result);
            return retVal.ServerInfoHeader;
        }
        
        private System.IAsyncResult OnBeginCreateRole(object[] inValues, System.AsyncCallback callback, object asyncState) {
            BatchHeader BatchHeader = ((BatchHeader)(inValues[0]));
            string Name = ((string)(inValues[1]));
            string Description = ((string)(inValues[2]));
            Task[] Tasks = ((Task[])(inValues[3]));
            return this.BeginCreateRole(BatchHeader, Name, Description, Tasks, callback, asyncState);
        }
        
        private object[] OnEndCreateRole(System.IAsyncResult result) {
            ServerInfoHeader retVal = this.EndCreateRole(result);
            return new object[] {
                    retVal};
        }
        
        private void OnCreateRoleCompleted(object state) {
            if ((this.CreateRoleCompleted != null)) {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.CreateRoleCompleted(this, new CreateRoleCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CreateRoleAsync(BatchHeader BatchHeader, string Name, string Description, Task[] Tasks) {
            this.CreateRoleAsync(BatchHeader, Name, Description, Tasks, null);
        }
        
        public void CreateRoleAsync(BatchHeader BatchHeader, string Name, string Description, Task[] Tasks, object userState) {
            if ((this.onBeginCreateRoleDelegate == null)) {
                this.onBeginCreateRoleDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginCreateRole);
            }
            if ((this.onEndCreateRoleDelegate == null)) {
                this.onEndCreateRoleDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate(this.OnEndCreateRole);
            }
            if ((this.onCreateRoleCompletedDelegate == null)) {
                this.onCreateRoleCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateRoleCompleted);
            }
            base.InvokeAsync(this.onBeginCreateRoleDelegate, new object[] {
                        BatchHeader,
                        Name,
                        Description,
                        Tasks}, this.onEndCreateRoleDelegate, this.onCreateRoleCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DeleteRoleResponse ReportingService2005Soap.DeleteRole(DeleteRoleRequest request) {
            return base.Channel.DeleteRole(request);
        }
        
        public ServerInfoHeader DeleteRole(BatchHeader BatchHeader, string Name) {
            DeleteRoleRequest inValue = new DeleteRoleRequest();
            inValue.BatchHeader = BatchHeader;
            inValue.Name = Name;
            DeleteRoleResponse retVal = ((ReportingService2005Soap)(this)).DeleteRole(inValue);
            return retVal.ServerInfoHeader;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginDeleteRole(DeleteRoleRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDeleteRole(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginDeleteRole(BatchHeader BatchHeader, string Name, System.AsyncCallback callback, object asyncState) {
            DeleteRoleRequest inValue = new DeleteRoleRequest();
            inValue.BatchHeader = BatchHeader;
            inValue.Name = Name;
            return ((ReportingService2005Soap)(this)).BeginDeleteRole(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DeleteRoleResponse ReportingService2005Soap.EndDeleteRole(System.IAsyncResult result) {
            return base.Channel.EndDeleteRole(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ServerInfoHeader EndDeleteRole(System.IAsyncResult result) {
            DeleteRoleResponse retVal = ((ReportingService2005Soap)(this)).EndDeleteRole(result);
            return retVal.ServerInfoHeader;
        }
        
        private System.IAsyncResult OnBeginDeleteRole(object[] inValues, System.AsyncCallback callback, object asyncState) {
            BatchHeader BatchHeader = ((BatchHeader)(inValues[0]));
            string Name = ((string)(inValues[1]));
            return this.BeginDeleteRole(BatchHeader, Name, callback, asyncState);
        }
        
        private object[] OnEndDeleteRole(System.IAsyncResult result) {
            ServerInfoHeader retVal = this.EndDeleteRole(result);
            return new object[] {
                    retVal};
        }
        
        private void OnDeleteRoleCompleted(object state) {
            if ((this.DeleteRoleCompleted != null)) {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.DeleteRoleCompleted(this, new DeleteRoleCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void DeleteRoleAsync(BatchHeader BatchHeader, string Name) {
            this.DeleteRoleAsync(BatchHeader, Name, null);
        }
        
        public void DeleteRoleAsync(BatchHeader BatchHeader, string Name, object userState) {
            if ((this.onBeginDeleteRoleDelegate == null)) {
                this.onBeginDeleteRoleDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginDeleteRole);
            }
            if ((this.onEndDeleteRoleDelegate == null)) {
                this.onEndDeleteRoleDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate(this.OnEndDeleteRole);
            }
            if ((this.onDeleteRoleCompletedDelegate == null)) {
                this.onDeleteRoleCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDeleteRoleCompleted);
            }
            base.InvokeAsync(this.onBeginDeleteRoleDelegate, new object[] {
                        BatchHeader,
                        Name}, this.onEndDeleteRoleDelegate, this.onDeleteRoleCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetRolePropertiesResponse ReportingService2005Soap.GetRoleProperties(GetRolePropertiesRequest request) {
            return base.Channel.GetRoleProperties(request);
        }
    }
}
