using System;
using System.ComponentModel.Design;
using Microsoft.DotNet.DesignTools.Designers;
using Microsoft.DotNet.DesignTools.Services;

namespace C1.Win.Design.Server.Designers.Generic
{
    /// <summary>Base of the designers of components (not controls): the host and its change service.</summary>
    internal class C1ComponentDesigner : ComponentDesigner
    {
        protected IDesignerHost Host => GetService<IDesignerHost>();

        protected IComponentChangeService ComponentChangeService => GetService<IComponentChangeService>();

        internal void SetPropertyValue(object value, string propName, string transactionName) => DesignerUtil.SetPropertyValue(Component, value, propName, transactionName);

        internal void InvokePropertyEditor(string propName) => DesignerUtil.InvokePropertyEditor(Component, propName);
    }

    internal partial class C1ParentControlDesigner
    {
        /// <summary>Shows an error through the host.</summary>
        internal void DisplayError(Exception e) => GetService<IUIService>()?.ShowError(e);
    }
}
