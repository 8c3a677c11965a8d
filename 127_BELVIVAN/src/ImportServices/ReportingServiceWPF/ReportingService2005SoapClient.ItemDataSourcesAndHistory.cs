namespace BELVIVAN.ImportServices.ReportingServiceWPF {
    using System;
    
    
    public partial class ReportingService2005SoapClient : System.ServiceModel.ClientBase<BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap>, BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap {
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        BELVIVAN.ImportServices.ReportingServiceWPF.SetItemDataSourcesResponse BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap.EndSetItemDataSources(System.IAsyncResult result) {
            return base.Channel.EndSetItemDataSources(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public BELVIVAN.ImportServices.ReportingServiceWPF.ServerInfoHeader EndSetItemDataSources(System.IAsyncResult result) {
            return ((BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap)(this)).EndSetItemDataSources(result).ServerInfoHeader;
        }

        private System.IAsyncResult OnBeginSetItemDataSources(object[] inValues, System.AsyncCallback callback, object asyncState) {
            BELVIVAN.ImportServices.ReportingServiceWPF.BatchHeader BatchHeader = ((BELVIVAN.ImportServices.ReportingServiceWPF.BatchHeader)(inValues[0]));
            string Item = ((string)(inValues[1]));
            BELVIVAN.ImportServices.ReportingServiceWPF.DataSource[] DataSources = ((BELVIVAN.ImportServices.ReportingServiceWPF.DataSource[])(inValues[2]));
            return this.BeginSetItemDataSources(BatchHeader, Item, DataSources, callback, asyncState);
        }

        private object[] OnEndSetItemDataSources(System.IAsyncResult result) {
            BELVIVAN.ImportServices.ReportingServiceWPF.ServerInfoHeader ServerInfoHeader = this.EndSetItemDataSources(result);
            return new object[] {
                    ServerInfoHeader};
        }

        private void OnSetItemDataSourcesCompleted(object state) {
            if ((this.SetItemDataSourcesCompleted != null)) {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.SetItemDataSourcesCompleted(this, new SetItemDataSourcesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void SetItemDataSourcesAsync(BELVIVAN.ImportServices.ReportingServiceWPF.BatchHeader BatchHeader, string Item, BELVIVAN.ImportServices.ReportingServiceWPF.DataSource[] DataSources) {
            this.SetItemDataSourcesAsync(BatchHeader, Item, DataSources, null);
        }

        public void SetItemDataSourcesAsync(BELVIVAN.ImportServices.ReportingServiceWPF.BatchHeader BatchHeader, string Item, BELVIVAN.ImportServices.ReportingServiceWPF.DataSource[] DataSources, object userState) {
            if ((this.onBeginSetItemDataSourcesDelegate == null)) {
                this.onBeginSetItemDataSourcesDelegate = new BeginOperationDelegate(this.OnBeginSetItemDataSources);
            }
            if ((this.onEndSetItemDataSourcesDelegate == null)) {
                this.onEndSetItemDataSourcesDelegate = new EndOperationDelegate(this.OnEndSetItemDataSources);
            }
            if ((this.onSetItemDataSourcesCompletedDelegate == null)) {
                this.onSetItemDataSourcesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetItemDataSourcesCompleted);
            }
            base.InvokeAsync(this.onBeginSetItemDataSourcesDelegate, new object[] {
                        BatchHeader,
                        Item,
                        DataSources}, this.onEndSetItemDataSourcesDelegate, this.onSetItemDataSourcesCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        BELVIVAN.ImportServices.ReportingServiceWPF.GetItemDataSourcesResponse BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap.GetItemDataSources(BELVIVAN.ImportServices.ReportingServiceWPF.GetItemDataSourcesRequest request) {
            return base.Channel.GetItemDataSources(request);
        }
        
        public BELVIVAN.ImportServices.ReportingServiceWPF.ServerInfoHeader GetItemDataSources(string Item, out BELVIVAN.ImportServices.ReportingServiceWPF.DataSource[] DataSources) {
            BELVIVAN.ImportServices.ReportingServiceWPF.GetItemDataSourcesRequest inValue = new BELVIVAN.ImportServices.ReportingServiceWPF.GetItemDataSourcesRequest();
            inValue.Item = Item;
            BELVIVAN.ImportServices.ReportingServiceWPF.GetItemDataSourcesResponse retVal = ((BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap)(this)).GetItemDataSources(inValue);
            DataSources = retVal.DataSources;
            return retVal.ServerInfoHeader;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap.BeginGetItemDataSources(BELVIVAN.ImportServices.ReportingServiceWPF.GetItemDataSourcesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetItemDataSources(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetItemDataSources(string Item, System.AsyncCallback callback, object asyncState) {
            BELVIVAN.ImportServices.ReportingServiceWPF.GetItemDataSourcesRequest inValue = new BELVIVAN.ImportServices.ReportingServiceWPF.GetItemDataSourcesRequest();
            inValue.Item = Item;
            return ((BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap)(this)).BeginGetItemDataSources(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        BELVIVAN.ImportServices.ReportingServiceWPF.GetItemDataSourcesResponse BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap.EndGetItemDataSources(System.IAsyncResult result) {
            return base.Channel.EndGetItemDataSources(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public BELVIVAN.ImportServices.ReportingServiceWPF.ServerInfoHeader EndGetItemDataSources(System.IAsyncResult result, out BELVIVAN.ImportServices.ReportingServiceWPF.DataSource[] DataSources) {
            BELVIVAN.ImportServices.ReportingServiceWPF.GetItemDataSourcesResponse retVal = ((BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap)(this)).EndGetItemDataSources(result);
            DataSources = retVal.DataSources;
            return retVal.ServerInfoHeader;
        }

        private System.IAsyncResult OnBeginGetItemDataSources(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Item = ((string)(inValues[0]));
            return this.BeginGetItemDataSources(Item, callback, asyncState);
        }

        private object[] OnEndGetItemDataSources(System.IAsyncResult result) {
            BELVIVAN.ImportServices.ReportingServiceWPF.DataSource[] DataSources = base.GetDefaultValueForInitialization<BELVIVAN.ImportServices.ReportingServiceWPF.DataSource[]>();
            BELVIVAN.ImportServices.ReportingServiceWPF.ServerInfoHeader ServerInfoHeader = this.EndGetItemDataSources(result, out DataSources);
            return new object[] {
                    DataSources,
                    ServerInfoHeader};
        }

        private void OnGetItemDataSourcesCompleted(object state) {
            if ((this.GetItemDataSourcesCompleted != null)) {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetItemDataSourcesCompleted(this, new GetItemDataSourcesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void GetItemDataSourcesAsync(string Item) {
            this.GetItemDataSourcesAsync(Item, null);
        }

        public void GetItemDataSourcesAsync(string Item, object userState) {
            if ((this.onBeginGetItemDataSourcesDelegate == null)) {
                this.onBeginGetItemDataSourcesDelegate = new BeginOperationDelegate(this.OnBeginGetItemDataSources);
            }
            if ((this.onEndGetItemDataSourcesDelegate == null)) {
                this.onEndGetItemDataSourcesDelegate = new EndOperationDelegate(this.OnEndGetItemDataSources);
            }
            if ((this.onGetItemDataSourcesCompletedDelegate == null)) {
                this.onGetItemDataSourcesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetItemDataSourcesCompleted);
            }
            base.InvokeAsync(this.onBeginGetItemDataSourcesDelegate, new object[] {
                        Item}, this.onEndGetItemDataSourcesDelegate, this.onGetItemDataSourcesCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        BELVIVAN.ImportServices.ReportingServiceWPF.GetItemDataSourcePromptsResponse BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap.GetItemDataSourcePrompts(BELVIVAN.ImportServices.ReportingServiceWPF.GetItemDataSourcePromptsRequest request) {
            return base.Channel.GetItemDataSourcePrompts(request);
        }
        
        public BELVIVAN.ImportServices.ReportingServiceWPF.ServerInfoHeader GetItemDataSourcePrompts(string Item, out BELVIVAN.ImportServices.ReportingServiceWPF.DataSourcePrompt[] DataSourcePrompts) {
            BELVIVAN.ImportServices.ReportingServiceWPF.GetItemDataSourcePromptsRequest inValue = new BELVIVAN.ImportServices.ReportingServiceWPF.GetItemDataSourcePromptsRequest();
            inValue.Item = Item;
            BELVIVAN.ImportServices.ReportingServiceWPF.GetItemDataSourcePromptsResponse retVal = ((BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap)(this)).GetItemDataSourcePrompts(inValue);
            DataSourcePrompts = retVal.DataSourcePrompts;
            return retVal.ServerInfoHeader;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap.BeginGetItemDataSourcePrompts(BELVIVAN.ImportServices.ReportingServiceWPF.GetItemDataSourcePromptsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetItemDataSourcePrompts(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetItemDataSourcePrompts(string Item, System.AsyncCallback callback, object asyncState) {
            BELVIVAN.ImportServices.ReportingServiceWPF.GetItemDataSourcePromptsRequest inValue = new BELVIVAN.ImportServices.ReportingServiceWPF.GetItemDataSourcePromptsRequest();
            inValue.Item = Item;
            return ((BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap)(this)).BeginGetItemDataSourcePrompts(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        BELVIVAN.ImportServices.ReportingServiceWPF.GetItemDataSourcePromptsResponse BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap.EndGetItemDataSourcePrompts(System.IAsyncResult result) {
            return base.Channel.EndGetItemDataSourcePrompts(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public BELVIVAN.ImportServices.ReportingServiceWPF.ServerInfoHeader EndGetItemDataSourcePrompts(System.IAsyncResult result, out BELVIVAN.ImportServices.ReportingServiceWPF.DataSourcePrompt[] DataSourcePrompts) {
            BELVIVAN.ImportServices.ReportingServiceWPF.GetItemDataSourcePromptsResponse retVal = ((BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap)(this)).EndGetItemDataSourcePrompts(result);
            DataSourcePrompts = retVal.DataSourcePrompts;
            return retVal.ServerInfoHeader;
        }

        private System.IAsyncResult OnBeginGetItemDataSourcePrompts(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Item = ((string)(inValues[0]));
            return this.BeginGetItemDataSourcePrompts(Item, callback, asyncState);
        }

        private object[] OnEndGetItemDataSourcePrompts(System.IAsyncResult result) {
            BELVIVAN.ImportServices.ReportingServiceWPF.DataSourcePrompt[] DataSourcePrompts = base.GetDefaultValueForInitialization<BELVIVAN.ImportServices.ReportingServiceWPF.DataSourcePrompt[]>();
            BELVIVAN.ImportServices.ReportingServiceWPF.ServerInfoHeader ServerInfoHeader = this.EndGetItemDataSourcePrompts(result, out DataSourcePrompts);
            return new object[] {
                    DataSourcePrompts,
                    ServerInfoHeader};
        }

        private void OnGetItemDataSourcePromptsCompleted(object state) {
            if ((this.GetItemDataSourcePromptsCompleted != null)) {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetItemDataSourcePromptsCompleted(this, new GetItemDataSourcePromptsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void GetItemDataSourcePromptsAsync(string Item) {
            this.GetItemDataSourcePromptsAsync(Item, null);
        }

        public void GetItemDataSourcePromptsAsync(string Item, object userState) {
            if ((this.onBeginGetItemDataSourcePromptsDelegate == null)) {
                this.onBeginGetItemDataSourcePromptsDelegate = new BeginOperationDelegate(this.OnBeginGetItemDataSourcePrompts);
            }
            if ((this.onEndGetItemDataSourcePromptsDelegate == null)) {
                this.onEndGetItemDataSourcePromptsDelegate = new EndOperationDelegate(this.OnEndGetItemDataSourcePrompts);
            }
            if ((this.onGetItemDataSourcePromptsCompletedDelegate == null)) {
                this.onGetItemDataSourcePromptsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetItemDataSourcePromptsCompleted);
            }
            base.InvokeAsync(this.onBeginGetItemDataSourcePromptsDelegate, new object[] {
                        Item}, this.onEndGetItemDataSourcePromptsDelegate, this.onGetItemDataSourcePromptsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        BELVIVAN.ImportServices.ReportingServiceWPF.CreateReportHistorySnapshotResponse BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap.CreateReportHistorySnapshot(BELVIVAN.ImportServices.ReportingServiceWPF.CreateReportHistorySnapshotRequest request) {
            return base.Channel.CreateReportHistorySnapshot(request);
        }
        
        public BELVIVAN.ImportServices.ReportingServiceWPF.ServerInfoHeader CreateReportHistorySnapshot(BELVIVAN.ImportServices.ReportingServiceWPF.BatchHeader BatchHeader, string Report, out string HistoryID, out BELVIVAN.ImportServices.ReportingServiceWPF.Warning[] Warnings) {
            BELVIVAN.ImportServices.ReportingServiceWPF.CreateReportHistorySnapshotRequest inValue = new BELVIVAN.ImportServices.ReportingServiceWPF.CreateReportHistorySnapshotRequest();
            inValue.BatchHeader = BatchHeader;
            inValue.Report = Report;
            BELVIVAN.ImportServices.ReportingServiceWPF.CreateReportHistorySnapshotResponse retVal = ((BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap)(this)).CreateReportHistorySnapshot(inValue);
            HistoryID = retVal.HistoryID;
            Warnings = retVal.Warnings;
            return retVal.ServerInfoHeader;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap.BeginCreateReportHistorySnapshot(BELVIVAN.ImportServices.ReportingServiceWPF.CreateReportHistorySnapshotRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCreateReportHistorySnapshot(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginCreateReportHistorySnapshot(BELVIVAN.ImportServices.ReportingServiceWPF.BatchHeader BatchHeader, string Report, System.AsyncCallback callback, object asyncState) {
            BELVIVAN.ImportServices.ReportingServiceWPF.CreateReportHistorySnapshotRequest inValue = new BELVIVAN.ImportServices.ReportingServiceWPF.CreateReportHistorySnapshotRequest();
            inValue.BatchHeader = BatchHeader;
            inValue.Report = Report;
            return ((BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap)(this)).BeginCreateReportHistorySnapshot(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        BELVIVAN.ImportServices.ReportingServiceWPF.CreateReportHistorySnapshotResponse BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap.EndCreateReportHistorySnapshot(System.IAsyncResult result) {
            return base.Channel.EndCreateReportHistorySnapshot(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public BELVIVAN.ImportServices.ReportingServiceWPF.ServerInfoHeader EndCreateReportHistorySnapshot(System.IAsyncResult result, out string HistoryID, out BELVIVAN.ImportServices.ReportingServiceWPF.Warning[] Warnings) {
            BELVIVAN.ImportServices.ReportingServiceWPF.CreateReportHistorySnapshotResponse retVal = ((BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap)(this)).EndCreateReportHistorySnapshot(result);
            HistoryID = retVal.HistoryID;
            Warnings = retVal.Warnings;
            return retVal.ServerInfoHeader;
        }

        private System.IAsyncResult OnBeginCreateReportHistorySnapshot(object[] inValues, System.AsyncCallback callback, object asyncState) {
            BELVIVAN.ImportServices.ReportingServiceWPF.BatchHeader BatchHeader = ((BELVIVAN.ImportServices.ReportingServiceWPF.BatchHeader)(inValues[0]));
            string Report = ((string)(inValues[1]));
            return this.BeginCreateReportHistorySnapshot(BatchHeader, Report, callback, asyncState);
        }

        private object[] OnEndCreateReportHistorySnapshot(System.IAsyncResult result) {
            string HistoryID = base.GetDefaultValueForInitialization<string>();
            BELVIVAN.ImportServices.ReportingServiceWPF.Warning[] Warnings = base.GetDefaultValueForInitialization<BELVIVAN.ImportServices.ReportingServiceWPF.Warning[]>();
            BELVIVAN.ImportServices.ReportingServiceWPF.ServerInfoHeader ServerInfoHeader = this.EndCreateReportHistorySnapshot(result, out HistoryID, out Warnings);
            return new object[] {
                    HistoryID,
                    Warnings,
                    ServerInfoHeader};
        }

        private void OnCreateReportHistorySnapshotCompleted(object state) {
            if ((this.CreateReportHistorySnapshotCompleted != null)) {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.CreateReportHistorySnapshotCompleted(this, new CreateReportHistorySnapshotCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void CreateReportHistorySnapshotAsync(BELVIVAN.ImportServices.ReportingServiceWPF.BatchHeader BatchHeader, string Report) {
            this.CreateReportHistorySnapshotAsync(BatchHeader, Report, null);
        }

        public void CreateReportHistorySnapshotAsync(BELVIVAN.ImportServices.ReportingServiceWPF.BatchHeader BatchHeader, string Report, object userState) {
            if ((this.onBeginCreateReportHistorySnapshotDelegate == null)) {
                this.onBeginCreateReportHistorySnapshotDelegate = new BeginOperationDelegate(this.OnBeginCreateReportHistorySnapshot);
            }
            if ((this.onEndCreateReportHistorySnapshotDelegate == null)) {
                this.onEndCreateReportHistorySnapshotDelegate = new EndOperationDelegate(this.OnEndCreateReportHistorySnapshot);
            }
            if ((this.onCreateReportHistorySnapshotCompletedDelegate == null)) {
                this.onCreateReportHistorySnapshotCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateReportHistorySnapshotCompleted);
            }
            base.InvokeAsync(this.onBeginCreateReportHistorySnapshotDelegate, new object[] {
                        BatchHeader,
                        Report}, this.onEndCreateReportHistorySnapshotDelegate, this.onCreateReportHistorySnapshotCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        BELVIVAN.ImportServices.ReportingServiceWPF.SetReportHistoryOptionsResponse BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap.SetReportHistoryOptions(BELVIVAN.ImportServices.ReportingServiceWPF.SetReportHistoryOptionsRequest request) {
            return base.Channel.SetReportHistoryOptions(request);
        }
        
        public BELVIVAN.ImportServices.ReportingServiceWPF.ServerInfoHeader SetReportHistoryOptions(BELVIVAN.ImportServices.ReportingServiceWPF.BatchHeader BatchHeader, string Report, bool EnableManualSnapshotCreation, bool KeepExecutionSnapshots, BELVIVAN.ImportServices.ReportingServiceWPF.ScheduleDefinitionOrReference Item) {
            BELVIVAN.ImportServices.ReportingServiceWPF.SetReportHistoryOptionsRequest inValue = new BELVIVAN.ImportServices.ReportingServiceWPF.SetReportHistoryOptionsRequest();
            inValue.BatchHeader = BatchHeader;
            inValue.Report = Report;
            inValue.EnableManualSnapshotCreation = EnableManualSnapshotCreation;
            inValue.KeepExecutionSnapshots = KeepExecutionSnapshots;
            inValue.Item = Item;
            BELVIVAN.ImportServices.ReportingServiceWPF.SetReportHistoryOptionsResponse retVal = ((BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap)(this)).SetReportHistoryOptions(inValue);
            return retVal.ServerInfoHeader;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap.BeginSetReportHistoryOptions(BELVIVAN.ImportServices.ReportingServiceWPF.SetReportHistoryOptionsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetReportHistoryOptions(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetReportHistoryOptions(BELVIVAN.ImportServices.ReportingServiceWPF.BatchHeader BatchHeader, string Report, bool EnableManualSnapshotCreation, bool KeepExecutionSnapshots, BELVIVAN.ImportServices.ReportingServiceWPF.ScheduleDefinitionOrReference Item, System.AsyncCallback callback, object asyncState) {
            BELVIVAN.ImportServices.ReportingServiceWPF.SetReportHistoryOptionsRequest inValue = new BELVIVAN.ImportServices.ReportingServiceWPF.SetReportHistoryOptionsRequest();
            inValue.BatchHeader = BatchHeader;
            inValue.Report = Report;
            inValue.EnableManualSnapshotCreation = EnableManualSnapshotCreation;
            inValue.KeepExecutionSnapshots = KeepExecutionSnapshots;
            inValue.Item = Item;
            return ((BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap)(this)).BeginSetReportHistoryOptions(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        BELVIVAN.ImportServices.ReportingServiceWPF.SetReportHistoryOptionsResponse BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap.EndSetReportHistoryOptions(System.IAsyncResult result) {
            return base.Channel.EndSetReportHistoryOptions(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public BELVIVAN.ImportServices.ReportingServiceWPF.ServerInfoHeader EndSetReportHistoryOptions(System.IAsyncResult result) {
            return ((BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap)(this)).EndSetReportHistoryOptions(result).ServerInfoHeader;
        }

        private System.IAsyncResult OnBeginSetReportHistoryOptions(object[] inValues, System.AsyncCallback callback, object asyncState) {
            BELVIVAN.ImportServices.ReportingServiceWPF.BatchHeader BatchHeader = ((BELVIVAN.ImportServices.ReportingServiceWPF.BatchHeader)(inValues[0]));
            string Report = ((string)(inValues[1]));
            bool EnableManualSnapshotCreation = ((bool)(inValues[2]));
            bool KeepExecutionSnapshots = ((bool)(inValues[3]));
            BELVIVAN.ImportServices.ReportingServiceWPF.ScheduleDefinitionOrReference Item = ((BELVIVAN.ImportServices.ReportingServiceWPF.ScheduleDefinitionOrReference)(inValues[4]));
            return this.BeginSetReportHistoryOptions(BatchHeader, Report, EnableManualSnapshotCreation, KeepExecutionSnapshots, Item, callback, asyncState);
        }

        private object[] OnEndSetReportHistoryOptions(System.IAsyncResult result) {
            BELVIVAN.ImportServices.ReportingServiceWPF.ServerInfoHeader ServerInfoHeader = this.EndSetReportHistoryOptions(result);
            return new object[] {
                    ServerInfoHeader};
        }

        private void OnSetReportHistoryOptionsCompleted(object state) {
            if ((this.SetReportHistoryOptionsCompleted != null)) {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.SetReportHistoryOptionsCompleted(this, new SetReportHistoryOptionsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void SetReportHistoryOptionsAsync(BELVIVAN.ImportServices.ReportingServiceWPF.BatchHeader BatchHeader, string Report, bool EnableManualSnapshotCreation, bool KeepExecutionSnapshots, BELVIVAN.ImportServices.ReportingServiceWPF.ScheduleDefinitionOrReference Item) {
            this.SetReportHistoryOptionsAsync(BatchHeader, Report, EnableManualSnapshotCreation, KeepExecutionSnapshots, Item, null);
        }

        public void SetReportHistoryOptionsAsync(BELVIVAN.ImportServices.ReportingServiceWPF.BatchHeader BatchHeader, string Report, bool EnableManualSnapshotCreation, bool KeepExecutionSnapshots, BELVIVAN.ImportServices.ReportingServiceWPF.ScheduleDefinitionOrReference Item, object userState) {
            if ((this.onBeginSetReportHistoryOptionsDelegate == null)) {
                this.onBeginSetReportHistoryOptionsDelegate = new BeginOperationDelegate(this.OnBeginSetReportHistoryOptions);
            }
            if ((this.onEndSetReportHistoryOptionsDelegate == null)) {
                this.onEndSetReportHistoryOptionsDelegate = new EndOperationDelegate(this.OnEndSetReportHistoryOptions);
            }
            if ((this.onSetReportHistoryOptionsCompletedDelegate == null)) {
                this.onSetReportHistoryOptionsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetReportHistoryOptionsCompleted);
            }
            base.InvokeAsync(this.onBeginSetReportHistoryOptionsDelegate, new object[] {
                        BatchHeader,
                        Report,
                        EnableManualSnapshotCreation,
                        KeepExecutionSnapshots,
                        Item}, this.onEndSetReportHistoryOptionsDelegate, this.onSetReportHistoryOptionsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        BELVIVAN.ImportServices.ReportingServiceWPF.GetReportHistoryOptionsResponse BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap.GetReportHistoryOptions(BELVIVAN.ImportServices.ReportingServiceWPF.GetReportHistoryOptionsRequest request) {
            return base.Channel.GetReportHistoryOptions(request);
        }
        
        public BELVIVAN.ImportServices.ReportingServiceWPF.ServerInfoHeader GetReportHistoryOptions(string Report, out bool EnableManualSnapshotCreation, out bool KeepExecutionSnapshots, out BELVIVAN.ImportServices.ReportingServiceWPF.ScheduleDefinitionOrReference Item) {
            BELVIVAN.ImportServices.ReportingServiceWPF.GetReportHistoryOptionsRequest inValue = new BELVIVAN.ImportServices.ReportingServiceWPF.GetReportHistoryOptionsRequest();
            inValue.Report = Report;
            BELVIVAN.ImportServices.ReportingServiceWPF.GetReportHistoryOptionsResponse retVal = ((BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap)(this)).GetReportHistoryOptions(inValue);
            EnableManualSnapshotCreation = retVal.EnableManualSnapshotCreation;
            KeepExecutionSnapshots = retVal.KeepExecutionSnapshots;
            Item = retVal.Item;
            return retVal.ServerInfoHeader;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap.BeginGetReportHistoryOptions(BELVIVAN.ImportServices.ReportingServiceWPF.GetReportHistoryOptionsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetReportHistoryOptions(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetReportHistoryOptions(string Report, System.AsyncCallback callback, object asyncState) {
            BELVIVAN.ImportServices.ReportingServiceWPF.GetReportHistoryOptionsRequest inValue = new BELVIVAN.ImportServices.ReportingServiceWPF.GetReportHistoryOptionsRequest();
            inValue.Report = Report;
            return ((BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap)(this)).BeginGetReportHistoryOptions(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        BELVIVAN.ImportServices.ReportingServiceWPF.GetReportHistoryOptionsResponse BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap.EndGetReportHistoryOptions(System.IAsyncResult result) {
            return base.Channel.EndGetReportHistoryOptions(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public BELVIVAN.ImportServices.ReportingServiceWPF.ServerInfoHeader EndGetReportHistoryOptions(System.IAsyncResult result, out bool EnableManualSnapshotCreation, out bool KeepExecutionSnapshots, out BELVIVAN.ImportServices.ReportingServiceWPF.ScheduleDefinitionOrReference Item) {
            BELVIVAN.ImportServices.ReportingServiceWPF.GetReportHistoryOptionsResponse retVal = ((BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap)(this)).EndGetReportHistoryOptions(result);
            EnableManualSnapshotCreation = retVal.EnableManualSnapshotCreation;
            KeepExecutionSnapshots = retVal.KeepExecutionSnapshots;
            Item = retVal.Item;
            return retVal.ServerInfoHeader;
        }

        private System.IAsyncResult OnBeginGetReportHistoryOptions(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Report = ((string)(inValues[0]));
            return this.BeginGetReportHistoryOptions(Report, callback, asyncState);
        }

        private object[] OnEndGetReportHistoryOptions(System.IAsyncResult result) {
            bool EnableManualSnapshotCreation = base.GetDefaultValueForInitialization<bool>();
            bool KeepExecutionSnapshots = base.GetDefaultValueForInitialization<bool>();
            BELVIVAN.ImportServices.ReportingServiceWPF.ScheduleDefinitionOrReference Item = base.GetDefaultValueForInitialization<BELVIVAN.ImportServices.ReportingServiceWPF.ScheduleDefinitionOrReference>();
            BELVIVAN.ImportServices.ReportingServiceWPF.ServerInfoHeader ServerInfoHeader = this.EndGetReportHistoryOptions(result, out EnableManualSnapshotCreation, out KeepExecutionSnapshots, out Item);
            return new object[] {
                    EnableManualSnapshotCreation,
                    KeepExecutionSnapshots,
                    Item,
                    ServerInfoHeader};
        }

        private void OnGetReportHistoryOptionsCompleted(object state) {
            if ((this.GetReportHistoryOptionsCompleted != null)) {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetReportHistoryOptionsCompleted(this, new GetReportHistoryOptionsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void GetReportHistoryOptionsAsync(string Report) {
            this.GetReportHistoryOptionsAsync(Report, null);
        }

        public void GetReportHistoryOptionsAsync(string Report, object userState) {
            if ((this.onBeginGetReportHistoryOptionsDelegate == null)) {
                this.onBeginGetReportHistoryOptionsDelegate = new BeginOperationDelegate(this.OnBeginGetReportHistoryOptions);
            }
            if ((this.onEndGetReportHistoryOptionsDelegate == null)) {
                this.onEndGetReportHistoryOptionsDelegate = new EndOperationDelegate(this.OnEndGetReportHistoryOptions);
            }
            if ((this.onGetReportHistoryOptionsCompletedDelegate == null)) {
                this.onGetReportHistoryOptionsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetReportHistoryOptionsCompleted);
            }
            base.InvokeAsync(this.onBeginGetReportHistoryOptionsDelegate, new object[] {
                        Report}, this.onEndGetReportHistoryOptionsDelegate, this.onGetReportHistoryOptionsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        BELVIVAN.ImportServices.ReportingServiceWPF.SetReportHistoryLimitResponse BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap.SetReportHistoryLimit(BELVIVAN.ImportServices.ReportingServiceWPF.SetReportHistoryLimitRequest request) {
            return base.Channel.SetReportHistoryLimit(request);
        }
        
        public BELVIVAN.ImportServices.ReportingServiceWPF.ServerInfoHeader SetReportHistoryLimit(BELVIVAN.ImportServices.ReportingServiceWPF.BatchHeader BatchHeader, string Report, bool UseSystem, int HistoryLimit) {
            BELVIVAN.ImportServices.ReportingServiceWPF.SetReportHistoryLimitRequest inValue = new BELVIVAN.ImportServices.ReportingServiceWPF.SetReportHistoryLimitRequest();
            inValue.BatchHeader = BatchHeader;
            inValue.Report = Report;
            inValue.UseSystem = UseSystem;
            inValue.HistoryLimit = HistoryLimit;
            BELVIVAN.ImportServices.ReportingServiceWPF.SetReportHistoryLimitResponse retVal = ((BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap)(this)).SetReportHistoryLimit(inValue);
            return retVal.ServerInfoHeader;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap.BeginSetReportHistoryLimit(BELVIVAN.ImportServices.ReportingServiceWPF.SetReportHistoryLimitRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetReportHistoryLimit(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetReportHistoryLimit(BELVIVAN.ImportServices.ReportingServiceWPF.BatchHeader BatchHeader, string Report, bool UseSystem, int HistoryLimit, System.AsyncCallback callback, object asyncState) {
            BELVIVAN.ImportServices.ReportingServiceWPF.SetReportHistoryLimitRequest inValue = new BELVIVAN.ImportServices.ReportingServiceWPF.SetReportHistoryLimitRequest();
            inValue.BatchHeader = BatchHeader;
            inValue.Report = Report;
            inValue.UseSystem = UseSystem;
            inValue.HistoryLimit = HistoryLimit;
            return ((BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap)(this)).BeginSetReportHistoryLimit(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        BELVIVAN.ImportServices.ReportingServiceWPF.SetReportHistoryLimitResponse BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap.EndSetReportHistoryLimit(System.IAsyncResult result) {
            return base.Channel.EndSetReportHistoryLimit(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public BELVIVAN.ImportServices.ReportingServiceWPF.ServerInfoHeader EndSetReportHistoryLimit(System.IAsyncResult result) {
            return ((BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap)(this)).EndSetReportHistoryLimit(result).ServerInfoHeader;
        }
    }
}
