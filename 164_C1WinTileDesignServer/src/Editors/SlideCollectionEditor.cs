/*
 * Edits slide collections so that a cancelled session can be undone. The first GetItems call for a
 * collection stores clones of its slides. CancelChanges sets a flag, and SetItems then puts that
 * snapshot back in place of the edited items. DestroyPrevItems disposes the snapshot and clears
 * the flag, so it has to run when a session ends or the next session takes no new snapshot. When
 * the slides belong to a default Template, SetItems wraps the write in change notifications for
 * the owning tile control's DefaultTemplate property.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using C1.Util.Localization;
using C1.Win.Tile.Localization;
using C1.Win.Tile.Theming;
using Microsoft.DotNet.DesignTools.Editors;
using Microsoft.DotNet.DesignTools.Protocol.Values;
using Microsoft.DotNet.DesignTools.Services;

namespace C1.Win.Tile.Design.Server.Editors
{
    internal class SlideCollectionEditor : BaseCollectionEditor
    {
        public SlideCollectionEditor(IServiceProvider serviceProvider, Type collectionType)
            : base(serviceProvider, collectionType)
        {
        }

        /// <summary>
        /// Set by CancelChanges and cleared only by DestroyPrevItems.
        /// </summary>
        public override bool IsCanceled
        {
            get
            {
                return _canceled;
            }
        }

        protected override Type[] CreateNewItemTypes()
        {
            return new Type[] { typeof(Slide) };
        }

        /// <summary>
        /// Removed or discarded slides are disposed; any other instance is ignored.
        /// </summary>
        protected override void DestroyInstance(object instance)
        {
            (instance as Slide)?.Dispose();
        }

        protected override object[] GetItems(object editValue)
        {
            object[] items;
            SlideCollection c = editValue as SlideCollection;
            if (c == null)
            {
                items = base.GetItems(editValue);
            }
            else
            {
                // Copies the collection's slide references into an array, in order.
                items = new object[c.Count];
                for (int i = 0; i < c.Count; i++)
                {
                    items[i] = c[i];
                }

                object[] prev;
                // The snapshot is taken once per collection and not after a cancel, so repeated
                // calls in one session keep the original state. For example, opening a collection
                // of 3 slides stores 3 clones, and a second call finds the entry and leaves it
                // unchanged. Each item must implement ICloneable or the cast throws.
                if (!_canceled && !_prevItems.TryGetValue(c, out prev))
                {
                    prev = new object[items.Length];
                    for (int i = 0; i < items.Length; i++)
                    {
                        prev[i] = ((ICloneable)items[i]).Clone();
                    }
                    _prevItems[c] = prev;
                }
            }

            return items;
        }

        protected override void CancelChanges()
        {
            // The flag must be set before the base call so that a later SetItems restores the
            // snapshot.
            _canceled = true;
            base.CancelChanges();
        }

        private bool _canceled;
        /// <summary>
        /// Snapshots are keyed by the collection instance, so each edited collection keeps its own
        /// clones.
        /// </summary>
        private Dictionary<SlideCollection, object[]> _prevItems = new Dictionary<SlideCollection, object[]>();
        protected override object SetItems(object editValue, object[] value)
        {
            object result = null;
            // On cancel, the snapshot replaces whatever the editor passes in.
            if (_canceled)
            {
                SlideCollection c = editValue as SlideCollection;
                if (c != null)
                {
                    object[] prev;
                    if (_prevItems.TryGetValue(c, out prev))
                    {
                        // The entry is removed because the clones now become the collection's
                        // contents and must not be disposed later by DestroyPrevItems.
                        c.Clear(true);
                        _prevItems.Remove(c);
                        value = prev;
                    }
                }
            }

            // Context may be null, and then only the plain write below runs.
            if(Context != null)
            {
                Template t = Context.Instance as Template;
                // Only a default template routes its change through the tile control's
                // DefaultTemplate property.
                if(t != null && t.IsDefault)
                {
                    C1TileControl tileControl = t.TileControl;
                    PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(tileControl);
                    PropertyDescriptor pd = pdc.Find("DefaultTemplate", false);

                    IComponentChangeService cc = null;
                    ISite site = tileControl.Site;
                    // The change service is fetched only for a sited control in design mode.
                    if(site != null && site.DesignMode)
                    {
                        cc = (IComponentChangeService)site.GetService(typeof(IComponentChangeService));
                    }

                    if (pd != null && cc != null)
                    {
                        // If OnComponentChanging throws, the error is shown and result stays null,
                        // so the fallback below writes the items without notifications.
                        bool canceled = false;
                        try
                        {
                            cc.OnComponentChanging(tileControl, pd);
                        }
                        catch (Exception ex)
                        {
                            canceled = true;
                            Microsoft.DotNet.DesignTools.Services.IUIService ui = (Microsoft.DotNet.DesignTools.Services.IUIService)site.GetService(typeof(Microsoft.DotNet.DesignTools.Services.IUIService));
                            if (ui != null)
                                ui.ShowError(ex);
                        }

                        if (!canceled)
                        {
                            result = base.SetItems(editValue, value);
                            // Changed is raised after the write, with null old and new values.
                            cc.OnComponentChanged(tileControl, pd, null, null);
                        }
                    }
                }
            }

            // Runs when no notification path wrote the items.
            if (result == null)
            {
                result = base.SetItems(editValue, value);
            }
            return result;
        }

        protected override string GetDisplayText(object value)
        {
            Slide s = value as Slide;
            if (s != null)
            {
                // Strips the namespace from the type name. For example, "A.B.ImageSlide" becomes
                // "ImageSlide", and with Description "Intro" it becomes "ImageSlide [Intro]".
                string name = s.GetType().ToString();
                name = name.Substring(name.LastIndexOf('.') + 1);
                if (!string.IsNullOrEmpty(s.Description))
                {
                    name = string.Format("{0} [{1}]", name, s.Description);
                }
                return name;
            }
            
            return base.GetDisplayText(value);    
        }

        public override void DestroyPrevItems(object value)
        {
            _canceled = false;
            SlideCollection c = value as SlideCollection;
            object[] prev;
            if (c != null && _prevItems.TryGetValue(c, out prev))
            {
                // Disposes the clones kept for this collection. After a cancel has consumed the
                // snapshot, no entry is left to dispose.
                for (int i = 0; i < prev.Length; i++)
                {
                    DestroyInstance(prev[i]);
                }
                _prevItems.Remove(c);
            }
        }

        /// <summary>
        /// Exported under the name the designer client uses to request this editor.
        /// </summary>
        [ExportCollectionEditorFactory("SlideCollectionEditor")]
        private class Factory : CollectionEditorFactory<SlideCollectionEditor>
        {
            protected override SlideCollectionEditor CreateCollectionEditor(IServiceProvider serviceProvider, Type collectionType)
            {
                return new SlideCollectionEditor(serviceProvider, collectionType);
            }
        }
    }
}
