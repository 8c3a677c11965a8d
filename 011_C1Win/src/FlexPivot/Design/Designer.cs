using C1.Win.FlexPivot.Localization;
using C1.Win.FlexPivot.Design;
using C1.Win.FlexPivot.Slicer.Localization;
using SmartAssembly.Attributes;
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data.SqlClient;
using System.Drawing.Design;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.FlexPivot.Design
{
    /// <summary>
    /// Implements designer for the <see cref="C1FlexPivotSlicer"/> component.
    /// </summary>
    public sealed class C1FlexPivotSlicerDesigner : ControlDesigner
    {
        private DesignerActionListCollection _actions;

        public override void Initialize(IComponent component)
        {
            // The base call comes first so Component is set before verbs and action lists use it.
            base.Initialize(component);

            String AboutText = String.Format(Localization.DesignStrings.About, component.GetType().Name);
            Verbs.Add(new DesignerVerb(AboutText, ShowAboutBox));

            _actions = new DesignerActionListCollection();
            _actions.Add(new C1FlexPivotPageDesignerActionList(component));
        }

        public override DesignerActionListCollection ActionLists
        {
            get { return _actions; }
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private void ShowAboutBox(object sender, EventArgs e)
        {
            // GetMethod(string) finds only public methods and throws if the name is overloaded.
            // Invoke with null arguments requires the method to take no parameters. If no such
            // method exists, nothing happens.
            MethodInfo method = Component.GetType().GetMethod("ShowAboutBox");
            if(method != null)
                method.Invoke(Component, null);
        }

        [Obfuscation(Exclude = true, ApplyToMembers = true)]
        [DoNotObfuscateType]
        internal class C1FlexPivotPageDesignerActionList : DesignerActionList, IFlexPivotDataSource
        {
            /// <summary>
            /// Reference to DesignerActionItemCollection object.
            /// </summary>
            DesignerActionItemCollection _actions;

            /// <summary>
            /// Constructor.
            /// </summary>
            /// <param name="component"></param>
            public C1FlexPivotPageDesignerActionList(IComponent component)
                : base(component)
            {
                // Each property item's name must match a public property of this class, and its
                // category string must match a header item's category for it to show under that
                // header.
                _actions = new DesignerActionItemCollection();

                _actions.Add(new DesignerActionHeaderItem(Slicer.Localization.DesignStrings.Data, "Data"));
                _actions.Add(new DesignerActionPropertyItem("DataSource", Localization.DesignStrings.DataSource, "Data"));
                _actions.Add(new DesignerActionPropertyItem("FieldName", Slicer.Localization.DesignStrings.FieldName, "Data"));


                _actions.Add(new DesignerActionHeaderItem(Slicer.Localization.DesignStrings.Behavior, "Behavior"));
                _actions.Add(new DesignerActionPropertyItem("SortOrder", Slicer.Localization.DesignStrings.SortOrder, "Behavior"));
                _actions.Add(new DesignerActionPropertyItem("MultiSelect", Slicer.Localization.DesignStrings.MultiSelect, "Behavior"));

                _actions.Add(new DesignerActionHeaderItem(Slicer.Localization.DesignStrings.Appearance, "Appearance"));
                _actions.Add(new DesignerActionPropertyItem("ShowHeader", Slicer.Localization.DesignStrings.ShowHeader, "Appearance"));
                _actions.Add(new DesignerActionPropertyItem("ShowCheckBoxes", Slicer.Localization.DesignStrings.ShowCheckBoxes, "Appearance"));

                _actions.Add(new DesignerActionHeaderItem(Slicer.Localization.DesignStrings.HeaderButtons, "Header"));
                _actions.Add(new DesignerActionPropertyItem("ShowMultiSelect", Slicer.Localization.DesignStrings.ShowMultiSelect, "Header"));
                _actions.Add(new DesignerActionPropertyItem("ShowSort", Slicer.Localization.DesignStrings.ShowSort, "Header"));
                _actions.Add(new DesignerActionPropertyItem("ShowClear", Slicer.Localization.DesignStrings.ShowClear, "Header"));

                string aboutText = String.Format(Localization.DesignStrings.About, component.GetType().Name);

                // DesignerActionMethodItem finds "ShowAboutBox" on this list by name, so renaming
                // that method breaks this entry. The "Information" category has no header item.
                _actions.Add(new DesignerActionMethodItem(this, "ShowAboutBox", aboutText, "Information"));
            }

            public override DesignerActionItemCollection GetSortedActionItems()
            {
                return this._actions;
            }

            public string Text
            {
                get { return (string)GetProperty("Text"); }
                set { SetProperty("Text", value); }
            }
            public bool ShowHeader
            {
                get { return (bool)GetProperty("ShowHeader"); }
                set { SetProperty("ShowHeader", value); }
            }
            public bool ShowCheckBoxes
            {
                get { return (bool)GetProperty("ShowCheckBoxes"); }
                set { SetProperty("ShowCheckBoxes", value); }
            }
            public bool ShowSelectAll
            {
                get { return (bool)GetProperty("ShowSelectAll"); }
                set { SetProperty("ShowSelectAll", value); }

            }
            public bool MultiSelect
            {
                get { return (bool)GetProperty("MultiSelect"); }
                set { SetProperty("MultiSelect", value); }
            }
            /// <summary>
            /// The cast requires the component's SortOrder property to have exactly this type.
            /// </summary>
            public System.Data.SqlClient.SortOrder SortOrder
            {
                get { return (System.Data.SqlClient.SortOrder)GetProperty("SortOrder"); }
                set { SetProperty("SortOrder", value); }
            }
            public bool ShowMultiSelect
            {
                get { return (bool)GetProperty("ShowMultiSelect"); }
                set { SetProperty("ShowMultiSelect", value); }
            }
            public bool ShowSort
            {
                get { return (bool)GetProperty("ShowSort"); }
                set { SetProperty("ShowSort", value); }
            }
            public bool ShowClear
            {
                get { return (bool)GetProperty("ShowClear"); }
                set { SetProperty("ShowClear", value); }
            }

            /// <summary>
            /// The editor reads DataSource by casting context.Instance to IFlexPivotDataSource,
            /// which this class implements for that reason.
            /// </summary>
            [Editor(typeof(C1FlexPivotFieldNameEditor), typeof(UITypeEditor))]
            public string FieldName
            {
                get { return (string)GetProperty("FieldName"); }
                set { SetProperty("FieldName", value); }
            }

            /// <summary>
            /// The property grid takes attributes from the C1FlexPivotPanel type for this property.
            /// </summary>
            [AttributeProvider(typeof(C1FlexPivotPanel))]
            public C1FlexPivotPanel DataSource
            {
                get { return (C1FlexPivotPanel)GetProperty("DataSource"); }
                set { SetProperty("DataSource", value); }
            }

            /// <summary>
            /// Helper method to retrieve the Component property value.
            /// </summary>
            /// <param name="propName">The name of the property.</param>
            /// <returns>The value of the property.</returns>
            private object GetProperty(string propName)
            {
                // The property must exist on the component. For an unknown name the indexer
                // returns null and the next line throws.
                PropertyDescriptor prop = TypeDescriptor.GetProperties(Component)[propName];
                return prop.GetValue(Component);
            }

            /// <summary>
            /// Helper method to set the value of the Component property.
            /// </summary>
            /// <param name="propName">The name of the property.</param>
            /// <param name="value">The value to set.</param>
            private void SetProperty(string propName, object value)
            {
                PropertyDescriptor prop = TypeDescriptor.GetProperties(Component)[propName];

                // Raising changing and changed around SetValue lets the designer record the change
                // for undo and mark the document modified. The old and new values are passed as
                // null.
                IComponentChangeService s = Component.Site.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
                s.OnComponentChanging(Component, prop);

                prop.SetValue(Component, value);
                s.OnComponentChanged(Component, prop, null, null);
            }

            private void ShowAboutBox()
            {
                MethodInfo method = Component.GetType().GetMethod("ShowAboutBox");
                if (method != null)
                    method.Invoke(Component, null);
            }
        }
    }

    /// <summary>
    /// Implements editor for the C1FlexPivotSlicer FieldName property.
    /// </summary>
    [ToolboxItem(false)]
    public class C1FlexPivotFieldNameEditor : UITypeEditor
    {
        /// <summary>
        /// IWindowsFormsEditorService service used in editing the value.
        /// </summary>
        IWindowsFormsEditorService _editorService = null;

        /// <summary>
        /// context.Instance must implement IFlexPivotDataSource, or the cast throws.
        /// </summary>
        private C1FlexPivotPanel GetDataSource(ITypeDescriptorContext context)
        {
            return ((IFlexPivotDataSource)context.Instance).DataSource;
        }

        // method that let designer know if it must show drop down button (<drop down> option)
        // see method definition here (http://msdn2.microsoft.com/en-us/library/ms251195.aspx)
        /// <summary>
        /// Override of EditStyle property to return a value that
        /// tells the designer that this editor uses a drop-down.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext to use.</param>
        /// <returns>A value that indicates DropDown.</returns>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        /// <summary>
        /// Override of EditValue method that builds a list of the field names 
        /// of the pivot engine and displays 
        /// them in a ListBox.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext to use.</param>
        /// <param name="provider">A service provider list.</param>
        /// <param name="value">An object representing the current value.</param>
        /// <returns>An object representing the (possibly) updated value.</returns>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // first, retrieve the editor service and store it in the field
            _editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

            // build a simple list box
            ListBox lb = new ListBox();
            lb.SelectionMode = SelectionMode.One;
            lb.SelectedValueChanged += new EventHandler(OnListBoxSelectedValueChanged);

            var ds = GetDataSource(context);
            var fields = ds?.PivotEngine?.Fields;

            // With no data source, engine or fields, the list stays empty and the original value
            // is returned.
            if (fields != null && fields.Count > 0)
            {
                // Names are sorted with the current culture's string order. IndexOf gives -1 when
                // the current value is missing or null, which leaves nothing selected.
                var items = fields.Select(x => x.Name).OrderBy(x => x).ToArray();
                lb.Items.AddRange(items);
                lb.SelectedIndex = Array.IndexOf(items, value);
            }
            // use the editor service to show the listbox
            _editorService.DropDownControl(lb);
            // A null selection means the drop-down closed without a pick, so the original value is
            // kept.
            if (lb.SelectedItem == null)
                // no selection made, return original value
                return value;
            // return selected value
            return lb.SelectedItem;
        }

        /// <summary>
        /// Call when the value is selected by means of the ListBox.
        /// </summary>
        /// <param name="sender">The calling object.</param>
        /// <param name="e">An EventArgs that contains the event data.</param>
        private void OnListBoxSelectedValueChanged(object sender, EventArgs e)
        {
            // close the drop down as soon as something is clicked
            _editorService.CloseDropDown();
        }
    }
}
