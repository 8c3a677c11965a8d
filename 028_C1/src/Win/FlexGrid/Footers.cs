/*
 * Holds the settings for footer rows that show aggregates at the bottom of a grid, as a tree:
 * Footers owns a FooterCollection of FooterDescription rows, and each row owns AggregateDefinition
 * cells. The grid reference flows down this tree: a change to the collection stamps it onto every
 * description, and a description stamps its own onto every aggregate. Every setter that changes a
 * value, and every change to either collection, asks the grid to rebuild through UpdateFooters. In
 * fixed mode the footer takes a band at the bottom of the client area, whose height is the sum of
 * the display heights of its rows.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using C1.Util.Localization;
using SmartAssembly.Attributes;
using C1.Win.FlexGrid.Util;

namespace C1.Win.FlexGrid
{
    /// <summary>
    /// An object which controls footers to outlay at the bottom of the grid.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class Footers
    {
        /// <summary>
        /// Grid that owns these footers; it is also handed to the FooterCollection so descriptions
        /// and aggregates can reach it.
        /// </summary>
        C1FlexGridBase _view;

        /// <summary>
        /// False by default, so footers are laid out as the last rows of the grid and can scroll
        /// out of view.
        /// </summary>
        bool _fixed;
        FooterCollection _footers;

        /// <summary>
        /// Footer rows used in fixed mode; their HeightDisplay values add up to Height, and
        /// HasFixed needs at least one of them.
        /// </summary>
        internal List<Row> Rows { get; } = new List<Row>();

        internal Footers(C1FlexGridBase view)
        {
            _view = view;
            _footers = new FooterCollection(view);
        }


        /// <summary>
        /// Gets or sets a value indicating whether a footer fixed at the bottom of grid for all of it lifetime.
        /// </summary>
        /// <remarks>If this value is false, footers are created at the end of rows collection, that allows to scroll them out of view.</remarks>
        [DefaultValue(false)]
        [C1Description("FootersFixed", "Defines whether the footers will be fixed at the bottom of grid or will be last rows.")]
        public bool Fixed
        {
            get { return _fixed; }
            set
            {
                // Comparing first means that assigning the current value does not trigger a
                // rebuild of the footers.
                if (_fixed != value)
                {
                    _fixed = value;
                    _view?.UpdateFooters();
                }
            }
        }

        /// <summary>
        /// Gets a collection to define footer items for the grid.
        /// </summary>
        [C1Description("FootersDescriptions", "Gets the FooterDescription collection. Each FooterDescription contains information for one footer row.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FooterCollection Descriptions
        {
            get
            {
                return _footers;
            }
        }

        [Obfuscation(Exclude = true), DoNotObfuscate]
        private bool ShouldSerializeDescriptions()
        {
            // Found by name by the designer serializer, so Descriptions is written to designer
            // code only when it holds at least one footer.
            return _footers.Count > 0;
        }

        /// <summary>
        /// Both conditions are needed: Fixed with no built rows still gives a zero height and an
        /// empty rectangle.
        /// </summary>
        internal bool HasFixed => this.Fixed && Rows.Count > 0;

        internal Rectangle GetRectangle()
        {
            // The band is as wide as the client area and sits flush with its bottom; with a client
            // bottom of 300 and a Height of 44 it spans Y 256 to 300, and when HasFixed is false
            // it has zero height.
            return new Rectangle(0, _view.ClientRectangle.Bottom - Height, _view.ClientRectangle.Width, Height);
        }

        internal int Height
        {
            get
            {
                // Footers that are not fixed are ordinary rows, so they reserve no height here.
                if (HasFixed == false) return 0;

                var res = 0;
                foreach(var r in Rows)
                {
                    res += r.HeightDisplay;
                }

                return res;
            }
        }

        /// <summary>
        /// Resolves which grid column an aggregate reads: an explicit index wins when it is in
        /// range, otherwise the column is found by PropertyName, and null is returned when neither
        /// is usable.
        /// </summary>
        internal Column GetColumn(AggregateDefinition agg)
        {
            // With 5 columns, Column 3 returns Cols[3], while Column 7 or -1 falls through to the
            // name lookup.
            if(agg.Column != -1 && agg.Column < _view.Cols.Count)
            {
                return _view.Cols[agg.Column];
            }

            if(string.IsNullOrEmpty(agg.PropertyName))
            {
                return null;
            }

            return _view.Cols[agg.PropertyName];
            
        }



    }

    public class FooterCollection : ObservableCollection<FooterDescription>
    {
        C1FlexGridBase _view;

        public FooterCollection(C1FlexGridBase view)
        {
            _view = view;
        }

        /// <summary>
        /// The base call raises CollectionChanged first; re-stamping the grid on every item covers
        /// both added and replaced descriptions before the rebuild.
        /// </summary>
        protected override void OnCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            base.OnCollectionChanged(e);

            foreach(var f in this)
            {
                f.View = _view;
            }

            _view?.UpdateFooters();
        }
    }

    public class FooterDescription
    {
        C1FlexGridBase _view;
        string _caption = "";
        ObservableCollection<AggregateDefinition> _aggregates;
        internal int RowHeight { get; set; } = -1;

        internal C1FlexGridBase View
        {
            get { return _view; }
            set
            {
                // The grid is passed on to the aggregates only when it really changes, so
                // reassigning the same grid costs nothing.
                if(_view != value)
                {
                    _view = value;
                    foreach(var a in _aggregates)
                    {
                        a.View = this.View;
                    }
                }
            }
        }

        /// <summary>
        /// Subscribing here ensures that aggregates added later also receive this description's
        /// grid and cause a rebuild.
        /// </summary>
        public FooterDescription()
        {
            _aggregates = new ObservableCollection<AggregateDefinition>();
            _aggregates.CollectionChanged += _aggregates_CollectionChanged;
        }

        /// <summary>
        /// Every aggregate, not only the new ones, is given the current grid; then the footers are
        /// rebuilt so the change shows.
        /// </summary>
        private void _aggregates_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            foreach(var a in _aggregates)
            {
                a.View = this.View;
            }
            _view?.UpdateFooters();
        }

        /// <summary>
        /// Gets or sets a caption for the footer.
        /// </summary>
        [DefaultValue("")]
        [C1Description("FootersDescriptionCaption", "Get or sets a caption for the footer.")]
        public string Caption
        {
            get
            {
                // A null assigned to the caption is read back as an empty string.
                return _caption ?? "";
            }

            set
            {
                if (_caption != value)
                {
                    _caption = value;
                    _view?.UpdateFooters();
                }
            }
        }

        /// <summary>
        /// Gets a collection of the AggregateDefinition objects to specify cell of the footer.
        /// </summary>
        [C1Description("FootersDescriptionAggregates", "Gets the AggregateDefinition collection.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ObservableCollection<AggregateDefinition> Aggregates
        {
            get
            {
                return _aggregates;
            }
        }

        [Obfuscation(Exclude = true), DoNotObfuscate]
        private bool ShouldSerializeAggregates()
        {
            return _aggregates.Count > 0;
        }
    }

    [TypeConverter(typeof(DisablePropConverter))]
    public class AggregateDefinition
    {
        AggregateEnum _aggregate;
        /// <summary>
        /// -1 is the default and makes GetColumn skip the index and use PropertyName instead.
        /// </summary>
        int _column = -1;
        string _caption = "";
        string _propertyName = "";
        string _expression = "";

        /// <summary>
        /// Set by the owning FooterDescription; hidden from the designer and not serialized, since
        /// it is only a back reference to the grid.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public C1FlexGridBase View { get; set; }

        /// <summary>
        /// Gets or sets a name of the column to aggregate. It is used if Column property is not filled (equals -1).
        /// </summary>
        [DefaultValue("")]
        [C1Category("Column")]
        [C1Description("FootersAggregateDefPropName", "Gets or sets the name of column should be used. It is used if Column property is not filled (equals -1).")]
        public string PropertyName
        {
            get
            {
                // A null name reads as empty, which GetColumn treats as having no column name.
                return _propertyName ?? "";
            }
            set
            {
                if (_propertyName != value)
                {
                    _propertyName = value;
                    View?.UpdateFooters();
                }
            }
        }

        [Obfuscation(Exclude = true), DoNotObfuscate]
        internal bool IsPropertyNameReadOnly()
        {
            // PropertyName is read-only once Column holds an index, because GetColumn then uses
            // the index whenever it is in range.
            return Column > -1;
        }

        /// <summary>
        /// Gets or sets a column to aggregate.
        /// </summary>
        [DefaultValue(-1)]
        [C1Category("Column")]
        [C1Description("FootersAggregateDefColumn", "Gets or sets the index of column should be used.")]
        public int Column
        {
            get
            {
                return _column;
            }
            set
            {
                if (_column != value)
                {
                    _column = value;
                    View?.UpdateFooters();
                }
            }
        }

        /// <summary>
        /// Gets or sets a caption for the cell.
        /// </summary>
        [DefaultValue("")]
        [C1Category("Data")]
        [C1Description("FootersAggregateDefCaption", "Gets or sets a caption for the cell.")]
        public string Caption
        {
            get
            {
                return _caption ?? "";
            }
            set
            {
                if (_caption != value)
                {
                    _caption = value;
                    View?.UpdateFooters();
                }
            }
        }

        /// <summary>
        /// Gets or sets an aggregate for the cell.
        /// </summary>
        [DefaultValue(AggregateEnum.None)]
        [C1Category("Data")]
        [C1Description("FootersAggregateDefAggregate", "Gets or sets an aggregate for the cell.")]
        public AggregateEnum Aggregate
        {
            get
            {
                return _aggregate;
            }
            set
            {
                if (_aggregate != value)
                {
                    _aggregate = value;
                    View?.UpdateFooters();
                }
            }
        }

        /// <summary>
        /// Gets or sets an expression for the cell. It is used if the Aggregate property is not set (equals AggregateEnum.None).
        /// </summary>
        [DefaultValue("")]
        [C1Category("Data")]
        [C1Description("FootersAggregateDefExpression", "Gets or sets en expression for the cell. It is used if the Aggregate property is not set (equals AggregateEnum.None).")]
        [Browsable(true)]
        public string Expression
        {
            get
            {
                return _expression;
            }
            set
            {
                if (_expression != value)
                {
                    _expression = value;
                    View?.UpdateFooters();
                }
            }
        }

        [Obfuscation(Exclude = true), DoNotObfuscate]
        internal bool IsExpressionReadOnly()
        {
            // Expression is read-only while an Aggregate is chosen, since an expression applies
            // only when Aggregate is None.
            return Aggregate != AggregateEnum.None;
        }

    }

}
