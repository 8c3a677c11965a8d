/*
 * Keeps a chart's visual-effect styles in a fixed, named set: a Default style plus six others
 * built with Default passed in at construction. The styles collection cannot be changed from
 * outside, and styles are matched by name. AssignFrom and deserialization both copy values into
 * the existing style of the same name rather than adding styles, and they skip names that are
 * absent. The collection tracks ownership through each style's Parent, and any change to its
 * contents is raised as a Styles change on the owning object.
 */
using System;
using System.ComponentModel;
using System.Linq;
using C1.Win.Document.Serialization;
using C1.Win.FlexReport.Design;

namespace C1.Win.FlexReport.Chart
{
    /// <summary>
    /// The object containing visual styles settings.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ChartVisualEffects : ChartObject
    {
        #region ** fields

        private const string c_Styles = "Styles";
        private static readonly PropsTable s_PropsTable = new PropsTable();

        private ChartVisualEffectsStylesCollection _styles;
        /// <summary>
        /// Owning chart field, set once at construction and exposed internally through Chart.
        /// </summary>
        private readonly ChartField _chart;

        #endregion ** fields

        #region ** ctor

        internal ChartVisualEffects(ChartField chart)
        {
            _chart = chart;
            Init();
        }

        #endregion ** ctor

        #region ** initializing

        private void Init()
        {
            _styles = new ChartVisualEffectsStylesCollection(this);

            // Created with no base style; every other predefined style receives this instance.
            ChartVisualEffectsStyle defaultStyle = new ChartVisualEffectsStyle("Default", null);
            _styles.Add(defaultStyle);

            // These names make up the whole set that AssignFrom and deserialization can match; a
            // style saved under any other name is dropped when read.
            foreach (string name in new[] { "Group0", "Group1", "Header", "Header.Text", "Footer", "Footer.Text" })
            {
                _styles.Add(new ChartVisualEffectsStyle(name, defaultStyle));
            }

            // Subscribed after the predefined styles are added, so building the initial set raises
            // no Styles change.
            _styles.CollectionChanged += (s, e) =>
            {
                OnPropertyChanged(c_Styles);
            };
        }

        #endregion ** initializing

        /// <summary>
        /// Gets the <see cref="ChartField"/> that owns this object.
        /// </summary>
        internal ChartField Chart
        {
            get { return _chart; }
        }

        #region ** public properties

        /// <summary>
        /// Gets a <see cref="ChartVisualEffectsStyle"/> at the specified index.
        /// </summary>
        /// <param name="index">The index of style to get.</param>
        /// <returns>Returns <see cref="ChartVisualEffectsStyle"/>.</returns>
        public ChartVisualEffectsStyle this[int index]
        {
            get { return _styles[index]; }
        }

        /// <summary>
        /// Gets a <see cref="ChartVisualEffectsStyle"/> with the specified name.
        /// </summary>
        /// <param name="name">The name of style to get.</param>
        /// <returns>Returns <see cref="ChartVisualEffectsStyle"/>.</returns>
        public ChartVisualEffectsStyle this[string name]
        {
            get { return _styles[name]; }
        }

        /// <summary>
        /// Gets the <see cref="ChartVisualEffectsStylesCollection"/> containing visual styles.
        /// </summary>
        [C1Description("ChartVisualEffects.Styles", "The collection of VisualEffectsStyle objects.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public ChartVisualEffectsStylesCollection Styles
        {
            get { return _styles; }
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        private bool ShouldSerializeStyles()
        {
            // The whole collection is written when any single style has a value set; otherwise
            // nothing is saved.
            return _styles.Any(style => !style.IsDefault);
        }

        #endregion ** public properties

        #region ** public methods

        /// <summary>
        /// Copies the settings from given <paramref name="source"/> to this <see cref="ChartVisualEffects"/>.
        /// </summary>
        /// <param name="source">Source <see cref="ChartObject"/> object.</param>
        public override void AssignFrom(ChartObject source)
        {
            base.AssignFrom(source);

            ChartVisualEffects src = source as ChartVisualEffects;
            if (src == null)
            {
                return;
            }

            // Matches by name; source styles with no same-named counterpart here are ignored, and
            // styles here that the source lacks keep their values.
            foreach (ChartVisualEffectsStyle style in src._styles)
            {
                ChartVisualEffectsStyle destStyle = _styles[style.Name];
                if (destStyle != null)
                {
                    destStyle.AssignFrom(style);
                }
            }
        }

        #endregion ** public methods

        internal override bool IsDefault
        {
            // Default only when the base object is default and no style holds a value set.
            get { return base.IsDefault && !ShouldSerializeStyles(); }
        }

        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        #region ** persistence

        private class PropsTable : C1PropsTable<ChartVisualEffects>
        {
            public PropsTable()
            {
                RegisterProp(c_Styles,
                    (w, o) =>
                    {
                        if (o.ShouldSerializeStyles())
                        {
                            w.WriteCollection(c_Styles, o._styles, false, false, false, false);
                        }
                    },
                    (r, o) =>
                    {
                        // The items read are passed to the collection's SerializeAdd, which merges
                        // them into the existing styles.
                        r.ReadCollection(o._styles);
                    });
            }
        }

        #endregion ** persistence
    }

    /// <summary>
    /// Represents a strongly typed collection of Chart visual effect styles.
    /// </summary>
    public class ChartVisualEffectsStylesCollection : ChartObjectCollection<ChartVisualEffectsStyle>
    {
        private readonly ChartVisualEffects _parent;

        internal ChartVisualEffectsStylesCollection(ChartVisualEffects parent)
        {
            _parent = parent;
        }

        /// <summary>
        /// Replaces the usual add during reading: it copies the incoming style onto the existing
        /// one of the same name, so the collection's membership never changes on load.
        /// </summary>
        internal override void SerializeAdd(object obj)
        {
            var srcStyle = (ChartVisualEffectsStyle)obj;
            var destStyle = this[srcStyle.Name];
            if (destStyle != null)
            {
                destStyle.AssignFrom(srcStyle);
            }
        }

        internal override void OnInsertComplete(int index, ChartVisualEffectsStyle style)
        {
            // A style can belong to only one collection; inserting one that already has a Parent
            // throws.
            if (style.Parent != null)
            {
                throw new ArgumentException(string.Format(Strings.ChartFieldExceptionItemNotBelong, "ChartVisualEffectsStyle"));
            }

            base.OnInsertComplete(index, style);
            // Parent is assigned after the base insert completes, so it is set only once the
            // insertion has gone through.
            style.Parent = this;
        }

        internal override void OnRemove(int index, ChartVisualEffectsStyle style)
        {
            base.OnRemove(index, style);
            // Detaches the removed style so it can be inserted into a collection again.
            style.Parent = null;
        }

        internal override void OnClear()
        {
            base.OnClear();

            // Clears Parent on each style the collection still enumerates after the base clear.
            foreach (var style in this)
            {
                style.Parent = null;
            }
        }

        internal override bool InternalIsReadOnly()
        {
            // Reports the collection as read-only, so changes go through the internal Add, Remove
            // and Clear members below.
            return true;
        }

        internal void Add(ChartVisualEffectsStyle style)
        {
            InternalAdd(style);
        }

        internal ChartVisualEffectsStyle AddNewStyle()
        {
            ChartVisualEffectsStyle style = new ChartVisualEffectsStyle();
            Add(style);
            return style;
        }

        internal void RemoveAt(int index)
        {
            InternalRemoveAt(index);
        }

        internal void Remove(ChartVisualEffectsStyle style)
        {
            // A style that is not in the collection gives -1 and is ignored.
            int index = IndexOf(style);
            if (index >= 0)
            {
                RemoveAt(index);
            }
        }

        internal void Clear()
        {
            InternalClear();
        }

        /// <summary>
        /// Gets the style with the specified name.
        /// </summary>
        /// <param name="name">Style name.</param>
        /// <returns>Returns <see cref="ChartVisualEffectsStyle"/>.</returns>
        public ChartVisualEffectsStyle this[string name]
        {
            get
            {
                // Returns null when no style has that name; if names repeat, only the first match
                // is ever returned.
                return this.FirstOrDefault(style => style.Name == name);
            }
        }
    }
}
