// The framework's control designer base the ribbon designer derives from (C1.Framework.Design), in no
// part: the WinForms control designer, with the inheritance lookup and the new-component defaults the
// component designer does (Mono's System.Design leaves both unimplemented).
namespace C1.Framework.Design
{
    using System.Collections;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Windows.Forms;

    internal class ControlDesigner : System.Windows.Forms.Design.ControlDesigner
    {
        private InheritanceAttribute _inheritanceAttribute;

        /// <summary>How the control is inherited from a base form: asked of the host's inheritance service, NotInherited without one.</summary>
        protected override InheritanceAttribute InheritanceAttribute
        {
            get
            {
                if (_inheritanceAttribute == null)
                {
                    IInheritanceService service = (IInheritanceService)GetService(typeof(IInheritanceService));
                    _inheritanceAttribute = service != null ? service.GetInheritanceAttribute(Component) : InheritanceAttribute.Default;
                }
                return _inheritanceAttribute;
            }
        }

        /// <summary>
        /// A control dropped from the toolbox: placed on the parent the host names (defaultValues["Parent"]),
        /// and its Text, when it shows one, set to its site name.
        /// </summary>
        public override void InitializeNewComponent(IDictionary defaultValues)
        {
            Control parent = defaultValues == null ? null : defaultValues["Parent"] as Control;
            if (parent != null && Control.Parent == null)
            {
                parent.Controls.Add(Control);
            }
            ISite site = Component.Site;
            PropertyDescriptor text = TypeDescriptor.GetProperties(Component)["Text"];
            if (site != null && text != null && text.PropertyType == typeof(string) && !text.IsReadOnly && text.IsBrowsable)
            {
                text.SetValue(Component, site.Name);
            }
        }
    }
}
