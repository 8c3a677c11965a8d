/*
 * Base for small bordered tool windows that close themselves on deactivation, on a bare Escape, or
 * when a combo list closes while the application is inactive. A GlyphBase supplies the edited
 * Control and its Designer; assigning one triggers FullRefresh. SetValue and GetValue reach the
 * control's properties through TypeDescriptor, and SetValue then calls the two refresh hooks.
 * Combo drop-down events set a flag so that an open list does not close the form.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Util.Design.Floaties;
using System.Drawing.Design;
using System.Collections;
using System.Drawing.Drawing2D;
using C1.Win.FenleVel.Design.Designers;

namespace C1.Win.FenleVel.Design
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [global::SmartAssembly.Attributes.DoNotObfuscateType]
    internal class ToolFormBase : Form
    {
        /// <summary>
        /// Source of Designer and Control. While it is non-null, CreateParams adds the popup style,
        /// which only takes effect when the window handle is created.
        /// </summary>
        protected GlyphBase _glyph;
        /// <summary>
        /// Set in OnClosing so later deactivation or Escape does not call Close again.
        /// </summary>
        protected bool _closing;
        /// <summary>
        /// True while any combo list is open, so OnDeactivate skips closing during that span.
        /// </summary>
        protected bool _inDropDown;

        public ToolFormBase()
            : base()
        {
            // Optimizations
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        }
        protected override CreateParams CreateParams
        {
			get
            {
                CreateParams cp = base.CreateParams;
                // Gives the window a border in every case.
                cp.Style |= 0x00800000;// (enable WS_BORDER)
                if (_glyph != null)
                {
                    // The popup style is added only when a glyph is already assigned at handle
                    // creation.
                    cp.Style |= unchecked((int)0x80000000);// (enable WS_POPUP)
                }
                return cp;
            }
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            Opacity = 0.9;
            Opacity = 1.0;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Hooks every ComboBox once the form loads, so each one reports when its list opens
            // and closes.
            _attachToComboBoxes(Controls);
        }
        private void _attachToComboBoxes(IEnumerable controls)
        {
            foreach (Control c in controls)
            {
                if (c is ComboBox)
                {
                    (c as ComboBox).DropDown += new EventHandler(ToolFormBase_DropDown);
                    (c as ComboBox).DropDownClosed += new EventHandler(ToolFormBase_DropDownClosed);
                }
                // Recurses into child controls, so combos nested in group boxes or panels are also
                // hooked.
                _attachToComboBoxes(c.Controls);
            }
        }
        private void _detachFromComboBoxes(IEnumerable controls)
        {
            foreach (Control c in controls)
            {
                if (c is ComboBox)
                {
                    (c as ComboBox).DropDown -= new EventHandler(ToolFormBase_DropDown);
                    (c as ComboBox).DropDownClosed -= new EventHandler(ToolFormBase_DropDownClosed);
                }
                // Removing with a new delegate instance works because delegates compare equal by
                // target and method.
                _detachFromComboBoxes(c.Controls);
            }
        }

        void ToolFormBase_DropDown(object sender, EventArgs e)
        {
            _inDropDown = true;
        }

        void ToolFormBase_DropDownClosed(object sender, EventArgs e)
        {
            _inDropDown = false;
            // The deactivation that happened while the list was open was skipped, so the form
            // closes here if the application lost focus meanwhile.
            if (!C1.Util.Design.Floaties.Util.InActiveApplication)
            {
                Close();
            }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            _closing = true;
            base.OnClosing(e);
        }
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            // Unhooks the combo handlers that OnLoad attached.
            _detachFromComboBoxes(Controls);
            // Sync selection.
            if (_glyph != null)
            {
                // Refreshes the designer's selection after the tool window goes away.
                _glyph.Designer.BehaviorService.SyncSelection();
            }
        }
        protected override void OnDeactivate(EventArgs e)
        {
            // Modal forms stay open on deactivate; modeless ones close unless already closing or
            // showing a list.
            if (!_closing && !_inDropDown && !Modal)
            {
                Close();
            }
            base.OnDeactivate(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Only a plain Escape closes the form; Alt, Ctrl or Shift combined with Escape passes
            // through.
            if (e.KeyCode == Keys.Escape && !e.Alt && !e.Control && !e.Shift)
            {
                e.Handled = true;
                if (!_closing)
                {
                    Close();
                }
            }
            base.OnKeyDown(e);
        }
		
        protected virtual void FullRefresh()
        {
        }

		/// <summary>
		/// Gets or sets current glyph.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public GlyphBase Glyph
		{
			get
			{
				return _glyph;
			}
			set
			{
				// Reassigning the same glyph returns early and does not trigger FullRefresh.
				if (_glyph == value)
				{
					return;
				}
				_glyph = value;
				FullRefresh();
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public FenleVelDesignerBase Designer
		{
			get
			{
				if (Glyph != null)
				{
					return Glyph.Designer;
				}
				return null;
			}
		}
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual Control Control
        { 
            get 
            {
                if (Glyph != null)
                {
                    return Glyph.Control;
                }
                return null;
            }
        }
        protected virtual void SetValue(String propName, object value)
        {
            PropertyDescriptor pd = TypeDescriptor.GetProperties(Control)[propName];
            // Setting a property to its current value makes no change and skips both refreshes, as
            // does an unknown property name.
            if ((pd != null) && (!pd.GetValue(Control).Equals(value)))
          {
            pd.SetValue(Control, value);
            // Values are refreshed before state, so state checks see the controls already updated.
            RefreshControlsValues();
            RefreshControlsState();
          }
        }
        protected object GetValue(String propName)
        {
            // Returns null for an unknown property name, the same as a property whose value is
            // null.
            PropertyDescriptor pd = TypeDescriptor.GetProperties(Control)[propName];
            if (pd != null)
            {
                return pd.GetValue(Control);
            }
            return null;
        }
        protected virtual void RefreshControlsState()
        {
        }
        protected virtual void RefreshControlsValues()
        {
        }
    }
}
