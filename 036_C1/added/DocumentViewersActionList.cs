// The smart-tag list of a multi-document's document viewers, in no part, written from its caller (036's
// C1MultiDocumentDesigner): the viewers are the other components of the document's container with a writable Document
// property that takes the document (the preview control, pane and dialog); the list names the viewers showing the
// document and offers to show it in all of them (each set through its property, so the designer records the change).
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace C1.FenleVel.Design
{
    /// <summary>The document viewers of a <see cref="C1MultiDocument"/> on the design surface.</summary>
    internal class DocumentViewersActionList : DesignerActionList
    {
        private readonly C1MultiDocument _document;

        public DocumentViewersActionList(C1MultiDocument document)
            : base(document as IComponent)
        {
            _document = document;
        }

        /// <summary>The components of the document's container that can show it, with their Document property.</summary>
        private List<KeyValuePair<IComponent, PropertyDescriptor>> GetViewers()
        {
            List<KeyValuePair<IComponent, PropertyDescriptor>> viewers = new List<KeyValuePair<IComponent, PropertyDescriptor>>();
            if (_document == null || Component == null || Component.Site == null || Component.Site.Container == null)
                return viewers;
            foreach (IComponent component in Component.Site.Container.Components)
            {
                if (component == Component)
                    continue;
                PropertyDescriptor document = TypeDescriptor.GetProperties(component)["Document"];
                if (document != null && !document.IsReadOnly && document.PropertyType.IsInstanceOfType(_document))
                    viewers.Add(new KeyValuePair<IComponent, PropertyDescriptor>(component, document));
            }
            return viewers;
        }

        public override DesignerActionItemCollection GetSortedActionItems()
        {
            DesignerActionItemCollection items = new DesignerActionItemCollection();
            List<KeyValuePair<IComponent, PropertyDescriptor>> viewers = GetViewers();
            if (viewers.Count == 0)
                return items;
            items.Add(new DesignerActionHeaderItem(C1.FenleVel.Localization.Strings.DocumentViewers.Header));
            foreach (KeyValuePair<IComponent, PropertyDescriptor> viewer in viewers)
            {
                if (viewer.Value.GetValue(viewer.Key) == _document && viewer.Key.Site != null)
                    items.Add(new DesignerActionTextItem(string.Format(C1.FenleVel.Localization.Strings.DocumentViewers.ShownInFmt, viewer.Key.Site.Name), C1.FenleVel.Localization.Strings.DocumentViewers.Header));
            }
            items.Add(new DesignerActionMethodItem(this, "ShowInViewers", C1.FenleVel.Localization.Strings.DocumentViewers.ShowInViewers, C1.FenleVel.Localization.Strings.DocumentViewers.Header, true));
            return items;
        }

        /// <summary>Sets the document of every viewer on the design surface to this document.</summary>
        public void ShowInViewers()
        {
            foreach (KeyValuePair<IComponent, PropertyDescriptor> viewer in GetViewers())
            {
                if (viewer.Value.GetValue(viewer.Key) != _document)
                    viewer.Value.SetValue(viewer.Key, _document);
            }
        }
    }
}
