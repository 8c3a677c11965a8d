// The rest of the ReportingService2005Soap service contract and the message, header and data contracts its generated client
// (src/ImportServices/...Client*.cs) names, read from the client: each operation's request and response messages with
// the members the client sets and reads, the completed-event arguments with the results in the order the client
// passes them, and the data contracts the client names (without members: the client reads none).
namespace BELVIVAN.ImportServices.ReportingServiceWPF {
    public partial interface ReportingService2005Soap {

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/CancelBatch", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        CancelBatchResponse CancelBatch(CancelBatchRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/CancelBatch", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginCancelBatch(CancelBatchRequest request, System.AsyncCallback callback, object asyncState);

        CancelBatchResponse EndCancelBatch(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/CancelJob", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        CancelJobResponse CancelJob(CancelJobRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/CancelJob", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginCancelJob(CancelJobRequest request, System.AsyncCallback callback, object asyncState);

        CancelJobResponse EndCancelJob(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/CreateBatch", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        CreateBatchResponse CreateBatch(CreateBatchRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/CreateBatch", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginCreateBatch(CreateBatchRequest request, System.AsyncCallback callback, object asyncState);

        CreateBatchResponse EndCreateBatch(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/CreateDataDrivenSubscription", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        CreateDataDrivenSubscriptionResponse CreateDataDrivenSubscription(CreateDataDrivenSubscriptionRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/CreateDataDrivenSubscription", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginCreateDataDrivenSubscription(CreateDataDrivenSubscriptionRequest request, System.AsyncCallback callback, object asyncState);

        CreateDataDrivenSubscriptionResponse EndCreateDataDrivenSubscription(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/CreateDataSource", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        CreateDataSourceResponse CreateDataSource(CreateDataSourceRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/CreateDataSource", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginCreateDataSource(CreateDataSourceRequest request, System.AsyncCallback callback, object asyncState);

        CreateDataSourceResponse EndCreateDataSource(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/CreateFolder", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        CreateFolderResponse CreateFolder(CreateFolderRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/CreateFolder", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginCreateFolder(CreateFolderRequest request, System.AsyncCallback callback, object asyncState);

        CreateFolderResponse EndCreateFolder(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/CreateLinkedReport", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        CreateLinkedReportResponse CreateLinkedReport(CreateLinkedReportRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/CreateLinkedReport", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginCreateLinkedReport(CreateLinkedReportRequest request, System.AsyncCallback callback, object asyncState);

        CreateLinkedReportResponse EndCreateLinkedReport(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/CreateModel", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        CreateModelResponse CreateModel(CreateModelRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/CreateModel", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginCreateModel(CreateModelRequest request, System.AsyncCallback callback, object asyncState);

        CreateModelResponse EndCreateModel(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/CreateReport", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        CreateReportResponse CreateReport(CreateReportRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/CreateReport", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginCreateReport(CreateReportRequest request, System.AsyncCallback callback, object asyncState);

        CreateReportResponse EndCreateReport(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/CreateReportHistorySnapshot", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        CreateReportHistorySnapshotResponse CreateReportHistorySnapshot(CreateReportHistorySnapshotRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/CreateReportHistorySnapshot", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginCreateReportHistorySnapshot(CreateReportHistorySnapshotRequest request, System.AsyncCallback callback, object asyncState);

        CreateReportHistorySnapshotResponse EndCreateReportHistorySnapshot(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/CreateResource", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        CreateResourceResponse CreateResource(CreateResourceRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/CreateResource", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginCreateResource(CreateResourceRequest request, System.AsyncCallback callback, object asyncState);

        CreateResourceResponse EndCreateResource(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/CreateRole", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        CreateRoleResponse CreateRole(CreateRoleRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/CreateRole", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginCreateRole(CreateRoleRequest request, System.AsyncCallback callback, object asyncState);

        CreateRoleResponse EndCreateRole(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/CreateSchedule", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        CreateScheduleResponse CreateSchedule(CreateScheduleRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/CreateSchedule", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginCreateSchedule(CreateScheduleRequest request, System.AsyncCallback callback, object asyncState);

        CreateScheduleResponse EndCreateSchedule(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/CreateSubscription", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        CreateSubscriptionResponse CreateSubscription(CreateSubscriptionRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/CreateSubscription", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginCreateSubscription(CreateSubscriptionRequest request, System.AsyncCallback callback, object asyncState);

        CreateSubscriptionResponse EndCreateSubscription(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/DeleteItem", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        DeleteItemResponse DeleteItem(DeleteItemRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/DeleteItem", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginDeleteItem(DeleteItemRequest request, System.AsyncCallback callback, object asyncState);

        DeleteItemResponse EndDeleteItem(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/DeleteReportHistorySnapshot", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        DeleteReportHistorySnapshotResponse DeleteReportHistorySnapshot(DeleteReportHistorySnapshotRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/DeleteReportHistorySnapshot", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginDeleteReportHistorySnapshot(DeleteReportHistorySnapshotRequest request, System.AsyncCallback callback, object asyncState);

        DeleteReportHistorySnapshotResponse EndDeleteReportHistorySnapshot(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/DeleteRole", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        DeleteRoleResponse DeleteRole(DeleteRoleRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/DeleteRole", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginDeleteRole(DeleteRoleRequest request, System.AsyncCallback callback, object asyncState);

        DeleteRoleResponse EndDeleteRole(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/DeleteSchedule", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        DeleteScheduleResponse DeleteSchedule(DeleteScheduleRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/DeleteSchedule", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginDeleteSchedule(DeleteScheduleRequest request, System.AsyncCallback callback, object asyncState);

        DeleteScheduleResponse EndDeleteSchedule(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/DeleteSubscription", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        DeleteSubscriptionResponse DeleteSubscription(DeleteSubscriptionRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/DeleteSubscription", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginDeleteSubscription(DeleteSubscriptionRequest request, System.AsyncCallback callback, object asyncState);

        DeleteSubscriptionResponse EndDeleteSubscription(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/DisableDataSource", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        DisableDataSourceResponse DisableDataSource(DisableDataSourceRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/DisableDataSource", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginDisableDataSource(DisableDataSourceRequest request, System.AsyncCallback callback, object asyncState);

        DisableDataSourceResponse EndDisableDataSource(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/EnableDataSource", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        EnableDataSourceResponse EnableDataSource(EnableDataSourceRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/EnableDataSource", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginEnableDataSource(EnableDataSourceRequest request, System.AsyncCallback callback, object asyncState);

        EnableDataSourceResponse EndEnableDataSource(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/ExecuteBatch", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        ExecuteBatchResponse ExecuteBatch(ExecuteBatchRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/ExecuteBatch", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginExecuteBatch(ExecuteBatchRequest request, System.AsyncCallback callback, object asyncState);

        ExecuteBatchResponse EndExecuteBatch(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/FindItems", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        FindItemsResponse FindItems(FindItemsRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/FindItems", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginFindItems(FindItemsRequest request, System.AsyncCallback callback, object asyncState);

        FindItemsResponse EndFindItems(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/FireEvent", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        FireEventResponse FireEvent(FireEventRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/FireEvent", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginFireEvent(FireEventRequest request, System.AsyncCallback callback, object asyncState);

        FireEventResponse EndFireEvent(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/FlushCache", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        FlushCacheResponse FlushCache(FlushCacheRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/FlushCache", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginFlushCache(FlushCacheRequest request, System.AsyncCallback callback, object asyncState);

        FlushCacheResponse EndFlushCache(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetCacheOptions", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        GetCacheOptionsResponse GetCacheOptions(GetCacheOptionsRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetCacheOptions", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginGetCacheOptions(GetCacheOptionsRequest request, System.AsyncCallback callback, object asyncState);

        GetCacheOptionsResponse EndGetCacheOptions(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetDataDrivenSubscriptionProperties", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        GetDataDrivenSubscriptionPropertiesResponse GetDataDrivenSubscriptionProperties(GetDataDrivenSubscriptionPropertiesRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetDataDrivenSubscriptionProperties", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginGetDataDrivenSubscriptionProperties(GetDataDrivenSubscriptionPropertiesRequest request, System.AsyncCallback callback, object asyncState);

        GetDataDrivenSubscriptionPropertiesResponse EndGetDataDrivenSubscriptionProperties(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetDataSourceContents", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        GetDataSourceContentsResponse GetDataSourceContents(GetDataSourceContentsRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetDataSourceContents", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginGetDataSourceContents(GetDataSourceContentsRequest request, System.AsyncCallback callback, object asyncState);

        GetDataSourceContentsResponse EndGetDataSourceContents(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetExecutionOptions", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        GetExecutionOptionsResponse GetExecutionOptions(GetExecutionOptionsRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetExecutionOptions", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginGetExecutionOptions(GetExecutionOptionsRequest request, System.AsyncCallback callback, object asyncState);

        GetExecutionOptionsResponse EndGetExecutionOptions(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetExtensionSettings", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        GetExtensionSettingsResponse GetExtensionSettings(GetExtensionSettingsRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetExtensionSettings", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginGetExtensionSettings(GetExtensionSettingsRequest request, System.AsyncCallback callback, object asyncState);

        GetExtensionSettingsResponse EndGetExtensionSettings(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetItemDataSourcePrompts", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        GetItemDataSourcePromptsResponse GetItemDataSourcePrompts(GetItemDataSourcePromptsRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetItemDataSourcePrompts", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginGetItemDataSourcePrompts(GetItemDataSourcePromptsRequest request, System.AsyncCallback callback, object asyncState);

        GetItemDataSourcePromptsResponse EndGetItemDataSourcePrompts(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetItemDataSources", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        GetItemDataSourcesResponse GetItemDataSources(GetItemDataSourcesRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetItemDataSources", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginGetItemDataSources(GetItemDataSourcesRequest request, System.AsyncCallback callback, object asyncState);

        GetItemDataSourcesResponse EndGetItemDataSources(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetItemType", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        GetItemTypeResponse GetItemType(GetItemTypeRequest request);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetModelDefinition", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        GetModelDefinitionResponse GetModelDefinition(GetModelDefinitionRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetModelDefinition", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginGetModelDefinition(GetModelDefinitionRequest request, System.AsyncCallback callback, object asyncState);

        GetModelDefinitionResponse EndGetModelDefinition(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetModelItemPermissions", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        GetModelItemPermissionsResponse GetModelItemPermissions(GetModelItemPermissionsRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetModelItemPermissions", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginGetModelItemPermissions(GetModelItemPermissionsRequest request, System.AsyncCallback callback, object asyncState);

        GetModelItemPermissionsResponse EndGetModelItemPermissions(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetModelItemPolicies", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        GetModelItemPoliciesResponse GetModelItemPolicies(GetModelItemPoliciesRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetModelItemPolicies", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginGetModelItemPolicies(GetModelItemPoliciesRequest request, System.AsyncCallback callback, object asyncState);

        GetModelItemPoliciesResponse EndGetModelItemPolicies(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetPermissions", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        GetPermissionsResponse GetPermissions(GetPermissionsRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetPermissions", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginGetPermissions(GetPermissionsRequest request, System.AsyncCallback callback, object asyncState);

        GetPermissionsResponse EndGetPermissions(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetPolicies", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        GetPoliciesResponse GetPolicies(GetPoliciesRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetPolicies", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginGetPolicies(GetPoliciesRequest request, System.AsyncCallback callback, object asyncState);

        GetPoliciesResponse EndGetPolicies(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetProperties", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        GetPropertiesResponse GetProperties(GetPropertiesRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetProperties", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginGetProperties(GetPropertiesRequest request, System.AsyncCallback callback, object asyncState);

        GetPropertiesResponse EndGetProperties(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetRenderResource", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        GetRenderResourceResponse GetRenderResource(GetRenderResourceRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetRenderResource", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginGetRenderResource(GetRenderResourceRequest request, System.AsyncCallback callback, object asyncState);

        GetRenderResourceResponse EndGetRenderResource(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetReportDefinition", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        GetReportDefinitionResponse GetReportDefinition(GetReportDefinitionRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetReportDefinition", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginGetReportDefinition(GetReportDefinitionRequest request, System.AsyncCallback callback, object asyncState);

        GetReportDefinitionResponse EndGetReportDefinition(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetReportHistoryLimit", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        GetReportHistoryLimitResponse GetReportHistoryLimit(GetReportHistoryLimitRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetReportHistoryLimit", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginGetReportHistoryLimit(GetReportHistoryLimitRequest request, System.AsyncCallback callback, object asyncState);

        GetReportHistoryLimitResponse EndGetReportHistoryLimit(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetReportHistoryOptions", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        GetReportHistoryOptionsResponse GetReportHistoryOptions(GetReportHistoryOptionsRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetReportHistoryOptions", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginGetReportHistoryOptions(GetReportHistoryOptionsRequest request, System.AsyncCallback callback, object asyncState);

        GetReportHistoryOptionsResponse EndGetReportHistoryOptions(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetReportLink", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        GetReportLinkResponse GetReportLink(GetReportLinkRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetReportLink", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginGetReportLink(GetReportLinkRequest request, System.AsyncCallback callback, object asyncState);

        GetReportLinkResponse EndGetReportLink(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetReportParameters", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        GetReportParametersResponse GetReportParameters(GetReportParametersRequest request);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetResourceContents", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        GetResourceContentsResponse GetResourceContents(GetResourceContentsRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetResourceContents", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginGetResourceContents(GetResourceContentsRequest request, System.AsyncCallback callback, object asyncState);

        GetResourceContentsResponse EndGetResourceContents(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetRoleProperties", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        GetRolePropertiesResponse GetRoleProperties(GetRolePropertiesRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetRoleProperties", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginGetRoleProperties(GetRolePropertiesRequest request, System.AsyncCallback callback, object asyncState);

        GetRolePropertiesResponse EndGetRoleProperties(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetScheduleProperties", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        GetSchedulePropertiesResponse GetScheduleProperties(GetSchedulePropertiesRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetScheduleProperties", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginGetScheduleProperties(GetSchedulePropertiesRequest request, System.AsyncCallback callback, object asyncState);

        GetSchedulePropertiesResponse EndGetScheduleProperties(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetSubscriptionProperties", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        GetSubscriptionPropertiesResponse GetSubscriptionProperties(GetSubscriptionPropertiesRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetSubscriptionProperties", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginGetSubscriptionProperties(GetSubscriptionPropertiesRequest request, System.AsyncCallback callback, object asyncState);

        GetSubscriptionPropertiesResponse EndGetSubscriptionProperties(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetSystemPermissions", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        GetSystemPermissionsResponse GetSystemPermissions(GetSystemPermissionsRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetSystemPermissions", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginGetSystemPermissions(GetSystemPermissionsRequest request, System.AsyncCallback callback, object asyncState);

        GetSystemPermissionsResponse EndGetSystemPermissions(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetSystemPolicies", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        GetSystemPoliciesResponse GetSystemPolicies(GetSystemPoliciesRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetSystemPolicies", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginGetSystemPolicies(GetSystemPoliciesRequest request, System.AsyncCallback callback, object asyncState);

        GetSystemPoliciesResponse EndGetSystemPolicies(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetSystemProperties", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        GetSystemPropertiesResponse GetSystemProperties(GetSystemPropertiesRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetSystemProperties", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginGetSystemProperties(GetSystemPropertiesRequest request, System.AsyncCallback callback, object asyncState);

        GetSystemPropertiesResponse EndGetSystemProperties(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetUserModel", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        GetUserModelResponse GetUserModel(GetUserModelRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetUserModel", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginGetUserModel(GetUserModelRequest request, System.AsyncCallback callback, object asyncState);

        GetUserModelResponse EndGetUserModel(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/InheritModelItemParentSecurity", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        InheritModelItemParentSecurityResponse InheritModelItemParentSecurity(InheritModelItemParentSecurityRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/InheritModelItemParentSecurity", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginInheritModelItemParentSecurity(InheritModelItemParentSecurityRequest request, System.AsyncCallback callback, object asyncState);

        InheritModelItemParentSecurityResponse EndInheritModelItemParentSecurity(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/InheritParentSecurity", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        InheritParentSecurityResponse InheritParentSecurity(InheritParentSecurityRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/InheritParentSecurity", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginInheritParentSecurity(InheritParentSecurityRequest request, System.AsyncCallback callback, object asyncState);

        InheritParentSecurityResponse EndInheritParentSecurity(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/ListChildren", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        ListChildrenResponse ListChildren(ListChildrenRequest request);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/ListDependentItems", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        ListDependentItemsResponse ListDependentItems(ListDependentItemsRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/ListDependentItems", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginListDependentItems(ListDependentItemsRequest request, System.AsyncCallback callback, object asyncState);

        ListDependentItemsResponse EndListDependentItems(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/ListEvents", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        ListEventsResponse ListEvents(ListEventsRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/ListEvents", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginListEvents(ListEventsRequest request, System.AsyncCallback callback, object asyncState);

        ListEventsResponse EndListEvents(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/ListExtensions", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        ListExtensionsResponse ListExtensions(ListExtensionsRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/ListExtensions", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginListExtensions(ListExtensionsRequest request, System.AsyncCallback callback, object asyncState);

        ListExtensionsResponse EndListExtensions(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/ListJobs", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        ListJobsResponse ListJobs(ListJobsRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/ListJobs", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginListJobs(ListJobsRequest request, System.AsyncCallback callback, object asyncState);

        ListJobsResponse EndListJobs(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/ListModelItemChildren", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        ListModelItemChildrenResponse ListModelItemChildren(ListModelItemChildrenRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/ListModelItemChildren", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginListModelItemChildren(ListModelItemChildrenRequest request, System.AsyncCallback callback, object asyncState);

        ListModelItemChildrenResponse EndListModelItemChildren(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/ListModelPerspectives", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        ListModelPerspectivesResponse ListModelPerspectives(ListModelPerspectivesRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/ListModelPerspectives", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginListModelPerspectives(ListModelPerspectivesRequest request, System.AsyncCallback callback, object asyncState);

        ListModelPerspectivesResponse EndListModelPerspectives(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/ListReportHistory", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        ListReportHistoryResponse ListReportHistory(ListReportHistoryRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/ListReportHistory", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginListReportHistory(ListReportHistoryRequest request, System.AsyncCallback callback, object asyncState);

        ListReportHistoryResponse EndListReportHistory(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/ListRoles", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        ListRolesResponse ListRoles(ListRolesRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/ListRoles", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginListRoles(ListRolesRequest request, System.AsyncCallback callback, object asyncState);

        ListRolesResponse EndListRoles(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/ListScheduledReports", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        ListScheduledReportsResponse ListScheduledReports(ListScheduledReportsRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/ListScheduledReports", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginListScheduledReports(ListScheduledReportsRequest request, System.AsyncCallback callback, object asyncState);

        ListScheduledReportsResponse EndListScheduledReports(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/ListSchedules", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        ListSchedulesResponse ListSchedules(ListSchedulesRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/ListSchedules", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginListSchedules(ListSchedulesRequest request, System.AsyncCallback callback, object asyncState);

        ListSchedulesResponse EndListSchedules(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/ListSecureMethods", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        ListSecureMethodsResponse ListSecureMethods(ListSecureMethodsRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/ListSecureMethods", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginListSecureMethods(ListSecureMethodsRequest request, System.AsyncCallback callback, object asyncState);

        ListSecureMethodsResponse EndListSecureMethods(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/ListSubscriptions", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        ListSubscriptionsResponse ListSubscriptions(ListSubscriptionsRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/ListSubscriptions", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginListSubscriptions(ListSubscriptionsRequest request, System.AsyncCallback callback, object asyncState);

        ListSubscriptionsResponse EndListSubscriptions(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/ListSubscriptionsUsingDataSource", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        ListSubscriptionsUsingDataSourceResponse ListSubscriptionsUsingDataSource(ListSubscriptionsUsingDataSourceRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/ListSubscriptionsUsingDataSource", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginListSubscriptionsUsingDataSource(ListSubscriptionsUsingDataSourceRequest request, System.AsyncCallback callback, object asyncState);

        ListSubscriptionsUsingDataSourceResponse EndListSubscriptionsUsingDataSource(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/ListTasks", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        ListTasksResponse ListTasks(ListTasksRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/ListTasks", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginListTasks(ListTasksRequest request, System.AsyncCallback callback, object asyncState);

        ListTasksResponse EndListTasks(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/Logoff", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        LogoffResponse Logoff(LogoffRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/Logoff", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginLogoff(LogoffRequest request, System.AsyncCallback callback, object asyncState);

        LogoffResponse EndLogoff(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/LogonUser", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        LogonUserResponse LogonUser(LogonUserRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/LogonUser", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginLogonUser(LogonUserRequest request, System.AsyncCallback callback, object asyncState);

        LogonUserResponse EndLogonUser(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/MoveItem", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        MoveItemResponse MoveItem(MoveItemRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/MoveItem", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginMoveItem(MoveItemRequest request, System.AsyncCallback callback, object asyncState);

        MoveItemResponse EndMoveItem(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/PauseSchedule", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        PauseScheduleResponse PauseSchedule(PauseScheduleRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/PauseSchedule", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginPauseSchedule(PauseScheduleRequest request, System.AsyncCallback callback, object asyncState);

        PauseScheduleResponse EndPauseSchedule(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/PrepareQuery", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        PrepareQueryResponse PrepareQuery(PrepareQueryRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/PrepareQuery", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginPrepareQuery(PrepareQueryRequest request, System.AsyncCallback callback, object asyncState);

        PrepareQueryResponse EndPrepareQuery(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/ResumeSchedule", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        ResumeScheduleResponse ResumeSchedule(ResumeScheduleRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/ResumeSchedule", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginResumeSchedule(ResumeScheduleRequest request, System.AsyncCallback callback, object asyncState);

        ResumeScheduleResponse EndResumeSchedule(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/SetCacheOptions", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        SetCacheOptionsResponse SetCacheOptions(SetCacheOptionsRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/SetCacheOptions", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginSetCacheOptions(SetCacheOptionsRequest request, System.AsyncCallback callback, object asyncState);

        SetCacheOptionsResponse EndSetCacheOptions(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/SetDataDrivenSubscriptionProperties", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        SetDataDrivenSubscriptionPropertiesResponse SetDataDrivenSubscriptionProperties(SetDataDrivenSubscriptionPropertiesRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/SetDataDrivenSubscriptionProperties", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginSetDataDrivenSubscriptionProperties(SetDataDrivenSubscriptionPropertiesRequest request, System.AsyncCallback callback, object asyncState);

        SetDataDrivenSubscriptionPropertiesResponse EndSetDataDrivenSubscriptionProperties(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/SetDataSourceContents", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        SetDataSourceContentsResponse SetDataSourceContents(SetDataSourceContentsRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/SetDataSourceContents", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginSetDataSourceContents(SetDataSourceContentsRequest request, System.AsyncCallback callback, object asyncState);

        SetDataSourceContentsResponse EndSetDataSourceContents(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/SetExecutionOptions", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        SetExecutionOptionsResponse SetExecutionOptions(SetExecutionOptionsRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/SetExecutionOptions", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginSetExecutionOptions(SetExecutionOptionsRequest request, System.AsyncCallback callback, object asyncState);

        SetExecutionOptionsResponse EndSetExecutionOptions(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/SetItemDataSources", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        SetItemDataSourcesResponse SetItemDataSources(SetItemDataSourcesRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/SetItemDataSources", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginSetItemDataSources(SetItemDataSourcesRequest request, System.AsyncCallback callback, object asyncState);

        SetItemDataSourcesResponse EndSetItemDataSources(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/SetModelDefinition", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        SetModelDefinitionResponse SetModelDefinition(SetModelDefinitionRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/SetModelDefinition", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginSetModelDefinition(SetModelDefinitionRequest request, System.AsyncCallback callback, object asyncState);

        SetModelDefinitionResponse EndSetModelDefinition(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/SetModelItemPolicies", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        SetModelItemPoliciesResponse SetModelItemPolicies(SetModelItemPoliciesRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/SetModelItemPolicies", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginSetModelItemPolicies(SetModelItemPoliciesRequest request, System.AsyncCallback callback, object asyncState);

        SetModelItemPoliciesResponse EndSetModelItemPolicies(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/SetPolicies", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        SetPoliciesResponse SetPolicies(SetPoliciesRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/SetPolicies", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginSetPolicies(SetPoliciesRequest request, System.AsyncCallback callback, object asyncState);

        SetPoliciesResponse EndSetPolicies(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/SetProperties", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        SetPropertiesResponse SetProperties(SetPropertiesRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/SetProperties", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginSetProperties(SetPropertiesRequest request, System.AsyncCallback callback, object asyncState);

        SetPropertiesResponse EndSetProperties(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/SetReportDefinition", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        SetReportDefinitionResponse SetReportDefinition(SetReportDefinitionRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/SetReportDefinition", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginSetReportDefinition(SetReportDefinitionRequest request, System.AsyncCallback callback, object asyncState);

        SetReportDefinitionResponse EndSetReportDefinition(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/SetReportHistoryLimit", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        SetReportHistoryLimitResponse SetReportHistoryLimit(SetReportHistoryLimitRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/SetReportHistoryLimit", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginSetReportHistoryLimit(SetReportHistoryLimitRequest request, System.AsyncCallback callback, object asyncState);

        SetReportHistoryLimitResponse EndSetReportHistoryLimit(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/SetReportHistoryOptions", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        SetReportHistoryOptionsResponse SetReportHistoryOptions(SetReportHistoryOptionsRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/SetReportHistoryOptions", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginSetReportHistoryOptions(SetReportHistoryOptionsRequest request, System.AsyncCallback callback, object asyncState);

        SetReportHistoryOptionsResponse EndSetReportHistoryOptions(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/SetReportLink", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        SetReportLinkResponse SetReportLink(SetReportLinkRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/SetReportLink", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginSetReportLink(SetReportLinkRequest request, System.AsyncCallback callback, object asyncState);

        SetReportLinkResponse EndSetReportLink(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/SetReportParameters", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        SetReportParametersResponse SetReportParameters(SetReportParametersRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/SetReportParameters", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginSetReportParameters(SetReportParametersRequest request, System.AsyncCallback callback, object asyncState);

        SetReportParametersResponse EndSetReportParameters(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/SetResourceContents", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        SetResourceContentsResponse SetResourceContents(SetResourceContentsRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/SetResourceContents", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginSetResourceContents(SetResourceContentsRequest request, System.AsyncCallback callback, object asyncState);

        SetResourceContentsResponse EndSetResourceContents(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/SetRoleProperties", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        SetRolePropertiesResponse SetRoleProperties(SetRolePropertiesRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/SetRoleProperties", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginSetRoleProperties(SetRolePropertiesRequest request, System.AsyncCallback callback, object asyncState);

        SetRolePropertiesResponse EndSetRoleProperties(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/SetScheduleProperties", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        SetSchedulePropertiesResponse SetScheduleProperties(SetSchedulePropertiesRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/SetScheduleProperties", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginSetScheduleProperties(SetSchedulePropertiesRequest request, System.AsyncCallback callback, object asyncState);

        SetSchedulePropertiesResponse EndSetScheduleProperties(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/SetSubscriptionProperties", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        SetSubscriptionPropertiesResponse SetSubscriptionProperties(SetSubscriptionPropertiesRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/SetSubscriptionProperties", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginSetSubscriptionProperties(SetSubscriptionPropertiesRequest request, System.AsyncCallback callback, object asyncState);

        SetSubscriptionPropertiesResponse EndSetSubscriptionProperties(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/SetSystemPolicies", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        SetSystemPoliciesResponse SetSystemPolicies(SetSystemPoliciesRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/SetSystemPolicies", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginSetSystemPolicies(SetSystemPoliciesRequest request, System.AsyncCallback callback, object asyncState);

        SetSystemPoliciesResponse EndSetSystemPolicies(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/SetSystemProperties", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        SetSystemPropertiesResponse SetSystemProperties(SetSystemPropertiesRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/SetSystemProperties", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginSetSystemProperties(SetSystemPropertiesRequest request, System.AsyncCallback callback, object asyncState);

        SetSystemPropertiesResponse EndSetSystemProperties(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/UpdateReportExecutionSnapshot", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        UpdateReportExecutionSnapshotResponse UpdateReportExecutionSnapshot(UpdateReportExecutionSnapshotRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/UpdateReportExecutionSnapshot", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginUpdateReportExecutionSnapshot(UpdateReportExecutionSnapshotRequest request, System.AsyncCallback callback, object asyncState);

        UpdateReportExecutionSnapshotResponse EndUpdateReportExecutionSnapshot(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/ValidateExtensionSettings", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        ValidateExtensionSettingsResponse ValidateExtensionSettings(ValidateExtensionSettingsRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/ValidateExtensionSettings", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        System.IAsyncResult BeginValidateExtensionSettings(ValidateExtensionSettingsRequest request, System.AsyncCallback callback, object asyncState);

        ValidateExtensionSettingsResponse EndValidateExtensionSettings(System.IAsyncResult result);
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "CancelBatch", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class CancelBatchRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public BatchHeader BatchHeader;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "CancelBatchResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class CancelBatchResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "CancelJob", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class CancelJobRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string JobID;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "CancelJobResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class CancelJobResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public bool CancelJobResult;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "CreateBatch", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class CreateBatchRequest {
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "CreateBatchResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class CreateBatchResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string BatchID;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "CreateDataDrivenSubscription", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class CreateDataDrivenSubscriptionRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public BatchHeader BatchHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string Report;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 1)]
        public ExtensionSettings ExtensionSettings;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 2)]
        public DataRetrievalPlan DataRetrievalPlan;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 3)]
        public string Description;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 4)]
        public string EventType;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 5)]
        public string MatchData;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 6)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public ParameterValueOrFieldReference[] Parameters;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "CreateDataDrivenSubscriptionResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class CreateDataDrivenSubscriptionResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string SubscriptionID;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "CreateDataSource", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class CreateDataSourceRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public BatchHeader BatchHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string DataSource;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 1)]
        public string Parent;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 2)]
        public bool Overwrite;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 3)]
        public DataSourceDefinition Definition;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 4)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public Property[] Properties;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "CreateDataSourceResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class CreateDataSourceResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "CreateFolder", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class CreateFolderRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public BatchHeader BatchHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string Folder;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 1)]
        public string Parent;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 2)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public Property[] Properties;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "CreateFolderResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class CreateFolderResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "CreateLinkedReport", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class CreateLinkedReportRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public BatchHeader BatchHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string Report;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 1)]
        public string Parent;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 2)]
        public string Link;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 3)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public Property[] Properties;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "CreateLinkedReportResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class CreateLinkedReportResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "CreateModel", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class CreateModelRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public BatchHeader BatchHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string Model;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 1)]
        public string Parent;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 2)]
        public byte[] Definition;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 3)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public Property[] Properties;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "CreateModelResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class CreateModelResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public Warning[] Warnings;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "CreateReport", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class CreateReportRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public BatchHeader BatchHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string Report;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 1)]
        public string Parent;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 2)]
        public bool Overwrite;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 3)]
        public byte[] Definition;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 4)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public Property[] Properties;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "CreateReportResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class CreateReportResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public Warning[] Warnings;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "CreateReportHistorySnapshot", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class CreateReportHistorySnapshotRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public BatchHeader BatchHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string Report;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "CreateReportHistorySnapshotResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class CreateReportHistorySnapshotResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string HistoryID;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 1)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public Warning[] Warnings;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "CreateResource", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class CreateResourceRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public BatchHeader BatchHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string Resource;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 1)]
        public string Parent;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 2)]
        public bool Overwrite;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 3)]
        public byte[] Contents;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 4)]
        public string MimeType;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 5)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public Property[] Properties;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "CreateResourceResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class CreateResourceResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "CreateRole", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class CreateRoleRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public BatchHeader BatchHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string Name;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 1)]
        public string Description;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 2)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public Task[] Tasks;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "CreateRoleResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class CreateRoleResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "CreateSchedule", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class CreateScheduleRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public BatchHeader BatchHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string Name;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 1)]
        public ScheduleDefinition ScheduleDefinition;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "CreateScheduleResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class CreateScheduleResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string ScheduleID;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "CreateSubscription", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class CreateSubscriptionRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public BatchHeader BatchHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string Report;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 1)]
        public ExtensionSettings ExtensionSettings;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 2)]
        public string Description;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 3)]
        public string EventType;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 4)]
        public string MatchData;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 5)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public ParameterValue[] Parameters;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "CreateSubscriptionResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class CreateSubscriptionResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string SubscriptionID;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "DeleteItem", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class DeleteItemRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public BatchHeader BatchHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string Item;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "DeleteItemResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class DeleteItemResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "DeleteReportHistorySnapshot", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class DeleteReportHistorySnapshotRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public BatchHeader BatchHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string Report;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 1)]
        public string HistoryID;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "DeleteReportHistorySnapshotResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class DeleteReportHistorySnapshotResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "DeleteRole", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class DeleteRoleRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public BatchHeader BatchHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string Name;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "DeleteRoleResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class DeleteRoleResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "DeleteSchedule", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class DeleteScheduleRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public BatchHeader BatchHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string ScheduleID;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "DeleteScheduleResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class DeleteScheduleResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "DeleteSubscription", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class DeleteSubscriptionRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public BatchHeader BatchHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string SubscriptionID;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "DeleteSubscriptionResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class DeleteSubscriptionResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "DisableDataSource", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class DisableDataSourceRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public BatchHeader BatchHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string DataSource;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "DisableDataSourceResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class DisableDataSourceResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "EnableDataSource", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class EnableDataSourceRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public BatchHeader BatchHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string DataSource;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "EnableDataSourceResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class EnableDataSourceResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "ExecuteBatch", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class ExecuteBatchRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public BatchHeader BatchHeader;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "ExecuteBatchResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class ExecuteBatchResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "FindItems", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class FindItemsRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string Folder;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 1)]
        public BooleanOperatorEnum BooleanOperator;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 2)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public SearchCondition[] Conditions;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "FindItemsResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class FindItemsResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public CatalogItem[] Items;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "FireEvent", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class FireEventRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public BatchHeader BatchHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string EventType;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 1)]
        public string EventData;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "FireEventResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class FireEventResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "FlushCache", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class FlushCacheRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public BatchHeader BatchHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string Report;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "FlushCacheResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class FlushCacheResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "GetCacheOptions", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class GetCacheOptionsRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string Report;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "GetCacheOptionsResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class GetCacheOptionsResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public bool CacheReport;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 1)]
        public ExpirationDefinition Item;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "GetDataDrivenSubscriptionProperties", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class GetDataDrivenSubscriptionPropertiesRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string DataDrivenSubscriptionID;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "GetDataDrivenSubscriptionPropertiesResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class GetDataDrivenSubscriptionPropertiesResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string Owner;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 1)]
        public ExtensionSettings ExtensionSettings;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 2)]
        public DataRetrievalPlan DataRetrievalPlan;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 3)]
        public string Description;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 4)]
        public ActiveState Active;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 5)]
        public string Status;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 6)]
        public string EventType;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 7)]
        public string MatchData;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 8)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public ParameterValueOrFieldReference[] Parameters;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "GetDataSourceContents", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class GetDataSourceContentsRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string DataSource;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "GetDataSourceContentsResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class GetDataSourceContentsResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public DataSourceDefinition Definition;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "GetExecutionOptions", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class GetExecutionOptionsRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string Report;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "GetExecutionOptionsResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class GetExecutionOptionsResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public ExecutionSettingEnum ExecutionSetting;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 1)]
        public ScheduleDefinitionOrReference Item;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "GetExtensionSettings", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class GetExtensionSettingsRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string Extension;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "GetExtensionSettingsResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class GetExtensionSettingsResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public ExtensionParameter[] ExtensionParameters;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "GetItemDataSourcePrompts", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class GetItemDataSourcePromptsRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string Item;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "GetItemDataSourcePromptsResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class GetItemDataSourcePromptsResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public DataSourcePrompt[] DataSourcePrompts;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "GetItemDataSources", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class GetItemDataSourcesRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string Item;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "GetItemDataSourcesResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class GetItemDataSourcesResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public DataSource[] DataSources;
    }

    public partial class GetItemTypeResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "GetModelDefinition", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class GetModelDefinitionRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string Model;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "GetModelDefinitionResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class GetModelDefinitionResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public byte[] Definition;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "GetModelItemPermissions", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class GetModelItemPermissionsRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string Model;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 1)]
        public string ModelItemID;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "GetModelItemPermissionsResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class GetModelItemPermissionsResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public string[] Permissions;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "GetModelItemPolicies", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class GetModelItemPoliciesRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string Model;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 1)]
        public string ModelItemID;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "GetModelItemPoliciesResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class GetModelItemPoliciesResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public Policy[] Policies;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 1)]
        public bool InheritParent;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "GetPermissions", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class GetPermissionsRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string Item;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "GetPermissionsResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class GetPermissionsResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public string[] Permissions;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "GetPolicies", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class GetPoliciesRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string Item;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "GetPoliciesResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class GetPoliciesResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public Policy[] Policies;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 1)]
        public bool InheritParent;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "GetProperties", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class GetPropertiesRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ItemNamespaceHeader ItemNamespaceHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string Item;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 1)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public Property[] Properties;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "GetPropertiesResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class GetPropertiesResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public Property[] Values;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "GetRenderResource", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class GetRenderResourceRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string Format;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 1)]
        public string DeviceInfo;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "GetRenderResourceResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class GetRenderResourceResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public byte[] Result;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 1)]
        public string MimeType;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "GetReportDefinition", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class GetReportDefinitionRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string Report;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "GetReportDefinitionResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class GetReportDefinitionResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public byte[] Definition;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "GetReportHistoryLimit", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class GetReportHistoryLimitRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string Report;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "GetReportHistoryLimitResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class GetReportHistoryLimitResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public int HistoryLimit;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 1)]
        public bool IsSystem;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 2)]
        public int SystemLimit;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "GetReportHistoryOptions", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class GetReportHistoryOptionsRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string Report;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "GetReportHistoryOptionsResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class GetReportHistoryOptionsResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public bool EnableManualSnapshotCreation;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 1)]
        public bool KeepExecutionSnapshots;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 2)]
        public ScheduleDefinitionOrReference Item;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "GetReportLink", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class GetReportLinkRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string Report;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "GetReportLinkResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class GetReportLinkResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string Link;
    }

    public partial class GetReportParametersRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 1)]
        public string HistoryID;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 4)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public DataSourceCredentials[] Credentials;
    }

    public partial class GetReportParametersResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "GetResourceContents", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class GetResourceContentsRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string Resource;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "GetResourceContentsResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class GetResourceContentsResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public byte[] Contents;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 1)]
        public string MimeType;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "GetRoleProperties", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class GetRolePropertiesRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string Name;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "GetRolePropertiesResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class GetRolePropertiesResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public Task[] Tasks;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 1)]
        public string Description;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "GetScheduleProperties", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class GetSchedulePropertiesRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string ScheduleID;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "GetSchedulePropertiesResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class GetSchedulePropertiesResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public Schedule Schedule;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "GetSubscriptionProperties", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class GetSubscriptionPropertiesRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string SubscriptionID;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "GetSubscriptionPropertiesResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class GetSubscriptionPropertiesResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string Owner;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 1)]
        public ExtensionSettings ExtensionSettings;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 2)]
        public string Description;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 3)]
        public ActiveState Active;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 4)]
        public string Status;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 5)]
        public string EventType;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 6)]
        public string MatchData;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 7)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public ParameterValue[] Parameters;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "GetSystemPermissions", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class GetSystemPermissionsRequest {
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "GetSystemPermissionsResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class GetSystemPermissionsResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public string[] Permissions;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "GetSystemPolicies", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class GetSystemPoliciesRequest {
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "GetSystemPoliciesResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class GetSystemPoliciesResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public Policy[] Policies;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "GetSystemProperties", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class GetSystemPropertiesRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public Property[] Properties;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "GetSystemPropertiesResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class GetSystemPropertiesResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public Property[] Values;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "GetUserModel", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class GetUserModelRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string Model;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 1)]
        public string Perspective;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "GetUserModelResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class GetUserModelResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public byte[] Definition;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "InheritModelItemParentSecurity", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class InheritModelItemParentSecurityRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public BatchHeader BatchHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string Model;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 1)]
        public string ModelItemID;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "InheritModelItemParentSecurityResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class InheritModelItemParentSecurityResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "InheritParentSecurity", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class InheritParentSecurityRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public BatchHeader BatchHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string Item;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "InheritParentSecurityResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class InheritParentSecurityResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
    }

    public partial class ListChildrenResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "ListDependentItems", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class ListDependentItemsRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string Item;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "ListDependentItemsResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class ListDependentItemsResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public CatalogItem[] CatalogItems;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "ListEvents", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class ListEventsRequest {
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "ListEventsResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class ListEventsResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public Event[] Events;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "ListExtensions", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class ListExtensionsRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public ExtensionTypeEnum ExtensionType;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "ListExtensionsResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class ListExtensionsResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public Extension[] Extensions;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "ListJobs", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class ListJobsRequest {
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "ListJobsResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class ListJobsResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public Job[] Jobs;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "ListModelItemChildren", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class ListModelItemChildrenRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string Model;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 1)]
        public string ModelItemID;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 2)]
        public bool Recursive;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "ListModelItemChildrenResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class ListModelItemChildrenResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public ModelItem[] ModelItems;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "ListModelPerspectives", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class ListModelPerspectivesRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string Model;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "ListModelPerspectivesResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class ListModelPerspectivesResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public ModelCatalogItem[] ModelCatalogItems;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "ListReportHistory", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class ListReportHistoryRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string Report;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "ListReportHistoryResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class ListReportHistoryResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public ReportHistorySnapshot[] ReportHistory;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "ListRoles", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class ListRolesRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public SecurityScopeEnum SecurityScope;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "ListRolesResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class ListRolesResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public Role[] Roles;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "ListScheduledReports", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class ListScheduledReportsRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string ScheduleID;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "ListScheduledReportsResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class ListScheduledReportsResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public CatalogItem[] Reports;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "ListSchedules", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class ListSchedulesRequest {
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "ListSchedulesResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class ListSchedulesResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public Schedule[] Schedules;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "ListSecureMethods", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class ListSecureMethodsRequest {
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "ListSecureMethodsResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class ListSecureMethodsResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public string[] ListSecureMethodsResult;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "ListSubscriptions", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class ListSubscriptionsRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string Report;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 1)]
        public string Owner;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "ListSubscriptionsResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class ListSubscriptionsResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public Subscription[] SubscriptionItems;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "ListSubscriptionsUsingDataSource", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class ListSubscriptionsUsingDataSourceRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string DataSource;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "ListSubscriptionsUsingDataSourceResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class ListSubscriptionsUsingDataSourceResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public Subscription[] SubscriptionItems;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "ListTasks", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class ListTasksRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public SecurityScopeEnum SecurityScope;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "ListTasksResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class ListTasksResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public Task[] Tasks;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "Logoff", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class LogoffRequest {
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "LogoffResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class LogoffResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "LogonUser", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class LogonUserRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string userName;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 1)]
        public string password;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 2)]
        public string authority;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "LogonUserResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class LogonUserResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "MoveItem", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class MoveItemRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public BatchHeader BatchHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string Item;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 1)]
        public string Target;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "MoveItemResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class MoveItemResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "PauseSchedule", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class PauseScheduleRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public BatchHeader BatchHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string ScheduleID;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "PauseScheduleResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class PauseScheduleResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "PrepareQuery", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class PrepareQueryRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public BatchHeader BatchHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public DataSource DataSource;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 1)]
        public DataSetDefinition DataSet;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "PrepareQueryResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class PrepareQueryResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public DataSetDefinition DataSettings;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 1)]
        public bool Changed;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 2)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public string[] ParameterNames;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "ResumeSchedule", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class ResumeScheduleRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public BatchHeader BatchHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string ScheduleID;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "ResumeScheduleResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class ResumeScheduleResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "SetCacheOptions", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class SetCacheOptionsRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public BatchHeader BatchHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string Report;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 1)]
        public bool CacheReport;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 2)]
        public ExpirationDefinition Item;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "SetCacheOptionsResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class SetCacheOptionsResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "SetDataDrivenSubscriptionProperties", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class SetDataDrivenSubscriptionPropertiesRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public BatchHeader BatchHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string DataDrivenSubscriptionID;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 1)]
        public ExtensionSettings ExtensionSettings;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 2)]
        public DataRetrievalPlan DataRetrievalPlan;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 3)]
        public string Description;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 4)]
        public string EventType;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 5)]
        public string MatchData;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 6)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public ParameterValueOrFieldReference[] Parameters;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "SetDataDrivenSubscriptionPropertiesResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class SetDataDrivenSubscriptionPropertiesResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "SetDataSourceContents", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class SetDataSourceContentsRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public BatchHeader BatchHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string DataSource;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 1)]
        public DataSourceDefinition Definition;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "SetDataSourceContentsResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class SetDataSourceContentsResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "SetExecutionOptions", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class SetExecutionOptionsRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public BatchHeader BatchHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string Report;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 1)]
        public ExecutionSettingEnum ExecutionSetting;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 2)]
        public ScheduleDefinitionOrReference Item;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "SetExecutionOptionsResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class SetExecutionOptionsResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "SetItemDataSources", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class SetItemDataSourcesRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public BatchHeader BatchHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string Item;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 1)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public DataSource[] DataSources;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "SetItemDataSourcesResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class SetItemDataSourcesResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "SetModelDefinition", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class SetModelDefinitionRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public BatchHeader BatchHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string Model;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 1)]
        public byte[] Definition;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "SetModelDefinitionResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class SetModelDefinitionResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public Warning[] Warnings;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "SetModelItemPolicies", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class SetModelItemPoliciesRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public BatchHeader BatchHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string Model;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 1)]
        public string ModelItemID;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 2)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public Policy[] Policies;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "SetModelItemPoliciesResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class SetModelItemPoliciesResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "SetPolicies", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class SetPoliciesRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public BatchHeader BatchHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string Item;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 1)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public Policy[] Policies;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "SetPoliciesResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class SetPoliciesResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "SetProperties", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class SetPropertiesRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public BatchHeader BatchHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string Item;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 1)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public Property[] Properties;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "SetPropertiesResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class SetPropertiesResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "SetReportDefinition", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class SetReportDefinitionRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public BatchHeader BatchHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string Report;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 1)]
        public byte[] Definition;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "SetReportDefinitionResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class SetReportDefinitionResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public Warning[] Warnings;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "SetReportHistoryLimit", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class SetReportHistoryLimitRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public BatchHeader BatchHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string Report;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 1)]
        public bool UseSystem;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 2)]
        public int HistoryLimit;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "SetReportHistoryLimitResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class SetReportHistoryLimitResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "SetReportHistoryOptions", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class SetReportHistoryOptionsRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public BatchHeader BatchHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string Report;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 1)]
        public bool EnableManualSnapshotCreation;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 2)]
        public bool KeepExecutionSnapshots;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 3)]
        public ScheduleDefinitionOrReference Item;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "SetReportHistoryOptionsResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class SetReportHistoryOptionsResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "SetReportLink", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class SetReportLinkRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public BatchHeader BatchHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string Report;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 1)]
        public string Link;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "SetReportLinkResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class SetReportLinkResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "SetReportParameters", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class SetReportParametersRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public BatchHeader BatchHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string Report;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 1)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public ReportParameter[] Parameters;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "SetReportParametersResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class SetReportParametersResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "SetResourceContents", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class SetResourceContentsRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public BatchHeader BatchHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string Resource;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 1)]
        public byte[] Contents;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 2)]
        public string MimeType;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "SetResourceContentsResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class SetResourceContentsResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "SetRoleProperties", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class SetRolePropertiesRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public BatchHeader BatchHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string Name;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 1)]
        public string Description;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 2)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public Task[] Tasks;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "SetRolePropertiesResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class SetRolePropertiesResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "SetScheduleProperties", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class SetSchedulePropertiesRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public BatchHeader BatchHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string Name;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 1)]
        public string ScheduleID;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 2)]
        public ScheduleDefinition ScheduleDefinition;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "SetSchedulePropertiesResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class SetSchedulePropertiesResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "SetSubscriptionProperties", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class SetSubscriptionPropertiesRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public BatchHeader BatchHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string SubscriptionID;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 1)]
        public ExtensionSettings ExtensionSettings;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 2)]
        public string Description;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 3)]
        public string EventType;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 4)]
        public string MatchData;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 5)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public ParameterValue[] Parameters;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "SetSubscriptionPropertiesResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class SetSubscriptionPropertiesResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "SetSystemPolicies", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class SetSystemPoliciesRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public BatchHeader BatchHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public Policy[] Policies;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "SetSystemPoliciesResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class SetSystemPoliciesResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "SetSystemProperties", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class SetSystemPropertiesRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public Property[] Properties;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "SetSystemPropertiesResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class SetSystemPropertiesResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "UpdateReportExecutionSnapshot", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class UpdateReportExecutionSnapshotRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public BatchHeader BatchHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string Report;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "UpdateReportExecutionSnapshotResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class UpdateReportExecutionSnapshotResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "ValidateExtensionSettings", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class ValidateExtensionSettingsRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        public string Extension;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 1)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public ParameterValueOrFieldReference[] ParameterValues;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "ValidateExtensionSettingsResponse", WrapperNamespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped = true)]
    public partial class ValidateExtensionSettingsResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
        public ServerInfoHeader ServerInfoHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order = 0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public ExtensionParameter[] ParameterErrors;
    }

    public partial class CancelBatchCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public CancelBatchCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[0]));
            }
        }
    }

    public partial class CancelJobCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public CancelJobCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public bool CancelJobResult {
            get {
                base.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[1]));
            }
        }
    }

    public partial class CreateBatchCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public CreateBatchCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public string BatchID {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[1]));
            }
        }
    }

    public partial class CreateDataDrivenSubscriptionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public CreateDataDrivenSubscriptionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public string SubscriptionID {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[1]));
            }
        }
    }

    public partial class CreateDataSourceCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public CreateDataSourceCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[0]));
            }
        }
    }

    public partial class CreateFolderCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public CreateFolderCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[0]));
            }
        }
    }

    public partial class CreateLinkedReportCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public CreateLinkedReportCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[0]));
            }
        }
    }

    public partial class CreateModelCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public CreateModelCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public Warning[] Warnings {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Warning[])(this.results[0]));
            }
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[1]));
            }
        }
    }

    public partial class CreateReportCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public CreateReportCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public Warning[] Warnings {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Warning[])(this.results[0]));
            }
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[1]));
            }
        }
    }

    public partial class CreateReportHistorySnapshotCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public CreateReportHistorySnapshotCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public string HistoryID {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }

        public Warning[] Warnings {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Warning[])(this.results[1]));
            }
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[2]));
            }
        }
    }

    public partial class CreateResourceCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public CreateResourceCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[0]));
            }
        }
    }

    public partial class CreateRoleCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public CreateRoleCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[0]));
            }
        }
    }

    public partial class CreateScheduleCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public CreateScheduleCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public string ScheduleID {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[1]));
            }
        }
    }

    public partial class CreateSubscriptionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public CreateSubscriptionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public string SubscriptionID {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[1]));
            }
        }
    }

    public partial class DeleteItemCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public DeleteItemCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[0]));
            }
        }
    }

    public partial class DeleteReportHistorySnapshotCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public DeleteReportHistorySnapshotCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[0]));
            }
        }
    }

    public partial class DeleteRoleCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public DeleteRoleCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[0]));
            }
        }
    }

    public partial class DeleteScheduleCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public DeleteScheduleCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[0]));
            }
        }
    }

    public partial class DeleteSubscriptionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public DeleteSubscriptionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[0]));
            }
        }
    }

    public partial class DisableDataSourceCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public DisableDataSourceCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[0]));
            }
        }
    }

    public partial class EnableDataSourceCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public EnableDataSourceCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[0]));
            }
        }
    }

    public partial class ExecuteBatchCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public ExecuteBatchCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[0]));
            }
        }
    }

    public partial class FindItemsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public FindItemsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public CatalogItem[] Items {
            get {
                base.RaiseExceptionIfNecessary();
                return ((CatalogItem[])(this.results[0]));
            }
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[1]));
            }
        }
    }

    public partial class FireEventCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public FireEventCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[0]));
            }
        }
    }

    public partial class FlushCacheCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public FlushCacheCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[0]));
            }
        }
    }

    public partial class GetCacheOptionsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetCacheOptionsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public bool CacheReport {
            get {
                base.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }

        public ExpirationDefinition Item {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ExpirationDefinition)(this.results[1]));
            }
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[2]));
            }
        }
    }

    public partial class GetDataDrivenSubscriptionPropertiesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetDataDrivenSubscriptionPropertiesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Extension {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }

        public ExtensionSettings ExtensionSettings {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ExtensionSettings)(this.results[1]));
            }
        }

        public DataRetrievalPlan DataRetrievalPlan {
            get {
                base.RaiseExceptionIfNecessary();
                return ((DataRetrievalPlan)(this.results[2]));
            }
        }

        public string Description {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[3]));
            }
        }

        public ActiveState ActiveState {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ActiveState)(this.results[4]));
            }
        }

        public string Status {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[5]));
            }
        }

        public string EventType {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[6]));
            }
        }

        public string MatchData {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[7]));
            }
        }

        public ParameterValueOrFieldReference[] Values {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ParameterValueOrFieldReference[])(this.results[8]));
            }
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[9]));
            }
        }
    }

    public partial class GetDataSourceContentsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetDataSourceContentsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public DataSourceDefinition Definition {
            get {
                base.RaiseExceptionIfNecessary();
                return ((DataSourceDefinition)(this.results[0]));
            }
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[1]));
            }
        }
    }

    public partial class GetExecutionOptionsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetExecutionOptionsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ExecutionSettingEnum ExecutionSetting {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ExecutionSettingEnum)(this.results[0]));
            }
        }

        public ScheduleDefinitionOrReference Item {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ScheduleDefinitionOrReference)(this.results[1]));
            }
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[2]));
            }
        }
    }

    public partial class GetExtensionSettingsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetExtensionSettingsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ExtensionParameter[] ExtensionParameters {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ExtensionParameter[])(this.results[0]));
            }
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[1]));
            }
        }
    }

    public partial class GetItemDataSourcePromptsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetItemDataSourcePromptsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public DataSourcePrompt[] DataSourcePrompts {
            get {
                base.RaiseExceptionIfNecessary();
                return ((DataSourcePrompt[])(this.results[0]));
            }
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[1]));
            }
        }
    }

    public partial class GetItemDataSourcesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetItemDataSourcesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public DataSource[] DataSources {
            get {
                base.RaiseExceptionIfNecessary();
                return ((DataSource[])(this.results[0]));
            }
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[1]));
            }
        }
    }

    public partial class GetItemTypeCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetItemTypeCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ItemTypeEnum Type {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ItemTypeEnum)(this.results[0]));
            }
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[1]));
            }
        }
    }

    public partial class GetModelDefinitionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetModelDefinitionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public byte[] Definition {
            get {
                base.RaiseExceptionIfNecessary();
                return ((byte[])(this.results[0]));
            }
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[1]));
            }
        }
    }

    public partial class GetModelItemPermissionsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetModelItemPermissionsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public string[] _Permissions {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string[])(this.results[0]));
            }
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[1]));
            }
        }
    }

    public partial class GetModelItemPoliciesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetModelItemPoliciesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public Policy[] _Policies {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Policy[])(this.results[0]));
            }
        }

        public bool _InheritParent {
            get {
                base.RaiseExceptionIfNecessary();
                return ((bool)(this.results[1]));
            }
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[2]));
            }
        }
    }

    public partial class GetPermissionsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetPermissionsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public string[] Permissions {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string[])(this.results[0]));
            }
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[1]));
            }
        }
    }

    public partial class GetPoliciesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetPoliciesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public Policy[] Policies {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Policy[])(this.results[0]));
            }
        }

        public bool InheritParent {
            get {
                base.RaiseExceptionIfNecessary();
                return ((bool)(this.results[1]));
            }
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[2]));
            }
        }
    }

    public partial class GetPropertiesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetPropertiesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public Property[] Values {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Property[])(this.results[0]));
            }
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[1]));
            }
        }
    }

    public partial class GetRenderResourceCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetRenderResourceCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public byte[] Result1 {
            get {
                base.RaiseExceptionIfNecessary();
                return ((byte[])(this.results[0]));
            }
        }

        public string MimeType {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[1]));
            }
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[2]));
            }
        }
    }

    public partial class GetReportDefinitionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetReportDefinitionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public byte[] Definition {
            get {
                base.RaiseExceptionIfNecessary();
                return ((byte[])(this.results[0]));
            }
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[1]));
            }
        }
    }

    public partial class GetReportHistoryLimitCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetReportHistoryLimitCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public int HistoryLimit {
            get {
                base.RaiseExceptionIfNecessary();
                return ((int)(this.results[0]));
            }
        }

        public bool IsSystem {
            get {
                base.RaiseExceptionIfNecessary();
                return ((bool)(this.results[1]));
            }
        }

        public int SystemLimit {
            get {
                base.RaiseExceptionIfNecessary();
                return ((int)(this.results[2]));
            }
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[3]));
            }
        }
    }

    public partial class GetReportHistoryOptionsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetReportHistoryOptionsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public bool EnableManualSnapshotCreation {
            get {
                base.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }

        public bool KeepExecutionSnapshots {
            get {
                base.RaiseExceptionIfNecessary();
                return ((bool)(this.results[1]));
            }
        }

        public ScheduleDefinitionOrReference Item {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ScheduleDefinitionOrReference)(this.results[2]));
            }
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[3]));
            }
        }
    }

    public partial class GetReportLinkCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetReportLinkCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Link {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[1]));
            }
        }
    }

    public partial class GetReportParametersCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetReportParametersCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ReportParameter[] Parameters {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ReportParameter[])(this.results[0]));
            }
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[1]));
            }
        }
    }

    public partial class GetResourceContentsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetResourceContentsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public byte[] Contents {
            get {
                base.RaiseExceptionIfNecessary();
                return ((byte[])(this.results[0]));
            }
        }

        public string MimeType {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[1]));
            }
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[2]));
            }
        }
    }

    public partial class GetRolePropertiesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetRolePropertiesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public Task[] Tasks {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Task[])(this.results[0]));
            }
        }

        public string Description {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[1]));
            }
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[2]));
            }
        }
    }

    public partial class GetSchedulePropertiesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetSchedulePropertiesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public Schedule Schedule {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Schedule)(this.results[0]));
            }
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[1]));
            }
        }
    }

    public partial class GetSubscriptionPropertiesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetSubscriptionPropertiesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Owner {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }

        public ExtensionSettings ExtensionSettings {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ExtensionSettings)(this.results[1]));
            }
        }

        public string Description {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[2]));
            }
        }

        public ActiveState Active {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ActiveState)(this.results[3]));
            }
        }

        public string Status {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[4]));
            }
        }

        public string EventType {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[5]));
            }
        }

        public string MatchData {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[6]));
            }
        }

        public ParameterValue[] Parameters {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ParameterValue[])(this.results[7]));
            }
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[8]));
            }
        }
    }

    public partial class GetSystemPermissionsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetSystemPermissionsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public string[] Permissions {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string[])(this.results[0]));
            }
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[1]));
            }
        }
    }

    public partial class GetSystemPoliciesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetSystemPoliciesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public Policy[] Policies {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Policy[])(this.results[0]));
            }
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[1]));
            }
        }
    }

    public partial class GetSystemPropertiesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetSystemPropertiesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public Property[] Values {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Property[])(this.results[0]));
            }
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[1]));
            }
        }
    }

    public partial class GetUserModelCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetUserModelCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public byte[] _Definition {
            get {
                base.RaiseExceptionIfNecessary();
                return ((byte[])(this.results[0]));
            }
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[1]));
            }
        }
    }

    public partial class InheritModelItemParentSecurityCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public InheritModelItemParentSecurityCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[0]));
            }
        }
    }

    public partial class InheritParentSecurityCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public InheritParentSecurityCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[0]));
            }
        }
    }

    public partial class ListChildrenCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public ListChildrenCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public CatalogItem[] CatalogItems {
            get {
                base.RaiseExceptionIfNecessary();
                return ((CatalogItem[])(this.results[0]));
            }
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[1]));
            }
        }
    }

    public partial class ListDependentItemsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public ListDependentItemsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public CatalogItem[] CatalogItems {
            get {
                base.RaiseExceptionIfNecessary();
                return ((CatalogItem[])(this.results[0]));
            }
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[1]));
            }
        }
    }

    public partial class ListEventsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public ListEventsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public Event[] Events {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Event[])(this.results[0]));
            }
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[1]));
            }
        }
    }

    public partial class ListExtensionsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public ListExtensionsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public Extension[] Extensions {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Extension[])(this.results[0]));
            }
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[1]));
            }
        }
    }

    public partial class ListJobsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public ListJobsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public Job[] Jobs {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Job[])(this.results[0]));
            }
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[1]));
            }
        }
    }

    public partial class ListModelItemChildrenCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public ListModelItemChildrenCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ModelItem[] _ModelItems {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ModelItem[])(this.results[0]));
            }
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[1]));
            }
        }
    }

    public partial class ListModelPerspectivesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public ListModelPerspectivesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ModelCatalogItem[] _returnValue {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ModelCatalogItem[])(this.results[0]));
            }
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[1]));
            }
        }
    }

    public partial class ListReportHistoryCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public ListReportHistoryCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ReportHistorySnapshot[] ReportHistory {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ReportHistorySnapshot[])(this.results[0]));
            }
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[1]));
            }
        }
    }

    public partial class ListRolesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public ListRolesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public Role[] Roles {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Role[])(this.results[0]));
            }
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[1]));
            }
        }
    }

    public partial class ListScheduledReportsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public ListScheduledReportsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public CatalogItem[] Reports {
            get {
                base.RaiseExceptionIfNecessary();
                return ((CatalogItem[])(this.results[0]));
            }
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[1]));
            }
        }
    }

    public partial class ListSchedulesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public ListSchedulesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public Schedule[] Schedules {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Schedule[])(this.results[0]));
            }
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[1]));
            }
        }
    }

    public partial class ListSecureMethodsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public ListSecureMethodsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public string[] ListSecureMethodsResult {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string[])(this.results[0]));
            }
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[1]));
            }
        }
    }

    public partial class ListSubscriptionsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public ListSubscriptionsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public Subscription[] SubscriptionItems {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Subscription[])(this.results[0]));
            }
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[1]));
            }
        }
    }

    public partial class ListSubscriptionsUsingDataSourceCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public ListSubscriptionsUsingDataSourceCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public Subscription[] SubscriptionItems {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Subscription[])(this.results[0]));
            }
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[1]));
            }
        }
    }

    public partial class ListTasksCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public ListTasksCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public Task[] Tasks {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Task[])(this.results[0]));
            }
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[1]));
            }
        }
    }

    public partial class LogoffCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public LogoffCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[0]));
            }
        }
    }

    public partial class LogonUserCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public LogonUserCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[0]));
            }
        }
    }

    public partial class MoveItemCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public MoveItemCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[0]));
            }
        }
    }

    public partial class PauseScheduleCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public PauseScheduleCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[0]));
            }
        }
    }

    public partial class PrepareQueryCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public PrepareQueryCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public DataSetDefinition DataSettings {
            get {
                base.RaiseExceptionIfNecessary();
                return ((DataSetDefinition)(this.results[0]));
            }
        }

        public bool Changed {
            get {
                base.RaiseExceptionIfNecessary();
                return ((bool)(this.results[1]));
            }
        }

        public string[] ParameterNames {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string[])(this.results[2]));
            }
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[3]));
            }
        }
    }

    public partial class ResumeScheduleCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public ResumeScheduleCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[0]));
            }
        }
    }

    public partial class SetCacheOptionsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public SetCacheOptionsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[0]));
            }
        }
    }

    public partial class SetDataDrivenSubscriptionPropertiesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public SetDataDrivenSubscriptionPropertiesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[0]));
            }
        }
    }

    public partial class SetDataSourceContentsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public SetDataSourceContentsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[0]));
            }
        }
    }

    public partial class SetExecutionOptionsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public SetExecutionOptionsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[0]));
            }
        }
    }

    public partial class SetItemDataSourcesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public SetItemDataSourcesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[0]));
            }
        }
    }

    public partial class SetModelDefinitionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public SetModelDefinitionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public Warning[] Warnings {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Warning[])(this.results[0]));
            }
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[1]));
            }
        }
    }

    public partial class SetModelItemPoliciesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public SetModelItemPoliciesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[0]));
            }
        }
    }

    public partial class SetPoliciesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public SetPoliciesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[0]));
            }
        }
    }

    public partial class SetPropertiesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public SetPropertiesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[0]));
            }
        }
    }

    public partial class SetReportDefinitionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public SetReportDefinitionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public Warning[] Warnings {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Warning[])(this.results[0]));
            }
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[1]));
            }
        }
    }

    public partial class SetReportHistoryLimitCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public SetReportHistoryLimitCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[0]));
            }
        }
    }

    public partial class SetReportHistoryOptionsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public SetReportHistoryOptionsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[0]));
            }
        }
    }

    public partial class SetReportLinkCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public SetReportLinkCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[0]));
            }
        }
    }

    public partial class SetReportParametersCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public SetReportParametersCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[0]));
            }
        }
    }

    public partial class SetResourceContentsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public SetResourceContentsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[0]));
            }
        }
    }

    public partial class SetRolePropertiesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public SetRolePropertiesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[0]));
            }
        }
    }

    public partial class SetSchedulePropertiesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public SetSchedulePropertiesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[0]));
            }
        }
    }

    public partial class SetSubscriptionPropertiesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public SetSubscriptionPropertiesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[0]));
            }
        }
    }

    public partial class SetSystemPoliciesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public SetSystemPoliciesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[0]));
            }
        }
    }

    public partial class SetSystemPropertiesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public SetSystemPropertiesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[0]));
            }
        }
    }

    public partial class UpdateReportExecutionSnapshotCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public UpdateReportExecutionSnapshotCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[0]));
            }
        }
    }

    public partial class ValidateExtensionSettingsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public ValidateExtensionSettingsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ExtensionParameter[] ParameterErrors {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ExtensionParameter[])(this.results[0]));
            }
        }

        public ServerInfoHeader Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServerInfoHeader)(this.results[1]));
            }
        }
    }

    public partial class GenerateModelCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GenerateModelCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
    }

    public partial class ListModelDrillthroughReportsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public ListModelDrillthroughReportsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
    }

    public partial class RegenerateModelCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public RegenerateModelCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
    }

    public partial class RemoveAllModelItemPoliciesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public RemoveAllModelItemPoliciesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
    }

    public partial class SetModelDrillthroughReportsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public SetModelDrillthroughReportsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
    public partial class ActiveState {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
    public partial class BatchHeader {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
    public enum BooleanOperatorEnum {
        And,
        Or,
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
    public partial class DataRetrievalPlan {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
    public partial class DataSetDefinition {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
    public partial class DataSource {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
    public partial class DataSourceCredentials {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
    public partial class DataSourceDefinition {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
    public partial class DataSourcePrompt {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
    public partial class Event {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
    public enum ExecutionSettingEnum {
        Live,
        Snapshot,
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
    public partial class ExpirationDefinition {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
    public partial class Extension {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
    public partial class ExtensionParameter {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
    public partial class ExtensionSettings {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
    public enum ExtensionTypeEnum {
        Delivery,
        Render,
        Data,
        All,
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
    public partial class ItemNamespaceHeader {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
    public partial class Job {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
    public partial class ModelCatalogItem {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
    public partial class ModelItem {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
    public partial class ParameterValueOrFieldReference {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
    public partial class Policy {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
    public partial class Property {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
    public partial class ReportHistorySnapshot {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
    public partial class Role {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
    public partial class Schedule {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
    public partial class ScheduleDefinition {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
    public partial class ScheduleDefinitionOrReference {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
    public partial class SearchCondition {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
    public partial class ServerInfoHeader {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
    public partial class Subscription {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
    public partial class Task {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
    public partial class Warning {
    }
}
