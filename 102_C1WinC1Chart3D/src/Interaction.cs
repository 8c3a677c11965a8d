using System.ComponentModel;
using C1.Util.Localization;

namespace C1.Win.C1Chart3D
{
	/// <summary>
	/// Defines behavior for interacting with the chart.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Interaction
	{
		private Chart3DView m_view;
		private ActionCollection _actions;

        internal Chart3DView View
        {
            set
            {
                m_view = value;
                // Reading Actions may create the collection, and that creation already receives
                // the new view.
                Actions.View = value;
            }
            get { return m_view; }
        }

		/// <summary>
        /// Gets or sets whether the chart interaction is enabled. 
		/// </summary>
		[C1Description("Gets or sets whether the chart interaction is enabled.")]
		[DefaultValue(false)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool Enabled
		{
			// With no view attached, this reads false and writes are ignored.
			get { return m_view == null ? false : m_view.IsInteractive; }
			set { if (m_view != null) m_view.IsInteractive = value; }
		}

		/// <summary>
        /// Gets the collection of actions. 
		/// </summary>
		[C1Description("Gets the collection of actions.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ActionCollection Actions
		{
			get
			{
				// Created on first access with whatever view is attached at that moment, which may
				// still be null.
				if (_actions == null)
					_actions = new ActionCollection(m_view);
				return _actions;
			}
		}
	}
}
