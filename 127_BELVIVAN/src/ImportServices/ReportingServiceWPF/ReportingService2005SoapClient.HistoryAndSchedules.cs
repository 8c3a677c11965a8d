namespace BELVIVAN.ImportServices.ReportingServiceWPF
{
	public partial class ReportingService2005SoapClient : System.ServiceModel.ClientBase<ReportingService2005Soap>, ReportingService2005Soap
	{
		private System.IAsyncResult OnBeginSetReportHistoryLimit(object[] inValues, System.AsyncCallback callback, object asyncState)
		{
			BatchHeader BatchHeader = ((BatchHeader)(inValues[0]));
			string Report = ((string)(inValues[1]));
			bool UseSystem = ((bool)(inValues[2]));
			int HistoryLimit = ((int)(inValues[3]));
			return this.BeginSetReportHistoryLimit(BatchHeader, Report, UseSystem, HistoryLimit, callback, asyncState);
		}

		private object[] OnEndSetReportHistoryLimit(System.IAsyncResult result)
		{
			ServerInfoHeader retVal = this.EndSetReportHistoryLimit(result);
			return new object[] {
					retVal};
		}

		private void OnSetReportHistoryLimitCompleted(object state)
		{
			if ((this.SetReportHistoryLimitCompleted != null))
			{
				InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
				this.SetReportHistoryLimitCompleted(this, new SetReportHistoryLimitCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
			}
		}

		public void SetReportHistoryLimitAsync(BatchHeader BatchHeader, string Report, bool UseSystem, int HistoryLimit)
		{
			this.SetReportHistoryLimitAsync(BatchHeader, Report, UseSystem, HistoryLimit, null);
		}

		public void SetReportHistoryLimitAsync(BatchHeader BatchHeader, string Report, bool UseSystem, int HistoryLimit, object userState)
		{
			if ((this.onBeginSetReportHistoryLimitDelegate == null))
			{
				this.onBeginSetReportHistoryLimitDelegate = new BeginOperationDelegate(this.OnBeginSetReportHistoryLimit);
			}
			if ((this.onEndSetReportHistoryLimitDelegate == null))
			{
				this.onEndSetReportHistoryLimitDelegate = new EndOperationDelegate(this.OnEndSetReportHistoryLimit);
			}
			if ((this.onSetReportHistoryLimitCompletedDelegate == null))
			{
				this.onSetReportHistoryLimitCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetReportHistoryLimitCompleted);
			}
			base.InvokeAsync(this.onBeginSetReportHistoryLimitDelegate, new object[] {
						BatchHeader,
						Report,
						UseSystem,
						HistoryLimit}, this.onEndSetReportHistoryLimitDelegate, this.onSetReportHistoryLimitCompletedDelegate, userState);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		GetReportHistoryLimitResponse ReportingService2005Soap.GetReportHistoryLimit(GetReportHistoryLimitRequest request)
		{
			return base.Channel.GetReportHistoryLimit(request);
		}

		public ServerInfoHeader GetReportHistoryLimit(string Report, out int HistoryLimit, out bool IsSystem, out int SystemLimit)
		{
			GetReportHistoryLimitRequest inValue = new GetReportHistoryLimitRequest();
			inValue.Report = Report;
			GetReportHistoryLimitResponse retVal = ((ReportingService2005Soap)(this)).GetReportHistoryLimit(inValue);
			HistoryLimit = retVal.HistoryLimit;
			IsSystem = retVal.IsSystem;
			SystemLimit = retVal.SystemLimit;
			return retVal.ServerInfoHeader;
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		System.IAsyncResult ReportingService2005Soap.BeginGetReportHistoryLimit(GetReportHistoryLimitRequest request, System.AsyncCallback callback, object asyncState)
		{
			return base.Channel.BeginGetReportHistoryLimit(request, callback, asyncState);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		public System.IAsyncResult BeginGetReportHistoryLimit(string Report, System.AsyncCallback callback, object asyncState)
		{
			GetReportHistoryLimitRequest inValue = new GetReportHistoryLimitRequest();
			inValue.Report = Report;
			return ((ReportingService2005Soap)(this)).BeginGetReportHistoryLimit(inValue, callback, asyncState);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		GetReportHistoryLimitResponse ReportingService2005Soap.EndGetReportHistoryLimit(System.IAsyncResult result)
		{
			return base.Channel.EndGetReportHistoryLimit(result);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		public ServerInfoHeader EndGetReportHistoryLimit(System.IAsyncResult result, out int HistoryLimit, out bool IsSystem, out int SystemLimit)
		{
			GetReportHistoryLimitResponse retVal = ((ReportingService2005Soap)(this)).EndGetReportHistoryLimit(result);
			HistoryLimit = retVal.HistoryLimit;
			IsSystem = retVal.IsSystem;
			SystemLimit = retVal.SystemLimit;
			return retVal.ServerInfoHeader;
		}

		private System.IAsyncResult OnBeginGetReportHistoryLimit(object[] inValues, System.AsyncCallback callback, object asyncState)
		{
			string Report = ((string)(inValues[0]));
			return this.BeginGetReportHistoryLimit(Report, callback, asyncState);
		}

		private object[] OnEndGetReportHistoryLimit(System.IAsyncResult result)
		{
			int HistoryLimit = this.GetDefaultValueForInitialization<int>();
			bool IsSystem = this.GetDefaultValueForInitialization<bool>();
			int SystemLimit = this.GetDefaultValueForInitialization<int>();
			ServerInfoHeader retVal = this.EndGetReportHistoryLimit(result, out HistoryLimit, out IsSystem, out SystemLimit);
			return new object[] {
					HistoryLimit,
					IsSystem,
					SystemLimit,
					retVal};
		}

		private void OnGetReportHistoryLimitCompleted(object state)
		{
			if ((this.GetReportHistoryLimitCompleted != null))
			{
				InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
				this.GetReportHistoryLimitCompleted(this, new GetReportHistoryLimitCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
			}
		}

		public void GetReportHistoryLimitAsync(string Report)
		{
			this.GetReportHistoryLimitAsync(Report, null);
		}

		public void GetReportHistoryLimitAsync(string Report, object userState)
		{
			if ((this.onBeginGetReportHistoryLimitDelegate == null))
			{
				this.onBeginGetReportHistoryLimitDelegate = new BeginOperationDelegate(this.OnBeginGetReportHistoryLimit);
			}
			if ((this.onEndGetReportHistoryLimitDelegate == null))
			{
				this.onEndGetReportHistoryLimitDelegate = new EndOperationDelegate(this.OnEndGetReportHistoryLimit);
			}
			if ((this.onGetReportHistoryLimitCompletedDelegate == null))
			{
				this.onGetReportHistoryLimitCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetReportHistoryLimitCompleted);
			}
			base.InvokeAsync(this.onBeginGetReportHistoryLimitDelegate, new object[] {
						Report}, this.onEndGetReportHistoryLimitDelegate, this.onGetReportHistoryLimitCompletedDelegate, userState);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		ListReportHistoryResponse ReportingService2005Soap.ListReportHistory(ListReportHistoryRequest request)
		{
			return base.Channel.ListReportHistory(request);
		}

		public ServerInfoHeader ListReportHistory(string Report, out ReportHistorySnapshot[] ReportHistory)
		{
			ListReportHistoryRequest inValue = new ListReportHistoryRequest();
			inValue.Report = Report;
			ListReportHistoryResponse retVal = ((ReportingService2005Soap)(this)).ListReportHistory(inValue);
			ReportHistory = retVal.ReportHistory;
			return retVal.ServerInfoHeader;
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		System.IAsyncResult ReportingService2005Soap.BeginListReportHistory(ListReportHistoryRequest request, System.AsyncCallback callback, object asyncState)
		{
			return base.Channel.BeginListReportHistory(request, callback, asyncState);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		public System.IAsyncResult BeginListReportHistory(string Report, System.AsyncCallback callback, object asyncState)
		{
			ListReportHistoryRequest inValue = new ListReportHistoryRequest();
			inValue.Report = Report;
			return ((ReportingService2005Soap)(this)).BeginListReportHistory(inValue, callback, asyncState);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		ListReportHistoryResponse ReportingService2005Soap.EndListReportHistory(System.IAsyncResult result)
		{
			return base.Channel.EndListReportHistory(result);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		public ServerInfoHeader EndListReportHistory(System.IAsyncResult result, out ReportHistorySnapshot[] ReportHistory)
		{
			ListReportHistoryResponse retVal = ((ReportingService2005Soap)(this)).EndListReportHistory(result);
			ReportHistory = retVal.ReportHistory;
			return retVal.ServerInfoHeader;
		}

		private System.IAsyncResult OnBeginListReportHistory(object[] inValues, System.AsyncCallback callback, object asyncState)
		{
			string Report = ((string)(inValues[0]));
			return this.BeginListReportHistory(Report, callback, asyncState);
		}

		private object[] OnEndListReportHistory(System.IAsyncResult result)
		{
			ReportHistorySnapshot[] ReportHistory = this.GetDefaultValueForInitialization<ReportHistorySnapshot[]>();
			ServerInfoHeader retVal = this.EndListReportHistory(result, out ReportHistory);
			return new object[] {
					ReportHistory,
					retVal};
		}

		private void OnListReportHistoryCompleted(object state)
		{
			if ((this.ListReportHistoryCompleted != null))
			{
				InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
				this.ListReportHistoryCompleted(this, new ListReportHistoryCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
			}
		}

		public void ListReportHistoryAsync(string Report)
		{
			this.ListReportHistoryAsync(Report, null);
		}

		public void ListReportHistoryAsync(string Report, object userState)
		{
			if ((this.onBeginListReportHistoryDelegate == null))
			{
				this.onBeginListReportHistoryDelegate = new BeginOperationDelegate(this.OnBeginListReportHistory);
			}
			if ((this.onEndListReportHistoryDelegate == null))
			{
				this.onEndListReportHistoryDelegate = new EndOperationDelegate(this.OnEndListReportHistory);
			}
			if ((this.onListReportHistoryCompletedDelegate == null))
			{
				this.onListReportHistoryCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnListReportHistoryCompleted);
			}
			base.InvokeAsync(this.onBeginListReportHistoryDelegate, new object[] {
						Report}, this.onEndListReportHistoryDelegate, this.onListReportHistoryCompletedDelegate, userState);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		DeleteReportHistorySnapshotResponse ReportingService2005Soap.DeleteReportHistorySnapshot(DeleteReportHistorySnapshotRequest request)
		{
			return base.Channel.DeleteReportHistorySnapshot(request);
		}

		public ServerInfoHeader DeleteReportHistorySnapshot(BatchHeader BatchHeader, string Report, string HistoryID)
		{
			DeleteReportHistorySnapshotRequest inValue = new DeleteReportHistorySnapshotRequest();
			inValue.BatchHeader = BatchHeader;
			inValue.Report = Report;
			inValue.HistoryID = HistoryID;
			DeleteReportHistorySnapshotResponse retVal = ((ReportingService2005Soap)(this)).DeleteReportHistorySnapshot(inValue);
			return retVal.ServerInfoHeader;
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		System.IAsyncResult ReportingService2005Soap.BeginDeleteReportHistorySnapshot(DeleteReportHistorySnapshotRequest request, System.AsyncCallback callback, object asyncState)
		{
			return base.Channel.BeginDeleteReportHistorySnapshot(request, callback, asyncState);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		public System.IAsyncResult BeginDeleteReportHistorySnapshot(BatchHeader BatchHeader, string Report, string HistoryID, System.AsyncCallback callback, object asyncState)
		{
			DeleteReportHistorySnapshotRequest inValue = new DeleteReportHistorySnapshotRequest();
			inValue.BatchHeader = BatchHeader;
			inValue.Report = Report;
			inValue.HistoryID = HistoryID;
			return ((ReportingService2005Soap)(this)).BeginDeleteReportHistorySnapshot(inValue, callback, asyncState);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		DeleteReportHistorySnapshotResponse ReportingService2005Soap.EndDeleteReportHistorySnapshot(System.IAsyncResult result)
		{
			return base.Channel.EndDeleteReportHistorySnapshot(result);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		public ServerInfoHeader EndDeleteReportHistorySnapshot(System.IAsyncResult result)
		{
			DeleteReportHistorySnapshotResponse retVal = ((ReportingService2005Soap)(this)).EndDeleteReportHistorySnapshot(result);
			return retVal.ServerInfoHeader;
		}

		private System.IAsyncResult OnBeginDeleteReportHistorySnapshot(object[] inValues, System.AsyncCallback callback, object asyncState)
		{
			BatchHeader BatchHeader = ((BatchHeader)(inValues[0]));
			string Report = ((string)(inValues[1]));
			string HistoryID = ((string)(inValues[2]));
			return this.BeginDeleteReportHistorySnapshot(BatchHeader, Report, HistoryID, callback, asyncState);
		}

		private object[] OnEndDeleteReportHistorySnapshot(System.IAsyncResult result)
		{
			ServerInfoHeader retVal = this.EndDeleteReportHistorySnapshot(result);
			return new object[] {
					retVal};
		}

		private void OnDeleteReportHistorySnapshotCompleted(object state)
		{
			if ((this.DeleteReportHistorySnapshotCompleted != null))
			{
				InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
				this.DeleteReportHistorySnapshotCompleted(this, new DeleteReportHistorySnapshotCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
			}
		}

		public void DeleteReportHistorySnapshotAsync(BatchHeader BatchHeader, string Report, string HistoryID)
		{
			this.DeleteReportHistorySnapshotAsync(BatchHeader, Report, HistoryID, null);
		}

		public void DeleteReportHistorySnapshotAsync(BatchHeader BatchHeader, string Report, string HistoryID, object userState)
		{
			if ((this.onBeginDeleteReportHistorySnapshotDelegate == null))
			{
				this.onBeginDeleteReportHistorySnapshotDelegate = new BeginOperationDelegate(this.OnBeginDeleteReportHistorySnapshot);
			}
			if ((this.onEndDeleteReportHistorySnapshotDelegate == null))
			{
				this.onEndDeleteReportHistorySnapshotDelegate = new EndOperationDelegate(this.OnEndDeleteReportHistorySnapshot);
			}
			if ((this.onDeleteReportHistorySnapshotCompletedDelegate == null))
			{
				this.onDeleteReportHistorySnapshotCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDeleteReportHistorySnapshotCompleted);
			}
			base.InvokeAsync(this.onBeginDeleteReportHistorySnapshotDelegate, new object[] {
						BatchHeader,
						Report,
						HistoryID}, this.onEndDeleteReportHistorySnapshotDelegate, this.onDeleteReportHistorySnapshotCompletedDelegate, userState);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		FindItemsResponse ReportingService2005Soap.FindItems(FindItemsRequest request)
		{
			return base.Channel.FindItems(request);
		}

		public ServerInfoHeader FindItems(string Folder, BooleanOperatorEnum BooleanOperator, SearchCondition[] Conditions, out CatalogItem[] Items)
		{
			FindItemsRequest inValue = new FindItemsRequest();
			inValue.Folder = Folder;
			inValue.BooleanOperator = BooleanOperator;
			inValue.Conditions = Conditions;
			FindItemsResponse retVal = ((ReportingService2005Soap)(this)).FindItems(inValue);
			Items = retVal.Items;
			return retVal.ServerInfoHeader;
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		System.IAsyncResult ReportingService2005Soap.BeginFindItems(FindItemsRequest request, System.AsyncCallback callback, object asyncState)
		{
			return base.Channel.BeginFindItems(request, callback, asyncState);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		public System.IAsyncResult BeginFindItems(string Folder, BooleanOperatorEnum BooleanOperator, SearchCondition[] Conditions, System.AsyncCallback callback, object asyncState)
		{
			FindItemsRequest inValue = new FindItemsRequest();
			inValue.Folder = Folder;
			inValue.BooleanOperator = BooleanOperator;
			inValue.Conditions = Conditions;
			return ((ReportingService2005Soap)(this)).BeginFindItems(inValue, callback, asyncState);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		FindItemsResponse ReportingService2005Soap.EndFindItems(System.IAsyncResult result)
		{
			return base.Channel.EndFindItems(result);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		public ServerInfoHeader EndFindItems(System.IAsyncResult result, out CatalogItem[] Items)
		{
			FindItemsResponse retVal = ((ReportingService2005Soap)(this)).EndFindItems(result);
			Items = retVal.Items;
			return retVal.ServerInfoHeader;
		}

		private System.IAsyncResult OnBeginFindItems(object[] inValues, System.AsyncCallback callback, object asyncState)
		{
			string Folder = ((string)(inValues[0]));
			BooleanOperatorEnum BooleanOperator = ((BooleanOperatorEnum)(inValues[1]));
			SearchCondition[] Conditions = ((SearchCondition[])(inValues[2]));
			return this.BeginFindItems(Folder, BooleanOperator, Conditions, callback, asyncState);
		}

		private object[] OnEndFindItems(System.IAsyncResult result)
		{
			CatalogItem[] Items = this.GetDefaultValueForInitialization<CatalogItem[]>();
			ServerInfoHeader retVal = this.EndFindItems(result, out Items);
			return new object[] {
					Items,
					retVal};
		}

		private void OnFindItemsCompleted(object state)
		{
			if ((this.FindItemsCompleted != null))
			{
				InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
				this.FindItemsCompleted(this, new FindItemsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
			}
		}

		public void FindItemsAsync(string Folder, BooleanOperatorEnum BooleanOperator, SearchCondition[] Conditions)
		{
			this.FindItemsAsync(Folder, BooleanOperator, Conditions, null);
		}

		public void FindItemsAsync(string Folder, BooleanOperatorEnum BooleanOperator, SearchCondition[] Conditions, object userState)
		{
			if ((this.onBeginFindItemsDelegate == null))
			{
				this.onBeginFindItemsDelegate = new BeginOperationDelegate(this.OnBeginFindItems);
			}
			if ((this.onEndFindItemsDelegate == null))
			{
				this.onEndFindItemsDelegate = new EndOperationDelegate(this.OnEndFindItems);
			}
			if ((this.onFindItemsCompletedDelegate == null))
			{
				this.onFindItemsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnFindItemsCompleted);
			}
			base.InvokeAsync(this.onBeginFindItemsDelegate, new object[] {
						Folder,
						BooleanOperator,
						Conditions}, this.onEndFindItemsDelegate, this.onFindItemsCompletedDelegate, userState);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		CreateScheduleResponse ReportingService2005Soap.CreateSchedule(CreateScheduleRequest request)
		{
			return base.Channel.CreateSchedule(request);
		}

		public ServerInfoHeader CreateSchedule(BatchHeader BatchHeader, string Name, ScheduleDefinition ScheduleDefinition, out string ScheduleID)
		{
			CreateScheduleRequest inValue = new CreateScheduleRequest();
			inValue.BatchHeader = BatchHeader;
			inValue.Name = Name;
			inValue.ScheduleDefinition = ScheduleDefinition;
			CreateScheduleResponse retVal = ((ReportingService2005Soap)(this)).CreateSchedule(inValue);
			ScheduleID = retVal.ScheduleID;
			return retVal.ServerInfoHeader;
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		System.IAsyncResult ReportingService2005Soap.BeginCreateSchedule(CreateScheduleRequest request, System.AsyncCallback callback, object asyncState)
		{
			return base.Channel.BeginCreateSchedule(request, callback, asyncState);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		public System.IAsyncResult BeginCreateSchedule(BatchHeader BatchHeader, string Name, ScheduleDefinition ScheduleDefinition, System.AsyncCallback callback, object asyncState)
		{
			CreateScheduleRequest inValue = new CreateScheduleRequest();
			inValue.BatchHeader = BatchHeader;
			inValue.Name = Name;
			inValue.ScheduleDefinition = ScheduleDefinition;
			return ((ReportingService2005Soap)(this)).BeginCreateSchedule(inValue, callback, asyncState);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		CreateScheduleResponse ReportingService2005Soap.EndCreateSchedule(System.IAsyncResult result)
		{
			return base.Channel.EndCreateSchedule(result);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		public ServerInfoHeader EndCreateSchedule(System.IAsyncResult result, out string ScheduleID)
		{
			CreateScheduleResponse retVal = ((ReportingService2005Soap)(this)).EndCreateSchedule(result);
			ScheduleID = retVal.ScheduleID;
			return retVal.ServerInfoHeader;
		}

		private System.IAsyncResult OnBeginCreateSchedule(object[] inValues, System.AsyncCallback callback, object asyncState)
		{
			BatchHeader BatchHeader = ((BatchHeader)(inValues[0]));
			string Name = ((string)(inValues[1]));
			ScheduleDefinition ScheduleDefinition = ((ScheduleDefinition)(inValues[2]));
			return this.BeginCreateSchedule(BatchHeader, Name, ScheduleDefinition, callback, asyncState);
		}

		private object[] OnEndCreateSchedule(System.IAsyncResult result)
		{
			string ScheduleID = this.GetDefaultValueForInitialization<string>();
			ServerInfoHeader retVal = this.EndCreateSchedule(result, out ScheduleID);
			return new object[] {
					ScheduleID,
					retVal};
		}

		private void OnCreateScheduleCompleted(object state)
		{
			if ((this.CreateScheduleCompleted != null))
			{
				InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
				this.CreateScheduleCompleted(this, new CreateScheduleCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
			}
		}

		public void CreateScheduleAsync(BatchHeader BatchHeader, string Name, ScheduleDefinition ScheduleDefinition)
		{
			this.CreateScheduleAsync(BatchHeader, Name, ScheduleDefinition, null);
		}

		public void CreateScheduleAsync(BatchHeader BatchHeader, string Name, ScheduleDefinition ScheduleDefinition, object userState)
		{
			if ((this.onBeginCreateScheduleDelegate == null))
			{
				this.onBeginCreateScheduleDelegate = new BeginOperationDelegate(this.OnBeginCreateSchedule);
			}
			if ((this.onEndCreateScheduleDelegate == null))
			{
				this.onEndCreateScheduleDelegate = new EndOperationDelegate(this.OnEndCreateSchedule);
			}
			if ((this.onCreateScheduleCompletedDelegate == null))
			{
				this.onCreateScheduleCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateScheduleCompleted);
			}
			base.InvokeAsync(this.onBeginCreateScheduleDelegate, new object[] {
						BatchHeader,
						Name,
						ScheduleDefinition}, this.onEndCreateScheduleDelegate, this.onCreateScheduleCompletedDelegate, userState);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		DeleteScheduleResponse ReportingService2005Soap.DeleteSchedule(DeleteScheduleRequest request)
		{
			return base.Channel.DeleteSchedule(request);
		}

		public ServerInfoHeader DeleteSchedule(BatchHeader BatchHeader, string ScheduleID)
		{
			DeleteScheduleRequest inValue = new DeleteScheduleRequest();
			inValue.BatchHeader = BatchHeader;
			inValue.ScheduleID = ScheduleID;
			DeleteScheduleResponse retVal = ((ReportingService2005Soap)(this)).DeleteSchedule(inValue);
			return retVal.ServerInfoHeader;
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		System.IAsyncResult ReportingService2005Soap.BeginDeleteSchedule(DeleteScheduleRequest request, System.AsyncCallback callback, object asyncState)
		{
			return base.Channel.BeginDeleteSchedule(request, callback, asyncState);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		public System.IAsyncResult BeginDeleteSchedule(BatchHeader BatchHeader, string ScheduleID, System.AsyncCallback callback, object asyncState)
		{
			DeleteScheduleRequest inValue = new DeleteScheduleRequest();
			inValue.BatchHeader = BatchHeader;
			inValue.ScheduleID = ScheduleID;
			return ((ReportingService2005Soap)(this)).BeginDeleteSchedule(inValue, callback, asyncState);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		DeleteScheduleResponse ReportingService2005Soap.EndDeleteSchedule(System.IAsyncResult result)
		{
			return base.Channel.EndDeleteSchedule(result);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		public ServerInfoHeader EndDeleteSchedule(System.IAsyncResult result)
		{
			DeleteScheduleResponse retVal = ((ReportingService2005Soap)(this)).EndDeleteSchedule(result);
			return retVal.ServerInfoHeader;
		}

		private System.IAsyncResult OnBeginDeleteSchedule(object[] inValues, System.AsyncCallback callback, object asyncState)
		{
			BatchHeader BatchHeader = ((BatchHeader)(inValues[0]));
			string ScheduleID = ((string)(inValues[1]));
			return this.BeginDeleteSchedule(BatchHeader, ScheduleID, callback, asyncState);
		}

		private object[] OnEndDeleteSchedule(System.IAsyncResult result)
		{
			ServerInfoHeader retVal = this.EndDeleteSchedule(result);
			return new object[] {
					retVal};
		}

		private void OnDeleteScheduleCompleted(object state)
		{
			if ((this.DeleteScheduleCompleted != null))
			{
				InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
				this.DeleteScheduleCompleted(this, new DeleteScheduleCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
			}
		}

		public void DeleteScheduleAsync(BatchHeader BatchHeader, string ScheduleID)
		{
			this.DeleteScheduleAsync(BatchHeader, ScheduleID, null);
		}

		public void DeleteScheduleAsync(BatchHeader BatchHeader, string ScheduleID, object userState)
		{
			if ((this.onBeginDeleteScheduleDelegate == null))
			{
				this.onBeginDeleteScheduleDelegate = new BeginOperationDelegate(this.OnBeginDeleteSchedule);
			}
			if ((this.onEndDeleteScheduleDelegate == null))
			{
				this.onEndDeleteScheduleDelegate = new EndOperationDelegate(this.OnEndDeleteSchedule);
			}
			if ((this.onDeleteScheduleCompletedDelegate == null))
			{
				this.onDeleteScheduleCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDeleteScheduleCompleted);
			}
			base.InvokeAsync(this.onBeginDeleteScheduleDelegate, new object[] {
						BatchHeader,
						ScheduleID}, this.onEndDeleteScheduleDelegate, this.onDeleteScheduleCompletedDelegate, userState);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		SetSchedulePropertiesResponse ReportingService2005Soap.SetScheduleProperties(SetSchedulePropertiesRequest request)
		{
			return base.Channel.SetScheduleProperties(request);
		}
	}
}
