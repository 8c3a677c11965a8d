using System.ComponentModel;
using System.ComponentModel.Design;
using Microsoft.DotNet.DesignTools.Designers;
using Microsoft.DotNet.DesignTools.Services;

namespace C1.Win.Design.Server.Designers.Generic
{
    /// <summary>
    /// Members the schedule's and calendar's designers (208) call: property helpers for objects the control owns
    /// (its theme, data storages and calendar settings), change reports about the control, and error display.
    /// </summary>
    internal partial class C1ControlDesigner
    {
        internal PropertyDescriptorCollection GetProperties(object component) => TypeDescriptor.GetProperties(component);

        /// <summary>
        /// Sets a property of an object the control owns as one named undo step. A sited component reports its own
        /// change to the host; for any other object the change is reported here, with its old and new values.
        /// </summary>
        internal void SetPropertyValue(object target, object value, string propName, string transactionName)
        {
            var property = GetProperty(target, propName);
            using (var transaction = GetService<IDesignerHost>()?.CreateTransaction(transactionName))
            {
                if (target is IComponent component && component.Site != null)
                    property.SetValue(target, value);
                else
                {
                    var changeService = GetService<IComponentChangeService>();
                    var oldValue = property.GetValue(target);
                    changeService?.OnComponentChanging(target, property);
                    property.SetValue(target, value);
                    changeService?.OnComponentChanged(target, property, oldValue, value);
                }
                transaction?.Commit();
            }
        }

        /// <summary>Reports the control (or one member, when given) changed, without values.</summary>
        internal void RaiseComponentChanged(PropertyDescriptor property) => RaiseComponentChanged(property, null, null);

        /// <summary>Shows an error message through the host.</summary>
        internal void DisplayError(string message) => GetService<IUIService>()?.ShowError(message);
    }
}
