/*
 * Holds the data settings of a chart field: a hole value, a per-record flag, a color mode and
 * three collections of category groups, series groups and series values. Each scalar setter and
 * each collection's CollectionChanged event raises OnPropertyChanged with the matching name
 * constant. IsDefault, AssignFrom and the nested generic props table all read the same fields and
 * the same ShouldSerialize checks, so a new property needs an entry in each. Subclasses such as
 * Chart2DData extend all three by chaining to the base implementation.
 */
using System;
using System.ComponentModel;
using System.Reflection;

using C1.Win.Document.Serialization;
using SmartAssembly.Attributes;
using System.Linq;

namespace C1.Win.FlexReport.Chart
{
    /// <summary>
	/// Represents the configuration of the chart data.
	/// </summary>
    public class ChartData : ChartObject
	{
		#region Constants & Fields
		/// <summary>
		/// These constants serve both as the names passed to OnPropertyChanged and as the keys
		/// under which the props table writes each value.
		/// </summary>
		private const string c_Hole = "Hole";
		private const string c_IsForEachRecord = "IsForEachRecord";
		private const string c_ColorMode = "ColorMode";
		private const string c_CategoryGroups = "CategoryGroups";
		private const string c_SeriesGroups = "SeriesGroups";
		private const string c_SeriesValues = "SeriesValues";

		/// <summary>
		/// The default hole is double.MaxValue, and IsDefault and the writer compare against it, so
		/// setting Hole back to this value makes it count as unset.
		/// </summary>
		private const double c_DefHole = double.MaxValue;
		private const bool c_DefIsForEachRecord = false;
		private const ChartColorMode c_DefColorMode = ChartColorMode.Default;

        private bool _isForEachRecord;
        private ChartColorMode _colorMode;
		private ChartDataGroupsCollection _categoryGroups;
		private ChartDataGroupsCollection _seriesGroups;
		private ChartDataSeriesCollection _seriesValues;

        private double _hole = c_DefHole;
        private ChartField _chart;
        /// <summary>
        /// Typed as object because subclasses pass their own parent kind; Chart2DData passes a
        /// Chart2DGroup.
        /// </summary>
        private object _parent;
		#endregion

		#region Ctors
		internal ChartData(ChartField chart, object parent)
		{
            _chart = chart;
		    _parent = parent;
		    // Init must run here, because the collection getters and ShouldSerialize checks use
		    // the collections without a null test.
		    Init();
		}

	    private void Init()
	    {
	        // The boolean tells the two group collections apart: true for category groups, false
	        // for series groups.
	        _categoryGroups = new ChartDataGroupsCollection(this, true);
	        _seriesGroups = new ChartDataGroupsCollection(this, false);
	        _seriesValues = new ChartDataSeriesCollection(this);

            // Subscribing once per instance here ties every later change in a collection to a
            // notification carrying that collection's property name.
            _categoryGroups.CollectionChanged += (sender, e) => OnPropertyChanged(c_CategoryGroups);
            _seriesGroups.CollectionChanged += (sender, e) => OnPropertyChanged(c_SeriesGroups);
            _seriesValues.CollectionChanged += (sender, e) => OnPropertyChanged(c_SeriesValues);
		} 
		#endregion

		#region Object Model

        internal ChartField Chart
	    {
            get { return _chart; }
	    }
        
        internal object Parent 
	    { 
	        get { return _parent; }
	    }

        /// <summary>
		/// Gets or sets the data hole value. Data holes are used as placeholders for data points that indicate data is normally present but not in this case.
		/// </summary>
		[C1Description("ChartData.Hole", "The data hole value. Data holes are used as placeholders for data points that indicate data is normally present but not in this case.")]
		[DefaultValue(c_DefHole)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public double Hole
		{
            get { return _hole; } 
            set
            {
                // An exact double comparison, so a value that differs in any bit counts as a
                // change and raises a notification.
                if (_hole == value)
                    return;
                _hole = value;
                OnPropertyChanged(c_Hole);
            }
		}

        /// <summary>
        /// Gets or sets whether the data is selected by each record.
        /// </summary>
        [DefaultValue(c_DefIsForEachRecord)]
        [C1Description("ChartData.IsForEachRecord", "Indicates whether the data is selected by each record.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public bool IsForEachRecord
        {
            get { return _isForEachRecord; }
            set
            {
                if (_isForEachRecord == value)
                    return;
                _isForEachRecord = value;
                OnPropertyChanged(c_IsForEachRecord);
            }
        }

		/// <summary>
		/// Gets or sets the mode for setting the color of each category and series.
		/// </summary>
		[DefaultValue(c_DefColorMode)]
		[C1Description("ChartData.ColorMode", "The mode for setting the color of each category and series.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public ChartColorMode ColorMode
		{
            get { return _colorMode; } 
            set
            {
                if (_colorMode == value)
                    return;
                _colorMode = value;
                OnPropertyChanged(c_ColorMode);
            }
		}
	    
        /// <summary>
		/// Gets the collection of category groups which provide labels for X-Axis.
		/// Empty groups all records in one group.
		/// </summary>
		[C1Description("ChartData.CategoryGroups", "The collection of category groups which provide labels for X-Axis. Empty groups all records in one group.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public ChartDataGroupsCollection CategoryGroups
	    {
	        get { return _categoryGroups; }
	    }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
	    private bool ShouldSerializeCategoryGroups()
        {
            // An empty collection counts as default, so it does not affect IsDefault and is not
            // written by the props table.
            return _categoryGroups.Count > 0;
        }
      
        /// <summary>
        /// Gets the collection of optional series group for extra levels of data.
        /// </summary>
        [C1Description("ChartData.SeriesGroups", "The collection of optional series group for extra levels of data.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public ChartDataGroupsCollection SeriesGroups
        {
            get { return _seriesGroups; }
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeSeriesGroups()
        {
            return _seriesGroups.Count > 0;
        }

        /// <summary>
        /// Gets the collection of series values which define the template of each series.
        /// </summary>
        [C1Description("ChartData.SeriesValues", "The collection of series values which define the template of each series.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public ChartDataSeriesCollection SeriesValues
        {
            get { return _seriesValues; }
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeSeriesValues()
        {
            return _seriesValues.Count > 0;
        }
		#endregion

		#region ISupportsInitialize
	    internal override bool IsDefault
	    {
            get 
            { 
                // True only when every scalar equals its default and all three collections are
                // empty, in addition to base.IsDefault.
                return 
                    base.IsDefault &&
                    _hole == c_DefHole &&
                    _isForEachRecord == c_DefIsForEachRecord &&
                    _colorMode == c_DefColorMode &&
                    !ShouldSerializeCategoryGroups() &&
                    !ShouldSerializeSeriesGroups() &&
                    !ShouldSerializeSeriesValues();
            }
	    } 
		#endregion

		#region ICloneable

	    /// <summary>
        /// Copies the specified <see cref="ChartObject"/> into this <see cref="ChartObject"/>.
		/// </summary>
        /// <param name="source">A <see cref="ChartObject"/> to copy.</param>
        public override void AssignFrom(ChartObject source)
		{
            base.AssignFrom(source);
			// If source is not ChartData, only the base-level state is copied and this object's
			// own settings stay as they were.
			ChartData src = source as ChartData;
			if (src == null)
				return;

			_hole = src._hole;
            _isForEachRecord = src._isForEachRecord;
            _colorMode = src._colorMode;

			// The collections are filled through AssignFrom rather than replaced, so the handlers
			// attached in Init stay on the same instances.
			_categoryGroups.AssignFrom(src._categoryGroups);
			_seriesGroups.AssignFrom(src._seriesGroups);
			_seriesValues.AssignFrom(src._seriesValues);
		} 
		#endregion

		#region Serialization

	    internal override IC1PropsTable GetPropsTable()
	    {
	        return s_PropsTable;
	    }

	    /// <summary>
	    /// Generic over T so that a subclass table inherits these registrations and adds its own.
	    /// Each entry pairs a writer that is given the default with a reader that sets the field
	    /// directly, bypassing the setters and their notifications.
	    /// </summary>
	    internal class PropsTable<T> : C1PropsTable<T> where T : ChartData 
        {
            public PropsTable()
            {
                RegisterProp(c_Hole, (w, o) => w.WriteDouble(c_Hole, o._hole, c_DefHole),
                                    (r, o) => o._hole = r.ReadDouble());

                RegisterProp(c_IsForEachRecord, (w, o) => w.WriteBool(c_IsForEachRecord, o._isForEachRecord, c_DefIsForEachRecord),
                                    (r, o) => o._isForEachRecord = r.ReadBool());

                RegisterProp(c_ColorMode, (w, o) => w.WriteEnum(c_ColorMode, o._colorMode, ChartColorMode.Default),
                                            (r, o) => o._colorMode = r.ReadEnum<ChartColorMode>());

                // A collection is written only when it is non-empty, and the reader fills the
                // existing collection instance.
                RegisterProp(c_CategoryGroups, (w, o) => { if (o.ShouldSerializeCategoryGroups()) { w.WriteCollection(c_CategoryGroups, o._categoryGroups); } },
                                        (r, o) => r.ReadCollection(o._categoryGroups));

                RegisterProp(c_SeriesGroups, (w, o) => { if (o.ShouldSerializeSeriesGroups()) { w.WriteCollection(c_SeriesGroups, o._seriesGroups); }  },
                                                (r, o) => r.ReadCollection(o._seriesGroups));

                RegisterProp(c_SeriesValues, (w, o) => { if (o.ShouldSerializeSeriesValues()) { w.WriteCollection(c_SeriesValues, o._seriesValues); } },
                                             (r, o) => r.ReadCollection(o._seriesValues));   
            } 
        }

        /// <summary>
        /// One static table is shared by every ChartData instance and returned from GetPropsTable;
        /// subclasses override that method to return their extended table.
        /// </summary>
        private readonly static PropsTable<ChartData> s_PropsTable = new PropsTable<ChartData>();
		#endregion
    }
}
