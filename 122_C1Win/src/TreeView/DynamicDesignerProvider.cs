/*
 * Hooks into TypeDescriptor so that sited components from C1TreeView's assembly get their
 * descriptor wrapped in DesignerAttributeTypeDescriptor, while all other lookups go to the parent
 * provider.
 */
using C1.Win.TreeView.Localization;
using System;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace C1.Win.TreeView
{
    internal sealed class DynamicDesignerProvider : TypeDescriptionProvider
    {
        internal DynamicDesignerProvider(TypeDescriptionProvider parent) : base(parent)
        {
        }

        public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
        {
            if (objectType.Assembly == typeof(C1TreeView).Assembly)
            {
                IComponent component = instance as IComponent;
                // Unsited instances and type-only lookups with a null instance keep the parent
                // descriptor unchanged.
                if (component != null && component.Site != null)
                {
                    return new DesignerAttributeTypeDescriptor(base.GetTypeDescriptor(objectType, instance), component);
                }
            }
            return base.GetTypeDescriptor(objectType, instance);
        }
    }
}
