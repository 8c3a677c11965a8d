using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace C1.Win.Gauge.Design
{
    /// <summary>
    /// Provides a designer that can interact with a control designer.
    /// </summary>
    [global::System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [global::SmartAssembly.Attributes.DoNotObfuscateType]
    class C1BulletGraphDesigner : ControlDesigner
	{
        private C1BulletGraph _graph;
        private DesignerActionListCollection _actions;

		/// <summary>
		/// Attaches the designer to the component and registers the About verb; any non-Control
		/// component is rejected.
		/// </summary>
		public override void Initialize(IComponent component)
		{
			base.Initialize (component);

            // This runs after base.Initialize, so a rejected component has already been attached
            // before the exception is thrown.
            if (!(component is Control))
            {
                throw new ArgumentException();
            }

            // A Control that is not a C1BulletGraph leaves _graph null, and the next line then
            // throws.
            _graph = component as C1BulletGraph;
            // The verb caption uses the runtime type name, so derived classes show their own name.
            this.Verbs.Add(new System.ComponentModel.Design.DesignerVerb(GetAboutVerbCaption(_graph.GetType().Name), new EventHandler(AboutBox)));

        }
		
		/// <summary>
		/// Dispose
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			base.Dispose( disposing );
		}

        /// <summary>
        /// Called when a new value for a property is about to be set.
        /// </summary>
        internal bool OnChanging()
        {
            // Get the IComponentChangeService
            if ((_graph != null) && (_graph.Site != null))
            {
                object changeService = _graph.Site.GetService(typeof(IComponentChangeService));
                if (changeService != null)
                {
                    // Raises OnComponentChanging before the value is set, so the host records the
                    // old state of the whole component.
                    try{
                        ((IComponentChangeService)changeService).OnComponentChanging(_graph, null);
                    }
                    catch(Exception ex) {
                        MessageBox.Show(ex.Message, "Microsoft Visual Studio");
                        return false;
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Called when a new value for a property has been set.
        /// </summary>
        internal void OnChanged()
        {
            // Get the IComponentChangeService
            if ((_graph != null) && (_graph.Site != null))
            {
                IComponentChangeService changeService = (IComponentChangeService)_graph.Site.GetService(typeof(IComponentChangeService));
                if (changeService != null)
                {
                    
                    // Notify the change service that the change was completed.
                    try{
                        // Changed is raised after the value is set, with null member and values,
                        // so the host records a change to the whole component.
                        changeService.OnComponentChanged(_graph, null, null, null);
                    }
                    catch(Exception ex) {
                        // A failing notification is shown to the user rather than passed back, so
                        // SetProperty still returns normally.
                        MessageBox.Show(ex.Message, "Microsoft Visual Studio");
                    }
                }
            }
        }

        /// <summary>
        /// Setting goes through the PropertyDescriptor so that undo and serialization see the
        /// change; without a change service nothing is set at all.
        /// </summary>
        internal void SetProperty(string propertyName, object value)
        {
            // Track set operation with IComponentChangeService.
            if ((_graph != null) && OnChanging())
            {
                try
                {
                    // An unknown property name gives a null descriptor, and the call then does
                    // nothing.
                    PropertyDescriptor pd = TypeDescriptor.GetProperties(_graph)[propertyName];
                    if ((pd != null) && (_graph != null))
                    {
                        pd.SetValue(_graph, value);
                        // Track set operation with IComponentChangeService.
                        OnChanged();
                    }
                }
                catch { }
            }
        }

        private void AboutBox(object sender, System.EventArgs e)
        {
            _graph.ShowAboutBox();
        }

        internal static string GetAboutVerbCaption(string name)
        {
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, C1.Win.Gauge.Localization.DesignStrings.Action.StrAboutVerbCaption, name);
        }

        /// <summary>
        /// Provides a list of the links for the Smart Tag menu of the component in the designer.
        /// </summary>
        public override DesignerActionListCollection ActionLists
        {
            get
            {
                // Built once and cached, so the smart-tag panel keeps the same list object for the
                // designer's lifetime.
                if (_actions == null)
                {
                    _actions = new DesignerActionListCollection();
                    _actions.Add(new C1BulletGraphActionList(this));
                }
                return _actions;
            }
        }
    }
}
