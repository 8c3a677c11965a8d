using System;
using System.Collections.Generic;
using System.Xml;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;

namespace C1.Win.FlexGrid
{
    /// <summary>
    /// Implements the IC1ColumnFilter interface to provide a value filter.
    /// </summary>
	public class ValueFilter : BaseFilter
    {
        #region Fields (private)

        private ValueSet _showValues;
        private int _valuesLimit;
		internal bool _moreThanUniqueValuesLimit;
		#endregion

		#region Fields (internal)

		/// <summary>
		/// Indicates whether this instance is active.
		/// </summary>
		private bool Active
        {
            // A null set means no filter. An empty set is still active and lets no value through.
            get { return _showValues != null; }
        }

        #endregion

        #region IC1ColumnFilter2 deserialization

        /// <summary>
        /// Restores the filter definition from the XmlReader.
        /// </summary>
        public override void ReadXmlDefinition(System.Xml.XmlReader xmlReader)
        {
            ReadXmlDefinition(xmlReader, GetDataType(xmlReader));
        }

        /// <summary>
        /// Every Value element in the reader is read, whatever its depth. IsNull wins over
        /// IsDBNull, and both win over the Value attribute. With no Value elements, the result is
        /// an empty, active set.
        /// </summary>
        internal void ReadXmlDefinition(System.Xml.XmlReader xmlReader, Type dataType)
        {
            var values = new List<object>();

            while (xmlReader.Read())
            {
                if (xmlReader.NodeType == System.Xml.XmlNodeType.Element && xmlReader.Name == "Value")
                {
                    if (string.Equals(xmlReader.GetAttribute("IsNull"), "true", StringComparison.OrdinalIgnoreCase))
                    {
                        values.Add(null);
                    }
                    else if (string.Equals(xmlReader.GetAttribute("IsDBNull"), "true", StringComparison.OrdinalIgnoreCase))
                    {
                        values.Add(DBNull.Value);
                    }
                    else
                    {
                        string s = xmlReader.GetAttribute("Value");

                        if (s != null)
                            values.Add(DecodeXmlValue(s, dataType));
                    }
                }
            }

            ShowValues = values.ToArray();
        }

        #endregion

        //------------------------------------------------------------------
        #region IC1ColumnFilter2 serialization

        /// <summary>
        /// Called to save the filter definition to an XML writer.
        /// </summary>
        public override void WriteXmlDefinition(System.Xml.XmlWriter xmlWriter)
        {
            if (!Active)
                return;

            xmlWriter.WriteStartElement("ValueFilter");
            xmlWriter.WriteStartElement("ShowValues");

            foreach (var v in ShowValues)
            {
                xmlWriter.WriteStartElement("Value");
                xmlWriter.WriteAttributeString("Value", EncodeXmlValue(v));

                if (v == null)
                {
                    xmlWriter.WriteAttributeString("IsNull", "true");
                }
                else if (v == DBNull.Value)
                {
                    xmlWriter.WriteAttributeString("IsDBNull", "true");
                }

                xmlWriter.WriteEndElement();
            }

            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndElement();
        }

        #endregion
        //------------------------------------------------------------------
        #region Public properties

        /// <summary>
        /// Gets or sets an array of values that the filter shows. 
        /// </summary>
        [Browsable(false)]
		[BindableAttribute(BindableSupport.No), DefaultValueAttribute(null)]
		public object[] ShowValues
        {
            // Returns a copy, so editing the returned array leaves the filter unchanged.
            get
            {
                if (_showValues != null)
                {
                    var result = new List<object>();

                    foreach (var v in _showValues) result.Add(v);

                    return result.ToArray();
                }
                else
                    return null;
            }
            // Null clears the filter. Other arrays are copied into a new set.
            set
            {
                _showValues = null;

                if (value != null)
                {
                    _showValues = new ValueSet();

                    foreach (var v in value) _showValues.Add(v);
                }
            }
        }

        /// <summary>
        /// Gets or sets an integer limiting the number of unique values to be displayed in the filter. 
        /// </summary>
        [DefaultValue(0)]
        public int ValuesLimit
        {
            get { return _valuesLimit; }
            // Zero and negative values are stored as 0, so -5 becomes 0.
            set
            {
                if (value > 0)
                    _valuesLimit = value;
                else
                    _valuesLimit = 0;
            }
        }

        #endregion

        //------------------------------------------------------------------
        #region IC1ColumnFilter implementation

        /// <summary>
        /// Gets a value that indicates whether the filer is active.
        /// </summary>
        [Browsable(false), DesignOnly(true), 
        EditorBrowsable(EditorBrowsableState.Never)]
        public override bool IsActive
        {
            get { return Active; }
        }

        /// <summary>
        /// Clears the filter.
        /// </summary>
        public override void Reset()
        {
            _showValues = null;
        }

        /// <summary>
        /// Determines whether a value passes the filter.
        /// </summary>
        /// <param name="value">A value.</param>
        /// <returns>True if the value passes the filter.</returns>
        public override bool Apply(object value)
        {
            return _showValues == null || _showValues.Contains(value)
                || (value != null && value != DBNull.Value && _showValues.Contains(value.ToString()));
        }

        ///<summary>
        ///Returns the User Interface for editing the filter.
        ///</summary>
        public override IC1ColumnFilterEditor GetEditor()
        {
            return new ValueFilterEditor();
        }

        #endregion
    }
}
