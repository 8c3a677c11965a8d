/*
 * Base for every task filter. It gives each instance an ID at creation and asks subclasses for a
 * match test, a clone and an XML element name. Saving and loading run through attribute and
 * element hooks that subclasses extend, while the editor and per-view initialization are optional
 * and default to none.
 */
using System;
using System.Xml;
using BELVIVAN.GanttView;

namespace C1.GanttView
{
    public abstract class BaseTaskFilter : ICloneable
    {
        /// <summary>
        /// Assigned at construction, so every filter has an ID before any collection or load
        /// changes it.
        /// </summary>
        int _id = Util.GenerateID();

        protected BaseTaskFilter()
        { }

        public int ID
        {
            get { return _id; }
            set { _id = value; }
        }

        public abstract object Clone();
        public abstract bool ApplyFilter(BaseTask task);
        internal virtual ITaskFilterEditor GetEditor()
        {
            return null;
        }

        internal virtual void Initialize(RenvaLin ganttView)
        { }

        #region serialization

        internal virtual void Save(XmlWriter writer, string elementName)
        {
            // Attributes are written before child elements because an XmlWriter can only add
            // attributes to an element before its content begins.
            writer.WriteStartElement(elementName);

            this.SaveAttributes(writer);
            this.SaveElements(writer);

            writer.WriteEndElement();
        }

        internal virtual void Load(XmlNode node)
        {
            this.LoadAttributes(node);
            this.LoadElements(node);
        }

        internal abstract string NodeName { get; }

        internal virtual void SaveAttributes(XmlWriter writer)
        {
            // -1 is the default passed for the ID, the same value FilterDefinition uses for no
            // current filter.
            XmlUtil.Write(writer, "id", this.ID, -1);
        }

        internal virtual void SaveElements(XmlWriter writer)
        {}

        internal virtual void LoadAttributes(XmlNode node)
        {
            // A missing id attribute yields -1, which replaces the ID generated at construction.
            this.ID = XmlUtil.Read(node, "id", -1);
        }

        internal virtual void LoadElements(XmlNode node)
        {}

        #endregion
    }
}
