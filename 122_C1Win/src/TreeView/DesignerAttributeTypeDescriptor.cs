/*
 * Wraps a parent type descriptor and rewrites its attribute list. Each DesignerAttribute whose
 * base type name starts with the IDesigner interface name is checked against the component site's
 * type-resolution service. If that service cannot resolve the designer type, the attribute is
 * swapped for a plain ControlDesigner attribute. Other attributes pass through in their original
 * order.
 */
using C1.Win.TreeView.Localization;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace C1.Win.TreeView
{
    internal sealed class DesignerAttributeTypeDescriptor : CustomTypeDescriptor
    {
        private IServiceProvider _provider;

        internal DesignerAttributeTypeDescriptor(ICustomTypeDescriptor parent, IComponent component) : base(parent)
        {
            // With no component or no site, _provider stays null, so no service is found and every
            // attribute is kept as is.
            if (component != null)
            {
                _provider = component.Site;
            }
        }

        public override AttributeCollection GetAttributes()
        {
            AttributeCollection attributes = base.GetAttributes();
            List<Attribute> list = new List<Attribute>();
            foreach (Attribute attribute in attributes)
            {
                DesignerAttribute designer = attribute as DesignerAttribute;
                if (designer != null &&
                    designer.DesignerBaseTypeName.StartsWith("System.ComponentModel.Design.IDesigner"))
                {
                    ITypeResolutionService service = null;
                    if (_provider != null)
                    {
                        service = (ITypeResolutionService)
                            _provider.GetService(typeof(ITypeResolutionService));
                    }
                    // A missing service does not count as an unresolved type; only a service that
                    // returns null for the name causes the swap.
                    if (service != null && service.GetType(designer.DesignerTypeName) == null)
                    {
                        DesignerAttribute designerAttribute =
                            new DesignerAttribute("System.Windows.Forms.Design.ControlDesigner, System.Design");
                        list.Add(designerAttribute);
                        continue;
                    }
                }
                list.Add(attribute);
            }
            return new AttributeCollection(list.ToArray());
        }
    }
}
