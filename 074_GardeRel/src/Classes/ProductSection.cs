/*
 * Describes one product section of a theme, holding a name, an optional caption, a description and
 * a collection of control descriptions. It is filled by the theme serializer: reset clears the
 * fields, and each property element is read into the matching field. Its item in a given theme is
 * found by using the section name as a path.
 */
using C1.Win.Themes;
using C1.Win.Themes.Serialization;
using System;

namespace GardeRel.Classes
{
    public class ProductSection : ThemeSectionBase, INamedSerializable
    {
        string _name;
        string _caption;
        string _description;
        private ControlInfoCollection _controls;

        const string c_propCaption = "Caption";
        const string c_propDescription = "Description";
        const string c_propControls = "Controls";

        public ProductSection()
        {
            // The collection is created once and gets this section as its owner; reset and read
            // only clear or refill it, never replace it.
            _controls = new ControlInfoCollection(this);
        }

        protected override void SerializeReset()
        {
            base.SerializeReset();

            _caption = null;
            _description = null;
            _controls.Clear();
        }

        protected override void SerializeReadProp(Serializer serializer, string propName, Type type, string objectName)
        {
            switch (propName)
            {
                case c_propCaption:
                    _caption = serializer.ReadString();
                    break;
                case c_propDescription:
                    _description = serializer.ReadString();
                    break;
                case c_propControls:
                    // Reads into the existing collection object instead of creating a new one.
                    serializer.ReadObject(_controls);
                    break;
                case c_propThemeNode:
                    // The theme node element is skipped, so its contents are not loaded into this
                    // section.
                    serializer.SkipCurrentElement();
                    break;
                default:
                    base.SerializeReadProp(serializer, propName, type, objectName);
                    break;
            }
        }

        public override ThemeSectionPropBag GetThemeItem(C1Theme theme)
        {
            // Name is treated as a path inside the theme's children; the cast fails if the item
            // found is not a ThemeSectionPropBag.
            return (ThemeSectionPropBag)theme.Children.GetItemByPath(Name);
        }

        public ProductPropBag ThemeTempateItem
        {
            get
            {
                return (ProductPropBag)base.ThemeTempateItem;
            }
        }

        public ControlInfoCollection Controls
        {
            get
            {
                return _controls;
            }
        }

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value;
            }
        }

        /// <summary>
        /// Falls back to the name when no caption was set or read, so a section always shows some
        /// caption once it has a name.
        /// </summary>
        public override string Caption
        {
            get
            {
                if (!string.IsNullOrEmpty(_caption))
                {
                    return _caption;
                }

                return _name;
            }
        }

        #region INamedSerializable
        /// <summary>
        /// The serializer sets the name through this member, which shares the same field as the
        /// public Name.
        /// </summary>
        string INamedSerializable.Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }
        #endregion
    }
}
