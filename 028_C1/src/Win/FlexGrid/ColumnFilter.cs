/*
 * Holds a value filter and a condition filter for one grid column, each with its own enable flag.
 * A value passes only if it passes every enabled filter, and the column counts as filtered when
 * any enabled filter is active. XML persistence writes both flags plus the definition of at most
 * one active filter, preferring the condition filter. Reading restores the flags first, then hands
 * the reader to the filter named by the ActiveFilter attribute or by the first child element.
 */
using System;
using System.Xml;

namespace C1.Win.FlexGrid
{
    /// <summary>
    /// Represents a FlexGrid column filter object.
    /// </summary>
    public class ColumnFilter : IC1ColumnFilter2
    {
        ValueFilter _valueFilter = new ValueFilter();
        ConditionFilter _conditionFilter = new ConditionFilter();

        /// <summary>
        /// Both start enabled, so a new instance applies whatever both filters define.
        /// </summary>
        bool _valueFilterEnabled = true, _conditionFilterEnabled = true;

        /// <summary>
        /// Gets value filter object.
        /// </summary>
        public ValueFilter ValueFilter
        {
            get { return _valueFilter; }
            internal set { _valueFilter = value; }
        }

        /// <summary>
        /// Gets condition filter object.
        /// </summary>
        public ConditionFilter ConditionFilter
        {
            get { return _conditionFilter; }
            internal set { _conditionFilter = value; }
        }

        #region Filters

        public bool ValueFilterEnabled
        {
            get { return _valueFilterEnabled; }
            set
            {
                // Disabling a filter resets it, so its settings are discarded and re-enabling does
                // not bring them back.
                if (_valueFilterEnabled == value) return;
                _valueFilterEnabled = value;
                if (!_valueFilterEnabled)
                    _valueFilter.Reset();
            }
        }
        public bool ConditionFilterEnabled
        {
            get { return _conditionFilterEnabled; }
            set
            {
                if (_conditionFilterEnabled == value) return;
                _conditionFilterEnabled = value;
                if (!_conditionFilterEnabled)
                    _conditionFilter.Reset();
            }
        }
        #endregion

        #region Public

        /// <summary>
        /// True only when some filter is both enabled and active.
        /// </summary>
        public virtual bool IsActive
        {
            get { return (ValueFilterEnabled && _valueFilter.IsActive) || (ConditionFilterEnabled && _conditionFilter.IsActive); }
        }

        /// <summary>
        /// Disabled filters are skipped; the enable setters already reset a filter when it is
        /// turned off.
        /// </summary>
        public virtual void Reset()
        {
            if (ValueFilterEnabled)
                _valueFilter.Reset();
            if (ConditionFilterEnabled)
                _conditionFilter.Reset();
        }

        /// <summary>
        /// Returns <b>true</b> if <paramref name="value"/> meets the condition, o.w. <b>false</b>.
        /// </summary>
        public virtual bool Apply(object value)
        {
            // A disabled filter counts as passing. For example, with the value filter disabled and
            // the condition filter enabled, the result equals the condition filter's Apply.
            return ((!ValueFilterEnabled) || (ValueFilterEnabled && _valueFilter.Apply(value))) &&
                   ((!ConditionFilterEnabled) || (ConditionFilterEnabled && _conditionFilter.Apply(value)));
        }

        public virtual IC1ColumnFilterEditor GetEditor()
        {
            return new ColumnFilterEditor();
        }

        public virtual void WriteXmlDefinition(XmlWriter xw)
        {
            xw.WriteAttributeString("ValueFilterEnabled", ValueFilterEnabled.ToString());
            xw.WriteAttributeString("ConditionFilterEnabled", ConditionFilterEnabled.ToString());

            // IsActive is checked regardless of the enable flags. The condition filter wins when
            // both are active, and ActiveFilter stores the class name that ReadXmlDefinition
            // compares against.
            if (this.ConditionFilter.IsActive)
            {
                xw.WriteAttributeString("ActiveFilter", this.ConditionFilter.GetType().Name);
                this.ConditionFilter.WriteXmlDefinition(xw);
            }
            else
            {
                if (this.ValueFilter.IsActive)
                {
                    xw.WriteAttributeString("ActiveFilter", this.ValueFilter.GetType().Name);
                    this.ValueFilter.WriteXmlDefinition(xw);
                }
            }
        }

        public virtual void ReadXmlDefinition(XmlReader xr)
        {
            xr.MoveToContent();
            string attribute = xr.GetAttribute("DataType");
            // A missing or unresolvable DataType yields null, which is passed through to the
            // filter's reader.
            Type dataType = (attribute == null) ? null : Type.GetType(attribute);

            bool bb;
            // A missing or unparsable attribute fails TryParse, so that flag keeps its current
            // value.
            if (bool.TryParse(xr.GetAttribute("ValueFilterEnabled"), out bb))
                ValueFilterEnabled = bb;
            if (bool.TryParse(xr.GetAttribute("ConditionFilterEnabled"), out bb))
                ConditionFilterEnabled = bb;

            string activeFilter = xr.GetAttribute("ActiveFilter");
            if (activeFilter == null)
            {
                // Without an ActiveFilter attribute, the reader advances to the first element and
                // takes its name. It is left on that element for the filter's own reader.
                while (xr.Read())
                {
                    if (xr.NodeType == XmlNodeType.Element)
                    {
                        activeFilter = xr.Name;
                        break;
                    }
                }
            }

            // If no name matches, nothing further is read.
            if (activeFilter == typeof(ConditionFilter).Name)
            {
                this.ConditionFilter.ReadXmlDefinition(xr, dataType);
            }
            else if (activeFilter == typeof(ValueFilter).Name)
            {
                this.ValueFilter.ReadXmlDefinition(xr, dataType);
            }
        }
        #endregion
    }
}
