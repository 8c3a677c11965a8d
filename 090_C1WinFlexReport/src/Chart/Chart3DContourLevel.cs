/*
 * Describes contour levels for a 3D chart: each Chart3DContourLevel holds a Z value and its own
 * Chart3DContourStyle, and Chart3DContourLevelsCollection owns a list of levels. The collection
 * sets a level's Parent on insert and clears it on remove or clear, rejecting a level that already
 * has one. A level subscribes to its style's PropertyChanged and re-raises any style change as a
 * change of its own Style property, so listeners on the level see edits to the nested style.
 * Copying and XML reading fill the existing style object rather than replacing it, which keeps
 * that subscription in place.
 */
using System;
using System.ComponentModel;
using System.Xml;
using C1.Win.Document.Serialization;
using C1.Win.Interop;

namespace C1.Win.FlexReport.Chart
{
    class Chart3DContourLevelsCollection : ChartObjectCollection<Chart3DContourLevel>
    {
        internal override void SerializeAdd(object obj)
        {
            Chart3DContourLevel level = (Chart3DContourLevel)obj;
            InternalAdd(level);
        }

        /// <summary>
        /// A non-null Parent means the level is already owned; OnRemove and OnClear reset it, so
        /// only a detached level can be inserted.
        /// </summary>
        internal override void OnInsertComplete(int index, Chart3DContourLevel level)
        {
            if (level.Parent != null)
                throw new System.ArgumentException(
                    string.Format(Strings.ChartFieldExceptionItemNotBelong, "Chart3DContourLevel"));

            base.OnInsertComplete(index, level);
            level.Parent = this;
        }
        internal override void OnRemove(int index, Chart3DContourLevel level)
        {
			base.OnRemove(index, level);
            level.Parent = null;
        }
        /// <summary>
        /// Each enumerated level is detached the same way OnRemove detaches a single one.
        /// </summary>
        internal override void OnClear()
        {
            base.OnClear();
            foreach (Chart3DContourLevel level in this)
                level.Parent = null;
        }

        /// <summary>
        /// Appends object to the collection.
        /// </summary>
        public void Add(Chart3DContourLevel level)
        {
            InternalAdd(level);
        }

        /// <summary>
        /// Adds new level to the collection and returns it.
        /// </summary>
        /// <returns>The new level object.</returns>
        public Chart3DContourLevel AddNewLevel()
        {
            // The new level has Z 0 and a freshly built style, so its own fields match what
            // IsDefault checks for.
            Chart3DContourLevel level = new Chart3DContourLevel();
            Add(level);
            return level;
        }

        /// <summary>
        /// Removes object at the specified index.
        /// </summary>
        /// <param name="index">Zero-based index.</param>
        public void RemoveAt(int index)
        {
            InternalRemoveAt(index);
        }

        /// <summary>
        /// Removes the specified Chart3DContourLevel object.
        /// </summary>
        public void Remove(Chart3DContourLevel level)
        {
            // A negative index means the level is not in the collection; the call then does
            // nothing.
            int index = IndexOf(level);
            if (index >= 0)
                RemoveAt(index);
        }

        /// <summary>
        /// Removes all items from the collection.
        /// </summary>
        public void Clear()
        {
            InternalClear();
        }
    }

    class Chart3DContourLevel : ChartObject
    {
        #region ** fields

        private const string         c_Level	 = "Level";
        private const string         c_Style = "Style";

        private const double         c_DefLevel = 0;

        private double             _level;
        private Chart3DContourStyle  _style;

        #endregion

        //----------------------------------------------------------------------------
        #region ** ctor

        public Chart3DContourLevel()
            : base()
        {
            // The style must exist from construction on, because ShouldSerializeStyle, IsDefault
            // and AssignFrom all dereference _style.
            Init();
        }

        private void Init()
        {
            _style = new Chart3DContourStyle();
            _style.PropertyChanged += new PropertyChangedEventHandler(OnStyleChanged);
        }

        /// <summary>
        /// Turns any change inside the style, whatever its property name, into a single Style
        /// change on the level.
        /// </summary>
        private void OnStyleChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(c_Style);
        }

        #endregion ** ctor

        //----------------------------------------------------------------------------
        #region ** object model

        internal Chart3DContourLevelsCollection Parent
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets Z coordinates of contour surface.
        /// </summary>
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        [DefaultValue(c_DefLevel)]
        public double Level
        {
            get { return _level; }
            set
            {
                // Exact == comparison: assigning NaN when the level is already NaN still raises a
                // change, since NaN never equals itself.
                if (_level == value)
                    return;
                _level = value;
                OnPropertyChanged(c_Level);
            }
        }

        /// <summary>
        /// Gets a value defining contour style.
        /// </summary>
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public Chart3DContourStyle Style
        {
            get { return _style; }
            set
            {
                // The handler is taken off the outgoing style first, so later edits to that style
                // no longer raise changes on this level; a new delegate removes it because
                // delegates to the same method and target compare equal.
                if (_style != null)
                    _style.PropertyChanged -= new PropertyChangedEventHandler(OnStyleChanged);
                _style = value;
                if (_style != null)
                    _style.PropertyChanged += new PropertyChangedEventHandler(OnStyleChanged);
                // Raised even when the same instance is assigned again.
                OnPropertyChanged(c_Style);
            }
        }
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeStyle()
        {
            // Drives both whether Style is written to XML and part of IsDefault.
            return !_style.IsDefault;
        }

        internal override bool IsDefault
        {
            get 
            {
                // For example, a level with Z 0 whose style has a red fill is not default, because
                // the style's IsDefault is false.
                return base.IsDefault 
                    && _level == c_DefLevel
                    && _style.IsDefault;
            }
        }

        #endregion

        //----------------------------------------------------------------------------
        #region ** Xml routines

        /// <summary>
        /// Assign object from another Chart3DContourLevel object.
        /// The level is copied and the style is assigned from the source style.
        /// </summary>
        public override void AssignFrom(ChartObject source)
        {
            base.AssignFrom(source);
            Chart3DContourLevel src = source as Chart3DContourLevel;
            if (src == null)
                return;
            _level = src._level;
            // The style is filled in place rather than replaced, so the OnStyleChanged
            // subscription made in Init stays attached.
            _style.AssignFrom(src._style);
        }

        static readonly PropsTable s_PropsTable = new PropsTable();

        class PropsTable : C1PropsTable<Chart3DContourLevel>
        {
            public PropsTable()
            {
                RegisterProp(c_Level, (w, o) => w.WriteDouble(c_Level, o._level, c_DefLevel), (r, o) => o._level = r.ReadDouble());
                // Written only when ShouldSerializeStyle is true; on reading, the existing style
                // instance is handed to ReadObject instead of assigning a new one, so the level
                // keeps its subscription.
                RegisterProp(c_Style, 
                    (w, o) => { if (o.ShouldSerializeStyle()) w.WriteObject(c_Style, o._style, false, false, true); }, 
                    (r, o) => r.ReadObject(o._style, null));
            }
        }

        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        #endregion
    }
}
