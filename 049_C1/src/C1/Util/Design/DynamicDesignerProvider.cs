using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;

namespace C1.Util.Design
{
    /// <summary>
    /// This class is used in conjunction with the DesignerAttributeTypeDescriptor class. 
    /// When the designer asks for the list of attributes of a sited component 
    /// from the same assembly, this provider returns a DesignerAttributeTypeDescriptor, 
    /// giving it an opportunity to replace the designer.
    /// 
    /// The logic for this is in the DesignerAttributeTypeDescriptor class.
    /// </summary>
    internal sealed class DynamicDesignerProvider : TypeDescriptionProvider
    {
        private Type _objectType;

        /// <summary>
        /// The parent provider answers every request this class does not handle itself.
        /// </summary>
        internal DynamicDesignerProvider(Type objectType, TypeDescriptionProvider parent)
            : base(parent)
        {
            this._objectType = objectType;
        }

        public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
        {
            // Only types from the same assembly as the registered type get the wrapping
            // descriptor, so other component types keep their normal attributes.
            if (objectType.Assembly == _objectType.Assembly)
            {
                IComponent comp = instance as IComponent;
                // A component without a site has no host services for resolving the designer type,
                // so it falls through to the parent descriptor.
                if (comp != null && comp.Site != null)
                {
                    return new DesignerAttributeTypeDescriptor(base.GetTypeDescriptor(objectType, instance), comp);
                }
            }

            return base.GetTypeDescriptor(objectType, instance);
        }
    }
}
