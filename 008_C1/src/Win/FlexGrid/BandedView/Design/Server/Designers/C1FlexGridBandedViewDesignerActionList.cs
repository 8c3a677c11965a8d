using C1.Win.FlexGrid;
using C1.Win.FlexGrid.BandedView.Design.Server.Designers;
using C1.Win.FlexGrid.BandedView.Design.Server.Endpoints;
using Microsoft.DotNet.DesignTools.Designers.Actions;
using Microsoft.DotNet.DesignTools.Designers.Actions.Editors;
using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace C1.Win.FlexGrid.BandedView.Design.Server.Designers
{

    /// <summary>
    /// Defines a set of Designer Actions for the <see cref="C1FlexGridBandedView"/> classes.
    /// </summary>
    class C1FlexGridBandedViewDesignerActionList : DesignerActionList
    {
        /// <summary>
        /// Lightweight Designer that acts as the parent of this class.
        /// </summary>
        private C1FlexGridBandedViewDesigner _owner;

        /// <summary>
        /// Current instance of the C1FlexGridBandedView control.
        /// </summary>
        private C1FlexGridBandedView _view;

        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="owner">
        /// Lightweight Designer that acts as the parent of this class.
        /// </param>
        public C1FlexGridBandedViewDesignerActionList(C1FlexGridBandedViewDesigner owner)
            : base(owner.Component)
        {
            // The owner is kept for opening the editor and for change notifications.
            _owner = owner;
            _view = Component as C1FlexGridBandedView;
        }

        #region -- properties --

        /// <summary>
        /// C1FlexGrid object.
        /// </summary>
        [Obfuscation(Exclude = true)]
        public C1FlexGrid FlexGrid
        {
            // Returns null if the component is not a banded view.
            get => _view?.FlexGrid;
            // Goes through the property descriptor so designer filtering and change notifications
            // apply.
            set => SetProperty(value);
        }

        /// <summary>
        /// Edit Bands dialog
        /// </summary>
        [Obfuscation(Exclude = true)]
        public void EditBands() => _owner.EditBands(null, EventArgs.Empty);

        #endregion -- properties --


        /// <summary>
        /// Lets Ex.ToBandedView reach the view when a request passes this action list as its
        /// instance.
        /// </summary>
        internal C1FlexGridBandedView View => _view;

        #region Non-browsable Miscellaneous Properties

        /// <summary>
        /// This method is called from the base class to retrieve the properties to show in the
        /// Designer smart panel (act as like docked panel).
        /// </summary>
        /// <returns>
        /// The collection of Designer Action items.
        /// </returns>
        public override DesignerActionItemCollection GetSortedActionItems()
        {
            // Create collection that stores designer action items.
            if (_actions == null)
            {
                // Built once and reused; the panel shows the FlexGrid property and an Edit Bands
                // link.
                _actions = new DesignerActionItemCollection();

                // Add action item and set their value.
                _actions.Add(new DesignerActionPropertyItem("FlexGrid",
                    "FlexGrid", "Behavior", null));

                // Add band action item
                _actions.Add(new DesignerActionMethodItem(this, nameof(EditBands), Localization.DesignStrings.EditBands, "Design", null, false));
            }

            return _actions;
        }

        #endregion

        #region -- Private methods --
        /// <summary>
        /// The property name comes from the calling member, so the setter's property name must
        /// match a property on the view.
        /// </summary>
        private void SetProperty(object value , [CallerMemberName]string propertyName = null)
        {
            if(_view != null && _owner.OnChanging())
            {
                // Exceptions from setting the value are swallowed, so a failed set leaves the view
                // unchanged and raises no change notification.
                try // UITypeEditor 동기화 문제로..
                {
                    var info = TypeDescriptor.GetProperties(_view)[propertyName];
                    // Unknown property names are ignored.
                    if (info != null)
                    {
                        info.SetValue(_view, value);
                        _owner.OnChanged();
                    }
                }
                catch { }
            }
        }

        #endregion


        DesignerActionItemCollection _actions;
    }
}
