/*
 * Collection editor for gallery item collections; it finds the edited collection through the
 * property on the editor's context. The form caption and the types offered for new items are
 * requested from the collection's owner for its list type. New items are created through the
 * designer host so they are sited, with control hosts chosen in a dialog, and each one then runs
 * its designer's new-component initialization. List entries are labelled with the item's own
 * editor text or with a name built from its type.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;
using System.ComponentModel.Design.Serialization;
namespace C1.Win.C1Ribbon.Design
{
	/// <summary>
	/// Collection editor for gallery items.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class RibbonGalleryItemCollectionEditor : RibbonBaseCollectionEditor
	{
        public RibbonGalleryItemCollectionEditor(Type type)
            : base(type)
        {
        }

        /// <summary>
        /// Reads the collection through the context's property descriptor. It returns null when
        /// there is no context, instance or descriptor, or when the value is not a gallery item
        /// collection.
        /// </summary>
        private RibbonGalleryItemCollection GetItemCollection()
        {
            RibbonGalleryItemCollection items = null;
            if (this.Context != null)
            {
                object instance = this.Context.Instance;
                PropertyDescriptor pd = this.Context.PropertyDescriptor;
                if (instance != null && pd != null)
                {
                    items = pd.GetValue(instance) as RibbonGalleryItemCollection;
                }
            }
            return items;
        }

        protected override CollectionForm CreateCollectionForm()
        {
            CollectionForm cf = base.CreateCollectionForm();
            RibbonGalleryItemCollection items = this.GetItemCollection();
            if (items != null)
            {
                cf.Text = items.Owner.GetEditorCaption(items.ListType);
            }
            return cf;
        }

        /// <summary>
        /// Returns null when the collection cannot be found.
        /// </summary>
        protected override Type[] CreateNewItemTypes()
        {
            Type[] newTypes = null;
            RibbonGalleryItemCollection items = this.GetItemCollection();
            if (items != null)
            {
                newTypes = items.Owner.GetEditorNewItemTypes(items.ListType);
            }
            return newTypes;
        }

        /// <summary>
        /// With a designer host, most types are created by the host. RibbonControlHost instead
        /// comes from a ControlHostForm dialog, and a cancelled dialog gives null. Any created
        /// component then runs its designer's InitializeNewComponent. Without a host, the base
        /// creates the instance unsited.
        /// </summary>
        private object CreateInstanceInternal(Type type)
        {
            object instance = null;
            IDesignerHost host = (IDesignerHost)GetService(typeof(IDesignerHost));
            if (host != null)
            {
                if (!type.Equals(typeof(RibbonControlHost)))
                {
                    instance = host.CreateComponent(type, null);
                }
                else
                {
                    ControlHostForm chf = new ControlHostForm(host, false);
                    if (chf.ShowDialog() == DialogResult.OK)
                    {
                        instance = chf.Result;
                    }
                    chf.Dispose();
                }
                if (instance != null)
                {
                    IComponentInitializer initializer = host.GetDesigner((IComponent)instance) as IComponentInitializer;
                    if (initializer != null)
                    {
                        initializer.InitializeNewComponent(null);
                    }
                }
            }
            else
            {
                instance = base.CreateInstance(type);
            }
            return instance;
        }

        protected override object CreateInstance(Type itemType)
        {
            return this.CreateInstanceInternal(itemType);
        }

        /// <summary>
        /// Wraps the instance in a one-item list; a null instance gives null.
        /// </summary>
        protected override System.Collections.IList GetObjectsFromInstance(object instance)
        {
            ArrayList list = null;
            if (instance != null)
            {
                list = new ArrayList();
                list.Add(instance);
            }
            return list;
        }

        /// <summary>
        /// Prefers the item's own editor text. When that is empty, the text is the runtime type
        /// name taken from seven characters past its last dot, shown as "Name [text]" when the item
        /// has a name. Values that are not gallery items use the base text.
        /// </summary>
        protected override string GetDisplayText(object value)
        {
            RibbonGalleryBaseItem item = value as RibbonGalleryBaseItem;
            if (item != null)
            {
                string text = item.GetCollectionEditorDisplayText();
                if (String.IsNullOrEmpty(text))
                {
                    text = item.GetType().ToString();
                    text = text.Substring(text.LastIndexOf('.') + 7);
                    if (!String.IsNullOrEmpty(item.Name))
                    {
                        text = string.Format("{0} [{1}]", item.Name, text);
                    }
                }
                return text;
            }
            return base.GetDisplayText(value);
        }
    }
}
