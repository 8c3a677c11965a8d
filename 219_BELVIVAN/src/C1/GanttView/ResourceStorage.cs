using System.Collections.Generic;

using C1.Schedule;
using BELVIVAN.GanttView;

namespace C1.GanttView
{
    /// <summary>
    /// Allows customization of resource bindings, if source is not generic database
    /// enough to use <see cref="C1.GanttView.StorageComponent.Resources"/> directly
    /// and it does not provide easy filtering capabilities without data source modification.
    /// </summary>
    public class ResourceStorage : BaseStorage<Resource, ResourceMappingCollection>, IMappingCollection
    {
        /// <summary>
        /// Initializes a new instance of the ResourceStorage class.
        /// </summary>
        protected internal ResourceStorage(StorageComponent storage, RenvaLin control) : base(storage)
        {
            // Binds straight to the project's own Resources collection, so items read from the
            // source are the resources the control uses.
            Objects = control.Project.Resources;
        }

        #region IMappingCollection Members
        Dictionary<MappingInfo, string> IMappingCollection.Captions
        {
            get { return Mappings.Captions; }
        }
        string IMappingCollection.Caption
        {
            // This fixed caption is not localized, unlike the field captions.
            get { return "Resource"; }
        }
        #endregion
    }
}
