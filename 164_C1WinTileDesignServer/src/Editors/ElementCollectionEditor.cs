/*
 * Edits an element collection with undo on cancel. GetItems stores clones of a collection's
 * elements the first time it is read, CancelChanges sets a flag, and SetItems then clears the
 * collection and writes the clones back instead of the edited items. For the control's default
 * template, SetItems wraps the write in component-change notifications. DestroyPrevItems, called
 * through its endpoint, disposes unused clones and resets the flag, which stays set until then.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using C1.Win.Tile.Localization;
using Microsoft.DotNet.DesignTools.Editors;

namespace C1.Win.Tile.Design.Server.Editors
{
    /// <summary>
    /// Type editor for ElementCollection
    /// </summary>
    internal class ElementCollectionEditor : BaseCollectionEditor
    {
        /// <summary>
        /// Exported under this key so the design-tools host can create the editor through the
        /// factory.
        /// </summary>
        [ExportCollectionEditorFactory("ElementCollectionEditor")]
        private class Factory : CollectionEditorFactory<ElementCollectionEditor>
        {
            protected override ElementCollectionEditor CreateCollectionEditor(IServiceProvider serviceProvider, Type collectionType)
            {
                return new ElementCollectionEditor(serviceProvider, collectionType);
            }
        }

        /// <summary>
        /// Set by CancelChanges and cleared only by DestroyPrevItems; while true, GetItems takes no
        /// snapshot and SetItems restores one.
        /// </summary>
        private bool _canceled = false;
        /// <summary>
        /// Keyed by collection instance; holds clones taken the first time that collection is read,
        /// owned here until SetItems uses them or DestroyPrevItems disposes them.
        /// </summary>
        private Dictionary<ElementCollection, object[]> _prevItems = new Dictionary<ElementCollection, object[]>();

        public ElementCollectionEditor(IServiceProvider serviceProvider, System.Type collectionType) :
            base(serviceProvider, collectionType)
        {
        }

        public override bool IsCanceled
        {
            get { return _canceled; }
        }

        protected override System.Type[] CreateNewItemTypes()
        {
            return new System.Type[] { typeof(TextElement), typeof(ImageElement), typeof(PanelElement) };
        }

        /// <summary>
        /// Disposes BaseElement instances only; anything else is ignored.
        /// </summary>
        protected override void DestroyInstance(object instance)
        {
            (instance as BaseElement)?.Dispose();
        }

        protected override object[] GetItems(object editValue)
        {
            object[] items;
            ElementCollection ec = editValue as ElementCollection;
            if (ec == null)
            {
                items = base.GetItems(editValue);
            }
            else
            {
                items = new object[ec.Count];

                for (int i = 0; i < ec.Count; i++)
                {
                    items[i] = ec[i];
                }

                // Each element must implement ICloneable or the cast throws; an existing snapshot
                // is kept, so reading the same collection again does not replace it.
                if (!_canceled && !_prevItems.TryGetValue(ec, out object[] prevItems))
                {
                    prevItems = new object[items.Length];
                    for (int i = 0; i < items.Length; i++)
                    {
                        prevItems[i] = ((ICloneable)items[i]).Clone();
                    }
                    _prevItems[ec] = prevItems;
                }
            }
            return items;
        }

        protected override void CancelChanges()
        {
            // Setting the flag first means any SetItems call from here on restores the snapshot.
            _canceled = true;

            base.CancelChanges();
        }

        protected override object SetItems(object editValue, object[] value)
        {
            object retVal = null;

            if (_canceled)
            {
                if (editValue is ElementCollection ec && _prevItems.TryGetValue(ec, out object[] prevItems))
                {
                    ec.Clear(true);
                    // The snapshot leaves the dictionary because its clones become the
                    // collection's items, so DestroyPrevItems will not dispose them.
                    _prevItems.Remove(ec);
                    value = prevItems;
                }
            }

            // When the edited instance is the control's default template, the write is wrapped in
            // change notifications for the control's DefaultTemplate property, sent only when the
            // control is sited in design mode.
            if (Context != null && Context.Instance is Template template && template.IsDefault)
            {
                C1TileControl tileControl = template.TileControl;
                PropertyDescriptor pd = System.ComponentModel.TypeDescriptor.GetProperties(tileControl).Find("DefaultTemplate", false);

                IComponentChangeService changeService = null;
                ISite site = tileControl.Site;
                if (site != null && site.DesignMode)
                {
                    changeService = (IComponentChangeService)site.GetService(typeof(IComponentChangeService));
                }

                if (pd != null && changeService != null)
                {
                    bool doSetItem = false;
                    try
                    {
                        changeService.OnComponentChanging(tileControl, pd);
                    }
                    catch (Exception ex)
                    {
                        // When OnComponentChanging throws, the error is shown and the notified
                        // write is skipped; retVal stays null, so the write below still runs,
                        // without notifications.
                        doSetItem = true;
                        Microsoft.DotNet.DesignTools.Services.IUIService uiService = (Microsoft.DotNet.DesignTools.Services.IUIService)site.GetService(typeof(Microsoft.DotNet.DesignTools.Services.IUIService));
                        uiService?.ShowError(ex);
                    }

                    if (!doSetItem)
                    {
                        retVal = base.SetItems(editValue, value);
                        // Null old and new values report that DefaultTemplate changed without
                        // saying how.
                        changeService.OnComponentChanged(tileControl, pd, null, null);
                    }
                }
            }

            if (retVal == null)
            {
                retVal = base.SetItems(editValue, value);
            }

            return retVal;
        }

        protected override string GetDisplayText(object value)
        {
            BaseElement element = value as BaseElement;
            if (element != null)
            {
                string s = element.GetType().ToString();
                s = s.Substring(s.LastIndexOf('.') + 1);

                // Labels by Description rather than Name, e.g. "TextElement [Header]", or just the
                // type name when Description is empty.
                if (!string.IsNullOrEmpty(element.Description))
                {
                    return string.Format("{0} [{1}]", s, element.Description);
                }

                return s;
            }

            return base.GetDisplayText(value);
        }

        public override void DestroyPrevItems(object value)
        {
            // The flag is cleared even when no snapshot exists for this collection.
            _canceled = false;

            if (value is ElementCollection ec && _prevItems.TryGetValue(ec, out object[] prevItems))
            {
                for (int i = 0; i < prevItems.Length; i++) DestroyInstance(prevItems[i]);
                _prevItems.Remove(ec);
            }
        }
    }
}
