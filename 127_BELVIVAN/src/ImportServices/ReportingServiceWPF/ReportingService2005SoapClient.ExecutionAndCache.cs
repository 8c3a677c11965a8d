namespace BELVIVAN.ImportServices.ReportingServiceWPF {
    public partial class ReportingService2005SoapClient : System.ServiceModel.ClientBase<ReportingService2005Soap>, ReportingService2005Soap {

        private void OnGetRenderResourceCompleted(object state)
        {
            if ((this.GetRenderResourceCompleted != null))
            {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetRenderResourceCompleted(this, new GetRenderResourceCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void GetRenderResourceAsync(string Format, string DeviceInfo)
        {
            this.GetRenderResourceAsync(Format, DeviceInfo, null);
        }

        public void GetRenderResourceAsync(string Format, string DeviceInfo, object userState)
        {
            if ((this.onBeginGetRenderResourceDelegate == null))
            {
                this.onBeginGetRenderResourceDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginGetRenderResource);
            }
            if ((this.onEndGetRenderResourceDelegate == null))
            {
                this.onEndGetRenderResourceDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate(this.OnEndGetRenderResource);
            }
            if ((this.onGetRenderResourceCompletedDelegate == null))
            {
                this.onGetRenderResourceCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetRenderResourceCompleted);
            }
            base.InvokeAsync(this.onBeginGetRenderResourceDelegate, new object[] {
                        Format,
                        DeviceInfo}, this.onEndGetRenderResourceDelegate, this.onGetRenderResourceCompletedDelegate, userState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetExecutionOptionsResponse ReportingService2005Soap.SetExecutionOptions(SetExecutionOptionsRequest request)
        {
            return base.Channel.SetExecutionOptions(request);
        }

        public ServerInfoHeader SetExecutionOptions(BatchHeader BatchHeader, string Report, ExecutionSettingEnum ExecutionSetting, ScheduleDefinitionOrReference Item)
        {
            SetExecutionOptionsRequest inValue = new SetExecutionOptionsRequest();
            inValue.BatchHeader = BatchHeader;
            inValue.Report = Report;
            inValue.ExecutionSetting = ExecutionSetting;
            inValue.Item = Item;
            return ((ReportingService2005Soap)(this)).SetExecutionOptions(inValue).ServerInfoHeader;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginSetExecutionOptions(SetExecutionOptionsRequest request, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginSetExecutionOptions(request, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetExecutionOptions(BatchHeader BatchHeader, string Report, ExecutionSettingEnum ExecutionSetting, ScheduleDefinitionOrReference Item, System.AsyncCallback callback, object asyncState)
        {
            SetExecutionOptionsRequest inValue = new SetExecutionOptionsRequest();
            inValue.BatchHeader = BatchHeader;
            inValue.Report = Report;
            inValue.ExecutionSetting = ExecutionSetting;
            inValue.Item = Item;
            return ((ReportingService2005Soap)(this)).BeginSetExecutionOptions(inValue, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetExecutionOptionsResponse ReportingService2005Soap.EndSetExecutionOptions(System.IAsyncResult result)
        {
            return base.Channel.EndSetExecutionOptions(result);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ServerInfoHeader EndSetExecutionOptions(System.IAsyncResult result)
        {
            return ((ReportingService2005Soap)(this)).EndSetExecutionOptions(result).ServerInfoHeader;
        }

        private System.IAsyncResult OnBeginSetExecutionOptions(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            BatchHeader BatchHeader = ((BatchHeader)(inValues[0]));
            string Report = ((string)(inValues[1]));
            ExecutionSettingEnum ExecutionSetting = ((ExecutionSettingEnum)(inValues[2]));
            ScheduleDefinitionOrReference Item = ((ScheduleDefinitionOrReference)(inValues[3]));
            return this.BeginSetExecutionOptions(BatchHeader, Report, ExecutionSetting, Item, callback, asyncState);
        }

        private object[] OnEndSetExecutionOptions(System.IAsyncResult result)
        {
            ServerInfoHeader retVal = this.EndSetExecutionOptions(result);
            return new object[] {
                    retVal};
        }

        private void OnSetExecutionOptionsCompleted(object state)
        {
            if ((this.SetExecutionOptionsCompleted != null))
            {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.SetExecutionOptionsCompleted(this, new SetExecutionOptionsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void SetExecutionOptionsAsync(BatchHeader BatchHeader, string Report, ExecutionSettingEnum ExecutionSetting, ScheduleDefinitionOrReference Item)
        {
            this.SetExecutionOptionsAsync(BatchHeader, Report, ExecutionSetting, Item, null);
        }

        public void SetExecutionOptionsAsync(BatchHeader BatchHeader, string Report, ExecutionSettingEnum ExecutionSetting, ScheduleDefinitionOrReference Item, object userState)
        {
            if ((this.onBeginSetExecutionOptionsDelegate == null))
            {
                this.onBeginSetExecutionOptionsDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginSetExecutionOptions);
            }
            if ((this.onEndSetExecutionOptionsDelegate == null))
            {
                this.onEndSetExecutionOptionsDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate(this.OnEndSetExecutionOptions);
            }
            if ((this.onSetExecutionOptionsCompletedDelegate == null))
            {
                this.onSetExecutionOptionsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetExecutionOptionsCompleted);
            }
            base.InvokeAsync(this.onBeginSetExecutionOptionsDelegate, new object[] {
                        BatchHeader,
                        Report,
                        ExecutionSetting,
                        Item}, this.onEndSetExecutionOptionsDelegate, this.onSetExecutionOptionsCompletedDelegate, userState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetExecutionOptionsResponse ReportingService2005Soap.GetExecutionOptions(GetExecutionOptionsRequest request)
        {
            return base.Channel.GetExecutionOptions(request);
        }

        public ServerInfoHeader GetExecutionOptions(string Report, out ExecutionSettingEnum ExecutionSetting, out ScheduleDefinitionOrReference Item)
        {
            GetExecutionOptionsRequest inValue = new GetExecutionOptionsRequest();
            inValue.Report = Report;
            GetExecutionOptionsResponse retVal = ((ReportingService2005Soap)(this)).GetExecutionOptions(inValue);
            ExecutionSetting = retVal.ExecutionSetting;
            Item = retVal.Item;
            return retVal.ServerInfoHeader;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginGetExecutionOptions(GetExecutionOptionsRequest request, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginGetExecutionOptions(request, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetExecutionOptions(string Report, System.AsyncCallback callback, object asyncState)
        {
            GetExecutionOptionsRequest inValue = new GetExecutionOptionsRequest();
            inValue.Report = Report;
            return ((ReportingService2005Soap)(this)).BeginGetExecutionOptions(inValue, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetExecutionOptionsResponse ReportingService2005Soap.EndGetExecutionOptions(System.IAsyncResult result)
        {
            return base.Channel.EndGetExecutionOptions(result);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ServerInfoHeader EndGetExecutionOptions(System.IAsyncResult result, out ExecutionSettingEnum ExecutionSetting, out ScheduleDefinitionOrReference Item)
        {
            GetExecutionOptionsResponse retVal = ((ReportingService2005Soap)(this)).EndGetExecutionOptions(result);
            ExecutionSetting = retVal.ExecutionSetting;
            Item = retVal.Item;
            return retVal.ServerInfoHeader;
        }

        private System.IAsyncResult OnBeginGetExecutionOptions(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            string Report = ((string)(inValues[0]));
            return this.BeginGetExecutionOptions(Report, callback, asyncState);
        }

        private object[] OnEndGetExecutionOptions(System.IAsyncResult result)
        {
            ExecutionSettingEnum ExecutionSetting = base.GetDefaultValueForInitialization<ExecutionSettingEnum>();
            ScheduleDefinitionOrReference Item = base.GetDefaultValueForInitialization<ScheduleDefinitionOrReference>();
            ServerInfoHeader retVal = this.EndGetExecutionOptions(result, out ExecutionSetting, out Item);
            return new object[] {
                    ExecutionSetting,
                    Item,
                    retVal};
        }

        private void OnGetExecutionOptionsCompleted(object state)
        {
            if ((this.GetExecutionOptionsCompleted != null))
            {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetExecutionOptionsCompleted(this, new GetExecutionOptionsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void GetExecutionOptionsAsync(string Report)
        {
            this.GetExecutionOptionsAsync(Report, null);
        }

        public void GetExecutionOptionsAsync(string Report, object userState)
        {
            if ((this.onBeginGetExecutionOptionsDelegate == null))
            {
                this.onBeginGetExecutionOptionsDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginGetExecutionOptions);
            }
            if ((this.onEndGetExecutionOptionsDelegate == null))
            {
                this.onEndGetExecutionOptionsDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate(this.OnEndGetExecutionOptions);
            }
            if ((this.onGetExecutionOptionsCompletedDelegate == null))
            {
                this.onGetExecutionOptionsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetExecutionOptionsCompleted);
            }
            base.InvokeAsync(this.onBeginGetExecutionOptionsDelegate, new object[] {
                        Report}, this.onEndGetExecutionOptionsDelegate, this.onGetExecutionOptionsCompletedDelegate, userState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetCacheOptionsResponse ReportingService2005Soap.SetCacheOptions(SetCacheOptionsRequest request)
        {
            return base.Channel.SetCacheOptions(request);
        }

        public ServerInfoHeader SetCacheOptions(BatchHeader BatchHeader, string Report, bool CacheReport, ExpirationDefinition Item)
        {
            SetCacheOptionsRequest inValue = new SetCacheOptionsRequest();
            inValue.BatchHeader = BatchHeader;
            inValue.Report = Report;
            inValue.CacheReport = CacheReport;
            inValue.Item = Item;
            return ((ReportingService2005Soap)(this)).SetCacheOptions(inValue).ServerInfoHeader;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginSetCacheOptions(SetCacheOptionsRequest request, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginSetCacheOptions(request, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetCacheOptions(BatchHeader BatchHeader, string Report, bool CacheReport, ExpirationDefinition Item, System.AsyncCallback callback, object asyncState)
        {
            SetCacheOptionsRequest inValue = new SetCacheOptionsRequest();
            inValue.BatchHeader = BatchHeader;
            inValue.Report = Report;
            inValue.CacheReport = CacheReport;
            inValue.Item = Item;
            return ((ReportingService2005Soap)(this)).BeginSetCacheOptions(inValue, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetCacheOptionsResponse ReportingService2005Soap.EndSetCacheOptions(System.IAsyncResult result)
        {
            return base.Channel.EndSetCacheOptions(result);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ServerInfoHeader EndSetCacheOptions(System.IAsyncResult result)
        {
            return ((ReportingService2005Soap)(this)).EndSetCacheOptions(result).ServerInfoHeader;
        }

        private System.IAsyncResult OnBeginSetCacheOptions(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            BatchHeader BatchHeader = ((BatchHeader)(inValues[0]));
            string Report = ((string)(inValues[1]));
            bool CacheReport = ((bool)(inValues[2]));
            ExpirationDefinition Item = ((ExpirationDefinition)(inValues[3]));
            return this.BeginSetCacheOptions(BatchHeader, Report, CacheReport, Item, callback, asyncState);
        }

        private object[] OnEndSetCacheOptions(System.IAsyncResult result)
        {
            ServerInfoHeader retVal = this.EndSetCacheOptions(result);
            return new object[] {
                    retVal};
        }

        private void OnSetCacheOptionsCompleted(object state)
        {
            if ((this.SetCacheOptionsCompleted != null))
            {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.SetCacheOptionsCompleted(this, new SetCacheOptionsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void SetCacheOptionsAsync(BatchHeader BatchHeader, string Report, bool CacheReport, ExpirationDefinition Item)
        {
            this.SetCacheOptionsAsync(BatchHeader, Report, CacheReport, Item, null);
        }

        public void SetCacheOptionsAsync(BatchHeader BatchHeader, string Report, bool CacheReport, ExpirationDefinition Item, object userState)
        {
            if ((this.onBeginSetCacheOptionsDelegate == null))
            {
                this.onBeginSetCacheOptionsDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginSetCacheOptions);
            }
            if ((this.onEndSetCacheOptionsDelegate == null))
            {
                this.onEndSetCacheOptionsDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate(this.OnEndSetCacheOptions);
            }
            if ((this.onSetCacheOptionsCompletedDelegate == null))
            {
                this.onSetCacheOptionsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetCacheOptionsCompleted);
            }
            base.InvokeAsync(this.onBeginSetCacheOptionsDelegate, new object[] {
                        BatchHeader,
                        Report,
                        CacheReport,
                        Item}, this.onEndSetCacheOptionsDelegate, this.onSetCacheOptionsCompletedDelegate, userState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetCacheOptionsResponse ReportingService2005Soap.GetCacheOptions(GetCacheOptionsRequest request)
        {
            return base.Channel.GetCacheOptions(request);
        }

        public ServerInfoHeader GetCacheOptions(string Report, out bool CacheReport, out ExpirationDefinition Item)
        {
            GetCacheOptionsRequest inValue = new GetCacheOptionsRequest();
            inValue.Report = Report;
            GetCacheOptionsResponse retVal = ((ReportingService2005Soap)(this)).GetCacheOptions(inValue);
            CacheReport = retVal.CacheReport;
            Item = retVal.Item;
            return retVal.ServerInfoHeader;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginGetCacheOptions(GetCacheOptionsRequest request, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginGetCacheOptions(request, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetCacheOptions(string Report, System.AsyncCallback callback, object asyncState)
        {
            GetCacheOptionsRequest inValue = new GetCacheOptionsRequest();
            inValue.Report = Report;
            return ((ReportingService2005Soap)(this)).BeginGetCacheOptions(inValue, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetCacheOptionsResponse ReportingService2005Soap.EndGetCacheOptions(System.IAsyncResult result)
        {
            return base.Channel.EndGetCacheOptions(result);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ServerInfoHeader EndGetCacheOptions(System.IAsyncResult result, out bool CacheReport, out ExpirationDefinition Item)
        {
            GetCacheOptionsResponse retVal = ((ReportingService2005Soap)(this)).EndGetCacheOptions(result);
            CacheReport = retVal.CacheReport;
            Item = retVal.Item;
            return retVal.ServerInfoHeader;
        }

        private System.IAsyncResult OnBeginGetCacheOptions(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            string Report = ((string)(inValues[0]));
            return this.BeginGetCacheOptions(Report, callback, asyncState);
        }

        private object[] OnEndGetCacheOptions(System.IAsyncResult result)
        {
            bool CacheReport = base.GetDefaultValueForInitialization<bool>();
            ExpirationDefinition Item = base.GetDefaultValueForInitialization<ExpirationDefinition>();
            ServerInfoHeader retVal = this.EndGetCacheOptions(result, out CacheReport, out Item);
            return new object[] {
                    CacheReport,
                    Item,
                    retVal};
        }

        private void OnGetCacheOptionsCompleted(object state)
        {
            if ((this.GetCacheOptionsCompleted != null))
            {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetCacheOptionsCompleted(this, new GetCacheOptionsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void GetCacheOptionsAsync(string Report)
        {
            this.GetCacheOptionsAsync(Report, null);
        }

        public void GetCacheOptionsAsync(string Report, object userState)
        {
            if ((this.onBeginGetCacheOptionsDelegate == null))
            {
                this.onBeginGetCacheOptionsDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginGetCacheOptions);
            }
            if ((this.onEndGetCacheOptionsDelegate == null))
            {
                this.onEndGetCacheOptionsDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate(this.OnEndGetCacheOptions);
            }
            if ((this.onGetCacheOptionsCompletedDelegate == null))
            {
                this.onGetCacheOptionsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetCacheOptionsCompleted);
            }
            base.InvokeAsync(this.onBeginGetCacheOptionsDelegate, new object[] {
                        Report}, this.onEndGetCacheOptionsDelegate, this.onGetCacheOptionsCompletedDelegate, userState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        UpdateReportExecutionSnapshotResponse ReportingService2005Soap.UpdateReportExecutionSnapshot(UpdateReportExecutionSnapshotRequest request)
        {
            return base.Channel.UpdateReportExecutionSnapshot(request);
        }

        public ServerInfoHeader UpdateReportExecutionSnapshot(BatchHeader BatchHeader, string Report)
        {
            UpdateReportExecutionSnapshotRequest inValue = new UpdateReportExecutionSnapshotRequest();
            inValue.BatchHeader = BatchHeader;
            inValue.Report = Report;
            return ((ReportingService2005Soap)(this)).UpdateReportExecutionSnapshot(inValue).ServerInfoHeader;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginUpdateReportExecutionSnapshot(UpdateReportExecutionSnapshotRequest request, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginUpdateReportExecutionSnapshot(request, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginUpdateReportExecutionSnapshot(BatchHeader BatchHeader, string Report, System.AsyncCallback callback, object asyncState)
        {
            UpdateReportExecutionSnapshotRequest inValue = new UpdateReportExecutionSnapshotRequest();
            inValue.BatchHeader = BatchHeader;
            inValue.Report = Report;
            return ((ReportingService2005Soap)(this)).BeginUpdateReportExecutionSnapshot(inValue, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        UpdateReportExecutionSnapshotResponse ReportingService2005Soap.EndUpdateReportExecutionSnapshot(System.IAsyncResult result)
        {
            return base.Channel.EndUpdateReportExecutionSnapshot(result);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ServerInfoHeader EndUpdateReportExecutionSnapshot(System.IAsyncResult result)
        {
            return ((ReportingService2005Soap)(this)).EndUpdateReportExecutionSnapshot(result).ServerInfoHeader;
        }

        private System.IAsyncResult OnBeginUpdateReportExecutionSnapshot(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            BatchHeader BatchHeader = ((BatchHeader)(inValues[0]));
            string Report = ((string)(inValues[1]));
            return this.BeginUpdateReportExecutionSnapshot(BatchHeader, Report, callback, asyncState);
        }

        private object[] OnEndUpdateReportExecutionSnapshot(System.IAsyncResult result)
        {
            ServerInfoHeader retVal = this.EndUpdateReportExecutionSnapshot(result);
            return new object[] {
                    retVal};
        }

        private void OnUpdateReportExecutionSnapshotCompleted(object state)
        {
            if ((this.UpdateReportExecutionSnapshotCompleted != null))
            {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.UpdateReportExecutionSnapshotCompleted(this, new UpdateReportExecutionSnapshotCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void UpdateReportExecutionSnapshotAsync(BatchHeader BatchHeader, string Report)
        {
            this.UpdateReportExecutionSnapshotAsync(BatchHeader, Report, null);
        }

        public void UpdateReportExecutionSnapshotAsync(BatchHeader BatchHeader, string Report, object userState)
        {
            if ((this.onBeginUpdateReportExecutionSnapshotDelegate == null))
            {
                this.onBeginUpdateReportExecutionSnapshotDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginUpdateReportExecutionSnapshot);
            }
            if ((this.onEndUpdateReportExecutionSnapshotDelegate == null))
            {
                this.onEndUpdateReportExecutionSnapshotDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate(this.OnEndUpdateReportExecutionSnapshot);
            }
            if ((this.onUpdateReportExecutionSnapshotCompletedDelegate == null))
            {
                this.onUpdateReportExecutionSnapshotCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnUpdateReportExecutionSnapshotCompleted);
            }
            base.InvokeAsync(this.onBeginUpdateReportExecutionSnapshotDelegate, new object[] {
                        BatchHeader,
                        Report}, this.onEndUpdateReportExecutionSnapshotDelegate, this.onUpdateReportExecutionSnapshotCompletedDelegate, userState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        FlushCacheResponse ReportingService2005Soap.FlushCache(FlushCacheRequest request)
        {
            return base.Channel.FlushCache(request);
        }

        public ServerInfoHeader FlushCache(BatchHeader BatchHeader, string Report)
        {
            FlushCacheRequest inValue = new FlushCacheRequest();
            inValue.BatchHeader = BatchHeader;
            inValue.Report = Report;
            return ((ReportingService2005Soap)(this)).FlushCache(inValue).ServerInfoHeader;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginFlushCache(FlushCacheRequest request, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginFlushCache(request, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginFlushCache(BatchHeader BatchHeader, string Report, System.AsyncCallback callback, object asyncState)
        {
            FlushCacheRequest inValue = new FlushCacheRequest();
            inValue.BatchHeader = BatchHeader;
            inValue.Report = Report;
            return ((ReportingService2005Soap)(this)).BeginFlushCache(inValue, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        FlushCacheResponse ReportingService2005Soap.EndFlushCache(System.IAsyncResult result)
        {
            return base.Channel.EndFlushCache(result);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ServerInfoHeader EndFlushCache(System.IAsyncResult result)
        {
            return ((ReportingService2005Soap)(this)).EndFlushCache(result).ServerInfoHeader;
        }

        private System.IAsyncResult OnBeginFlushCache(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            BatchHeader BatchHeader = ((BatchHeader)(inValues[0]));
            string Report = ((string)(inValues[1]));
            return this.BeginFlushCache(BatchHeader, Report, callback, asyncState);
        }

        private object[] OnEndFlushCache(System.IAsyncResult result)
        {
            ServerInfoHeader retVal = this.EndFlushCache(result);
            return new object[] {
                    retVal};
        }

        private void OnFlushCacheCompleted(object state)
        {
            if ((this.FlushCacheCompleted != null))
            {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.FlushCacheCompleted(this, new FlushCacheCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void FlushCacheAsync(BatchHeader BatchHeader, string Report)
        {
            this.FlushCacheAsync(BatchHeader, Report, null);
        }

        public void FlushCacheAsync(BatchHeader BatchHeader, string Report, object userState)
        {
            if ((this.onBeginFlushCacheDelegate == null))
            {
                this.onBeginFlushCacheDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginFlushCache);
            }
            if ((this.onEndFlushCacheDelegate == null))
            {
                this.onEndFlushCacheDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate(this.OnEndFlushCache);
            }
            if ((this.onFlushCacheCompletedDelegate == null))
            {
                this.onFlushCacheCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnFlushCacheCompleted);
            }
            base.InvokeAsync(this.onBeginFlushCacheDelegate, new object[] {
                        BatchHeader,
                        Report}, this.onEndFlushCacheDelegate, this.onFlushCacheCompletedDelegate, userState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ListJobsResponse ReportingService2005Soap.ListJobs(ListJobsRequest request)
        {
            return base.Channel.ListJobs(request);
        }

        public ServerInfoHeader ListJobs(out Job[] Jobs)
        {
            ListJobsRequest inValue = new ListJobsRequest();
            ListJobsResponse retVal = ((ReportingService2005Soap)(this)).ListJobs(inValue);
            Jobs = retVal.Jobs;
            return retVal.ServerInfoHeader;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginListJobs(ListJobsRequest request, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginListJobs(request, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginListJobs(System.AsyncCallback callback, object asyncState)
        {
            ListJobsRequest inValue = new ListJobsRequest();
            return ((ReportingService2005Soap)(this)).BeginListJobs(inValue, callback, asyncState);
        }
    }
}
