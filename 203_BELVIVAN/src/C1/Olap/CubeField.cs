/*
 * Fields read from an Analysis Services cube are modeled here as olap fields. Each carries a
 * dimension type, a hierarchy, a unique name and a tree of subfields, and C1OlapFieldList searches
 * that tree recursively by name when a name is not among the engine's top-level fields. The
 * property descriptor only supplies a property type derived from the dimension type. Every other
 * descriptor member throws NotSupportedException, so GetValue is overridden here and never reaches
 * the descriptor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Microsoft.AnalysisServices.AdomdClient;
using System.Collections.ObjectModel;

namespace C1.Olap
{
    internal class C1CubeField : C1OlapField
    {
        private bool canDrag = true;

        /// <summary>
        /// Replaced wholesale by the setter; lookups in this class and in C1OlapFieldList walk
        /// whatever collection is current.
        /// </summary>
        private ObservableCollection<C1CubeField> subFieldsValue = new ObservableCollection<C1CubeField>();
        public DimensionType DimensionType { get; set; }
        public Hierarchy Hierarchy { get; set; }
        public string UniqueName { get; set; }
        public ObservableCollection<C1CubeField> SubFields
        {
            get { return subFieldsValue; }
            set { subFieldsValue = value; }
        }
        public bool CanDrag
        {
            get { return canDrag; }
            set { canDrag = value; }
        }

        //--------------------------------------------------------------------
        #region ** constructor

        public C1CubeField(C1OlapEngine olap, string caption, DimensionType dimensonType, bool drag)
            : base(olap, new CubePropertyDescriptor(caption, dimensonType))
        {
            // The descriptor was also named with caption, so Name and Caption start out equal; a
            // non-empty caption raises PropertyChanged and calls the engine's Update while still
            // in construction.
            Caption = caption;
            this.DimensionType = dimensonType;
            // A non-draggable field is the only kind for which ImagePath returns an icon path.
            this.CanDrag = drag;
        }

        public C1CubeField(C1OlapEngine olap, string caption, string uniqueName, Hierarchy hierarchy, DimensionType dimensonType)
            : base(olap, new CubePropertyDescriptor(caption, dimensonType))
        {
            Caption = caption;
            this.DimensionType = dimensonType;
            UniqueName = uniqueName;
            Hierarchy = hierarchy;
        }
        /// <summary>
        /// Only direct children are checked, by exact case-sensitive caption; with no match the
        /// method returns this field, so callers never get null.
        /// </summary>
        internal C1CubeField FindSubFieldByName(string folderName)
        {
            foreach (var item in SubFields)
            {
                if (item.Caption == folderName)
                {
                    return item;
                }
            }
            return this;
        }
        #endregion

        //--------------------------------------------------------------------
        #region overrides

        /// <summary>
        /// Returns the unique values for this field in their original order.
        /// </summary>
        public override List<object> GetUniqueValues()
        {
            // Unlike the base version no sort is attempted, so values keep the order in which
            // Values enumerates them.
            var list = new List<object>();
            foreach (var item in Values)
                list.Add(item);
            return list;
        }

        internal override object GetValue(object dataObject)
        {
            // The data object itself is the field's value, because the descriptor's GetValue
            // throws.
            return dataObject;
        }
        #endregion

        /// <summary>
        /// Same direct-child, case-sensitive caption test as FindSubFieldByName, but reports a
        /// match instead of returning it.
        /// </summary>
        internal bool ContainsFolder(string folderName)
        {
            foreach (var item in this.SubFields)
            {
                if (item.Caption == folderName)
                {
                    return true;
                }
            }
            return false;
        }

        public string ImagePath
        {
            get
            {
                // Draggable fields, and non-draggable ones whose dimension type has no case below,
                // all get an empty string.
                if (this.CanDrag == false)
                {
                    const string baseUri = "/BELVIVAN.Olap.4.6.2;component/Resources/";
                    switch (this.DimensionType)
                    {
                        case DimensionType.Dimension:
                            return baseUri + "SchCubedim.png";
                        case DimensionType.Measure:
                            return baseUri + "values.png";
                        case DimensionType.Kpi:
                            return baseUri + "SchKpi.png";
                        case DimensionType.Folder:
                            return baseUri + "SchFolderClosed.png";
                    }
                }
                return string.Empty;
            }
        }
    }

    internal class CubePropertyDescriptor : PropertyDescriptor
    {
        //--------------------------------------------------------------------
        #region ** fields

        DimensionType _dimensonType;
        #endregion

        //--------------------------------------------------------------------
        #region ** ctor

        public CubePropertyDescriptor(string name, DimensionType dimensonType)
            : base(name, null)
        {
            // Kept only so PropertyType can map it to a CLR type.
            _dimensonType = dimensonType;
        }
        #endregion

        //--------------------------------------------------------------------
        #region ** overrides

        public override bool CanResetValue(object component)
        {
            // These members are unsupported: any code that resets, sets or reads a value through
            // this descriptor, or asks its component type or read-only state, gets an exception.
            throw new NotSupportedException();
        }

        public override Type ComponentType
        {
            get { throw new NotSupportedException(); }
        }

        public override object GetValue(object component)
        {
            throw new NotSupportedException();
        }

        public override bool IsReadOnly
        {
            get { throw new NotSupportedException(); }
        }

        public override Type PropertyType
        {
            get 
            {
                // The returned type feeds the base constructor's Types.IsNumeric check, which
                // picks the default format and subtotal and later decides whether IsActive adds
                // the field to the value or row fields; for example, a Measure maps to Double,
                // while a Folder falls to the default and maps to string.
                switch (_dimensonType)
                {
                    case DimensionType.Kpi:
                    case DimensionType.Measure:
                    case DimensionType.Currency:

                        return typeof(Double);

                    case DimensionType.Date:

                        return typeof(DateTime);

                    default:
                        return typeof(string);
                }
            }
        }

        public override void ResetValue(object component)
        {
            throw new NotSupportedException();
        }

        public override void SetValue(object component, object value)
        {
            throw new NotSupportedException();
        }

        public override bool ShouldSerializeValue(object component)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
