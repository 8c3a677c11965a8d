/*
 * Models a project resource: a name, a type, a decimal cost and a unit of measure, on top of
 * BaseObject's members. Cloning and XML persistence chain to the base class; this type adds its
 * four fields. The string setters turn null into an empty string. Every setter raises
 * PropertyChanged only when the value actually changes.
 */
namespace C1.Win.GanttView
{
    using C1.GanttView;
    using C1.Win.GanttView.Localization;
    using System;
    using System.ComponentModel;
    using System.Xml;

    [TypeConverter(typeof(ResourceConverter))]
    public class Resource : BaseObject, ICloneable
    {
        string _name = string.Empty;
        ResourceType _resType = ResourceType.Work;
        decimal _cost = decimal.Zero;
        string _unitOfMeasure = string.Empty;

        public Resource()
        {
        }

        /// <summary>
        /// Builds a fresh Resource and fills it through CopyTo, so base members and the four fields
        /// are copied without raising PropertyChanged on the clone.
        /// </summary>
        object ICloneable.Clone()
        {
            Resource resource = new Resource();
            CopyTo(resource);
            return resource;
        }

        internal override void CopyTo(object obj)
        {
            // Base members are copied first; the cast below throws if the target is not a
            // Resource.
            base.CopyTo(obj);
            Resource resource = (Resource)obj;
            resource._name = this.Name;
            resource._resType = this.ResourceType;
            resource._cost = this.Cost;
            resource._unitOfMeasure = this.UnitOfMeasure;
        }

        /// <summary>
        /// Writes this type's attributes before calling the base class, so its attributes come
        /// ahead of the inherited ones in the element.
        /// </summary>
        internal override void SaveAttributes(XmlWriter writer)
        {
            XmlUtil.Write(writer, "name", Name, string.Empty);
            XmlUtil.WriteEnum(writer, "resourceType", ResourceType, ResourceType.Work);
            XmlUtil.Write(writer, "cost", Cost, decimal.Zero);
            XmlUtil.Write(writer, "unitOfMeasure", UnitOfMeasure, string.Empty);
            base.SaveAttributes(writer);
        }

        internal override void LoadAttributes(XmlNode node)
        {
            // Values are read through the setters, so a missing name or unit becomes an empty
            // string and each changed value raises PropertyChanged.
            Name = XmlUtil.Read(node, "name", string.Empty);
            ResourceType = XmlUtil.ReadEnum(node, "resourceType", ResourceType.Work);
            Cost = XmlUtil.Read(node, "cost", decimal.Zero);
            UnitOfMeasure = XmlUtil.Read(node, "unitOfMeasure", string.Empty);
            base.LoadAttributes(node);
        }

        [C1Description("Resource.Name", "Specifies the resource name.")]
        [DefaultValue("")]
        [Localizable(true)]
        public string Name
        {
            get { return _name; }
            set
            {
                // Null becomes an empty string, so Name never returns null and null does not count
                // as a change from empty.
                if (value == null)
                {
                    value = string.Empty;
                }
                if (_name != value)
                {
                    _name = value;
                    RaisePropertyChanged("Name");
                }
            }
        }
        [C1Description("Resource.ResourceType", "Specifies the type of the resource.")]
        [DefaultValue(ResourceType.Work)]
        public ResourceType ResourceType
        {
            get { return _resType; }
            set
            {
                if (_resType != value)
                {
                    _resType = value;
                    RaisePropertyChanged("ResourceType");
                }
            }
        }
        [C1Description("Resource.Cost", "Specifies the cost of the resource.")]
        public decimal Cost
        {
            get { return _cost; }
            set
            {
                if (_cost != value)
                {
                    _cost = value;
                    RaisePropertyChanged("Cost");
                }
            }
        }
        /// <summary>
        /// Cost has no DefaultValue attribute. This method and ResetCost follow the
        /// ShouldSerialize/Reset pattern, so a designer persists Cost only when it is nonzero and
        /// its reset action sets it back to zero.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeCost()
        {
            return Cost != decimal.Zero;
        }
        public void ResetCost()
        {
            Cost = decimal.Zero;
        }

        [DefaultValue("")]
        [C1Description("Resource.UnitOfMeasure", "Specifies the unit of measure for the resource.")]
        public string UnitOfMeasure
        {
            get { return _unitOfMeasure; }
            set
            {
                // Like Name, null is stored as an empty string.
                if (value == null)
                {
                    value = string.Empty;
                }
                if (_unitOfMeasure != value)
                {
                    _unitOfMeasure = value;
                    RaisePropertyChanged("UnitOfMeasure");
                }
            }
        }
    }
}
