using System.ComponentModel;
using Microsoft.DotNet.DesignTools.Designers;
using Microsoft.DotNet.DesignTools.Services;

namespace C1.Win.Design.Server.Designers.Generic
{
    internal partial class C1ParentControlDesigner
    {
        /// <summary>
        /// Opens the editor of a property of an object the control owns (a template, a group), as the property
        /// grid's "..." button does when that object is selected.
        /// </summary>
        internal void InvokeComponentPropertyEditor(object component, string propName)
            => GetService<IPropertyEditorService>()?.EditProperty(component, TypeDescriptor.GetProperties(component)[propName]);

        /// <summary>Shows an error message through the host.</summary>
        internal void DisplayError(string message) => GetService<IUIService>()?.ShowError(message);
    }
}
