// The message table of C1.Data (EMData), which no part holds: one message per name its callers use, with the
// arguments they pass.
namespace C1.Data
{
    internal static class EMData
    {
        public const string ClientCache_ContextTypeIsNotAssignableFromSpecified = "The context type {0} is not assignable from the context's type {1}.";
        public const string ClientDb_InvalidEntityType = "{0} is not an entity type of the data context.";
        public const string ClientViewSource_ErrorInFilterDescriptors = "Error in filter descriptors: {0}";
        public const string ClientViewSource_ErrorInSortDescriptors = "Error in sort descriptors: {0}";
        public const string ClientViewSource_SortsAreMissing = "Paging and progressive loading need at least one sort descriptor.";
        public const string ControlHandler_DataSourceIsNotInitialized = "The data source of the control handler is not initialized.";
        public const string ControlHandler_NoDataSource = "The control handler has no data source.";
        public const string EF_EntityContainerNotFound = "Entity container '{0}' was not found.";
        public const string EF_EntitySetNotFoundByName = "Entity set '{0}' was not found.";
        public const string EF_EntitySetNotFoundByType = "No entity set was found for the entity type {0}.";
        public const string EF_EntityTypeMappingNotFound = "No mapping was found for the entity type {0}.";
        public const string FilterDescriptor_CannotConvertValue = "A value of type {0} can't be converted to {1}.";
        public const string FilterDescriptor_IsContainedInNull = "The value of an IsContainedIn filter must be a list, not null.";
        public const string FilterDescriptor_IsNotSupported = "Filter descriptor {0} is not supported.";
        public const string FilterDescriptor_PropertyPathIsNull = "Filter descriptor {0} has no property path.";
        public const string FilteredView_BadFilterKey = "The filter key must be of type {0}, not {1}.";
        public const string FilteredView_ErrorInFilterKeyBindingPath = "Error in the filter key binding path '{0}'.";
        public const string ItemDoesntImplementINotifyPropertyChanged = "The item type does not implement INotifyPropertyChanged.";
        public const string POCO_EntityCollectionExpected = "An entity collection property was expected.";
    }
}
