namespace BELVIVAN.ImportServices.ReportingServiceWPF {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.ComponentModel;
    
    
    public partial class ReportingService2005SoapClient : System.ServiceModel.ClientBase<BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap>, BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap {
        
        public BELVIVAN.ImportServices.ReportingServiceWPF.ServerInfoHeader SetScheduleProperties(BELVIVAN.ImportServices.ReportingServiceWPF.BatchHeader BatchHeader, string Name, string ScheduleID, BELVIVAN.ImportServices.ReportingServiceWPF.ScheduleDefinition ScheduleDefinition) {
            BELVIVAN.ImportServices.ReportingServiceWPF.SetSchedulePropertiesRequest inValue = new BELVIVAN.ImportServices.ReportingServiceWPF.SetSchedulePropertiesRequest();
            inValue.BatchHeader = BatchHeader;
            inValue.Name = Name;
            inValue.ScheduleID = ScheduleID;
            inValue.ScheduleDefinition = ScheduleDefinition;
            return ((BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap)(this)).SetScheduleProperties(inValue).ServerInfoHeader;
        }
        
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        System.IAsyncResult BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap.BeginSetScheduleProperties(BELVIVAN.ImportServices.ReportingServiceWPF.SetSchedulePropertiesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetScheduleProperties(request, callback, asyncState);
        }
        
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetScheduleProperties(BELVIVAN.ImportServices.ReportingServiceWPF.BatchHeader BatchHeader, string Name, string ScheduleID, BELVIVAN.ImportServices.ReportingServiceWPF.ScheduleDefinition ScheduleDefinition, System.AsyncCallback callback, object asyncState) {
            BELVIVAN.ImportServices.ReportingServiceWPF.SetSchedulePropertiesRequest inValue = new BELVIVAN.ImportServices.ReportingServiceWPF.SetSchedulePropertiesRequest();
            inValue.BatchHeader = BatchHeader;
            inValue.Name = Name;
            inValue.ScheduleID = ScheduleID;
            inValue.ScheduleDefinition = ScheduleDefinition;
            return ((BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap)(this)).BeginSetScheduleProperties(inValue, callback, asyncState);
        }
        
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        BELVIVAN.ImportServices.ReportingServiceWPF.SetSchedulePropertiesResponse BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap.EndSetScheduleProperties(System.IAsyncResult result) {
            return base.Channel.EndSetScheduleProperties(result);
        }
        
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public BELVIVAN.ImportServices.ReportingServiceWPF.ServerInfoHeader EndSetScheduleProperties(System.IAsyncResult result) {
            return ((BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap)(this)).EndSetScheduleProperties(result).ServerInfoHeader;
        }
        
        private System.IAsyncResult OnBeginSetScheduleProperties(object[] inValues, System.AsyncCallback callback, object asyncState) {
            BELVIVAN.ImportServices.ReportingServiceWPF.BatchHeader BatchHeader = ((BELVIVAN.ImportServices.ReportingServiceWPF.BatchHeader)(inValues[0]));
            string Name = ((string)(inValues[1]));
            string ScheduleID = ((string)(inValues[2]));
            BELVIVAN.ImportServices.ReportingServiceWPF.ScheduleDefinition ScheduleDefinition = ((BELVIVAN.ImportServices.ReportingServiceWPF.ScheduleDefinition)(inValues[3]));
            return this.BeginSetScheduleProperties(BatchHeader, Name, ScheduleID, ScheduleDefinition, callback, asyncState);
        }
        
        private object[] OnEndSetScheduleProperties(System.IAsyncResult result) {
            BELVIVAN.ImportServices.ReportingServiceWPF.ServerInfoHeader retVal = this.EndSetScheduleProperties(result);
            return new object[] {
                    retVal};
        }
        
        private void OnSetSchedulePropertiesCompleted(object state) {
            if ((this.SetSchedulePropertiesCompleted != null)) {
                System.ServiceModel.ClientBase<BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.SetSchedulePropertiesCompleted(this, new SetSchedulePropertiesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SetSchedulePropertiesAsync(BELVIVAN.ImportServices.ReportingServiceWPF.BatchHeader BatchHeader, string Name, string ScheduleID, BELVIVAN.ImportServices.ReportingServiceWPF.ScheduleDefinition ScheduleDefinition) {
            this.SetSchedulePropertiesAsync(BatchHeader, Name, ScheduleID, ScheduleDefinition, null);
        }
        
        public void SetSchedulePropertiesAsync(BELVIVAN.ImportServices.ReportingServiceWPF.BatchHeader BatchHeader, string Name, string ScheduleID, BELVIVAN.ImportServices.ReportingServiceWPF.ScheduleDefinition ScheduleDefinition, object userState) {
            if ((this.onBeginSetSchedulePropertiesDelegate == null)) {
                this.onBeginSetSchedulePropertiesDelegate = new System.ServiceModel.ClientBase<BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginSetScheduleProperties);
            }
            if ((this.onEndSetSchedulePropertiesDelegate == null)) {
                this.onEndSetSchedulePropertiesDelegate = new System.ServiceModel.ClientBase<BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap>.EndOperationDelegate(this.OnEndSetScheduleProperties);
            }
            if ((this.onSetSchedulePropertiesCompletedDelegate == null)) {
                this.onSetSchedulePropertiesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetSchedulePropertiesCompleted);
            }
            base.InvokeAsync(this.onBeginSetSchedulePropertiesDelegate, new object[] {
                        BatchHeader,
                        Name,
                        ScheduleID,
                        ScheduleDefinition}, this.onEndSetSchedulePropertiesDelegate, this.onSetSchedulePropertiesCompletedDelegate, userState);
        }
        
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        BELVIVAN.ImportServices.ReportingServiceWPF.GetSchedulePropertiesResponse BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap.GetScheduleProperties(BELVIVAN.ImportServices.ReportingServiceWPF.GetSchedulePropertiesRequest request) {
            return base.Channel.GetScheduleProperties(request);
        }
        
        public BELVIVAN.ImportServices.ReportingServiceWPF.ServerInfoHeader GetScheduleProperties(string ScheduleID, out BELVIVAN.ImportServices.ReportingServiceWPF.Schedule Schedule) {
            BELVIVAN.ImportServices.ReportingServiceWPF.GetSchedulePropertiesRequest inValue = new BELVIVAN.ImportServices.ReportingServiceWPF.GetSchedulePropertiesRequest();
            inValue.ScheduleID = ScheduleID;
            BELVIVAN.ImportServices.ReportingServiceWPF.GetSchedulePropertiesResponse retVal = ((BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap)(this)).GetScheduleProperties(inValue);
            Schedule = retVal.Schedule;
            return retVal.ServerInfoHeader;
        }
        
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        System.IAsyncResult BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap.BeginGetScheduleProperties(BELVIVAN.ImportServices.ReportingServiceWPF.GetSchedulePropertiesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetScheduleProperties(request, callback, asyncState);
        }
        
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetScheduleProperties(string ScheduleID, System.AsyncCallback callback, object asyncState) {
            BELVIVAN.ImportServices.ReportingServiceWPF.GetSchedulePropertiesRequest inValue = new BELVIVAN.ImportServices.ReportingServiceWPF.GetSchedulePropertiesRequest();
            inValue.ScheduleID = ScheduleID;
            return ((BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap)(this)).BeginGetScheduleProperties(inValue, callback, asyncState);
        }
        
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        BELVIVAN.ImportServices.ReportingServiceWPF.GetSchedulePropertiesResponse BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap.EndGetScheduleProperties(System.IAsyncResult result) {
            return base.Channel.EndGetScheduleProperties(result);
        }
        
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public BELVIVAN.ImportServices.ReportingServiceWPF.ServerInfoHeader EndGetScheduleProperties(System.IAsyncResult result, out BELVIVAN.ImportServices.ReportingServiceWPF.Schedule Schedule) {
            BELVIVAN.ImportServices.ReportingServiceWPF.GetSchedulePropertiesResponse retVal = ((BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap)(this)).EndGetScheduleProperties(result);
            Schedule = retVal.Schedule;
            return retVal.ServerInfoHeader;
        }
        
        private System.IAsyncResult OnBeginGetScheduleProperties(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string ScheduleID = ((string)(inValues[0]));
            return this.BeginGetScheduleProperties(ScheduleID, callback, asyncState);
        }
        
        private object[] OnEndGetScheduleProperties(System.IAsyncResult result) {
            BELVIVAN.ImportServices.ReportingServiceWPF.Schedule Schedule = this.GetDefaultValueForInitialization<BELVIVAN.ImportServices.ReportingServiceWPF.Schedule>();
            BELVIVAN.ImportServices.ReportingServiceWPF.ServerInfoHeader retVal = this.EndGetScheduleProperties(result, out Schedule);
            return new object[] {
                    Schedule,
                    retVal};
        }
        
        private void OnGetSchedulePropertiesCompleted(object state) {
            if ((this.GetSchedulePropertiesCompleted != null)) {
                System.ServiceModel.ClientBase<BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetSchedulePropertiesCompleted(this, new GetSchedulePropertiesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetSchedulePropertiesAsync(string ScheduleID) {
            this.GetSchedulePropertiesAsync(ScheduleID, null);
        }
        
        public void GetSchedulePropertiesAsync(string ScheduleID, object userState) {
            if ((this.onBeginGetSchedulePropertiesDelegate == null)) {
                this.onBeginGetSchedulePropertiesDelegate = new System.ServiceModel.ClientBase<BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginGetScheduleProperties);
            }
            if ((this.onEndGetSchedulePropertiesDelegate == null)) {
                this.onEndGetSchedulePropertiesDelegate = new System.ServiceModel.ClientBase<BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap>.EndOperationDelegate(this.OnEndGetScheduleProperties);
            }
            if ((this.onGetSchedulePropertiesCompletedDelegate == null)) {
                this.onGetSchedulePropertiesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetSchedulePropertiesCompleted);
            }
            base.InvokeAsync(this.onBeginGetSchedulePropertiesDelegate, new object[] {
                        ScheduleID}, this.onEndGetSchedulePropertiesDelegate, this.onGetSchedulePropertiesCompletedDelegate, userState);
        }
        
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        BELVIVAN.ImportServices.ReportingServiceWPF.ListScheduledReportsResponse BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap.ListScheduledReports(BELVIVAN.ImportServices.ReportingServiceWPF.ListScheduledReportsRequest request) {
            return base.Channel.ListScheduledReports(request);
        }
        
        public BELVIVAN.ImportServices.ReportingServiceWPF.ServerInfoHeader ListScheduledReports(string ScheduleID, out BELVIVAN.ImportServices.ReportingServiceWPF.CatalogItem[] Reports) {
            BELVIVAN.ImportServices.ReportingServiceWPF.ListScheduledReportsRequest inValue = new BELVIVAN.ImportServices.ReportingServiceWPF.ListScheduledReportsRequest();
            inValue.ScheduleID = ScheduleID;
            BELVIVAN.ImportServices.ReportingServiceWPF.ListScheduledReportsResponse retVal = ((BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap)(this)).ListScheduledReports(inValue);
            Reports = retVal.Reports;
            return retVal.ServerInfoHeader;
        }
        
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        System.IAsyncResult BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap.BeginListScheduledReports(BELVIVAN.ImportServices.ReportingServiceWPF.ListScheduledReportsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginListScheduledReports(request, callback, asyncState);
        }
        
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginListScheduledReports(string ScheduleID, System.AsyncCallback callback, object asyncState) {
            BELVIVAN.ImportServices.ReportingServiceWPF.ListScheduledReportsRequest inValue = new BELVIVAN.ImportServices.ReportingServiceWPF.ListScheduledReportsRequest();
            inValue.ScheduleID = ScheduleID;
            return ((BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap)(this)).BeginListScheduledReports(inValue, callback, asyncState);
        }
        
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        BELVIVAN.ImportServices.ReportingServiceWPF.ListScheduledReportsResponse BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap.EndListScheduledReports(System.IAsyncResult result) {
            return base.Channel.EndListScheduledReports(result);
        }
        
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public BELVIVAN.ImportServices.ReportingServiceWPF.ServerInfoHeader EndListScheduledReports(System.IAsyncResult result, out BELVIVAN.ImportServices.ReportingServiceWPF.CatalogItem[] Reports) {
            BELVIVAN.ImportServices.ReportingServiceWPF.ListScheduledReportsResponse retVal = ((BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap)(this)).EndListScheduledReports(result);
            Reports = retVal.Reports;
            return retVal.ServerInfoHeader;
        }
        
        private System.IAsyncResult OnBeginListScheduledReports(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string ScheduleID = ((string)(inValues[0]));
            return this.BeginListScheduledReports(ScheduleID, callback, asyncState);
        }
        
        private object[] OnEndListScheduledReports(System.IAsyncResult result) {
            BELVIVAN.ImportServices.ReportingServiceWPF.CatalogItem[] Reports = this.GetDefaultValueForInitialization<BELVIVAN.ImportServices.ReportingServiceWPF.CatalogItem[]>();
            BELVIVAN.ImportServices.ReportingServiceWPF.ServerInfoHeader retVal = this.EndListScheduledReports(result, out Reports);
            return new object[] {
                    Reports,
                    retVal};
        }
        
        private void OnListScheduledReportsCompleted(object state) {
            if ((this.ListScheduledReportsCompleted != null)) {
                System.ServiceModel.ClientBase<BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.ListScheduledReportsCompleted(this, new ListScheduledReportsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ListScheduledReportsAsync(string ScheduleID) {
            this.ListScheduledReportsAsync(ScheduleID, null);
        }
        
        public void ListScheduledReportsAsync(string ScheduleID, object userState) {
            if ((this.onBeginListScheduledReportsDelegate == null)) {
                this.onBeginListScheduledReportsDelegate = new System.ServiceModel.ClientBase<BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginListScheduledReports);
            }
            if ((this.onEndListScheduledReportsDelegate == null)) {
                this.onEndListScheduledReportsDelegate = new System.ServiceModel.ClientBase<BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap>.EndOperationDelegate(this.OnEndListScheduledReports);
            }
            if ((this.onListScheduledReportsCompletedDelegate == null)) {
                this.onListScheduledReportsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnListScheduledReportsCompleted);
            }
            base.InvokeAsync(this.onBeginListScheduledReportsDelegate, new object[] {
                        ScheduleID}, this.onEndListScheduledReportsDelegate, this.onListScheduledReportsCompletedDelegate, userState);
        }
        
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        BELVIVAN.ImportServices.ReportingServiceWPF.ListSchedulesResponse BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap.ListSchedules(BELVIVAN.ImportServices.ReportingServiceWPF.ListSchedulesRequest request) {
            return base.Channel.ListSchedules(request);
        }
        
        public BELVIVAN.ImportServices.ReportingServiceWPF.ServerInfoHeader ListSchedules(out BELVIVAN.ImportServices.ReportingServiceWPF.Schedule[] Schedules) {
            BELVIVAN.ImportServices.ReportingServiceWPF.ListSchedulesRequest inValue = new BELVIVAN.ImportServices.ReportingServiceWPF.ListSchedulesRequest();
            BELVIVAN.ImportServices.ReportingServiceWPF.ListSchedulesResponse retVal = ((BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap)(this)).ListSchedules(inValue);
            Schedules = retVal.Schedules;
            return retVal.ServerInfoHeader;
        }
        
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        System.IAsyncResult BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap.BeginListSchedules(BELVIVAN.ImportServices.ReportingServiceWPF.ListSchedulesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginListSchedules(request, callback, asyncState);
        }
        
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginListSchedules(System.AsyncCallback callback, object asyncState) {
            BELVIVAN.ImportServices.ReportingServiceWPF.ListSchedulesRequest inValue = new BELVIVAN.ImportServices.ReportingServiceWPF.ListSchedulesRequest();
            return ((BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap)(this)).BeginListSchedules(inValue, callback, asyncState);
        }
        
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        BELVIVAN.ImportServices.ReportingServiceWPF.ListSchedulesResponse BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap.EndListSchedules(System.IAsyncResult result) {
            return base.Channel.EndListSchedules(result);
        }
        
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public BELVIVAN.ImportServices.ReportingServiceWPF.ServerInfoHeader EndListSchedules(System.IAsyncResult result, out BELVIVAN.ImportServices.ReportingServiceWPF.Schedule[] Schedules) {
            BELVIVAN.ImportServices.ReportingServiceWPF.ListSchedulesResponse retVal = ((BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap)(this)).EndListSchedules(result);
            Schedules = retVal.Schedules;
            return retVal.ServerInfoHeader;
        }
        
        private System.IAsyncResult OnBeginListSchedules(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginListSchedules(callback, asyncState);
        }
        
        private object[] OnEndListSchedules(System.IAsyncResult result) {
            BELVIVAN.ImportServices.ReportingServiceWPF.Schedule[] Schedules = this.GetDefaultValueForInitialization<BELVIVAN.ImportServices.ReportingServiceWPF.Schedule[]>();
            BELVIVAN.ImportServices.ReportingServiceWPF.ServerInfoHeader retVal = this.EndListSchedules(result, out Schedules);
            return new object[] {
                    Schedules,
                    retVal};
        }
        
        private void OnListSchedulesCompleted(object state) {
            if ((this.ListSchedulesCompleted != null)) {
                System.ServiceModel.ClientBase<BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.ListSchedulesCompleted(this, new ListSchedulesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ListSchedulesAsync() {
            this.ListSchedulesAsync(null);
        }
        
        public void ListSchedulesAsync(object userState) {
            if ((this.onBeginListSchedulesDelegate == null)) {
                this.onBeginListSchedulesDelegate = new System.ServiceModel.ClientBase<BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginListSchedules);
            }
            if ((this.onEndListSchedulesDelegate == null)) {
                this.onEndListSchedulesDelegate = new System.ServiceModel.ClientBase<BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap>.EndOperationDelegate(this.OnEndListSchedules);
            }
            if ((this.onListSchedulesCompletedDelegate == null)) {
                this.onListSchedulesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnListSchedulesCompleted);
            }
            base.InvokeAsync(this.onBeginListSchedulesDelegate, null, this.onEndListSchedulesDelegate, this.onListSchedulesCompletedDelegate, userState);
        }
        
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        BELVIVAN.ImportServices.ReportingServiceWPF.PauseScheduleResponse BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap.PauseSchedule(BELVIVAN.ImportServices.ReportingServiceWPF.PauseScheduleRequest request) {
            return base.Channel.PauseSchedule(request);
        }
        
        public BELVIVAN.ImportServices.ReportingServiceWPF.ServerInfoHeader PauseSchedule(BELVIVAN.ImportServices.ReportingServiceWPF.BatchHeader BatchHeader, string ScheduleID) {
            BELVIVAN.ImportServices.ReportingServiceWPF.PauseScheduleRequest inValue = new BELVIVAN.ImportServices.ReportingServiceWPF.PauseScheduleRequest();
            inValue.BatchHeader = BatchHeader;
            inValue.ScheduleID = ScheduleID;
            return ((BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap)(this)).PauseSchedule(inValue).ServerInfoHeader;
        }
        
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        System.IAsyncResult BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap.BeginPauseSchedule(BELVIVAN.ImportServices.ReportingServiceWPF.PauseScheduleRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginPauseSchedule(request, callback, asyncState);
        }
        
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginPauseSchedule(BELVIVAN.ImportServices.ReportingServiceWPF.BatchHeader BatchHeader, string ScheduleID, System.AsyncCallback callback, object asyncState) {
            BELVIVAN.ImportServices.ReportingServiceWPF.PauseScheduleRequest inValue = new BELVIVAN.ImportServices.ReportingServiceWPF.PauseScheduleRequest();
            inValue.BatchHeader = BatchHeader;
            inValue.ScheduleID = ScheduleID;
            return ((BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap)(this)).BeginPauseSchedule(inValue, callback, asyncState);
        }
        
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        BELVIVAN.ImportServices.ReportingServiceWPF.PauseScheduleResponse BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap.EndPauseSchedule(System.IAsyncResult result) {
            return base.Channel.EndPauseSchedule(result);
        }
        
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public BELVIVAN.ImportServices.ReportingServiceWPF.ServerInfoHeader EndPauseSchedule(System.IAsyncResult result) {
            return ((BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap)(this)).EndPauseSchedule(result).ServerInfoHeader;
        }
        
        private System.IAsyncResult OnBeginPauseSchedule(object[] inValues, System.AsyncCallback callback, object asyncState) {
            BELVIVAN.ImportServices.ReportingServiceWPF.BatchHeader BatchHeader = ((BELVIVAN.ImportServices.ReportingServiceWPF.BatchHeader)(inValues[0]));
            string ScheduleID = ((string)(inValues[1]));
            return this.BeginPauseSchedule(BatchHeader, ScheduleID, callback, asyncState);
        }
        
        private object[] OnEndPauseSchedule(System.IAsyncResult result) {
            BELVIVAN.ImportServices.ReportingServiceWPF.ServerInfoHeader retVal = this.EndPauseSchedule(result);
            return new object[] {
                    retVal};
        }
        
        private void OnPauseScheduleCompleted(object state) {
            if ((this.PauseScheduleCompleted != null)) {
                System.ServiceModel.ClientBase<BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.PauseScheduleCompleted(this, new PauseScheduleCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void PauseScheduleAsync(BELVIVAN.ImportServices.ReportingServiceWPF.BatchHeader BatchHeader, string ScheduleID) {
            this.PauseScheduleAsync(BatchHeader, ScheduleID, null);
        }
        
        public void PauseScheduleAsync(BELVIVAN.ImportServices.ReportingServiceWPF.BatchHeader BatchHeader, string ScheduleID, object userState) {
            if ((this.onBeginPauseScheduleDelegate == null)) {
                this.onBeginPauseScheduleDelegate = new System.ServiceModel.ClientBase<BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginPauseSchedule);
            }
            if ((this.onEndPauseScheduleDelegate == null)) {
                this.onEndPauseScheduleDelegate = new System.ServiceModel.ClientBase<BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap>.EndOperationDelegate(this.OnEndPauseSchedule);
            }
            if ((this.onPauseScheduleCompletedDelegate == null)) {
                this.onPauseScheduleCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnPauseScheduleCompleted);
            }
            base.InvokeAsync(this.onBeginPauseScheduleDelegate, new object[] {
                        BatchHeader,
                        ScheduleID}, this.onEndPauseScheduleDelegate, this.onPauseScheduleCompletedDelegate, userState);
        }
        
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        BELVIVAN.ImportServices.ReportingServiceWPF.ResumeScheduleResponse BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap.ResumeSchedule(BELVIVAN.ImportServices.ReportingServiceWPF.ResumeScheduleRequest request) {
            return base.Channel.ResumeSchedule(request);
        }
        
        public BELVIVAN.ImportServices.ReportingServiceWPF.ServerInfoHeader ResumeSchedule(BELVIVAN.ImportServices.ReportingServiceWPF.BatchHeader BatchHeader, string ScheduleID) {
            BELVIVAN.ImportServices.ReportingServiceWPF.ResumeScheduleRequest inValue = new BELVIVAN.ImportServices.ReportingServiceWPF.ResumeScheduleRequest();
            inValue.BatchHeader = BatchHeader;
            inValue.ScheduleID = ScheduleID;
            return ((BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap)(this)).ResumeSchedule(inValue).ServerInfoHeader;
        }
        
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        System.IAsyncResult BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap.BeginResumeSchedule(BELVIVAN.ImportServices.ReportingServiceWPF.ResumeScheduleRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginResumeSchedule(request, callback, asyncState);
        }
        
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginResumeSchedule(BELVIVAN.ImportServices.ReportingServiceWPF.BatchHeader BatchHeader, string ScheduleID, System.AsyncCallback callback, object asyncState) {
            BELVIVAN.ImportServices.ReportingServiceWPF.ResumeScheduleRequest inValue = new BELVIVAN.ImportServices.ReportingServiceWPF.ResumeScheduleRequest();
            inValue.BatchHeader = BatchHeader;
            inValue.ScheduleID = ScheduleID;
            return ((BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap)(this)).BeginResumeSchedule(inValue, callback, asyncState);
        }
        
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        BELVIVAN.ImportServices.ReportingServiceWPF.ResumeScheduleResponse BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap.EndResumeSchedule(System.IAsyncResult result) {
            return base.Channel.EndResumeSchedule(result);
        }
        
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public BELVIVAN.ImportServices.ReportingServiceWPF.ServerInfoHeader EndResumeSchedule(System.IAsyncResult result) {
            return ((BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap)(this)).EndResumeSchedule(result).ServerInfoHeader;
        }
        
        private System.IAsyncResult OnBeginResumeSchedule(object[] inValues, System.AsyncCallback callback, object asyncState) {
            BELVIVAN.ImportServices.ReportingServiceWPF.BatchHeader BatchHeader = ((BELVIVAN.ImportServices.ReportingServiceWPF.BatchHeader)(inValues[0]));
            string ScheduleID = ((string)(inValues[1]));
            return this.BeginResumeSchedule(BatchHeader, ScheduleID, callback, asyncState);
        }
        
        private object[] OnEndResumeSchedule(System.IAsyncResult result) {
            BELVIVAN.ImportServices.ReportingServiceWPF.ServerInfoHeader retVal = this.EndResumeSchedule(result);
            return new object[] {
                    retVal};
        }
        
        private void OnResumeScheduleCompleted(object state) {
            if ((this.ResumeScheduleCompleted != null)) {
                System.ServiceModel.ClientBase<BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.ResumeScheduleCompleted(this, new ResumeScheduleCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ResumeScheduleAsync(BELVIVAN.ImportServices.ReportingServiceWPF.BatchHeader BatchHeader, string ScheduleID) {
            this.ResumeScheduleAsync(BatchHeader, ScheduleID, null);
        }
        
        public void ResumeScheduleAsync(BELVIVAN.ImportServices.ReportingServiceWPF.BatchHeader BatchHeader, string ScheduleID, object userState) {
            if ((this.onBeginResumeScheduleDelegate == null)) {
                this.onBeginResumeScheduleDelegate = new System.ServiceModel.ClientBase<BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginResumeSchedule);
            }
            if ((this.onEndResumeScheduleDelegate == null)) {
                this.onEndResumeScheduleDelegate = new System.ServiceModel.ClientBase<BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap>.EndOperationDelegate(this.OnEndResumeSchedule);
            }
            if ((this.onResumeScheduleCompletedDelegate == null)) {
                this.onResumeScheduleCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnResumeScheduleCompleted);
            }
            base.InvokeAsync(this.onBeginResumeScheduleDelegate, new object[] {
                        BatchHeader,
                        ScheduleID}, this.onEndResumeScheduleDelegate, this.onResumeScheduleCompletedDelegate, userState);
        }
        
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        BELVIVAN.ImportServices.ReportingServiceWPF.CreateSubscriptionResponse BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap.CreateSubscription(BELVIVAN.ImportServices.ReportingServiceWPF.CreateSubscriptionRequest request) {
            return base.Channel.CreateSubscription(request);
        }
        
        public BELVIVAN.ImportServices.ReportingServiceWPF.ServerInfoHeader CreateSubscription(BELVIVAN.ImportServices.ReportingServiceWPF.BatchHeader BatchHeader, string Report, BELVIVAN.ImportServices.ReportingServiceWPF.ExtensionSettings ExtensionSettings, string Description, string EventType, string MatchData, BELVIVAN.ImportServices.ReportingServiceWPF.ParameterValue[] Parameters, out string SubscriptionID) {
            BELVIVAN.ImportServices.ReportingServiceWPF.CreateSubscriptionRequest inValue = new BELVIVAN.ImportServices.ReportingServiceWPF.CreateSubscriptionRequest();
            inValue.BatchHeader = BatchHeader;
            inValue.Report = Report;
            inValue.ExtensionSettings = ExtensionSettings;
            inValue.Description = Description;
            inValue.EventType = EventType;
            inValue.MatchData = MatchData;
            inValue.Parameters = Parameters;
            BELVIVAN.ImportServices.ReportingServiceWPF.CreateSubscriptionResponse retVal = ((BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap)(this)).CreateSubscription(inValue);
            SubscriptionID = retVal.SubscriptionID;
            return retVal.ServerInfoHeader;
        }
        
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        System.IAsyncResult BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap.BeginCreateSubscription(BELVIVAN.ImportServices.ReportingServiceWPF.CreateSubscriptionRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCreateSubscription(request, callback, asyncState);
        }
        
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginCreateSubscription(BELVIVAN.ImportServices.ReportingServiceWPF.BatchHeader BatchHeader, string Report, BELVIVAN.ImportServices.ReportingServiceWPF.ExtensionSettings ExtensionSettings, string Description, string EventType, string MatchData, BELVIVAN.ImportServices.ReportingServiceWPF.ParameterValue[] Parameters, System.AsyncCallback callback, object asyncState) {
            BELVIVAN.ImportServices.ReportingServiceWPF.CreateSubscriptionRequest inValue = new BELVIVAN.ImportServices.ReportingServiceWPF.CreateSubscriptionRequest();
            inValue.BatchHeader = BatchHeader;
            inValue.Report = Report;
            inValue.ExtensionSettings = ExtensionSettings;
            inValue.Description = Description;
            inValue.EventType = EventType;
            inValue.MatchData = MatchData;
            inValue.Parameters = Parameters;
            return ((BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap)(this)).BeginCreateSubscription(inValue, callback, asyncState);
        }
        
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        BELVIVAN.ImportServices.ReportingServiceWPF.CreateSubscriptionResponse BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap.EndCreateSubscription(System.IAsyncResult result) {
            return base.Channel.EndCreateSubscription(result);
        }
        
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public BELVIVAN.ImportServices.ReportingServiceWPF.ServerInfoHeader EndCreateSubscription(System.IAsyncResult result, out string SubscriptionID) {
            BELVIVAN.ImportServices.ReportingServiceWPF.CreateSubscriptionResponse retVal = ((BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap)(this)).EndCreateSubscription(result);
            SubscriptionID = retVal.SubscriptionID;
            return retVal.ServerInfoHeader;
        }
        
        private System.IAsyncResult OnBeginCreateSubscription(object[] inValues, System.AsyncCallback callback, object asyncState) {
            BELVIVAN.ImportServices.ReportingServiceWPF.BatchHeader BatchHeader = ((BELVIVAN.ImportServices.ReportingServiceWPF.BatchHeader)(inValues[0]));
            string Report = ((string)(inValues[1]));
            BELVIVAN.ImportServices.ReportingServiceWPF.ExtensionSettings ExtensionSettings = ((BELVIVAN.ImportServices.ReportingServiceWPF.ExtensionSettings)(inValues[2]));
            string Description = ((string)(inValues[3]));
            string EventType = ((string)(inValues[4]));
            string MatchData = ((string)(inValues[5]));
            BELVIVAN.ImportServices.ReportingServiceWPF.ParameterValue[] Parameters = ((BELVIVAN.ImportServices.ReportingServiceWPF.ParameterValue[])(inValues[6]));
            return this.BeginCreateSubscription(BatchHeader, Report, ExtensionSettings, Description, EventType, MatchData, Parameters, callback, asyncState);
        }
        
        private object[] OnEndCreateSubscription(System.IAsyncResult result) {
            string SubscriptionID = this.GetDefaultValueForInitialization<string>();
            BELVIVAN.ImportServices.ReportingServiceWPF.ServerInfoHeader retVal = this.EndCreateSubscription(result, out SubscriptionID);
            return new object[] {
                    SubscriptionID,
                    retVal};
        }
        
        private void OnCreateSubscriptionCompleted(object state) {
            if ((this.CreateSubscriptionCompleted != null)) {
                System.ServiceModel.ClientBase<BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.CreateSubscriptionCompleted(this, new CreateSubscriptionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CreateSubscriptionAsync(BELVIVAN.ImportServices.ReportingServiceWPF.BatchHeader BatchHeader, string Report, BELVIVAN.ImportServices.ReportingServiceWPF.ExtensionSettings ExtensionSettings, string Description, string EventType, string MatchData, BELVIVAN.ImportServices.ReportingServiceWPF.ParameterValue[] Parameters) {
            this.CreateSubscriptionAsync(BatchHeader, Report, ExtensionSettings, Description, EventType, MatchData, Parameters, null);
        }
    }
}
