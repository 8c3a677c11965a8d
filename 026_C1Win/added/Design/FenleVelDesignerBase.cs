// The designer base of the preview's designers, in no part, written from its callers (the pane's,
// control's, outline's, thumbnails' and search panel's designers, the glyphs and the designer forms): a parent
// control designer that owns the glyph manager (the adorner layer of the design surface) and the main floatie (the
// small tool strip shown beside the selected control), forwards the component-change notices to overridable hooks,
// and opens change sections (a designer transaction bracketed by component-changing/changed notices).
namespace C1.Win.FenleVel.Design
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;
    using System.Windows.Forms.Design.Behavior;
    using C1.Util.Design.Floaties;

    internal abstract class FenleVelDesignerBase : ParentControlDesigner, IFloatieOwner, IServiceProvider
    {
        // The floatie buttons' and designer forms' images (the product's images are in no part: each is its
        // name's initial in a frame, as FenleVelAction draws the toolbar images it lacks).
        internal static readonly Image s_imageColor = MakeImage("C");
        internal static readonly Image s_imageImages = MakeImage("I");
        internal static readonly Image s_imageItemVisibility = MakeImage("V");
        internal static readonly Image s_imageLayout = MakeImage("L");
        internal static readonly Image s_imageLocalize = MakeImage("Lo");
        internal static readonly Image s_imageNoImage = MakeImage("");
        internal static readonly Image s_imagePreviewPaneAppearance = MakeImage("A");
        internal static readonly Image s_imagePreviewPaneBehavior = MakeImage("B");
        internal static readonly Image s_imagePreviewPaneExport = MakeImage("E");
        internal static readonly Image s_imagePreviewPaneLayout = MakeImage("L");
        internal static readonly Image s_imagePreviewPaneMargins = MakeImage("M");
        internal static readonly Image s_imagePreviewPanePrinting = MakeImage("P");
        internal static readonly Image s_imagePreviewPaneRulers = MakeImage("R");
        internal static readonly Image s_imagePreviewPaneTooltip = MakeImage("T");
        internal static readonly Image s_imageProps = MakeImage("Pr");
        internal static readonly Image s_imageSetImage = MakeImage("S");
        internal static readonly Image s_imageText = MakeImage("Tx");
        internal static readonly Image s_imageToolbars = MakeImage("Tb");

        private GlyphManager _manager;
        private MainFloatie _mainFloatie;
        private IComponentChangeService _componentChangeService;
        private ISelectionService _selectionService;
        private IDesignerHost _designerHost;

        private static Image MakeImage(string initial)
        {
            Bitmap bmp = new Bitmap(16, 16);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.Transparent);
                g.DrawRectangle(SystemPens.ControlDarkDark, 0, 0, 15, 15);
                if (initial.Length > 0)
                {
                    using (Font font = new Font(FontFamily.GenericSansSerif, initial.Length > 1 ? 5.5f : 7f))
                    using (StringFormat sf = new StringFormat())
                    {
                        sf.Alignment = StringAlignment.Center;
                        sf.LineAlignment = StringAlignment.Center;
                        g.DrawString(initial, font, SystemBrushes.ControlText, new RectangleF(0, 0, 16, 16), sf);
                    }
                }
            }
            return bmp;
        }

        #region Initialization and disposal

        public override void Initialize(IComponent component)
        {
            base.Initialize(component);
            _designerHost = GetService(typeof(IDesignerHost)) as IDesignerHost;
            _selectionService = GetService(typeof(ISelectionService)) as ISelectionService;
            _componentChangeService = GetService(typeof(IComponentChangeService)) as IComponentChangeService;
            if (_componentChangeService != null)
            {
                _componentChangeService.ComponentAdded += ComponentChangeServiceComponentAdded;
                _componentChangeService.ComponentRemoving += ComponentChangeServiceComponentRemoving;
                _componentChangeService.ComponentRemoved += ComponentChangeServiceComponentRemoved;
                _componentChangeService.ComponentChanged += ComponentChangeServiceComponentChanged;
            }
            if (_designerHost != null)
                _designerHost.LoadComplete += DesignerHostLoadComplete;
            // Glyphs are drawn on the adorner layer of the behavior service: without one, no manager.
            if (BehaviorService != null)
                _manager = CreateGlyphManager();
            _mainFloatie = MakeMainFloatie();
        }

        /// <summary>Ends a derived designer's initialization: the glyphs are placed on the control as it now is.</summary>
        protected void InitializeComplete()
        {
            if (_manager != null)
                _manager.UpdateGlyphsPositions();
        }

        object IServiceProvider.GetService(Type serviceType)
        {
            return GetService(serviceType);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_componentChangeService != null)
                {
                    _componentChangeService.ComponentAdded -= ComponentChangeServiceComponentAdded;
                    _componentChangeService.ComponentRemoving -= ComponentChangeServiceComponentRemoving;
                    _componentChangeService.ComponentRemoved -= ComponentChangeServiceComponentRemoved;
                    _componentChangeService.ComponentChanged -= ComponentChangeServiceComponentChanged;
                    _componentChangeService = null;
                }
                if (_designerHost != null)
                {
                    _designerHost.LoadComplete -= DesignerHostLoadComplete;
                    _designerHost = null;
                }
                if (_mainFloatie != null)
                {
                    _mainFloatie.Dispose();
                    _mainFloatie = null;
                }
                if (_manager != null)
                {
                    _manager.Dispose();
                    _manager = null;
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Overridable parts

        /// <summary>The glyph manager of this designer; null where the designer shows no glyphs.</summary>
        internal virtual GlyphManager CreateGlyphManager()
        {
            return new GlyphManager(this);
        }

        /// <summary>The designer's main floatie; null for none.</summary>
        protected virtual MainFloatie MakeMainFloatie()
        {
            return null;
        }

        /// <summary>Whether the glyphs answer the mouse.</summary>
        internal virtual bool AllowHitTest(GlyphBase glyph)
        {
            return EnableUI && ControlSelected;
        }

        /// <summary>Whether the control itself handles the mouse at the point (in control coordinates), so the glyphs let it pass.</summary>
        internal virtual bool ControlIsHandlingMouse(Point p)
        {
            return false;
        }

        /// <summary>Whether the designer's glyphs and floaties are shown.</summary>
        public virtual bool EnableUI
        {
            get { return true; }
            set { }
        }

        protected virtual void DesignerHostLoadComplete(object sender, EventArgs e)
        {
        }

        protected virtual void ComponentChangeServiceComponentAdded(object sender, ComponentEventArgs e)
        {
        }

        protected virtual void ComponentChangeServiceComponentRemoving(object sender, ComponentEventArgs e)
        {
        }

        protected virtual void ComponentChangeServiceComponentRemoved(object sender, ComponentEventArgs e)
        {
        }

        protected virtual void ComponentChangeServiceComponentChanged(object sender, ComponentChangedEventArgs e)
        {
        }

        #endregion

        #region Services and state

        internal GlyphManager Manager
        {
            get { return _manager; }
        }

        internal MainFloatie MainFloatie
        {
            get { return _mainFloatie; }
        }

        internal IComponentChangeService ComponentChangeService
        {
            get { return _componentChangeService; }
        }

        internal ISelectionService SelectionService
        {
            get { return _selectionService; }
        }

        /// <summary>The design surface's behavior service (its adorner layer); null where the host has none.</summary>
        internal new BehaviorService BehaviorService
        {
            get
            {
                try
                {
                    return base.BehaviorService;
                }
                catch (NotImplementedException)
                {
                    // Mono's designer host has no behavior service.
                    return null;
                }
            }
        }

        internal object PrimarySelection
        {
            get { return _selectionService == null ? null : _selectionService.PrimarySelection; }
        }

        /// <summary>Whether the control stands inside a print preview dialog (whose designer serves it).</summary>
        internal bool IsInsidePrintPreviewDialog
        {
            get
            {
                for (Control c = Control == null ? null : Control.Parent; c != null; c = c.Parent)
                    if (c is C1PrintPreviewDialog)
                        return true;
                return false;
            }
        }

        /// <summary>Sets a property of the component through its descriptor (so the designer hears of the change).</summary>
        internal void SetValue(string propName, object value)
        {
            PropertyDescriptor pd = TypeDescriptor.GetProperties(Component)[propName];
            if (pd != null)
                pd.SetValue(Component, value);
        }

        /// <summary>Opens a change of the whole component (one undo unit) closed by disposing it.</summary>
        internal ChangeComponentSection CreateChangeComponentSection(object component, string description)
        {
            return new ChangeComponentSection(_designerHost, _componentChangeService, component, null, description);
        }

        /// <summary>Opens a change of one property of the component (one undo unit) closed by disposing it.</summary>
        internal ChangeComponentSection CreateChangePropertySection(object component, string propertyName, string description)
        {
            PropertyDescriptor member = component == null ? null : TypeDescriptor.GetProperties(component)[propertyName];
            return new ChangeComponentSection(_designerHost, _componentChangeService, component, member,
                description ?? propertyName);
        }

        internal ChangeComponentSection CreateChangePropertySection(object component, string propertyName)
        {
            return CreateChangePropertySection(component, propertyName, null);
        }

        #endregion

        #region IFloatieOwner

        /// <summary>The control or one of its children is the primary selection.</summary>
        public bool ControlSelected
        {
            get
            {
                for (Control c = PrimarySelection as Control; c != null; c = c.Parent)
                    if (c == Control)
                        return true;
                return false;
            }
        }

        IDesignerEventService IFloatieOwner.DesignerEventService
        {
            get { return GetService(typeof(IDesignerEventService)) as IDesignerEventService; }
        }

        bool IFloatieOwner.InsideOwner
        {
            get { return Control != null && Control.IsHandleCreated && Control.RectangleToScreen(Control.ClientRectangle).Contains(Cursor.Position); }
        }

        double IFloatieOwner.Opacity
        {
            get { return 1.0; }
        }

        Control IFloatieOwner.Control
        {
            get { return Control; }
        }

        /// <summary>The floatie stands above the control's top right corner.</summary>
        Point IFloatieOwner.Position
        {
            get
            {
                if (Control == null || !Control.IsHandleCreated)
                    return Point.Empty;
                Point p = Control.PointToScreen(new Point(Control.Width, 0));
                int width = _mainFloatie == null ? 0 : _mainFloatie.Width;
                int height = _mainFloatie == null ? 0 : _mainFloatie.Height;
                return new Point(p.X - width, p.Y - height);
            }
        }

        Form IFloatieOwner.OwnerForm
        {
            get { return Control == null ? null : Control.FindForm(); }
        }

        void IFloatieOwner.OnFloatieHidden()
        {
        }

        void IFloatieOwner.OnFloatieShowing()
        {
        }

        #endregion
    }

    /// <summary>
    /// A change of a component (or of one of its properties) in the designer: a designer transaction opened with
    /// the component-changing notice; Dispose sends the component-changed notice and commits the transaction.
    /// </summary>
    internal class ChangeComponentSection : IDisposable
    {
        private readonly IComponentChangeService _changeService;
        private readonly object _component;
        private readonly MemberDescriptor _member;
        private DesignerTransaction _transaction;

        public ChangeComponentSection(IDesignerHost host, IComponentChangeService changeService, object component,
            MemberDescriptor member, string description)
        {
            _changeService = changeService;
            _component = component;
            _member = member;
            if (host != null)
                _transaction = host.CreateTransaction(description);
            if (_changeService != null)
                _changeService.OnComponentChanging(_component, _member);
        }

        public void Dispose()
        {
            if (_changeService != null)
                _changeService.OnComponentChanged(_component, _member, null, null);
            if (_transaction != null)
            {
                _transaction.Commit();
                _transaction = null;
            }
        }
    }
}
