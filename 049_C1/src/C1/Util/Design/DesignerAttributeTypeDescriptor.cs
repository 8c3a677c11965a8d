using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;


namespace C1.Util.Design
{
    using C1.Win.C1FlexGrid.Classic;
    using System.Windows.Forms;

    /// <summary>
    /// This ICustomTypeDescriptor implementation passes requests to 
    /// another ICustomTypeDescriptor, and overrides GetAttributes
    /// if the attribute collection contains a DesignerAttribute.
    /// 
    /// This is used in conjunction with DynamicDesignerProvider. When the
    /// designer asks for the list of attributes, DesignerAttributeTypeDescriptor
    /// is called, giving it an opportunity to replace the designer. If the 
    /// designer type cannot be resolved by the host and the component is a control, 
    /// the standard control designer is used instead.
    /// </summary>
    internal sealed class DesignerAttributeTypeDescriptor : CustomTypeDescriptor
    {
        private IServiceProvider _provider;
        private IComponent _component;

        internal DesignerAttributeTypeDescriptor(ICustomTypeDescriptor parent, IComponent component)
            : base(parent)
        {
            if (component != null)
            {
                _component = component;
                _provider = component.Site;
            }
        }

        public override AttributeCollection GetAttributes()
        {
            AttributeCollection attributes = base.GetAttributes();
            List<Attribute> attrList = new List<Attribute>();

            foreach (Attribute attr in attributes)
            {
                DesignerAttribute desAttribute = attr as DesignerAttribute;
                if (desAttribute != null)
                {
                    // Only designer attributes whose base type is IDesigner are checked; others,
                    // such as root designers, pass through unchanged.
                    if (desAttribute.DesignerBaseTypeName.StartsWith("System.ComponentModel.Design.IDesigner"))
                    {
                        ITypeResolutionService tr = null;

                        // _provider may be null when the component has no site
                        if (_provider != null)
                        {
                            tr = (ITypeResolutionService)_provider.GetService(typeof(ITypeResolutionService));
                        }

                        // The designer is replaced only when the host's type resolver exists and
                        // returns null for the named type, and only for controls, since
                        // ControlDesigner cannot design a plain component.
                        if (tr != null && tr.GetType(desAttribute.DesignerTypeName) == null && _component is Control)
                        {                            
                            // ControlDesigner is named as an assembly-qualified string, not a
                            // type, so resolution is left to the host.
                            DesignerAttribute a = new DesignerAttribute("System.Windows.Forms.Design.ControlDesigner, System.Design");
                            attrList.Add(a);

                            // Skip adding the original attribute so the collection holds just one
                            // designer attribute.
                            continue;
                        }
                    }
                }

                attrList.Add(attr);
            }

            // A new collection is returned each call; attribute order is kept except for the
            // replaced entry.
            return new AttributeCollection(attrList.ToArray());
        }
    }
}
