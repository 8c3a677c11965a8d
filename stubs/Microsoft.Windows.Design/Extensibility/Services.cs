// Stand-in for the Visual Studio designer host API (Microsoft.VisualStudio.DesignTools.Extensibility.Services):
// the model service that tells extensions about items added to or removed from the document.
using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;

namespace Microsoft.VisualStudio.DesignTools.Extensibility.Services
{
    public class ModelChangedEventArgs : EventArgs
    {
        public ModelChangedEventArgs(IEnumerable<ModelItem> itemsAdded) { ItemsAdded = itemsAdded; }
        public IEnumerable<ModelItem> ItemsAdded { get; }
    }

    public class ModelService
    {
        public ModelItem Root { get; set; }
        public event EventHandler<ModelChangedEventArgs> ModelChanged;
        /// <summary>Called by the host after it changed the document.</summary>
        public void OnModelChanged(ModelChangedEventArgs e) => ModelChanged?.Invoke(this, e);
    }
}
