/*
 * Design-time designer for the banded view. It adds the view's own action list and an Edit Bands
 * verb to the lists it gets from the base designer. Initialize subscribes to the grid and
 * band-collection change events, and Dispose removes the same handlers. Both handlers call
 * OnChanged, which reports the view as modified through IComponentChangeService.
 */
using C1.Win.Design.Server.Designers.Generic;
using Microsoft.DotNet.DesignTools.Designers;
using Microsoft.DotNet.DesignTools.Designers.Actions;
using Microsoft.WinForms.Utilities.Shared;
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Runtime.CompilerServices;

namespace C1.Win.FlexGrid.BandedView.Design.Server.Designers
{
    /// <summary>
    /// Designer for <see cref="C1FlexGridBandedView"/> objects
    /// </summary>
    internal class C1FlexGridBandedViewDesigner : C1ComponentDesigner
    {
        private DesignerActionListCollection _actionLists;

        public override DesignerActionListCollection ActionLists
        {
            get
            {
                if (_actionLists == null)
                {
                    // Built once and cached: the base list comes first and the banded-view action
                    // list, which exposes FlexGrid and Edit Bands, is appended to it.
                    _actionLists = base.ActionLists;
                    _actionLists.Add(new C1FlexGridBandedViewDesignerActionList(this));
                }

                return _actionLists;
            }
        }


        private DesignerVerbCollection _verbs;
        public override DesignerVerbCollection Verbs { 
            get {
                if (_verbs == null)
                {
                    // The Edit Bands verb is placed ahead of the inherited verbs, and the
                    // collection is cached after the first read.
                    _verbs = new DesignerVerbCollection
                    {
                        new DesignerVerb(Localization.DesignStrings.EditBands, EditBands)
                    };

                    _verbs.AddRange(base.Verbs);
                }
                return _verbs;
            }
        }

        #region -- Initialize / Dispose --
        public override void Initialize(IComponent component)
        {
            base.Initialize(component);

            if (component is C1FlexGridBandedView view)
            {
                // These two subscriptions must match the ones removed in Dispose, or the designer
                // stays attached to the view after disposal.
                view.FlexGridChanged += ViewFlexGridChanged;
                view.Bands.CollectionChanged += BandsCollectionChanged;
            }
        }



        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (Component is C1FlexGridBandedView view)
                {
                    view.FlexGridChanged -= ViewFlexGridChanged;
                    view.Bands.CollectionChanged -= BandsCollectionChanged;
                }
            }

            base.Dispose(disposing);
        }
        #endregion -- Initialize / Dispose --


        #region -- EditBands --

        public void EditBands(object sender, EventArgs e)
        {
            // Hands the property name "Bands" to the base designer's editor invocation; the verb
            // and the action-list method both route here.
            InvokePropertyEditor("Bands");
        }

        #endregion -- EditBands --

        #region -- Designer --

        internal bool OnChanging()
        {
            // Raises nothing: it only reports whether the view is sited with a change service,
            // which the action list's SetProperty requires before writing a value.
            return (Component as C1FlexGridBandedView)?.Site?.GetService<IComponentChangeService>() != null;
        }

        internal void OnChanged()
        {
            if (Component is C1FlexGridBandedView view &&
                      view.Site?.GetService<IComponentChangeService>() is { } componentChangeService)
            {
                // Changing is raised before Changed, with a null member, so the host treats the
                // whole component as modified rather than one property; without a site or change
                // service nothing is raised.
                componentChangeService.OnComponentChanging(view, null);
                componentChangeService.OnComponentChanged(view, null, null, null);
            }
        }

        #endregion -- Designer --


        #region -- event --
        private void BandsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnChanged();
        }

        private void ViewFlexGridChanged(object sender, EventArgs e)
        {
            OnChanged();
        }

        #endregion -- event --
    }
}
