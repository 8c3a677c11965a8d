using System;
using System.Collections;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using BELVIVAN.Core;

namespace BELVIVAN.PropertyGrid
{
    /// <summary>
    /// Provides data for the <see cref="CollectionEditor.ValueChanging"/> event.
    /// </summary>
    public class PropertyCommitChangesEventsArgs : CommitChangesEventsArgs
    {
        /// <summary>
        /// Gets the name of the property whose value is changing.
        /// </summary>
        public string PropertyName { get; internal set; }
    }

    /// <summary>
    /// Represents the built-in <see cref="ITypeEditorControl"/> for registering in the <see cref="C1PropertyGrid"/>.
    /// </summary>
    public class CollectionEditor : AdvancedEditor, ITypeEditorControl
    {
        private C1PropertyGrid _parent;
        private PropertyGroup _selectedGroup;
        private string windowHeader;

        #region Fields

        /// <summary>
        /// Identifies the <see cref="EditorStyle"/> Dependency Property.
        /// </summary>
        public static readonly DependencyProperty EditorStyleProperty =
            DependencyProperty.Register("EditorStyle", typeof(Style), typeof(CollectionEditor), null);

        /// <summary>
        /// Identifies the <see cref="SelectorStyle"/> Dependency Property.
        /// </summary>
        public static readonly DependencyProperty SelectorStyleProperty =
            DependencyProperty.Register("SelectorStyle", typeof(Style), typeof(CollectionEditor), null);

        /// <summary>
        /// Identifies the <see cref="CanUserAddItems"/> Dependency Property.
        /// </summary>
        public static readonly DependencyProperty CanUserAddItemsProperty =
            DependencyProperty.Register("CanUserAddItems", typeof(bool), typeof(CollectionEditor), new PropertyMetadata(true));

        /// <summary>
        /// Identifies the <see cref="CanUserRemoveItems"/> Dependency Property.
        /// </summary>
        public static readonly DependencyProperty CanUserRemoveItemsProperty =
            DependencyProperty.Register("CanUserRemoveItems", typeof(bool), typeof(CollectionEditor), new PropertyMetadata(true));

        /// <summary>
        /// Identifies the <see cref="CanUserSortItems"/> Dependency Property.
        /// </summary>
        public static readonly DependencyProperty CanUserSortItemsProperty =
            DependencyProperty.Register("CanUserSortItems", typeof(bool), typeof(CollectionEditor), new PropertyMetadata(true));

        /// <summary>
        /// Gets or sets a value that identifies the style used on the underlying selector.
        /// </summary>
        public Style EditorStyle
        {
            get { return (Style)GetValue(EditorStyleProperty); }
            set { SetValue(EditorStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that identifies the underlying selector.
        /// </summary>
        public Style SelectorStyle
        {
            get { return (Style)GetValue(SelectorStyleProperty); }
            set { SetValue(SelectorStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the user can add new items to the collection.
        /// </summary>
        public bool CanUserAddItems
        {
            get { return (bool)GetValue(CanUserAddItemsProperty); }
            set { SetValue(CanUserAddItemsProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the user can remove items from the collection.
        /// </summary>
        public bool CanUserRemoveItems
        {
            get { return (bool)GetValue(CanUserRemoveItemsProperty); }
            set { SetValue(CanUserRemoveItemsProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the user can reorder items.
        /// </summary>
        public bool CanUserSortItems
        {
            get { return (bool)GetValue(CanUserSortItemsProperty); }
            set { SetValue(CanUserSortItemsProperty, value); }
        }

        #endregion Fields

        /// <summary>
        /// Occurs when the value of the display changed.
        /// </summary>
        public event PropertyChangedEventHandler ValueChanged;

        /// <summary>
        /// Occurs when the value of the display is changing.
        /// </summary>
        public event EventHandler<PropertyCommitChangesEventsArgs> ValueChanging;

        private string _valuePropertyName = "ItemsSource";

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CollectionEditor"/> class.
        /// </summary>
        public CollectionEditor(C1PropertyGrid parent)
        {
            _parent = parent;
            CollectionEditorControl innerEditor = new CollectionEditorControl();
            // The inner control shares the grid's editors and attributes, so list items are edited
            // with the same rules as the grid.
            innerEditor.AvailableEditors = _parent.AvailableEditors;
            innerEditor.PropertyAttributes = _parent.PropertyAttributes;
            innerEditor.MethodAttributes = _parent.MethodAttributes;
            innerEditor.ValueChanging += innerEditor_ValueChanging;
            innerEditor.ValueChanged += innerEditor_ValueChanged;
            // These bindings keep the inner control's look and permissions in step with this
            // wrapper whenever they change later.
            innerEditor.SetBinding(Control.ForegroundProperty, BindingEx.From<CollectionEditor>(new System.Windows.Data.Binding(), this, x => x.Foreground));
            innerEditor.SetBinding(CollectionEditorControl.EditorStyleProperty, BindingEx.From<CollectionEditor>(new System.Windows.Data.Binding(), this, x => x.EditorStyle));
            innerEditor.SetBinding(CollectionEditorControl.SelectorStyleProperty, BindingEx.From<CollectionEditor>(new System.Windows.Data.Binding(), this, x => x.SelectorStyle));
            innerEditor.SetBinding(CollectionEditorControl.CanUserAddItemsProperty, BindingEx.From<CollectionEditor>(new System.Windows.Data.Binding(), this, x => x.CanUserAddItems));
            innerEditor.SetBinding(CollectionEditorControl.CanUserRemoveItemsProperty, BindingEx.From<CollectionEditor>(new System.Windows.Data.Binding(), this, x => x.CanUserRemoveItems));
            innerEditor.SetBinding(CollectionEditorControl.CanUserSortItemsProperty, BindingEx.From<CollectionEditor>(new System.Windows.Data.Binding(), this, x => x.CanUserSortItems));

            Label = BELVIVAN.PropertyGrid.Resources.Resources.AdvancedEditor_Collection;
            Editor = innerEditor;
        }
        #endregion

        #region ITypeEditorControl Members


        /// <summary>
        /// Create A New Intance
        /// </summary>
        public virtual ITypeEditorControl Create()
        {
            // The copy gets its permission flags from this instance but keeps its own link to the
            // parent grid.
            return new CollectionEditor(_parent) { CanUserAddItems = this.CanUserAddItems, CanUserRemoveItems = CanUserRemoveItems, CanUserSortItems = CanUserSortItems };
        }

        /// <summary>
        /// Determines whether the specified type of property is supported.
        /// </summary>
        public virtual bool Supports(PropertyAttribute Property)
        {
            // Any IList is accepted, arrays included.
            return typeof(IList).IsAssignableFrom(Property.PropertyInfo.PropertyType);
        }

        /// <summary>
        /// Attaches to a property control and uses the editor to declare the property's type.
        /// </summary>
        /// <param name="property">A PropertyAttribute instance.</param>
        public virtual void Attach(PropertyAttribute property)
        {
            _selectedGroup = PropertyGroupHelper.InitGroupbyPropertyAttribute(_selectedGroup, property);
            this.Attach(_selectedGroup);
        }

        /// <summary>
        /// Performs the property-specific tasks for attaching to a property control.
        /// </summary>
        public void Attach(PropertyGroup group)
        {
            // Items bind to the inner control rather than to this wrapper, because the list is
            // shown inside the pop-up.
            BindingHelper.BindEditor((CollectionEditorControl)Editor, _valuePropertyName, CollectionEditorControl.ItemsSourceProperty, group, null);
            // The header is computed here and applied again in OnWindowCreated, since a window
            // built later would not pick up style changes.
            windowHeader = string.Format("{0}: {1}", BELVIVAN.PropertyGrid.Resources.Resources.AdvancedEditor_CollectionEditor, group.MemberName);
            Style wStyle = new Style();
            wStyle.TargetType = typeof(BELVIVAN.Docking.C1Window);
            wStyle.Setters.Add(new Setter { Property = BELVIVAN.Core.C1HeaderedContentControl.HeaderProperty, Value =  windowHeader });
            // The style sets MinWidth 400, but OnWindowCreated then sets 500 on the window
            // directly; a local value outranks a style setter, so 500 applies.
            wStyle.Setters.Add(new Setter { Property = System.Windows.Controls.Control.MinWidthProperty, Value = 400 });
            WindowStyle = wStyle;
        }
        /// <summary>
        /// Sets the default value of the editor.
        /// </summary>
        public void SetDefaultValue()
        {
            (this.Editor as CollectionEditorControl).ItemsSource = null;
        }
        /// <summary>
        /// Called when Window is created.
        /// </summary>
        /// <param name="win"></param>
		protected override void OnWindowCreated(BELVIVAN.Docking.C1Window win)
		{
			base.OnWindowCreated(win);
			win.Header = windowHeader;
			win.MinWidth = 500;
			win.MinHeight = 400;
		}
		/// <summary>
		/// Detaches from the property control.
		/// </summary>
		public virtual void Detach(PropertyAttribute property)
        {
            // Editor holds a CollectionEditorControl, not a CollectionEditor, so this cast only
            // succeeds when Editor has been replaced by a CollectionEditor.
            var cp = this.Editor as CollectionEditor;
            if (cp != null)
            {
                cp.ValueChanged -= innerEditor_ValueChanged;
            }
        }

        /// <summary>
        /// Called when the value of the display changed.
        /// </summary>      
        protected void OnValueChanged()
        {
            // _selectedGroup is set only by Attach(PropertyAttribute); an inner change raised
            // before that, or after Attach(PropertyGroup) alone, throws here.
            if (ValueChanged != null)
            {
                ValueChanged(this, new PropertyChangedEventArgs(_selectedGroup.MemberName));
            }
        }

        /// <summary>
        /// Called when the value of the display is changing.
        /// </summary>
        protected void OnValueChanging(CommitChangesEventsArgs args)
        {
            if (ValueChanging != null)
            {
                // Subscribers get a copy; only Cancel is copied back, so edits they make to
                // OldList or NewList are not passed on.
                var e = new PropertyCommitChangesEventsArgs() { PropertyName = _selectedGroup.MemberName, Cancel = args.Cancel, NewList = args.NewList, OldList = args.OldList };
                ValueChanging(this, e);
                // The inner editor reads Cancel after this returns to decide whether to commit the
                // list.
                args.Cancel = e.Cancel;
            }
        }

        /// <summary>
        /// Called when open Button is clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void OnOpenButtonClick(object sender, RoutedEventArgs e)
        {         
            var edt = this.Editor as CollectionEditorControl;
            if (edt != null)
            {
                // Items are reloaded just before the window opens so it shows the source's current
                // list and not a stale one.
                edt.ReloadItems();
            }
            base.OnOpenButtonClick(sender, e);
        }

        private void innerEditor_ValueChanged(object sender, System.EventArgs e)
        {
            OnValueChanged();
        }

        private void innerEditor_ValueChanging(object sender, CommitChangesEventsArgs e)
        {
            OnValueChanging(e);
        }
        #endregion
    }
}
