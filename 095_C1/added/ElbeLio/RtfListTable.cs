using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace C1.ElbeLio.Objects
{
    /// <summary>
    /// The document's list definitions: the list templates ({\*\listtable {\list ...}}) and the
    /// list instances that paragraphs refer to by number ({\*\listoverridetable {\listoverride
    /// \listidN ... \lsM}}).
    /// </summary>
    internal class RtfListTable : RtfCollection
    {
        private readonly List<RtfListOverride> _overrides = new List<RtfListOverride>();

        internal RtfListTable(RtfInnerDocument owner)
            : base(owner)
        {
            IsHybrid = true;
        }

        /// <summary>True when the lists are single-level lists with one template per level (Word's "hybrid" lists).</summary>
        public bool IsHybrid { get; set; }

        public new RtfListTemplate this[int index]
        {
            get { return (RtfListTemplate)base[index]; }
            set { base[index] = value; }
        }

        /// <summary>The list instances read (\listoverride).</summary>
        internal List<RtfListOverride> Overrides
        {
            get { return _overrides; }
        }

        /// <summary>
        /// The template of a list: the one whose \listid is the given number, else the one a list
        /// instance numbered so (\lsN) refers to; null when there is none.
        /// </summary>
        internal RtfListTemplate GetTemplateById(int id)
        {
            foreach (RtfListTemplate template in this)
                if (template.ListId == id)
                    return template;
            foreach (var instance in _overrides)
            {
                if (instance.ListOrder != id)
                    continue;
                foreach (RtfListTemplate template in this)
                    if (template.ListId == instance.Id)
                        return template;
            }
            return null;
        }

        /// <summary>
        /// The templates the document's lists use, and the list instances by their number (the
        /// template each instance numbers).
        /// </summary>
        internal List<RtfListTemplate> GetActual(out Dictionary<int, RtfListTemplate> instances)
        {
            var templates = new List<RtfListTemplate>();
            instances = new Dictionary<int, RtfListTemplate>();
            foreach (RtfListTemplate template in this)
            {
                if (!templates.Contains(template))
                    templates.Add(template);
                if (!instances.ContainsKey(template.ListId))
                    instances.Add(template.ListId, template);
            }
            return templates;
        }

        /// <summary>
        /// Reads the entries of the list table or of the list instance table, from the reader's
        /// element to the end of its group.
        /// </summary>
        internal override void Read(RtfReader reader)
        {
            int depth = reader.Depth;
            while (reader.Read(false, false))
            {
                switch (reader.ElementType)
                {
                    case RtfElementType.OrdinaryGroup:
                    case RtfElementType.SpecificGroup:
                        if (reader.IsClosedGroup && depth > reader.Depth)
                            return;
                        break;
                    case RtfElementType.NameAttribure:
                        switch (reader.Name)
                        {
                            case "list":
                                var template = new RtfListTemplate(this);
                                template.Read(reader);
                                Add(template);
                                break;
                            case "listoverride":
                                var instance = new RtfListOverride(this);
                                instance.Read(reader);
                                _overrides.Add(instance);
                                break;
                            case "listpicture":
                                RtfContent.GroupIgnore(reader);
                                break;
                        }
                        break;
                }
            }
        }

        /// <summary>Writes the list table and the list instance table (one instance, \lsN, per template).</summary>
        internal override void Write(RtfWriter writer)
        {
            writer.WriteStartSpecificGroup();
            writer.WriteName("listtable");
            foreach (RtfListTemplate template in this)
                template.Write(writer);
            writer.WriteEndGroup();
            writer.WriteStartSpecificGroup();
            writer.WriteName("listoverridetable");
            int number = 0;
            foreach (RtfListTemplate template in this)
            {
                number++;
                writer.WriteStartGroup();
                writer.WriteName("listoverride");
                writer.WriteNumber("listid", template.ListId);
                writer.WriteNumber("listoverridecount", 0);
                writer.WriteNumber("ls", GetOrder(template, number));
                writer.WriteEndGroup();
            }
            writer.WriteEndGroup();
        }

        /// <summary>The \ls number of a template's instance: the one read, else its place.</summary>
        private int GetOrder(RtfListTemplate template, int place)
        {
            foreach (var instance in _overrides)
                if (instance.Id == template.ListId)
                    return instance.ListOrder;
            return place;
        }

        internal override void Read(XmlReader reader)
        {
        }

        internal override void Write(XmlWriter writer)
        {
        }

        internal override void Read(TextReader reader)
        {
        }

        internal override void Write(TextWriter writer)
        {
        }

        public override RtfCollection Clone(RtfObject owner)
        {
            var document = owner as RtfInnerDocument;
            if (document == null)
                throw new FormatException("The owner is RTF document main section only.");
            var clone = new RtfListTable(document);
            clone.IsHybrid = IsHybrid;
            foreach (RtfListTemplate template in this)
                clone.Add(template.Clone(clone));
            return clone;
        }

        internal override bool OnValidate(RtfObject obj)
        {
            if (!(obj is RtfListTemplate))
                throw new ArgumentException("Need RTF list template object.");
            return base.OnValidate(obj);
        }
    }
}
