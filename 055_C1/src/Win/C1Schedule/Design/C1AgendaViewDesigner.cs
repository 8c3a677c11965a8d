/*
 * Provides design-time support for the agenda view control: a ControlDesigner that supplies
 * smart-tag panels and trims the Properties window. Each panel is a DesignerActionList whose
 * public properties forward, by property name, to the same-named property on the designed control
 * through TypeDescriptor, so a panel edit is applied as an ordinary property change on that
 * control. The names used must match the control's public properties exactly; an unknown name
 * makes the descriptor lookup return null and the following get or set throws.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq;
using System.Windows.Forms.Design;

namespace C1.Win.C1Schedule.Design
{
    internal class C1AgendaViewDesigner : ControlDesigner
    {

        /// <summary>
        /// Built on first request and then cached, so every later call returns the same collection
        /// and the same list objects.
        /// </summary>
        private DesignerActionListCollection _actions;
        
        public override DesignerActionListCollection ActionLists
        {
            get
            {
                if (_actions == null)
                {
                    // The order of the Add calls is the order in which the panels appear in the
                    // smart tag.
                    _actions = new DesignerActionListCollection();
                    // 1. Table 
                    _actions.Add(new TableDesignerActionList(Control));
                    // 2. AgendaView
                    _actions.Add(new AgendaViewActionList(Control));
                    // 3. Localization
                    _actions.Add(new C1.Win.Localization.Design.LocalizeActionList(Control, this));
                    // 4. About
                    _actions.Add(new AboutActionList(Control));
                }
                return _actions;
            }
        }

        protected override void PreFilterProperties(System.Collections.IDictionary properties)
        {
            // The base call runs first so the dictionary already holds the control's properties
            // before the filter removes an entry from it.
            base.PreFilterProperties(properties);
            new DesignPropertyFilter().RemoveSelectionMode(properties);
        }
    }

    internal class AboutActionList : DesignerActionList
    {
        private readonly System.Windows.Forms.Control _control;
        private readonly string _aboutTitle;

        /// <summary>
        /// The title is formatted once, from the runtime type name of the control, and reused each
        /// time the items are requested.
        /// </summary>
        internal AboutActionList(System.Windows.Forms.Control control) : base(control)
        {
            _control = control;
            _aboutTitle = string.Format(Localization.DesignStrings.About.AboutFmt, control.GetType().Name);
        }

        public override DesignerActionItemCollection GetSortedActionItems()
        {
            DesignerActionItemCollection items = new DesignerActionItemCollection();

            // The final true also exposes the item as a designer verb, so About is reachable from
            // the control's context menu as well as the smart tag.
            items.Add(new DesignerActionMethodItem(this, nameof(ShowAboutBox), _aboutTitle, "About", true));

            return items;
        }

        public void ShowAboutBox()
        {
            C1.Util.Licensing.ProviderInfo.ShowAboutBox(_control);
        }
    }

    /// <summary>
    /// Shared base for the property-based panels: it reads and writes properties of the control it
    /// was created for, looked up by name at each call.
    /// </summary>
    internal class PropertyActionListBase : DesignerActionList
    {
        private readonly System.Windows.Forms.Control _control;

        internal PropertyActionListBase(System.Windows.Forms.Control control)
            : base(control)
        {
            this._control = control;
        }

        /// <summary>
        /// Looks the property up on any object, not only the designed control; returns null when no
        /// property has that name.
        /// </summary>
        protected System.ComponentModel.PropertyDescriptor GetPropertyDescriptor(object obj, string propname)
        {
            return System.ComponentModel.TypeDescriptor.GetProperties(obj)[propname];
        }

        protected object GetPropertyValue(string propname)
        {
            // The descriptor is fetched on every read, so nothing is cached between calls.
            System.ComponentModel.PropertyDescriptor propertyDescriptor = System.ComponentModel.TypeDescriptor.GetProperties((object)this._control)[propname];
            return propertyDescriptor.GetValue((object)this._control);
        }

        protected void SetProperty(string propname, object val)
        {
            this.SetProperty((object)this._control, propname, val);
        }

        protected void SetProperty(object obj, string propname, object val)
        {
            System.ComponentModel.PropertyDescriptor propertyDescriptor = this.GetPropertyDescriptor(obj, propname);
            // Setting through the descriptor rather than assigning the property directly lets the
            // designer host see the change.
            propertyDescriptor.SetValue(obj, val);
        }

        /// <summary>
        /// True when the property declared on the control's type carries no BrowsableAttribute of
        /// its own (inherited attributes are not searched because of the false argument); the
        /// attribute's value is not checked, so [Browsable(true)] also gives false. A missing
        /// property makes GetProperty return null and this call throw.
        /// </summary>
        protected bool IsNotBrowsable(string propname)
        {
            return !this._control.GetType().GetProperty(propname).GetCustomAttributes(typeof(System.ComponentModel.BrowsableAttribute), false).Any<object>();
        }
    }

    internal class AgendaViewActionList : PropertyActionListBase
    {
        private readonly System.Windows.Forms.Control _control;
        internal AgendaViewActionList(System.Windows.Forms.Control control)
          : base(control)
        {
            _control = control;
        }

        public override DesignerActionItemCollection GetSortedActionItems()
        {
            DesignerActionItemCollection items = new DesignerActionItemCollection();

            // The first argument must name a public property of this list; the second is the label
            // shown, here the same text as the property name.
            items.Add(new DesignerActionPropertyItem("ViewType", nameof(ViewType), "Behavior"));            
            items.Add(new DesignerActionPropertyItem("ShowEmptyDays", nameof(ShowEmptyDays), "Behavior"));

            return items;
        }

        public AgendaViewType ViewType
        {
            // The boxed value is unboxed, so the control's ViewType must be exactly of type
            // AgendaViewType.
            get { return (AgendaViewType)this.GetPropertyValue("ViewType"); }
            set { this.SetProperty("ViewType", value); }
        }

        public bool ShowEmptyDays
        {
            get { return (bool)this.GetPropertyValue("ShowEmptyDays"); }
            set { this.SetProperty("ShowEmptyDays", value); }
        }
    }

    internal class TableDesignerActionList : PropertyActionListBase
    {
        private readonly System.Windows.Forms.Control _control;
        internal TableDesignerActionList(System.Windows.Forms.Control control)
          : base(control)
        {
            _control = control;
        }

        public override DesignerActionItemCollection GetSortedActionItems()
        {
            DesignerActionItemCollection items = new DesignerActionItemCollection();

            // Schedule is grouped under Behavior and VisualStyle under Appearance in the panel.
            items.Add(new DesignerActionPropertyItem("Schedule", nameof(Schedule), "Behavior"));
            items.Add(new DesignerActionPropertyItem("VisualStyle", nameof(VisualStyle), "Appearance"));

            // The two grid options are offered here only when IsNotBrowsable returns true for
            // them, with labels taken from the localized design strings.
            if (this.IsNotBrowsable("AllowDragging"))
            {
                items.Add(new DesignerActionPropertyItem("AllowDragging", Localization.DesignStrings.Misc.EnableColumnReordering, "Behavior"));
            }
            if (this.IsNotBrowsable("AllowFiltering"))
            {
                items.Add(new DesignerActionPropertyItem("AllowFiltering", Localization.DesignStrings.Misc.EnableColumnFiltering, "Behavior"));
            }

            return items;
        }


        public C1.Win.C1Schedule.C1Schedule Schedule
        {
            get { return (C1Schedule)this.GetPropertyValue("Schedule"); }
            set { this.SetProperty("Schedule", value); }
        }

        public C1.Win.C1FlexGrid.VisualStyle VisualStyle
        {
            get { return (C1.Win.C1FlexGrid.VisualStyle)this.GetPropertyValue("VisualStyle"); }
            set { this.SetProperty("VisualStyle", value); }
        }

        public C1.Win.C1FlexGrid.AllowDraggingEnum AllowDragging
        {
            get { return (C1.Win.C1FlexGrid.AllowDraggingEnum)this.GetPropertyValue("AllowDragging"); }
            set { this.SetProperty("AllowDragging", value); }
        }

        public bool AllowFiltering
        {
            get { return (bool)this.GetPropertyValue("AllowFiltering"); }
            set { this.SetProperty("AllowFiltering", value); }
        }

    }

    /// <summary>
    /// Reads and writes the control's properties through its own private helpers rather than
    /// PropertyActionListBase; GetSortedActionItems returns an empty collection, so this list adds
    /// no items to a panel.
    /// </summary>
    internal class AgendaActionList : DesignerActionList
    {
        private readonly System.Windows.Forms.Control _control;
        internal AgendaActionList(System.Windows.Forms.Control control)
            : base(control)
        {
            _control = control;
        }

        public override DesignerActionItemCollection GetSortedActionItems()
        {
            DesignerActionItemCollection items = new DesignerActionItemCollection();
            return items;
        }
        public C1.Win.C1FlexGrid.AllowDraggingEnum AllowDragging
        {
            get { return (C1.Win.C1FlexGrid.AllowDraggingEnum)this.GetPropertyValue("AllowDragging"); }
            set { this.SetProperty("AllowDragging", value); }
        }
        private System.ComponentModel.PropertyDescriptor GetProperty(object obj, string propname)
        {
            return TypeDescriptor.GetProperties(obj)[propname];
        }
        /// <summary>
        /// Same lookup as the base helper: an unknown name yields a null descriptor and GetValue
        /// then throws.
        /// </summary>
        private object GetPropertyValue(string propname)
        {
            PropertyDescriptor pd = TypeDescriptor.GetProperties(_control)[propname];
            return pd.GetValue(_control);
        }
        private void SetProperty(string propname, object val)
        {
            this.SetProperty(_control, propname, val);
        }
        /// <summary>
        /// Resolves the descriptor on the given object and assigns through it, so the designer host
        /// sees the change.
        /// </summary>
        private void SetProperty(object obj, string propname, object val)
        {
            PropertyDescriptor pd = GetProperty(obj, propname);
            pd.SetValue(obj, val);
        }
    }
}
