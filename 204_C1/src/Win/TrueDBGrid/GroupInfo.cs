using System;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using C1.Win.TrueDBGrid.Localization;

namespace C1.Win.TrueDBGrid
{
    /// <summary>
    /// Holds information about a column's grouping behavior.
    /// </summary>
    [TypeConverterAttribute(typeof(GenericTypeConverter))]
    public class GroupInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GroupInfo"/> class.
        /// </summary>
        public GroupInfo(C1DataColumn owner)
        {
            // owner must not be null, because the Position setter reads _owner.m_owner.
            _owner = owner;
        }

        internal event GroupInfoChangedEventHandler GroupInfoChanged;

        internal void OnChanged()
        {
            // Raised by ColumnVisible and by direct OnChanged callers, never by the other setters.
            GroupInfoChanged?.Invoke(this, EventArgs.Empty);
        }

        C1DataColumn _owner;
        /// <summary>
        /// new on an enum yields its zero value. These fields must match the DefaultValue
        /// attributes below for the designer to omit unchanged values.
        /// </summary>
        GroupPositionEnum _position = new GroupPositionEnum();
        OutlineModeEnum _outlinemode = new OutlineModeEnum();
        GroupIntervalEnum _interval = new GroupIntervalEnum();
        bool _colvisible = false;
        string _headerText = "{1}: {0}";
        string _footerText = string.Empty;
        string _aggregatesText = "{0}";
        /// <summary>
        /// Determines the group position.
        /// </summary>
        [DefaultValue(GroupPositionEnum.Header), 
        C1Description("GroupInfo.Position", "Determines whether the grid should insert header and/or footer rows for the column being grouped.")]
        public GroupPositionEnum Position
        {
            get { return _position; }
            set 
            {
                // Regroups only on a real change and only once the column belongs to a grid.
                if (_position != value)
                {
                    _position = value;
                    if (_owner.m_owner != null)
                        ((C1TrueDBGrid)_owner.m_owner).regroup();
                }
            }
        }

        /// <summary>
        /// Determines the group's initial outline mode.
        /// </summary>
        [DefaultValue(OutlineModeEnum.StartCollapsed),
        C1Description("GroupInfo.OutlineMode", "Sets or retrieves the initial state of the grouped rows (expanded or collapsed).")]
        public OutlineModeEnum OutlineMode
        {
            get { return _outlinemode; }
            set 
            { 
                // Changing it neither regroups nor raises GroupInfoChanged.
                if (_outlinemode != value) 
                    _outlinemode = value; 
            }
        }

        /// <summary>
        /// Determines the text to be displayed in the group header rows.
        /// </summary>
        [DefaultValue("{1}: {0}"), 
        TypeConverter(typeof(GroupTextConverter)),
        C1Description("GroupInfo.HeaderText", "Sets or retrieves the text that is displayed in the group header rows.")]
        public string HeaderText
        {
            get { return _headerText; }
            // Text changes raise no notification.
            set { _headerText = value; }
        }

        /// <summary>
        /// Determines the text to be displayed in the group footer rows.
        /// </summary>
        [DefaultValue(""), 
        TypeConverter(typeof(GroupTextConverter)),
        C1Description("GroupInfo.FooterText","Sets or retrieves the text that is displayed in the group footer rows.")]
        public string FooterText
        {
            get { return _footerText; }
            set { _footerText = value; }
        }

        /// <summary>
        /// Determines the text to be displayed near the aggregates value.
        /// </summary>
        [DefaultValue(""),
        TypeConverter(typeof(GroupTextConverter)),
        C1Description("GroupInfo.AggregatesText", "Sets or retrieves the text that is displayed near the aggregates value.")]
        public string AggregatesText
        {
            get { return _aggregatesText; }
            set { _aggregatesText = value; }
        }

        /// <summary>
        /// Determines the way rows are grouped.
        /// </summary>
        [DefaultValue(GroupIntervalEnum.Default),
        C1Description("GroupInfo.Interval", "Sets or retrieves the way rows are grouped.")]
        public GroupIntervalEnum Interval
        {
            get { return _interval; }
            set 
            {
				// Assigned without a change check, a regroup or an event.
				_interval = value;
            }
        }

        /// <summary>
        /// Determines whether column should be visible on the grid even if grouping is applied.
        /// </summary>
        [DefaultValue(false),
        C1Description("GroupInfo.ColumnVisible", "Sets or retrieves the visibility of a Column when it's grouped.")]
        public bool ColumnVisible
        {
            get { return _colvisible; }
            set 
			{
				// GroupInfoChanged is raised only when the value actually changes.
				if (_colvisible != value)
				{
					_colvisible = value; 
					OnChanged();
				}
			}
        }

        /// <summary>
        /// Converts this <see cref="GroupInfo"/> into a string.
        /// </summary>
        /// <returns>A string representation of the <see cref="GroupInfo"/> object.</returns>
        public override string ToString()
        {
            // Summarized by the position name alone.
            return Position.ToString();
        }

        /// <summary>
        /// Has the same shape as EventHandler.
        /// </summary>
        internal delegate void GroupInfoChangedEventHandler(object sender, EventArgs e);
    }
}
