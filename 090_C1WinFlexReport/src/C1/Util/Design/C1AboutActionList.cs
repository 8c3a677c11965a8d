/*
 * Supplies a designer smart-tag list with one "About" action for a component. The constructors
 * chain, each adding the optional label, description and designer-verb flag on top of the product
 * object. GetSortedActionItems builds the single item, and invoking it, directly or through the
 * event-handler wrapper, hands the product object to ProviderInfo.ShowAboutBox.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using SmartAssembly.Attributes;

namespace C1.Util.Design
{
    [DoNotObfuscateType]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class C1AboutActionList : DesignerActionList
    {
        private object _c1product;
        private string _display;
        private string _description;

        private const string c_aboutFmt = "About {0}";
        /// <summary>
        /// Defaults to true, so the two shorter constructors also expose the action as a designer
        /// verb.
        /// </summary>
        private readonly bool _includeAsDesignerVerb = true;

        public C1AboutActionList(IComponent component, object c1product)
            : base(component)
        {
            _c1product = c1product;
        }

        public C1AboutActionList(IComponent component, object c1product, string display, string description)
            : this(component, c1product)
        {
            _display = display;
            _description = description;
        }

        public C1AboutActionList(IComponent component, object c1product, string display, string description, bool includeAsDesignerVerb)
            : this(component, c1product, display, description)
        {
            _includeAsDesignerVerb = includeAsDesignerVerb;
        }

        public override DesignerActionItemCollection GetSortedActionItems()
        {
            // Without a product object there is nothing to describe, so the list is null rather
            // than an empty collection.
            if (_c1product == null)
            {
                return null;
            }

            DesignerActionItemCollection items = new DesignerActionItemCollection();
            // Without a custom label the text comes from the runtime type name, e.g. a product of
            // type Widget gives "About Widget".
            string str = string.IsNullOrEmpty(_display)
                ? string.Format(c_aboutFmt, _c1product.GetType().Name)
                : _display;
            // The action is bound by method name, so nameof keeps the item tied to ShowAboutBox if
            // it is renamed; "About" is the item's category.
            items.Add(new DesignerActionMethodItem(this, nameof(this.ShowAboutBox), str, "About", _includeAsDesignerVerb));
            return items;
        }

        public void ShowAboutBoxEventHandler(Object sender, System.EventArgs e)
        {
            ShowAboutBox();
        }

        public void ShowAboutBox()
        {
            Licensing.ProviderInfo.ShowAboutBox(_c1product);
        }
    }
}
