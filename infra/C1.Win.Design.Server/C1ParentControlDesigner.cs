using System.ComponentModel;
using System.ComponentModel.Design;
using Microsoft.DotNet.DesignTools.Designers;
using Microsoft.DotNet.DesignTools.Services;

namespace C1.Win.Design.Server.Designers.Generic
{
    /// <summary>Base of the designers of controls that hold child controls, with the property helpers of the other bases.</summary>
    internal partial class C1ParentControlDesigner : ParentControlDesigner
    {
        protected IComponentSelectionService SelectionService => GetService<IComponentSelectionService>();

        internal PropertyDescriptor GetProperty(object component, string name) => DesignerUtil.GetProperty(component, name);

        internal void SetPropertyValue(object value, string propName, string transactionName)
            => DesignerUtil.SetPropertyValue(Component, value, propName, transactionName);

        internal void RaiseComponentChanging(object component, PropertyDescriptor property)
            => GetService<IComponentChangeService>()?.OnComponentChanging(component, property);

        internal void RaiseComponentChanged(object component, PropertyDescriptor property)
            => DesignerUtil.RaiseComponentChanged(Component, component, property);

        internal void InvokePropertyEditor(string propName) => DesignerUtil.InvokePropertyEditor(Component, propName);
    }
}
