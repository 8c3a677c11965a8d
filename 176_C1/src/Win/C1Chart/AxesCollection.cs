using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Resources;
using C1.Util.Licensing;
using C1.Util.Localization;
using C1.Win.C1Chart;

namespace C1.Win.C1Chart
{
	#region AxesCollection

	/*
	 * ChartArea contains a FIXED set of axes, each of which
	 * can be accessed by index or by name.
	 */
    [Editor(typeof(AxesCollectionEditor), typeof(UITypeEditor))]
    public class AxesCollection : ReadOnlyCollectionBase
    {
		internal ChartArea m_parent;
        /// <summary>
        /// The area always has exactly three axes, in a fixed order: X at 0, Y at 1 and Y2 at 2.
        /// The list never grows, so its spare capacity is trimmed.
        /// </summary>
        internal AxesCollection(ChartArea parent)
        {
			m_parent = parent;
            Area area = Area.newAreaFromChartArea(m_parent);
            InnerList.AddRange(new Axis[] { area.AxisX, area.AxisY, area.AxisY2}); 
            InnerList.TrimToSize();
        }
        [C1Description("Gets the specified axis by index.")]
        public Axis this[int index]
        {
            // Indices outside 0 to 2 make the inner list throw.
            get { return (Axis)InnerList[index]; }
        }
        [C1Description("Gets the specified axis by name.")]
        public Axis this[string AxisName]
        {
            get
            {
                int index = 0;
                // Only "Y", "y", "Y2" and "y2" select a non-X axis. Any other name, including
                // null, returns the X axis instead of failing.
                switch (AxisName)
                {
                    case ("Y"):
                    case ("y"):
                        index = 1;
                        break;
                    case ("Y2"):
                    case ("y2"):
                        index = 2;
                        break;
                    case ("X"):
                    case ("x"):
                    default:
                        index = 0;
                        break;
                }

                return this[index];
            }
        }
        // return a copy of the class instance, 
        // with inner list saved as AxesCollectionForSerialization
        internal AxesCollectionForSerialization  serialAxes()
        {
            // The new collection refers to the same Axis objects. Changes to an axis through
            // either collection show in both.
            return new AxesCollectionForSerialization (this);
        }
	}
	#endregion // AxesCollection

    #region AxesCollectionForSerialization

    internal class AxesCollectionForSerialization : CollectionBase
    {
        /// <summary>
        /// This constructor leaves the list empty.
        /// </summary>
        public AxesCollectionForSerialization() { }
        public AxesCollectionForSerialization(AxesCollection axes)
        {
            foreach (Axis a in axes)
                InnerList.Add(a);
        }
        public Axis this[int index]
        {
            get { return (Axis)InnerList[index]; }
        }
    }
    #endregion  // AxesCollectionForSerialization

    #region AxisScrollEventArgs

    /// <summary>
    ///AxisScrollEventArgs contains information about changes of the axis scrolling position.
    /// </summary>
    public class AxisScrollEventArgs
    {
        private double _newval;        
        private double _oldval;
        private ScrollOrientation _orient;
        private ScrollEventType _type;
        private AxisIdEnum _id;

        /// <summary>
        /// Being private, this constructor prevents creating an instance without an axis id.
        /// </summary>
        private AxisScrollEventArgs() { }

        /// <summary>
        /// Construct a new instance of AxisScrollEventArgs, identified by the axis. 
        /// </summary>
        /// <param name="id">The id of the given axis.</param>
        public AxisScrollEventArgs(AxisIdEnum id)
        {
            // Both values start at 0, with horizontal orientation and the First event type.
            _id = id;
            _newval = 0;
            _oldval = 0;
            _orient = ScrollOrientation.HorizontalScroll;
            _type = ScrollEventType.First;
        }
        /// <summary>
        /// Construct a new instance of AxisScrollEventArgs, identified by the axis and with exact initial values. 
        /// </summary>
        public AxisScrollEventArgs(
            AxisIdEnum id,
            ScrollEventType type,
            double oldValue, 
            double newValue,
            ScrollOrientation orientation            
            )
        {
            _id = id;
            _newval = newValue;
            _oldval = oldValue;
            _orient = orientation;
            _type = type;
        }

        /// <summary>
        /// Gets the OldValue for the current scroll action.
        /// </summary>
        public double OldValue
        {
            get { return _oldval; }
        }

        /// <summary>
        /// Gets the ID of the Axis associated with the scroll event.
        /// </summary>
        public AxisIdEnum AxisId
        {
            get { return _id; }
        }

        /// <summary>
        /// Gets the orientation of the scroll bar that raised the scroll event.
        /// </summary>
        public ScrollOrientation ScrollOrientation
        {
            get { return _orient; }
        }
        /// <summary>
        /// Gets the type of scroll event that occurred.
        /// </summary>
        public ScrollEventType ScrollEventType
        {
            get { return _type; }
        }

        /// <summary>
        /// Gets or sets the NewValue for the current scroll action. 
        /// </summary>
        public double NewValue
        {
            get { return _newval; }
            set { _newval = value; }
        }
    }
    
    #endregion // AxisScrollEventArgs
}
