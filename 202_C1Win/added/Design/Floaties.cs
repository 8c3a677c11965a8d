// The designer floaties (the small tool strips a smart designer shows beside the selected control or
// under the cursor), in no part, written from the ribbon designers' callers: a borderless top-most form
// holding a tool strip, shown and hidden by a timer that asks its IFloatieOwner where and when.
namespace C1.Util.Design.Floaties
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// A borderless tool window holding one tool strip. A timer polls the owner: the floatie opens at the
    /// owner's position when ShouldOpen says so and closes otherwise, except while one of its drop-downs
    /// or forms is open (InOwnerDropDown). The last button toggles the designer's help (HelpVisible).
    /// </summary>
    internal abstract class FloatieBase : Form
    {
        private readonly IFloatieOwner _owner;
        private readonly ToolStrip _toolStrip;
        private readonly ToolStripButton _helpButton;
        private readonly Timer _timer;
        private bool _inOwnerDropDown;
        private bool _isOpen;
        private DateTime _candidateSince = DateTime.MinValue;

        protected FloatieBase(IFloatieOwner owner)
        {
            _owner = owner;
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            TopMost = true;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            AutoPopupDelay = TimeSpan.FromMilliseconds(500);

            _toolStrip = new ToolStrip();
            _toolStrip.GripStyle = ToolStripGripStyle.Hidden;
            _toolStrip.Dock = DockStyle.Fill;
            _toolStrip.CanOverflow = false;
            _toolStrip.ItemAdded += ToolStrip_ItemAdded;
            Controls.Add(_toolStrip);

            _helpButton = new ToolStripButton("?");
            _helpButton.CheckOnClick = true;
            _helpButton.Alignment = ToolStripItemAlignment.Right;
            _helpButton.CheckedChanged += delegate { OnHelpVisibleChanged(EventArgs.Empty); };
            _toolStrip.Items.Add(_helpButton);

            _timer = new Timer();
            _timer.Interval = 100;
            _timer.Tick += delegate { UpdateState(); };
            _timer.Start();
        }

        /// <summary>Keeps the help button last on the strip.</summary>
        private void ToolStrip_ItemAdded(object sender, ToolStripItemEventArgs e)
        {
            if (e.Item != _helpButton && _toolStrip.Items.IndexOf(_helpButton) >= 0)
            {
                _toolStrip.ItemAdded -= ToolStrip_ItemAdded;
                _toolStrip.Items.Remove(_helpButton);
                _toolStrip.Items.Add(_helpButton);
                _toolStrip.ItemAdded += ToolStrip_ItemAdded;
            }
        }

        protected override bool ShowWithoutActivation
        {
            get { return true; }
        }

        protected internal IFloatieOwner FloatieOwner
        {
            get { return _owner; }
        }

        public ToolStrip ToolStrip
        {
            get { return _toolStrip; }
        }

        public ToolStripItemCollection Items
        {
            get { return _toolStrip.Items; }
        }

        /// <summary>How long the open condition must hold before the floatie opens.</summary>
        public TimeSpan AutoPopupDelay { get; set; }

        /// <summary>While true (a drop-down or form of the floatie is open) the floatie stays as it is.</summary>
        public bool InOwnerDropDown
        {
            get { return _inOwnerDropDown; }
            set { _inOwnerDropDown = value; }
        }

        /// <summary>Whether the help button is offered.</summary>
        public bool ShowHelp
        {
            get { return _helpButton.Visible; }
            set { _helpButton.Visible = value; }
        }

        /// <summary>Whether the user turned the designer's help on.</summary>
        public bool HelpVisible
        {
            get { return _helpButton.Checked; }
            set { _helpButton.Checked = value; }
        }

        public event EventHandler HelpVisibleChanged;

        protected virtual void OnHelpVisibleChanged(EventArgs e)
        {
            if (HelpVisibleChanged != null)
            {
                HelpVisibleChanged(this, e);
            }
        }

        /// <summary>Opens (at the owner's position) or closes the floatie.</summary>
        public bool IsOpen
        {
            get { return _isOpen; }
            set
            {
                if (value == _isOpen)
                {
                    return;
                }
                _isOpen = value;
                if (value)
                {
                    _owner.OnFloatieShowing();
                    Location = _owner.Position;
                    Opacity = _owner.Opacity;
                    Show();
                }
                else
                {
                    Hide();
                    _candidateSince = DateTime.MinValue;
                    _owner.OnFloatieHidden();
                }
            }
        }

        /// <summary>Whether the open floatie has the mouse (the print preview's glyphs wait while it does).</summary>
        internal bool IsTracking
        {
            get { return _isOpen && Bounds.Contains(Cursor.Position); }
        }

        /// <summary>Whether the owner's state asks for the floatie now.</summary>
        protected abstract bool ShouldOpen();

        /// <summary>One timer step: opens the floatie once ShouldOpen held for AutoPopupDelay, closes it when it no longer holds.</summary>
        internal void UpdateState()
        {
            if (IsDisposed || _inOwnerDropDown)
            {
                return;
            }
            if (ShouldOpen())
            {
                if (_candidateSince == DateTime.MinValue)
                {
                    _candidateSince = DateTime.Now;
                }
                if (!_isOpen && DateTime.Now - _candidateSince >= AutoPopupDelay)
                {
                    IsOpen = true;
                }
            }
            else
            {
                _candidateSince = DateTime.MinValue;
                if (_isOpen && !Bounds.Contains(Cursor.Position))
                {
                    IsOpen = false;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _timer.Stop();
                _timer.Dispose();
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>The designer's own floatie: open while its control is selected.</summary>
    internal class MainFloatie : FloatieBase
    {
        public MainFloatie(IFloatieOwner owner)
            : base(owner)
        {
            AutoPopupDelay = TimeSpan.Zero;
        }

        protected override bool ShouldOpen()
        {
            return FloatieOwner.ControlSelected;
        }
    }

    /// <summary>A part's floatie: opens while the cursor rests on the part of a selected control.</summary>
    internal class PopupFloatie : FloatieBase
    {
        public PopupFloatie(IFloatieOwner owner)
            : base(owner)
        {
        }

        protected override bool ShouldOpen()
        {
            return FloatieOwner.ControlSelected && FloatieOwner.InsideOwner;
        }
    }
}
