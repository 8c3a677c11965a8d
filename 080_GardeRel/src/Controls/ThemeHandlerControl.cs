using System.ComponentModel;
using System.Windows.Forms;
using GardeRel.Classes;
using C1.Win.C1Themes;

namespace GardeRel.Controls
{
    /// <summary>
    /// Base class for editor user controls.
    /// </summary>
	public partial class ThemeHandlerControl : UserControl
	{
        /// <summary>
        /// Default constructor.
        /// </summary>
        public ThemeHandlerControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Increases the update lock counter.
        /// </summary>
        protected void BeginUpdate()
        {
            // Calls nest: each BeginUpdate needs one matching EndUpdate. After two BeginUpdate
            // calls and one EndUpdate, UpdateLocked is still true.
            _updateCount++;
        }
        protected void EndUpdate()
        {
            _updateCount--;
        }
        protected bool UpdateLocked
        {
            get { return _updateCount != 0; }
        }

        /// <summary>
        /// Attaches inner event handlers to specified handler.
        /// </summary>
        /// <param name="handler">The ThemeHandler to attach.</param>
        protected virtual void AttachHandlerEvents(ThemeHandler handler)
        {
            // A null handler is ignored, so the Handler setter can pass the old or new value
            // without checking it.
            if (handler != null)
            {
                handler.AfterThemeAction += OnAfterThemeAction;
                handler.BeforeThemeAction += OnBeforeThemeAction;
            }
        }

        /// <summary>
        /// Detaches inner event handlers from specified handler.
        /// </summary>
        /// <param name="handler">The ThemeHandler to detach.</param>
        protected virtual void DetachHandlerEvents(ThemeHandler handler)
        {
            if (handler != null)
            {
                handler.AfterThemeAction -= OnAfterThemeAction;
                handler.BeforeThemeAction -= OnBeforeThemeAction;
            }
        }

        /// <summary>
        /// Inner ThemeHandler.AfterThemeAction handler.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void OnAfterThemeAction(ThemeHandler sender, ThemeActionEventArgs e)
        { }

        /// <summary>
        /// Inner ThemeHandler.BeforeThemeAction handler.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void OnBeforeThemeAction(ThemeHandler sender, ThemeActionEventArgs e)
        { } 

        /// <summary>
        /// Called when Handler property changed.
        /// </summary>
        protected virtual void OnHandlerChanged()
        {}

        /// <summary>
        /// Called when Active property changed.
        /// </summary>
        protected virtual void OnActiveChanged()
        {}

        /// <summary>
        /// Gets or sets ThemeHandler on which this control operates.
        /// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ThemeHandler Handler
		{
			get
			{
				return _handler;		
			}
            set
            {
                if (_handler == value)
                    return;
                // Events are detached from the old handler before the field changes, so it stops
                // calling into this control. OnHandlerChanged runs after the new handler is
                // attached, so overrides already see the new Theme.
                DetachHandlerEvents(_handler);
                _handler = value;
                AttachHandlerEvents(_handler);
                OnHandlerChanged();
            }
		}

        /// <summary>
        /// Gets the current C1Theme instance in embedded Handler.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public C1Theme Theme
        {
            get 
            {
                // This is null whenever no handler is set.
                return _handler != null ? _handler.Theme : null; 
            }
        }

        /// <summary>
        /// Gets or sets value indicating if this control is visible to user.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Active { 
            get { return _active; }
            set
            {
                // OnActiveChanged runs only on a real change, never when the same value is
                // assigned again.
                if (_active == value)
                    return;
                _active = value;
                OnActiveChanged();
            }
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                // Clearing Handler detaches the events so the handler stops referencing this
                // control. Exceptions from overridden detach or change code are swallowed so that
                // the components are still disposed.
                this.Handler = null;
            }
            catch { }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private ThemeHandler _handler;
        private bool _active;
        private int _updateCount;
	}
}
