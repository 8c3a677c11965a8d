using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
#if GRIDBLOCKS
using C1.Win.FlexGridBlocks;
#else
using System;
#endif

namespace C1.Win.FlexGrid.View
{
    /// <summary>
    /// Provides an abstract base class for inheriting from for any external grid view.
    /// </summary>
    public abstract class C1FlexGridExternalViewBase : Component, IFlexGridExternalView
    {
        private C1FlexGrid _grid;
        private int _update;

        #region Protected methods and properties

        /// <summary>
        /// Specifies whether grid to use scrollable window or to behave like Excel-only.
        /// <para>Note, that grid UseScrollWindow property won't be overriden if IsUpdating returns True.</para>
        /// </summary>
        protected virtual bool UseScrollWindow 
        {
            get { return false; }
        }

        /// <summary>Update grid properties, mentioned to explicitly change by external view base implementation.</summary>
        protected virtual void UpdateGrid()
        {
            if (!IsUpdating && _grid != null)
            {
                _grid.UseScrollWindow = UseScrollWindow;
            }
        }

        /// <summary>Override this method to handle when view is no linger updating.</summary>
        protected virtual void OnEndUpdate()
        {
            UpdateGrid();
        }

        #endregion

        #region exposed members: events, properties

        /// <summary>
        /// Occurs before FlexGrid property is changed.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1FlexGridExternalView.FlexGridChanging", "Occurs before FlexGrid property is changed.")]
        public event EventHandler FlexGridChanging;

        /// <summary>
        /// Raises the FlexGridChanging event.
        /// </summary>
        /// <param name="e">EventArgs.Empty</param>
        protected virtual void OnFlexGridChanging(EventArgs e)
        {
            if (FlexGridChanging != null)
                FlexGridChanging(this, e);
        }

        /// <summary>
        /// Occurs when FlexGrid property is changed.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1FlexGridExternalView.FlexGridChanged", "Occurs when FlexGrid property is changed.")]
        public event EventHandler FlexGridChanged;

        /// <summary>
        /// Raises the FlexGridChanged event.
        /// </summary>
        /// <param name="e">EventArgs.Empty</param>
        protected virtual void OnFlexGridChanged(EventArgs e)
        {
            UpdateGrid();
            if (FlexGridChanged != null)
                FlexGridChanged(this, e);
        }

        /// <summary>
        /// C1FlexGrid that is connected to this view.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1FlexGridExternalView.FlexGrid", "C1FlexGrid that is connected to this view.")]
        [DefaultValue(null)]
        public C1FlexGrid FlexGrid
        {
            get
            {
                return _grid;
            }

            set
            {
                if (_grid != value)
                {
                    // raise changing event
                    OnFlexGridChanging(EventArgs.Empty);
                    
                    // recreate the column picker of the current grid
                    if (value == null)
                        _grid.CreateColumnPickerListView();

                    // change C1FlexGrid reference
                    _grid = value;

                    // raise changed event
                    OnFlexGridChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Specifies whether object is in update state or not.
        /// </summary>
        [Browsable(false)]
        public bool IsUpdating
        {
            get { return _update != 0; }
        }

        #endregion

        #region public methods: BeginUpdate, EndUpdate

        /// <summary>
        /// Locks view's updates. 
        /// </summary>
        public void BeginUpdate()
        {
            _update++;
        }

        /// <summary>
        /// Unlocks view's updates. 
        /// </summary>
        /// <remarks>
        /// When the number of locks becomes zero all changes made after locking will be applied.
        /// </remarks>
        public void EndUpdate()
        {
            if (--_update == 0)
            {
                this.OnEndUpdate();
            }
            else if (_update < 0)
            {
                _update = 0;
            }
        }

        #endregion
    }
}
