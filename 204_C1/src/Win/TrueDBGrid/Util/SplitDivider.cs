/*
 * Holds a split divider's width and 3D border style. It raises SplitDividerChanged, naming which
 * of the two changed, whenever a setter receives a different value. Its type converter lets a
 * property grid show it as an expandable object.
 */
#region Referenced Namespaces

using System;
using System.ComponentModel;

#endregion

namespace C1.Win.TrueDBGrid.Util
{
    #region SplitDivider Class

    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class SplitDivider
    {
        #region Events

        internal event SplitDividerEventHandler SplitDividerChanged;

        internal void OnChanged(SplitChangeTypeEnum changeType)
        {
            // When no handler is attached, nothing is raised.
            if (SplitDividerChanged != null)
            {
                // A single args object is reused for every notification, so its ChangeType is
                // valid only during the handler call, because a later change overwrites it.
                _dividerChangeEventArgs._changeType = changeType;
                SplitDividerChanged(this, _dividerChangeEventArgs);
            }
        }

        #endregion Events

        #region Fields

        private int _width = 5;
        private System.Windows.Forms.Border3DStyle _border3DStyle = System.Windows.Forms.Border3DStyle.Sunken;
        private SplitDividerChangedEventArgs _dividerChangeEventArgs = new SplitDividerChangedEventArgs(SplitChangeTypeEnum.Width);
        #endregion Fields

        #region Properties

        /// <summary>
        /// The attribute matches the field's initial value of 5, so a designer treats an untouched
        /// width as the default.
        /// </summary>
        [System.ComponentModel.DefaultValue(5)]
        public int Width
        {
            get
            {
                return _width;
            }
            set
            {
                // Assigning the width it already has raises no event.
                if (_width != value)
                {
                    _width = value;
                    OnChanged(SplitChangeTypeEnum.Width);
                }
            }
        }

        [DefaultValue(System.Windows.Forms.Border3DStyle.Sunken)]
        public System.Windows.Forms.Border3DStyle Border3DStyle
        {
            get
            {
                return _border3DStyle;
            }
            set
            {
                // Assigning the style it already has raises no event.
                if (_border3DStyle != value)
                {
                    _border3DStyle = value;
                    OnChanged(SplitChangeTypeEnum.Border3DStyle);
                }
            }
        }
               #endregion Properties

        /// <summary>
        /// Tells handlers which of the two properties changed.
        /// </summary>
        internal enum SplitChangeTypeEnum : int { Width, Border3DStyle }
        internal class SplitDividerChangedEventArgs : System.EventArgs
        {
            internal SplitChangeTypeEnum _changeType;
            internal SplitDividerChangedEventArgs(SplitChangeTypeEnum changeType)
            {
                _changeType = changeType;
            }
            
            public SplitChangeTypeEnum ChangeType
            {
                get
                { return _changeType; }
            }
        }
        
        internal delegate void SplitDividerEventHandler(object sender, SplitDividerChangedEventArgs e);
    }
    #endregion SplitDivider Class
}
