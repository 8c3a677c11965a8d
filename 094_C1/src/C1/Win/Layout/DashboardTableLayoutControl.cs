/*
 * Provides a table layout panel whose child collection places added controls into dashboard item
 * containers. DashboardTableLayoutControl installs DashboardTableLayoutControlCollection as its
 * Controls and hands it the layout right after construction. The collection's Add then inserts a
 * Panel directly, or wraps any other control in a new item container obtained from that layout,
 * docking or sizing it. When the owner is sited, the designer's change service is notified around
 * each add.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace C1.Win.Layout
{
    internal class DashboardTableLayoutControl:TableLayoutPanel
    {
        private ILayout _layout;
        /// <summary>
        /// Controls already exists when this body runs, so the layout is pushed into the collection
        /// here; until this line the collection's _layout is unset.
        /// </summary>
        public DashboardTableLayoutControl(ILayout layout)
        {
            _layout = layout;
            ((DashboardTableLayoutControlCollection)Controls).Layout = layout;
        }

        protected override ControlCollection CreateControlsInstance()
        {
            // Mono builds the collection inside Control's constructor, before _layout is set.
            return new DashboardTableLayoutControlCollection(this);
        }

        [EditorBrowsable(EditorBrowsableState.Never), 
        Browsable(false)]
        public override DockStyle Dock
        {
            get
            {
                return base.Dock;
            }
            // Any assigned value is ignored; the panel always fills its parent.
            set
            {
                base.Dock = DockStyle.Fill;
            }
        }
    }

    internal class DashboardTableLayoutControlCollection : TableLayoutControlCollection
    {
        private ILayout _layout;
        internal DashboardTableLayoutControlCollection(ILayout layout) : base((TableLayoutPanel)layout.Container)
        {
            _layout = layout;
        }

        internal DashboardTableLayoutControlCollection(TableLayoutPanel owner) : base(owner)
        {
        }

        internal ILayout Layout { set { _layout = value; } }

        /// <summary>
        /// Panels are added as they are, while any other control gets its own container created
        /// under a new Guid id. In both cases OnComponentChanging and OnComponentChanged are raised
        /// for the added control whenever the owner has a site.
        /// </summary>
        public override void Add(Control value)
        {
            var site = this.Owner.Site;
            var componentChangeService = (site != null)? (IComponentChangeService)site.GetService(typeof(IComponentChangeService)): null;

            if (value is Panel)
            {
                if (componentChangeService != null)
                {
                    componentChangeService.OnComponentChanging(value, null);
                }
                base.Add(value);
            }
            else
            {
                Control control = _layout.CreateItemContainer(System.Guid.NewGuid().ToString()) as Control;

                if (componentChangeService != null)
                {
                    componentChangeService.OnComponentChanging(value, null);
                }
                control.Controls.Add(value);
                // One-shot handler: the first location change after the add moves the control to
                // (10,10) inside its container.
                value.LocationChanged += Value_LocationChanged;
                // Types listed in DockFillTypes fill their container, but only when the owner has
                // a site; otherwise the container is sized to the control.
                if (site != null && ControlLayoutHelper.DockFillTypes.Contains(value.GetType()))
                {
                    value.Dock = DockStyle.Fill;
                }
                else
                {
                    // Grows the container so the control plus padding fits, and never shrinks it;
                    // for a 200x100 control with padding 5 on each side, the container becomes at
                    // least 210x110.
                    int w = value.Width + control.Padding.Horizontal;
                    int h = value.Height + control.Padding.Vertical;
                    if (control.Width < w) { control.Width = value.Width + control.Padding.Horizontal; }
                    if (control.Height < h) { control.Height = value.Height + control.Padding.Vertical; }
                }
              
            }
            if (componentChangeService != null)
            {
                componentChangeService.OnComponentChanged(value, null, null, null);
            }
        }

        /// <summary>
        /// Unsubscribes before setting Location, so the assignment does not re-enter this handler.
        /// </summary>
        private void Value_LocationChanged(object sender, System.EventArgs e)
        {
            (sender as Control).LocationChanged -=Value_LocationChanged;
            (sender as Control).Location = new Point(10, 10);
        }
    }
}
