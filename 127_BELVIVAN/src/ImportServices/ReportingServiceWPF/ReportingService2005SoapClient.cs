namespace BELVIVAN.ImportServices.ReportingServiceWPF {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class ReportingService2005SoapClient : System.ServiceModel.ClientBase<ReportingService2005Soap>, ReportingService2005Soap {
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginListSecureMethodsDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndListSecureMethodsDelegate;

        private System.Threading.SendOrPostCallback onListSecureMethodsCompletedDelegate;

        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginCreateBatchDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndCreateBatchDelegate;

        private System.Threading.SendOrPostCallback onCreateBatchCompletedDelegate;

        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginCancelBatchDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndCancelBatchDelegate;

        private System.Threading.SendOrPostCallback onCancelBatchCompletedDelegate;

        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginExecuteBatchDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndExecuteBatchDelegate;

        private System.Threading.SendOrPostCallback onExecuteBatchCompletedDelegate;

        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginGetSystemPropertiesDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndGetSystemPropertiesDelegate;
        
        private System.Threading.SendOrPostCallback onGetSystemPropertiesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginSetSystemPropertiesDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndSetSystemPropertiesDelegate;
        
        private System.Threading.SendOrPostCallback onSetSystemPropertiesCompletedDelegate;

        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginDeleteItemDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndDeleteItemDelegate;
        
        private System.Threading.SendOrPostCallback onDeleteItemCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginMoveItemDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndMoveItemDelegate;
        
        private System.Threading.SendOrPostCallback onMoveItemCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginListChildrenDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndListChildrenDelegate;
        
        private System.Threading.SendOrPostCallback onListChildrenCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginListDependentItemsDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndListDependentItemsDelegate;
        
        private System.Threading.SendOrPostCallback onListDependentItemsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginGetPropertiesDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndGetPropertiesDelegate;
        
        private System.Threading.SendOrPostCallback onGetPropertiesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginSetPropertiesDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndSetPropertiesDelegate;
        
        private System.Threading.SendOrPostCallback onSetPropertiesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginGetItemTypeDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndGetItemTypeDelegate;
        
        private System.Threading.SendOrPostCallback onGetItemTypeCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginCreateFolderDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndCreateFolderDelegate;
        
        private System.Threading.SendOrPostCallback onCreateFolderCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginCreateReportDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndCreateReportDelegate;
        
        private System.Threading.SendOrPostCallback onCreateReportCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginGetReportDefinitionDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndGetReportDefinitionDelegate;
        
        private System.Threading.SendOrPostCallback onGetReportDefinitionCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginSetReportDefinitionDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndSetReportDefinitionDelegate;
        
        private System.Threading.SendOrPostCallback onSetReportDefinitionCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginCreateResourceDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndCreateResourceDelegate;
        
        private System.Threading.SendOrPostCallback onCreateResourceCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginSetResourceContentsDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndSetResourceContentsDelegate;
        
        private System.Threading.SendOrPostCallback onSetResourceContentsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginGetResourceContentsDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndGetResourceContentsDelegate;
        
        private System.Threading.SendOrPostCallback onGetResourceContentsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginGetReportParametersDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndGetReportParametersDelegate;
        
        private System.Threading.SendOrPostCallback onGetReportParametersCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginSetReportParametersDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndSetReportParametersDelegate;
        
        private System.Threading.SendOrPostCallback onSetReportParametersCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginCreateLinkedReportDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndCreateLinkedReportDelegate;
        
        private System.Threading.SendOrPostCallback onCreateLinkedReportCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginGetReportLinkDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndGetReportLinkDelegate;
        
        private System.Threading.SendOrPostCallback onGetReportLinkCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginSetReportLinkDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndSetReportLinkDelegate;
        
        private System.Threading.SendOrPostCallback onSetReportLinkCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginGetRenderResourceDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndGetRenderResourceDelegate;
        
        private System.Threading.SendOrPostCallback onGetRenderResourceCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginSetExecutionOptionsDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndSetExecutionOptionsDelegate;
        
        private System.Threading.SendOrPostCallback onSetExecutionOptionsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginGetExecutionOptionsDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndGetExecutionOptionsDelegate;
        
        private System.Threading.SendOrPostCallback onGetExecutionOptionsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginSetCacheOptionsDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndSetCacheOptionsDelegate;
        
        private System.Threading.SendOrPostCallback onSetCacheOptionsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginGetCacheOptionsDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndGetCacheOptionsDelegate;
        
        private System.Threading.SendOrPostCallback onGetCacheOptionsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginUpdateReportExecutionSnapshotDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndUpdateReportExecutionSnapshotDelegate;
        
        private System.Threading.SendOrPostCallback onUpdateReportExecutionSnapshotCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginFlushCacheDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndFlushCacheDelegate;
        
        private System.Threading.SendOrPostCallback onFlushCacheCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginListJobsDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndListJobsDelegate;
        
        private System.Threading.SendOrPostCallback onListJobsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginCancelJobDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndCancelJobDelegate;
        
        private System.Threading.SendOrPostCallback onCancelJobCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginCreateDataSourceDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndCreateDataSourceDelegate;
        
        private System.Threading.SendOrPostCallback onCreateDataSourceCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginGetDataSourceContentsDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndGetDataSourceContentsDelegate;
        
        private System.Threading.SendOrPostCallback onGetDataSourceContentsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginSetDataSourceContentsDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndSetDataSourceContentsDelegate;
        
        private System.Threading.SendOrPostCallback onSetDataSourceContentsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginEnableDataSourceDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndEnableDataSourceDelegate;
        
        private System.Threading.SendOrPostCallback onEnableDataSourceCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginDisableDataSourceDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndDisableDataSourceDelegate;
        
        private System.Threading.SendOrPostCallback onDisableDataSourceCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginSetItemDataSourcesDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndSetItemDataSourcesDelegate;
        
        private System.Threading.SendOrPostCallback onSetItemDataSourcesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginGetItemDataSourcesDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndGetItemDataSourcesDelegate;
        
        private System.Threading.SendOrPostCallback onGetItemDataSourcesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginGetItemDataSourcePromptsDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndGetItemDataSourcePromptsDelegate;
        
        private System.Threading.SendOrPostCallback onGetItemDataSourcePromptsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginCreateReportHistorySnapshotDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndCreateReportHistorySnapshotDelegate;
        
        private System.Threading.SendOrPostCallback onCreateReportHistorySnapshotCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginSetReportHistoryOptionsDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndSetReportHistoryOptionsDelegate;
        
        private System.Threading.SendOrPostCallback onSetReportHistoryOptionsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginGetReportHistoryOptionsDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndGetReportHistoryOptionsDelegate;
        
        private System.Threading.SendOrPostCallback onGetReportHistoryOptionsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginSetReportHistoryLimitDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndSetReportHistoryLimitDelegate;
        
        private System.Threading.SendOrPostCallback onSetReportHistoryLimitCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginGetReportHistoryLimitDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndGetReportHistoryLimitDelegate;
        
        private System.Threading.SendOrPostCallback onGetReportHistoryLimitCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginListReportHistoryDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndListReportHistoryDelegate;
        
        private System.Threading.SendOrPostCallback onListReportHistoryCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginDeleteReportHistorySnapshotDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndDeleteReportHistorySnapshotDelegate;
        
        private System.Threading.SendOrPostCallback onDeleteReportHistorySnapshotCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginFindItemsDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndFindItemsDelegate;
        
        private System.Threading.SendOrPostCallback onFindItemsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginCreateScheduleDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndCreateScheduleDelegate;
        
        private System.Threading.SendOrPostCallback onCreateScheduleCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginDeleteScheduleDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndDeleteScheduleDelegate;
        
        private System.Threading.SendOrPostCallback onDeleteScheduleCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginSetSchedulePropertiesDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndSetSchedulePropertiesDelegate;
        
        private System.Threading.SendOrPostCallback onSetSchedulePropertiesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginGetSchedulePropertiesDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndGetSchedulePropertiesDelegate;
        
        private System.Threading.SendOrPostCallback onGetSchedulePropertiesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginListScheduledReportsDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndListScheduledReportsDelegate;
        
        private System.Threading.SendOrPostCallback onListScheduledReportsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginListSchedulesDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndListSchedulesDelegate;
        
        private System.Threading.SendOrPostCallback onListSchedulesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginPauseScheduleDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndPauseScheduleDelegate;
        
        private System.Threading.SendOrPostCallback onPauseScheduleCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginResumeScheduleDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndResumeScheduleDelegate;
        
        private System.Threading.SendOrPostCallback onResumeScheduleCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginCreateSubscriptionDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndCreateSubscriptionDelegate;
        
        private System.Threading.SendOrPostCallback onCreateSubscriptionCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginCreateDataDrivenSubscriptionDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndCreateDataDrivenSubscriptionDelegate;
        
        private System.Threading.SendOrPostCallback onCreateDataDrivenSubscriptionCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginSetSubscriptionPropertiesDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndSetSubscriptionPropertiesDelegate;
        
        private System.Threading.SendOrPostCallback onSetSubscriptionPropertiesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginSetDataDrivenSubscriptionPropertiesDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndSetDataDrivenSubscriptionPropertiesDelegate;
        
        private System.Threading.SendOrPostCallback onSetDataDrivenSubscriptionPropertiesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginGetSubscriptionPropertiesDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndGetSubscriptionPropertiesDelegate;
        
        private System.Threading.SendOrPostCallback onGetSubscriptionPropertiesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginGetDataDrivenSubscriptionPropertiesDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndGetDataDrivenSubscriptionPropertiesDelegate;
        
        private System.Threading.SendOrPostCallback onGetDataDrivenSubscriptionPropertiesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginDeleteSubscriptionDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndDeleteSubscriptionDelegate;
        
        private System.Threading.SendOrPostCallback onDeleteSubscriptionCompletedDelegate;

        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginPrepareQueryDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndPrepareQueryDelegate;
        
        private System.Threading.SendOrPostCallback onPrepareQueryCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginGetExtensionSettingsDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndGetExtensionSettingsDelegate;
        
        private System.Threading.SendOrPostCallback onGetExtensionSettingsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginValidateExtensionSettingsDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndValidateExtensionSettingsDelegate;
        
        private System.Threading.SendOrPostCallback onValidateExtensionSettingsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginListSubscriptionsDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndListSubscriptionsDelegate;
        
        private System.Threading.SendOrPostCallback onListSubscriptionsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginListSubscriptionsUsingDataSourceDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndListSubscriptionsUsingDataSourceDelegate;
        
        private System.Threading.SendOrPostCallback onListSubscriptionsUsingDataSourceCompletedDelegate;

        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginListExtensionsDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndListExtensionsDelegate;
        
        private System.Threading.SendOrPostCallback onListExtensionsCompletedDelegate;

        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginListEventsDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndListEventsDelegate;
        
        private System.Threading.SendOrPostCallback onListEventsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginFireEventDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndFireEventDelegate;
        
        private System.Threading.SendOrPostCallback onFireEventCompletedDelegate;

        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginListTasksDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndListTasksDelegate;
        
        private System.Threading.SendOrPostCallback onListTasksCompletedDelegate;

        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginListRolesDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndListRolesDelegate;
        
        private System.Threading.SendOrPostCallback onListRolesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginCreateRoleDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndCreateRoleDelegate;
        
        private System.Threading.SendOrPostCallback onCreateRoleCompletedDelegate;

        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginDeleteRoleDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndDeleteRoleDelegate;
        
        private System.Threading.SendOrPostCallback onDeleteRoleCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginGetRolePropertiesDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndGetRolePropertiesDelegate;
        
        private System.Threading.SendOrPostCallback onGetRolePropertiesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginSetRolePropertiesDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndSetRolePropertiesDelegate;
        
        private System.Threading.SendOrPostCallback onSetRolePropertiesCompletedDelegate;

        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginGetSystemPoliciesDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndGetSystemPoliciesDelegate;
        
        private System.Threading.SendOrPostCallback onGetSystemPoliciesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginSetSystemPoliciesDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndSetSystemPoliciesDelegate;
        
        private System.Threading.SendOrPostCallback onSetSystemPoliciesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginGetPoliciesDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndGetPoliciesDelegate;
        
        private System.Threading.SendOrPostCallback onGetPoliciesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginSetPoliciesDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndSetPoliciesDelegate;
        
        private System.Threading.SendOrPostCallback onSetPoliciesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginInheritParentSecurityDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndInheritParentSecurityDelegate;
        
        private System.Threading.SendOrPostCallback onInheritParentSecurityCompletedDelegate;

        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginGetSystemPermissionsDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndGetSystemPermissionsDelegate;
        
        private System.Threading.SendOrPostCallback onGetSystemPermissionsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginGetPermissionsDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndGetPermissionsDelegate;
        
        private System.Threading.SendOrPostCallback onGetPermissionsCompletedDelegate;

        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginLogonUserDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndLogonUserDelegate;
        
        private System.Threading.SendOrPostCallback onLogonUserCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginLogoffDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndLogoffDelegate;
        
        private System.Threading.SendOrPostCallback onLogoffCompletedDelegate;

        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginCreateModelDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndCreateModelDelegate;
        
        private System.Threading.SendOrPostCallback onCreateModelCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginGetModelDefinitionDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndGetModelDefinitionDelegate;
        
        private System.Threading.SendOrPostCallback onGetModelDefinitionCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginSetModelDefinitionDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndSetModelDefinitionDelegate;
        
        private System.Threading.SendOrPostCallback onSetModelDefinitionCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginListModelPerspectivesDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndListModelPerspectivesDelegate;
        
        private System.Threading.SendOrPostCallback onListModelPerspectivesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginGetUserModelDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndGetUserModelDelegate;
        
        private System.Threading.SendOrPostCallback onGetUserModelCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginListModelItemChildrenDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndListModelItemChildrenDelegate;
        
        private System.Threading.SendOrPostCallback onListModelItemChildrenCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginGetModelItemPermissionsDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndGetModelItemPermissionsDelegate;
        
        private System.Threading.SendOrPostCallback onGetModelItemPermissionsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginGetModelItemPoliciesDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndGetModelItemPoliciesDelegate;
        
        private System.Threading.SendOrPostCallback onGetModelItemPoliciesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginSetModelItemPoliciesDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndSetModelItemPoliciesDelegate;
        
        private System.Threading.SendOrPostCallback onSetModelItemPoliciesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginInheritModelItemParentSecurityDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndInheritModelItemParentSecurityDelegate;
        
        private System.Threading.SendOrPostCallback onInheritModelItemParentSecurityCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginRemoveAllModelItemPoliciesDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndRemoveAllModelItemPoliciesDelegate;
        
        private System.Threading.SendOrPostCallback onRemoveAllModelItemPoliciesCompletedDelegate;

        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginSetModelDrillthroughReportsDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndSetModelDrillthroughReportsDelegate;
        
        private System.Threading.SendOrPostCallback onSetModelDrillthroughReportsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginListModelDrillthroughReportsDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndListModelDrillthroughReportsDelegate;
        
        private System.Threading.SendOrPostCallback onListModelDrillthroughReportsCompletedDelegate;

        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginGenerateModelDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndGenerateModelDelegate;
        
        private System.Threading.SendOrPostCallback onGenerateModelCompletedDelegate;

        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginRegenerateModelDelegate;
        
        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndRegenerateModelDelegate;
        
        private System.Threading.SendOrPostCallback onRegenerateModelCompletedDelegate;
    }
}
