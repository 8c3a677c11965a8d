using System;
using System.Linq;
using C1.Win.RulesManager.Model;
using System.Reflection; 
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;
using C1.Win.RulesManager.Localization;
using System.Drawing.Design;
using System.ComponentModel.Design;
using System.ComponentModel;


namespace C1.Win.RulesManager
{
    /// <summary>
    /// Rule class
    /// </summary>
    public class Rule :
          BaseNotifyPropertyChanged,
          IRule,
          ICloneable,
          IXmlSerializable
    {
        #region Fields
        /// <summary>
        /// Assigned in the parameterless constructor, which every constructor chains to, so it is
        /// not null after construction.
        /// </summary>
        private ItemRangeCollection _appliesTo;
        private string _name;
        private string _expression;
        private bool _stopIfTrue;
        private IItemStyleEx _style;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="Rule"/> class.
        /// </summary>
        /// <param name="prototype">Prototype to copy settings from.</param>
        public Rule(Rule prototype)
            : this()
        {
            Name = prototype.Name;
            Expression = prototype.Expression;
            StopIfTrue = prototype.StopIfTrue;
            Enabled = prototype.Enabled;
            // Replaces the collection created by this(); the setter moves the ListChanged handler
            // to the new collection so edits to the clone's ranges raise an AppliesTo notification.
            if (prototype.AppliesTo != null) { AppliesTo = (ItemRangeCollection)prototype.AppliesTo.Clone(); }
            // The cast requires the style to implement ICloneable; a null style yields null
            // through ?.
            Style = (IItemStyleEx)((ICloneable)prototype.Style)?.Clone();
        }

        /// <summary>
        /// Rules start enabled, matching DefaultValue(true) on Enabled.
        /// </summary>
        bool _enabled = true;
        /// <summary>
        /// Initializes a new instance of the <see cref="Rule"/> class.
        /// </summary>
        public Rule()
        {
            AppliesTo = new ItemRangeCollection();
        }

        #region API

        /// <summary>
        /// Gets or sets the name of the rule.
        /// </summary>
        [DefaultValue(null)]
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                SetProperty<string>(ref _name, value, "Name");
            }
        }

        /// <summary>
        /// Gets or sets the scope of the rule.
        /// </summary>
        [Editor("C1.Win.RulesManager.Design.SelectionRangeUITypeEditor, C1.Win.RulesManager.6.Design, Version=6.0.20223.584", typeof(UITypeEditor))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ItemRangeCollection AppliesTo
        {
            get
            {
                return _appliesTo;
            }
            private set
            {
                // Turns any add, remove or change inside the collection into an AppliesTo
                // property-changed notification; a replaced collection no longer does.
                if (_appliesTo != null) { _appliesTo.ListChanged -= new ListChangedEventHandler(OnRangeChanged); }
                SetProperty<ItemRangeCollection>(ref _appliesTo, value, "AppliesTo");
                if (_appliesTo != null) { _appliesTo.ListChanged += new ListChangedEventHandler(OnRangeChanged); }
            }
        }

        [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeAppliesTo()
        {
            // Lets the designer skip writing AppliesTo while the collection is empty.
            return AppliesTo.Count > 0;
        }

        [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetAppliesTo()
        {
            // Resets by clearing the existing collection, because the setter is private and the
            // ListChanged subscription is tied to this instance.
            AppliesTo.Clear();
        }

        /// <summary>
        /// Gets or sets the properties of the item.
        /// </summary>
        [DefaultValue(null)]
        public IItemStyleEx Style
        {
            get
            {
                return _style;
            }
            set
            {
                SetProperty<IItemStyleEx>(ref _style, value, "Style");
            }
        }

        /// <summary>
        /// Gets or sets the formatting condition for the rule.
        /// </summary>
        [DefaultValue(null)]
        public string Expression
        {
            get
            {
                return _expression;
            }
            set
            {
                SetProperty<string>(ref _expression, value, "Expression");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to stop applying more rules,
        /// when the current rule returns true.
        /// </summary>
        [DefaultValue(false)]
        public bool StopIfTrue
        {
            get
            {
                return _stopIfTrue;
            }
            set
            {
                SetProperty<bool>(ref _stopIfTrue, value, "StopIfTrue");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the rule is enabled.
        /// </summary>
        [DefaultValue(true)]
        public bool Enabled
        {
            get { return _enabled; }
            set { SetProperty<bool>(ref _enabled, value, "Enabled");  }
        }

        /// <summary>
        /// Gets a value indicating whether the rule is valid meaning that it has both the expression and the format.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool IsValid
        {
            get
            {
                // Enabled, StopIfTrue and AppliesTo play no part; a rule with a style and a
                // non-empty expression counts as valid even with no ranges.
                return Style != null && !string.IsNullOrEmpty(_expression);
            }
        }
        #endregion

        void OnRangeChanged(object sender, ListChangedEventArgs e)
        {
            OnPropertyChanged("AppliesTo");
        }

        #region Clone
        #region ICloneable Members

        /// <summary>
        /// Clones the rule along with the all rule's properties.
        /// </summary>
        /// <returns>Copy of the current Rule.</returns>
        public object Clone()
        {
            var result = new Rule(this);
            return result;
        }
        #endregion
        #endregion

        #region IXmlSerializable Members

        XmlSchema IXmlSerializable.GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            var typeName = GetType().Name;
            // Returns without reading if the reader is not on a Rule element.
            if (reader.Name != typeName) { return; }
            if (reader.MoveToAttribute("Name"))
            {
                Name = reader.GetAttribute("Name");
            }
            if (reader.MoveToAttribute("Expression"))
            {
                Expression = reader.GetAttribute("Expression");
            }
            if (reader.MoveToAttribute("StopIfTrue"))
            {
                // Boolean.Parse throws on anything except "True" or "False", ignoring case and
                // surrounding white space.
                StopIfTrue = Boolean.Parse(reader.GetAttribute("StopIfTrue"));
            }
            if (reader.MoveToAttribute("Enabled"))
            {
                Enabled = Boolean.Parse(reader.GetAttribute("Enabled"));
            }
            // Attributes must be read before this call, which moves the reader into the element's
            // content.
            reader.ReadStartElement(typeName); // Rule

            if (reader.IsStartElement("AppliesTo"))
            {
                if (!reader.IsEmptyElement)
                {
                    using (var subReader = reader.ReadSubtree())
                    {
                        // Loaded ranges replace, rather than extend, any ranges already present.
                        AppliesTo.Clear();
                        // Kept across passes: a range just read leaves the reader on the next
                        // one, which the loop must not read past.
                        XmlSerializer serializer = null;
                        do
                        {
                            serializer = null;
                            // The element name selects the range type; unknown elements are
                            // skipped by the subtree Read.
                            switch (reader.Name)
                            {
                                case "CustomItemRange":
                                    serializer = new XmlSerializer(typeof(CustomItemRange));
                                    break;
                                case "FieldRange":
                                    serializer = new XmlSerializer(typeof(FieldRange));
                                    break;
                                case "ItemRange":
                                    serializer = new XmlSerializer(typeof(ItemRange));
                                    break;
                            }
                            if (serializer != null)
                            {
                                AppliesTo.Add(
                                    (IItemRange)serializer.Deserialize(subReader));
                            }
                        } while ((serializer != null && subReader.NodeType == XmlNodeType.Element) || subReader.Read());
                    }
                }
                else
                {
                    // An empty <AppliesTo/> element is consumed in one call and leaves the current
                    // ranges unchanged.
                    reader.ReadStartElement("AppliesTo");
                }
                // Consumes the closing AppliesTo tag if the reader is positioned on it.
                if (reader.NodeType == XmlNodeType.EndElement)
                {
                    reader.ReadEndElement();
                }
            }
            // Only an element named ItemStyle is read back, whatever concrete style type was
            // written.
            if (reader.IsStartElement(typeof(ItemStyle).Name))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(ItemStyle));
                Style = (ItemStyle)serializer.Deserialize(reader);
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            if (Name != null) { writer.WriteAttributeString("Name", Name); }
            if (Expression != null) { writer.WriteAttributeString("Expression", Expression); }
            // StopIfTrue and Enabled are written only when they differ from their defaults (false
            // and true), and ReadXml keeps those defaults when the attribute is absent.
            if (StopIfTrue) { writer.WriteAttributeString("StopIfTrue", StopIfTrue.ToString()); }
            if (!Enabled) { writer.WriteAttributeString("Enabled", Enabled.ToString()); }
            if (AppliesTo != null)
            {
                // Written even when the collection is empty, which produces the empty element that
                // ReadXml handles separately.
                writer.WriteStartElement("AppliesTo");
                foreach (IItemRange range in AppliesTo)
                {
                    // Each range is serialized under its runtime type, whose element name ReadXml
                    // uses to choose the deserializer.
                    var serializer = new XmlSerializer(range.GetType());
                    serializer.Serialize(writer, range);
                }
                writer.WriteEndElement();
            }
            if (Style != null)
            {
                var serializer = new XmlSerializer(Style.GetType());
                serializer.Serialize(writer, Style);
            }
        }

        #endregion
    }
}
