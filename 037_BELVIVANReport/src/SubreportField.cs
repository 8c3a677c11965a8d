/*
 * Renders another FlexReport inside a field of the parent report and places the result in one
 * brick per render pass. BuildSubreport creates that brick, makes this field the subreport's Owner
 * while it renders, and the subreport calls back through the IC1ReportOwner members to append
 * section bricks and outlines to it. Auto-sizing and brick building both call BuildSubreport, so
 * whichever runs first does the rendering and the other reuses the cached brick until AfterRender
 * or ResetState clears it. The filter and parameter values are passed to every render and data
 * check, and a static property table saves them only when they hold non-default content.
 */
using System.Windows;
using BELVIVAN.Document;
using BELVIVAN.Document.Serialization;
using BELVIVAN.Document.Util;
using BELVIVAN.Report.Rendering;
using BELVIVAN.Report.Serialization;
using SmartAssembly.Attributes;

namespace BELVIVAN.Report
{
    /// <summary>
    /// Represents a field in a Flex Data report that renders another report (subreport).
	/// </summary>
    public class SubreportField : FieldBase, IC1ReportOwner, IReportParameterValuesOwner
    {
        #region ** fields

        /// <summary>
        /// Serves both as the field initializer and as the DefaultValue attribute of
        /// OutlinesVisible, so the two stay in step.
        /// </summary>
        private const bool c_DefOutlinesVisible = true;

        /// <summary>
        /// Shared by reference, so AssignFrom leaves the source and the copy pointing at the same
        /// report object.
        /// </summary>
        private FlexReport _subreport;
        private ScriptStringValue _subreportFilter;
        private ReportParameterValues _parameterValues;

        /// <summary>
        /// Null until BuildSubreport runs, then reused for the rest of the pass. It holds either a
        /// SubreportBrick or the error brick built when rendering throws.
        /// </summary>
        private FieldBrickBase _subreportBrick;
        private bool _outlinesVisible = c_DefOutlinesVisible;

        #endregion ** fields

        #region ** ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="SubreportField"/> class.
        /// </summary>
        public SubreportField()
        {
            // Both helpers are created once here with this field as Owner. The SubreportFilter
            // setter copies into this instance through SetProp, and ParameterValues has no setter.
            _subreportFilter = new ScriptStringValue() { Owner = this };

            _parameterValues = new ReportParameterValues() { Owner = this };
        }

        #endregion ** ctor

        #region ** DP Deferred

        /// <summary>
        /// These private ShouldSerialize/Reset pairs follow the component-model convention of being
        /// found by name through reflection, so renaming them breaks designer behaviour.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeSubreportFilter()
        {
            return _subreportFilter.ShouldSerialize(null);
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private void ResetSubreportFilter()
        {
            _subreportFilter.Clear();
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeParameterValues()
        {
            // Same rule as the property-table writer: an empty collection counts as default and is
            // not saved.
            return _parameterValues.Count > 0;
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private void ResetParameterValues()
        {
            _parameterValues.Clear();
        }

        #endregion ** DP Deferred

        #region ** serialization

        /// <summary>
        /// One table shared by all instances; each entry pairs a writer lambda with a reader lambda
        /// under a property name.
        /// </summary>
        private static PropsTable s_PropsTable = new PropsTable();
        private class PropsTable : PropsTable<SubreportField>
        {
            private const string c_Subreport = "Subreport";
            private const string c_SubreportFilter = "SubreportFilter";
            private const string c_ParameterValues = "ParameterValues";

            public PropsTable()
            {
                // Unlike the other two entries, no condition guards this write, so it runs even
                // when no subreport is set.
                RegisterProp(c_Subreport,
                    (w, o) =>
                    {
                        w.WriteSubreport(c_Subreport, o._subreport);
                    },
                    (r, o) =>
                    {
                        o._subreport = r.ReadSubreport();
                    }
                    );

                RegisterProp(c_SubreportFilter,
                    (w, o) =>
                    {
                        if (o._subreportFilter.ShouldSerialize(null))
                            w.WriteObject(c_SubreportFilter, o._subreportFilter);
                    },
                    (r, o) =>
                    {
                        // Reads into the existing filter object, which keeps the Owner assigned in
                        // the constructor.
                        r.ReadObject(o._subreportFilter);
                    }
                    );

                RegisterProp(c_ParameterValues,
                    (w, o) =>
                    {
                        if (o._parameterValues.Count > 0)
                            w.WriteCollection(c_ParameterValues, o._parameterValues, disableRecursionCheck: true);
                    },
                    (r, o) =>
                    {
                        // Fills the existing collection in place, just as the filter entry reads
                        // into its existing object.
                        r.ReadCollection(o._parameterValues);
                    }
                    );
            }
        }

        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        #endregion ** serialization

        #region ** implementation

        /// <summary>
        /// Returns at once when a brick is cached. Otherwise it creates an empty SubreportBrick
        /// first, so AddBrick callbacks made during rendering have a target. With no subreport set,
        /// that empty brick is the result.
        /// </summary>
        private void BuildSubreport()
        {
            if (_subreportBrick != null)
                return;

            _subreportBrick = SubreportBrick.Create(this);

            if (_subreport != null)
            {
                try
                {
                    // While Owner is set, the subreport sends its section bricks and outlines to
                    // this field's IC1ReportOwner members.
                    _subreport.Owner = this;
                    _subreport.InternalRenderSubreport(null, _subreportFilter.Value, _parameterValues);
                }
                catch (System.Exception e)
                {
                    // The partially filled brick is discarded and replaced by a message brick. The
                    // resource format receives the subreport's name, and two line breaks are added
                    // before the exception text.
                    _subreportBrick = ParentReport.BuildErrorMessageBrick(
                        this, string.Format(Strings.SubreportCanNotRender + "\r\n\r\n", _subreport.ReportName), e);
                }
                finally
                {
                    // The finally block detaches the owner after both success and failure, so
                    // later uses of the report object are not routed to this field.
                    _subreport.Owner = null;
                }
            }
        }

        internal override AutoSizeBehavior GetDefAutoHeight()
        {
            // Lets the field's height grow or shrink to match the rendered subreport.
            return AutoSizeBehavior.GrowAndShrink;
        }

        internal override void BeforeRender()
        {
            base.BeforeRender();
        }

        internal override void AfterRender()
        {
            base.AfterRender();
            // Dropping the cache makes the next pass render the subreport again.
            _subreportBrick = null;
            _subreportFilter.Deinit();
            _parameterValues.AfterRender();
        }

        internal override void ResetState()
        {
            base.ResetState();
            _subreportBrick = null;
            // ResetState resets the filter's value, while AfterRender only deinitializes it.
            _subreportFilter.ResetValue();
            _parameterValues.ResetState();
        }

        /// <summary>
        /// A TextBrick's height is found by laying out its text at the given width. For any other
        /// brick, the height is the one AddBrick has built up by adding each section's height.
        /// </summary>
        internal override double GetContentAutoHeight(double width)
        {
            BuildSubreport();
            if (_subreportBrick is TextBrick)
            {
                var tf = (RenderTextFragment)_subreportBrick.RenderFragment;
                var ctx = ParentReport.MeasureContext;
                var tl = ctx.TextLayout;
                // Width arrives in millimetres and goes to the layout as pixels; the measured
                // height is converted back to millimetres.
                tf.BuildTextLayout(ctx, tl, ctx.ToPixelsX(width, UnitTypeEnum.MM));
                tl.MeasureAutoSize();
                return ctx.FromPixelsY(tl.Height, UnitTypeEnum.MM);
            }

            return _subreportBrick.Height;
        }

        internal override double GetContentAutoWidth(double height)
        {
            // The height argument is ignored. The width is the field width minus the horizontal
            // offsets, so 100 with offsets 5 and 3 gives 92.
            Thickness o = GetOffsets();
            return _width - o.Left - o.Right;
        }

        internal override void GetContentAutoSize(out double autoWidth, out double autoHeight)
        {
            Thickness o = GetOffsets();
            autoWidth = _width - o.Left - o.Right;
            // Height is measured at the width just derived, which may trigger the subreport
            // render.
            autoHeight = GetContentAutoHeight(autoWidth);
        }

        /// <summary>
        /// Builds the field's style from its style key into the cache. Callers run it only when the
        /// cache is empty.
        /// </summary>
        private void InitStyle()
        {
            var key = new FieldBase.StyleKey();
            BuildStyleKey(key);
            m_StyleCache.BuildStyle(key);
        }

        /// <summary>
        /// Renders if needed, then attaches the brick's render object and fragment to the section.
        /// It copies the split behaviour and, for a real SubreportBrick, links the style and
        /// content width. Finally it places the brick at the field's render bounds.
        /// </summary>
        internal override FieldBrickBase InternalBuildBrick(SubSectionBrick subSectionBrick)
        {
            BuildSubreport();

            subSectionBrick.RenderObject.ChildObjects.Add(_subreportBrick.RenderObject);
            subSectionBrick.RenderFragment.ChildFragments.Add(_subreportBrick.RenderFragment);

            _subreportBrick.SplitHorzBehavior = SplitHorzBehavior;
            _subreportBrick.SplitVertBehavior = SplitVertBehavior;

            if (_subreportBrick is SubreportBrick subreportBrick)
            {
                if (m_StyleCache.Style == null)
                    InitStyle();

                subreportBrick.RenderObject.Style.Parents = m_StyleCache.Style;
                subreportBrick.UpdateContentWidth(m_RenderBounds.Width);
            }

            _subreportBrick.Bounds = m_RenderBounds;

            return _subreportBrick;
        }

        internal override void InternalRefreshBrick(FieldBrickBase brick)
        {
            // Re-links the style only when the cache has been emptied; otherwise the parent set in
            // InternalBuildBrick stands.
            if (brick is SubreportBrick && m_StyleCache.Style == null)
            {
                InitStyle();
                brick.RenderObject.Style.Parents = m_StyleCache.Style;
            }
        }

        public override void AssignFrom(ReportObject source, bool assignName)
        {
            base.AssignFrom(source, assignName);

            var src = source as SubreportField;
            if (src != null)
            {
                _subreport = src._subreport;
                // Filter and parameters are copied through their own AssignFrom methods, while the
                // subreport reference is shared.
                _subreportFilter.AssignFrom(src._subreportFilter);
                _parameterValues.AssignFrom(src._parameterValues);
                _outlinesVisible = src._outlinesVisible;
            }
        }
        #endregion ** implementation

        #region ** properties

        /// <summary>
        /// Gets or sets the report to be rendered by this field.
        /// </summary>
        [System.ComponentModel.DefaultValue(null)]
        public FlexReport Subreport
        {
            get
            {
                return _subreport;
            }
            set
            {
                // The equality check suppresses change notifications when the same report is
                // assigned again.
                if (_subreport == value)
                    return;

                _subreport = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Determines whether the data source of this subreport has any data after the filter
        /// specified in SubreportFilter is applied.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool SubreportHasData
        {
            get
            {
                // Without a subreport the result is false and the filter is never evaluated.
                if (_subreport == null)
                    return false;

                return _subreport.InternalGetSubReportHasData(_subreportFilter.Value, _parameterValues);
            }
        }

        /// <summary>
        /// Gets or sets the filter that should be applied to this field's subreport.
        /// </summary>
        public ScriptStringValue SubreportFilter
        {
            get
            {
                return _subreportFilter;
            }

            set
            {
                // SetProp copies the value into the existing filter, and a notification is raised
                // only when it reports a change.
                if (_subreportFilter.SetProp(value))
                    OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets the collection of parameter values passed to this field's subreport.
        /// </summary>
        public ReportParameterValues ParameterValues
        {
            get
            {
                return _parameterValues;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the outlines should be visible inside this field.
        /// </summary>
        [System.ComponentModel.DefaultValue(c_DefOutlinesVisible)]
        public bool OutlinesVisible
        {
            get
            {
                return _outlinesVisible;
            }
            set
            {
                if (_outlinesVisible == value)
                    return;

                _outlinesVisible = value;
                OnPropertyChanged();
            }
        }

        #endregion ** properties

        #region IC1ReportOwner Members

        FlexReport IC1ReportOwner.ParentReport
        {
            get
            {
                return ParentReport;
            }
        }

        bool IC1ReportOwner.RightToLeft
        {
            get
            {
                return ActualRightToLeft;
            }
        }

        void IC1ReportOwner.AddBrick(BrickBase sectionBrick)
        {
            // Called only while BuildSubreport renders the subreport, when the cached brick is the
            // SubreportBrick it created. Sections stack downward: with content height 40 and a
            // section of height 15, the section is placed at y 40, the content grows to 55, and
            // the outer brick grows by 15.
            var br = (SubreportBrick)_subreportBrick;
            var cb = br.ContentBrick;

            cb.Bricks.Add(sectionBrick);
            sectionBrick.Parent = cb;

            // Outlines from the section are collected only when OutlinesVisible is on, matching
            // the gates in PushOutline and PopOutline.
            if (_outlinesVisible)
                br.OutlinesBuilder.AddBrickOutlines(sectionBrick);

            sectionBrick.Bounds = new Rect(0, cb.Height, 0, sectionBrick.Height);
            cb.Height += sectionBrick.Height;
            br.Height += sectionBrick.Height;

            cb.RenderObject.ChildObjects.Add(sectionBrick.RenderObject);
            cb.RenderFragment.ChildFragments.Add(sectionBrick.RenderFragment);
        }

        void IC1ReportOwner.PushOutline(OutlineInfo outline)
        {
            // When outlines are hidden, pushes and pops are both skipped, so the outline stack
            // stays balanced.
            if (_outlinesVisible)
                ((SubreportBrick)_subreportBrick).OutlinesBuilder.PushOutline(outline, null);
        }

        void IC1ReportOwner.PopOutline()
        {
            if (_outlinesVisible)
                ((SubreportBrick)_subreportBrick).OutlinesBuilder.PopOutline();
        }

        #endregion

        #region IReportParameterValuesOwner Members

        /// <summary>
        /// Parameter values are resolved against the report that contains this field, not against
        /// the subreport.
        /// </summary>
        FlexReport IReportParameterValuesOwner.Report
        {
            get
            {
                return ParentReport;
            }
        }

        #endregion
    }
}
