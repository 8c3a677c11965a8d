/*
 * Groups seven per-state node styles (default, selected, hot, hot selected, unfocused selected,
 * editor, disabled) with container-level font, alignment and word-wrap values, each value paired
 * with a stored default. SetField raises PropertyChanged for the container's own values, and
 * BindStyles routes each child style's PropertyChanged through Style_PropertyChanged, so
 * subscribers get every change from one source. The stored defaults drive the
 * ShouldSerialize/Reset pairs used for design-time serialization. SetDefaultStyles replaces those
 * defaults from another instance and, on request, moves values that still match the old defaults
 * onto the new ones. BeginUpdate/EndUpdate keep a nesting counter and raise one "All" notification
 * when the outermost pair closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using ContentAlignment = System.Drawing.ContentAlignment;
using C1.Framework;
using C1.Win.TreeView.Localization;
using SmartAssembly.Attributes;
namespace C1.Win.TreeView
{
    /// <summary>
    /// Determines styles for a tree node cell.
    /// </summary>
    public class TreeNodeCellStyles : INotifyPropertyChanged
    {
        /// <summary>
        /// Current container-level values. Each setter goes through SetField, so assigning an equal
        /// value raises no event.
        /// </summary>
        private Font _font;
        private HorizontalAlignment _horizontalAlign;
        private VerticalAlignment _verticalAlign;
        private bool _wordWrap;

        /// <summary>
        /// Baselines that the ShouldSerialize methods compare against and the Reset methods
        /// restore. They are set in the constructor and replaced only by SetDefaultStyles.
        /// </summary>
        private Font _defaultFont;
        private HorizontalAlignment _defaultHorizontalAlign;
        private VerticalAlignment _defaultVerticalAlign;
        private bool _defaultWordWrap;

        /// <summary>
        /// Nesting depth of BeginUpdate calls; EndUpdate raises "All" when the depth drops back to
        /// zero.
        /// </summary>
        private int _stylesUpdate;

        /// <summary>
        /// Initializes a new instance of the <see cref="TreeNodeCellStyles"/> class.
        /// </summary>
        public TreeNodeCellStyles()
        {
            // Each per-state style gets its own instance. Their change events reach this object's
            // subscribers only after BindStyles has been called.
            Default = new NodeCellStyle();
            Selected = new NodeCellStyle();
            Hot = new NodeCellStyle();
            HotSelected = new NodeCellStyle();
            UnfocusedSelected = new NodeCellStyle();
            Disabled = new NodeCellStyle();
            Editor = new NodeCellStyle();
            // Font starts at the control default and vertical alignment at Center. Horizontal
            // alignment and word wrap keep their zero values (Left and false). Each default field
            // matches its current value, so none of these four values counts as changed on a fresh
            // instance.
            _font = _defaultFont = Control.DefaultFont;
            _verticalAlign = _defaultVerticalAlign = VerticalAlignment.Center;
        }

        #region object model

        /// <summary>
        /// Gets the default styles.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("TreeNodeCellStyles.Default", "Gets the default styles.")]
        public NodeCellStyle Default
        {
            get;
            // The setter is internal, so other code in the assembly may swap the instance. A
            // handler attached by BindStyles stays on the old object unless UnbindStyles ran
            // first.
            internal set;
        }

        /// <summary>
        /// Default, like the other six style properties below, has a ShouldSerialize/Reset pair
        /// found by name. The child is written only if one of its values differs from its own
        /// defaults, and the reset method delegates to the child.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Performance", "CA1811:Avoid uncalled private code", Justification = "<Pending>")]
        [System.Reflection.Obfuscation(Exclude = true)]
        [DoNotObfuscate]      
        internal bool ShouldSerializeDefault()
        {
            return Default.ShouldSerialize();
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Performance", "CA1811:Avoid uncalled private code", Justification = "<Pending>")]
        [System.Reflection.Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal void ResetDefault()
        {
            Default.Reset();
        }

        /// <summary>
        /// Gets the selected styles.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("TreeNodeCellStyles.Selected", "Gets the selected styles.")]
        public NodeCellStyle Selected
        {
            get;
            internal set;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Performance", "CA1811:Avoid uncalled private code", Justification = "<Pending>")]
        [System.Reflection.Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeSelected()
        {
            return Selected.ShouldSerialize();
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Performance", "CA1811:Avoid uncalled private code", Justification = "<Pending>")]
        [System.Reflection.Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal void ResetSelected()
        {
            Selected.Reset();
        }

        /// <summary>
        /// Gets the hot styles.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("TreeNodeCellStyles.Hot", "Gets the hot styles.")]
        public NodeCellStyle Hot
        {
            get;
            internal set;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Performance", "CA1811:Avoid uncalled private code", Justification = "<Pending>")]
        [System.Reflection.Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeHot()
        {
            return Hot.ShouldSerialize();
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Performance", "CA1811:Avoid uncalled private code", Justification = "<Pending>")]
        [System.Reflection.Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal void ResetHot()
        {
            Hot.Reset();
        }

        /// <summary>
        /// Gets the hot selected styles.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("TreeNodeCellStyles.HotSelected", "Gets the hot selected styles.")]
        public NodeCellStyle HotSelected
        {
            get;
            internal set;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Performance", "CA1811:Avoid uncalled private code", Justification = "<Pending>")]
        [System.Reflection.Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeHotSelected()
        {
            return HotSelected.ShouldSerialize();
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Performance", "CA1811:Avoid uncalled private code", Justification = "<Pending>")]
        [System.Reflection.Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal void ResetHotSelected()
        {
            HotSelected.Reset();
        }

        /// <summary>
        /// Gets the unfocused selected styles.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("TreeNodeCellStyles.UnfocusedSelected", "Gets the unfocused selected styles.")]
        public NodeCellStyle UnfocusedSelected
        {
            get;
            internal set;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Performance", "CA1811:Avoid uncalled private code", Justification = "<Pending>")]
        [System.Reflection.Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeUnfocusedSelected()
        {
            return UnfocusedSelected.ShouldSerialize();
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Performance", "CA1811:Avoid uncalled private code", Justification = "<Pending>")]
        [System.Reflection.Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal void ResetUnfocusedSelected()
        {
            UnfocusedSelected.Reset();
        }
        /// <summary>
        /// Gets the editor styles.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("TreeNodeCellStyles.Editor", "Gets the editor styles.")]
        public NodeCellStyle Editor
        {
            get;
            internal set;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Performance", "CA1811:Avoid uncalled private code", Justification = "<Pending>")]
        [System.Reflection.Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeEditor()
        {
            return Editor.ShouldSerialize();
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Performance", "CA1811:Avoid uncalled private code", Justification = "<Pending>")]
        [System.Reflection.Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal void ResetEditor()
        {
            Editor.Reset();
        }

        /// <summary>
        /// Gets the disabled styles.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("TreeNodeCellStyles.Disabled", "Gets the disabled styles.")]
        public NodeCellStyle Disabled
        {
            get;
            internal set;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Performance", "CA1811:Avoid uncalled private code", Justification = "<Pending>")]
        [System.Reflection.Obfuscation(Exclude = true)]
        [DoNotObfuscate]        
        internal bool ShouldSerializeDisabled()
        {
            return Disabled.ShouldSerialize();
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Performance", "CA1811:Avoid uncalled private code", Justification = "<Pending>")]
        [System.Reflection.Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal void ResetDisabled()
        {
            Disabled.Reset();
        }

        /// <summary>
        /// Gets or sets the font.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [C1Description("TreeNodeCellStyles.Font", "Gets or sets the font.")]
        public Font Font
        {
            get { return _font; }
            // SetField compares with EqualityComparer<Font>.Default, which uses Font.Equals, so
            // assigning a separate Font object with equal values raises no event.
            set { SetField(ref _font, value, nameof(Font)); }
        }

        /// <summary>
        /// Gets or sets the horizontal alignment.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [C1Description("TreeNodeCellStyles.HorizontalAlign", "Gets or sets the horizontal alignment.")]
        public HorizontalAlignment HorizontalAlign
        {
            get { return _horizontalAlign; }
            set { SetField(ref _horizontalAlign, value, nameof(HorizontalAlign)); }
        }

        /// <summary>
        /// Gets or sets the vertical alignment.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [C1Description("TreeNodeCellStyles.VerticalAlign", "Gets or sets the vertical alignment.")]
        public VerticalAlignment VerticalAlign
        {
            get { return _verticalAlign; }
            set { SetField(ref _verticalAlign, value, nameof(VerticalAlign)); }
            }

            /// <summary>
            /// Gets or sets whether text should be allowed to wrap.
            /// </summary>
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [C1Description("TreeNodeCellStyles.WordWrap", "Gets or sets whether text should be allowed to wrap.")]
        public bool WordWrap
        {
            get { return _wordWrap; }
            set { SetField(ref _wordWrap, value, nameof(WordWrap)); }
        }
        #endregion

        #region internal
        /// <summary>
        /// Determines whether the property value should be serialized at design time.
        /// </summary>
        /// <returns></returns>
        protected internal bool ShouldSerializeFont()
        {
            // object.Equals tolerates null on either side. A null Font compares without throwing
            // and counts as changed unless the default is null too.
            return !object.Equals(Font, _defaultFont);
        }

        /// <summary>
        /// Resets the property value so that it will be serialized at design time.
        /// </summary>
        protected internal void ResetFont()
        {
            Font = _defaultFont;
        }

        /// <summary>
        /// Determines whether the property value should be serialized at design time.
        /// </summary>
        /// <returns></returns>
        protected internal bool ShouldSerializeHorizontalAlign()
        {
            // HorizontalAlign counts as changed whenever it differs from the stored default, which
            // stays Left until SetDefaultStyles replaces it.
            return !(HorizontalAlign.Equals(_defaultHorizontalAlign));
        }

        /// <summary>
        /// Resets the property value so that it will be serialized at design time.
        /// </summary>
        protected internal void ResetHorizontalAlign()
        {
            HorizontalAlign = _defaultHorizontalAlign;
        }

        /// <summary>
        /// Determines whether the property value should be serialized at design time.
        /// </summary>
        /// <returns></returns>
        protected internal bool ShouldSerializeVerticalAlign()
        {
            return !(VerticalAlign.Equals(_defaultVerticalAlign));
        }

        /// <summary>
        /// Resets the property value so that it will be serialized at design time.
        /// </summary>
        protected internal void ResetVerticalAlign()
        {
            VerticalAlign = _defaultVerticalAlign;
        }

        /// <summary>
        /// Determines whether the property value should be serialized at design time.
        /// </summary>
        /// <returns></returns>
        protected internal bool ShouldSerializeWordWrap()
        {
            return !(WordWrap.Equals(_defaultWordWrap));
        }

        /// <summary>
        /// Resets the property value so that it will be serialized at design time.
        /// </summary>
        protected internal void ResetWordWrap()
        {
            WordWrap = _defaultWordWrap;
        }

        /// <summary>
        /// Combines the two alignments into one ContentAlignment: the vertical value picks the row
        /// and the horizontal value picks the column. Example: VerticalAlign Center with
        /// HorizontalAlign Right falls to the inner default and gives MiddleRight.
        /// </summary>
        internal ContentAlignment ContentAlign
        {
            get
            {
                switch (VerticalAlign)
                {
                    case VerticalAlignment.Top:
                        switch (HorizontalAlign)
                        {
                            case HorizontalAlignment.Left:
                                return ContentAlignment.TopLeft;
                            case HorizontalAlignment.Center:
                                return ContentAlignment.TopCenter;
                            default:
                                return ContentAlignment.TopRight;
                        }
                    case VerticalAlignment.Center:
                        switch (HorizontalAlign)
                        {
                            case HorizontalAlignment.Left:
                                return ContentAlignment.MiddleLeft;
                            case HorizontalAlignment.Center:
                                return ContentAlignment.MiddleCenter;
                            default:
                                return ContentAlignment.MiddleRight;
                        }
                    // Bottom, and any value outside the defined members, lands here.
                    default:
                        switch (HorizontalAlign)
                        {
                            case HorizontalAlignment.Left:
                                return ContentAlignment.BottomLeft;
                            case HorizontalAlignment.Center:
                                return ContentAlignment.BottomCenter;
                            default:
                                return ContentAlignment.BottomRight;
                        }
                }
            }
        }
        #endregion object model

        #region event handlers

        #region INotifyPropertyChanged
        /// <summary>
        /// Event raised when the a property is changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the PropertyChanged event.
        /// </summary>
        /// <param name="propertyName"></param>
        protected void OnPropertyChanged(string propertyName = null)
        {
            // With no subscribers nothing happens. A null propertyName is passed through
            // unchanged.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Sets the field and raises the PropertyChanged event.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="field"></param>
        /// <param name="value"></param>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        internal bool SetField<T>(ref T field, T value, string propertyName = null)
        {
            // No event is raised when the new value equals the old one under T's default comparer.
            // The return value tells the caller whether anything changed.
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }
            field = value;
            // The field is written before the event, so handlers that read the property see the
            // new value.
            OnPropertyChanged(propertyName);
            return true;
        }

        /// <summary>
        /// Raises the PropertyChanged event from styles.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Style_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Re-raises a child style's change with this container as sender and the child's
            // property name unchanged. As a result, a "BackColor" change from Selected and one
            // from Hot look the same to subscribers.
            OnPropertyChanged(e.PropertyName);
        }
        #endregion INotifyPropertyChanged

        #endregion event handlers

        #region Internal
        /// <summary>
        /// Adopts another instance's values as this one's baselines, first for the seven child
        /// styles and then for the four container values. With reset false only the baselines move,
        /// so ShouldSerialize results may flip. With reset true, each value that matched its old
        /// baseline moves to the new one, and customised values stay.
        /// </summary>
        internal virtual void SetDefaultStyles(TreeNodeCellStyles defaultStyles, bool reset = false)
        {
            if (reset)
                BeginUpdate();
            // Each child follows the same capture-then-reset rule inside its own SetDefaultStyle.
            Default.SetDefaultStyle(defaultStyles.Default, reset);
            Selected.SetDefaultStyle(defaultStyles.Selected, reset);
            Hot.SetDefaultStyle(defaultStyles.Hot, reset);
            HotSelected.SetDefaultStyle(defaultStyles.HotSelected, reset);
            UnfocusedSelected.SetDefaultStyle(defaultStyles.UnfocusedSelected, reset);
            Disabled.SetDefaultStyle(defaultStyles.Disabled, reset);
            Editor.SetDefaultStyle(defaultStyles.Editor, reset);
            // These flags are true when the value currently equals its old default, so they must
            // be taken before the defaults are overwritten below. Example: Font equals
            // Control.DefaultFont, the new default is a bold font and reset is true, so Font
            // becomes the bold font. Had Font been set to some other font, it would keep that font
            // and from now on be compared against the bold one.
            bool shouldSerializeFont = !ShouldSerializeFont();
            bool shouldHorAlign = !ShouldSerializeHorizontalAlign();
            bool shouldSerializeVertAlign = !ShouldSerializeVerticalAlign();
            bool shouldSerializeWordWrap = !ShouldSerializeWordWrap();
            _defaultFont = defaultStyles.Font;
            _defaultHorizontalAlign = defaultStyles.HorizontalAlign;
            _defaultVerticalAlign = defaultStyles.VerticalAlign;
            _defaultWordWrap = defaultStyles.WordWrap;
            // BeginUpdate ran only when reset is true, so the matching EndUpdate sits inside the
            // same branch to keep the counter balanced.
            if (reset)
            {
                if (shouldSerializeFont)
                    ResetFont();
                if (shouldHorAlign)
                    ResetHorizontalAlign();
                if (shouldSerializeVertAlign)
                    ResetVerticalAlign();
                if (shouldSerializeWordWrap)
                    ResetWordWrap();
                EndUpdate();
            }
        }

        /// <summary>
        /// Resets all styles rows.
        /// </summary>
        protected internal virtual void ResetStyles()
        {
            // Each reset below still raises its own PropertyChanged. The counter only adds one
            // "All" notification after the last reset, when this is the outermost pair.
            BeginUpdate();
            Default.Reset();
            Selected.Reset();
            Hot.Reset();
            HotSelected.Reset();
            UnfocusedSelected.Reset();
            Editor.Reset();
            Disabled.Reset();
            // Container values are reset after the children, each to its current baseline. On an
            // instance whose baselines were never replaced, that means Control.DefaultFont, Left,
            // Center and false.
            ResetFont();
            ResetHorizontalAlign();
            ResetVerticalAlign();
            ResetWordWrap();
            EndUpdate();
        }

        /// <summary>
        /// Binds styles to control
        /// </summary>
        internal virtual void BindStyles()
        {
            // Calling this twice adds each handler twice, so each child change is reported twice
            // until UnbindStyles has been called the same number of times.
            Default.PropertyChanged += Style_PropertyChanged;
            Selected.PropertyChanged += Style_PropertyChanged;
            Hot.PropertyChanged += Style_PropertyChanged;
            HotSelected.PropertyChanged += Style_PropertyChanged;
            UnfocusedSelected.PropertyChanged += Style_PropertyChanged;
            Editor.PropertyChanged += Style_PropertyChanged;
            Disabled.PropertyChanged += Style_PropertyChanged;
        }

        /// <summary>
        /// Unbinds styles from the control
        /// </summary>
        internal virtual void UnbindStyles()
        {
            // Each -= removes one matching subscription; removing a handler that was never added
            // has no effect.
            Default.PropertyChanged -= Style_PropertyChanged;
            Selected.PropertyChanged -= Style_PropertyChanged;
            Hot.PropertyChanged -= Style_PropertyChanged;
            HotSelected.PropertyChanged -= Style_PropertyChanged;
            UnfocusedSelected.PropertyChanged -= Style_PropertyChanged;
            Editor.PropertyChanged -= Style_PropertyChanged;
            Disabled.PropertyChanged -= Style_PropertyChanged;
        }

        /// <summary>
        /// Determines whether there are any unresettable properties.
        /// </summary>
        /// <returns></returns>
        protected internal virtual bool ShouldSerialize()
        {
            // True as soon as any child style or container value differs from its baseline. The ||
            // operator stops at the first true, and the order does not change the result.
            return (Default.ShouldSerialize() ||
                Selected.ShouldSerialize() ||
                Hot.ShouldSerialize() ||
                HotSelected.ShouldSerialize() ||
                UnfocusedSelected.ShouldSerialize() ||
                Disabled.ShouldSerialize() ||
                ShouldSerializeFont() ||
                ShouldSerializeHorizontalAlign() ||
                ShouldSerializeVerticalAlign() ||
                ShouldSerializeWordWrap() ||
                Editor.ShouldSerialize());
        }

        /// <summary>
        /// Merges node styles.
        /// </summary>
        /// <param name="styles"></param>
        internal virtual void Merge(TreeNodeCellStyles styles)
        {
            // Copies each value from styles into this instance: the seven child styles through
            // their own Merge, then the four container values. No update bracket is used, so each
            // changed value raises its own event and no "All" follows.
            Default.Merge(styles.Default);
            Selected.Merge(styles.Selected);
            Hot.Merge(styles.Hot);
            HotSelected.Merge(styles.HotSelected);
            UnfocusedSelected.Merge(styles.UnfocusedSelected);
            Editor.Merge(styles.Editor);
            Disabled.Merge(styles.Disabled);
            Font = styles.Font;
            HorizontalAlign = styles.HorizontalAlign;
            VerticalAlign = styles.VerticalAlign;
            WordWrap = styles.WordWrap;
        }

        /// <summary>
        /// Returns <see cref="C1.Framework.Alignment"/> value from <see cref="HorizontalAlignment"/> value.
        /// </summary>
        /// <param name="horAlignment"></param>
        /// <returns></returns>
        internal static C1.Framework.Alignment FromHorizontalAlignment(HorizontalAlignment horAlignment)
        {
            // Right maps to Far and Center to Center. Left and any other value fall through to the
            // default (zero) member of Alignment.
            switch (horAlignment)
            {
                case HorizontalAlignment.Right:
                    return C1.Framework.Alignment.Far;
                case HorizontalAlignment.Center:
                    return C1.Framework.Alignment.Center;
            }
            return default(C1.Framework.Alignment);
        }

        /// <summary>
        /// Returns <see cref="C1.Framework.Alignment"/> value from <see cref="VerticalAlignment"/>.
        /// </summary>
        /// <param name="vertAlignment"></param>
        /// <returns></returns>
        internal static C1.Framework.Alignment FromVerticalAlignment(VerticalAlignment vertAlignment)
        {
            // Top maps to Near and Bottom to Far; Center and any other value give Center.
            switch (vertAlignment)
            {
                case VerticalAlignment.Top:
                    return C1.Framework.Alignment.Near;
                case VerticalAlignment.Bottom:
                    return C1.Framework.Alignment.Far;
            }
            return C1.Framework.Alignment.Center;
        }

        /// <summary>
        /// Each call must be paired with an EndUpdate. Nesting is allowed, and only the outermost
        /// EndUpdate raises "All".
        /// </summary>
        internal void BeginUpdate()
        {
            _stylesUpdate++;
        }
        internal void EndUpdate()
        {
            // Example: two nested BeginUpdate calls take the counter from 0 to 1 to 2. The first
            // EndUpdate brings it to 1 with no event, and the second brings it to 0 and raises
            // "All". An EndUpdate without a matching BeginUpdate drives the counter below zero,
            // and no "All" fires until it returns to zero.
            _stylesUpdate--;
            if (_stylesUpdate == 0)
                OnPropertyChanged("All");
        }
        #endregion Internal
    }
}
