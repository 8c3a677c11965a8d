// The binding classes the Gantt view's storages derive from (MappingInfo, MappingCollectionBase<T>,
// C1BindingSource, BaseStorage<T, TMappingCollection>) are the schedule data layer's: built once in C1.Schedule
// (081_C1WinSchedule/added/C1/Schedule/StorageBinding.cs), where the schedule's own storages derive from them too,
// and used here by name.
