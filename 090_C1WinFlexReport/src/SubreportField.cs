/*
 * Renders another C1FlexReport inside a field and sizes the field to the result. During a render
 * pass, sizing or brick building calls BuildSubreport, which creates one SubreportBrick, makes
 * this field the subreport's Owner and renders the subreport with the current filter and parameter
 * values. While it renders, the subreport calls back through IC1ReportOwner to stack section
 * bricks into that brick and to push and pop outlines. AfterRender and ResetState drop the cached
 * brick so the next pass builds a new one. The nested PropsTable reads and writes the subreport,
 * filter and parameter values.
 */
using System;
using System.ComponentModel;
using C1.Win.FlexReport.Rendering;
using C1.Win.Interop;
using System.Reflection;
using C1.Win.Document.Serialization;
using C1.Win.Document.Util;
using C1.Win.Document;

namespace C1.Win.FlexReport
{
	/// <summary>
	/// Represents a field that displays a subreport.
	/// </summary>
	public class SubreportField : FieldBase, IC1ReportOwner, IReportParameterValuesOwner
	{
		/// <summary>
		/// Shared by the field initializer and the DefaultValue attribute, so the designer's
		/// default matches the real starting value.
		/// </summary>
		private const bool c_DefOutlinesVisible = true;

		private C1FlexReport _subreport = null;
		private ScriptStringValue _subreportFilter;
		private ReportParameterValues _parameterValues;
		/// <summary>
		/// The brick cached for the current render pass; null means it is not built yet. The
		/// IC1ReportOwner callbacks cast it to SubreportBrick.
		/// </summary>
		FieldBrickBase _subreportBrick = null;
		private bool _outlinesVisible = c_DefOutlinesVisible;

		/// <summary>
		/// Initializes a new instance of the <see cref="SubreportField"/> class.
		/// </summary>
		public SubreportField()
		{
			// These two objects are created only here; the SubreportFilter setter goes through
			// SetProp, and no code reassigns either field.
			_subreportFilter = new ScriptStringValue() { Owner = this };
			_parameterValues = new ReportParameterValues() { Owner = this };
		}

		/// <summary>
		/// ShouldSerializeX and ResetX are the System.ComponentModel convention for property X. The
		/// filter is persisted only when it reports content to save.
		/// </summary>
		[Obfuscation(Exclude = true)]
		private bool ShouldSerializeSubreportFilter()
		{
			return _subreportFilter.ShouldSerialize(null);
		}

		[Obfuscation(Exclude = true)]
		private void ResetSubreportFilter()
		{
			_subreportFilter.Clear();
		}

		[Obfuscation(Exclude = true)]
		private bool ShouldSerializeParameterValues()
		{
			return _parameterValues.Count > 0;
		}

		[Obfuscation(Exclude = true)]
		private void ResetParameterValues()
		{
			_parameterValues.Clear();
		}

		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		static PropsTable s_PropsTable = new PropsTable();

		class PropsTable : PropsTable<SubreportField>
		{
			const string c_Subreport = "Subreport";
			const string c_SubreportFilter = "SubreportFilter";
			const string c_ParameterValues = "ParameterValues";

			public PropsTable()
			{
				// Reading replaces the subreport reference outright.
				RegisterProp(c_Subreport, (w, o) => C1.Win.FlexReport.Serialization.C1WriterReaderExt.WriteSubreport(w, c_Subreport, o._subreport),
					(r, o) => { o._subreport = C1.Win.FlexReport.Serialization.C1WriterReaderExt.ReadSubreport(r); });
				RegisterProp(c_SubreportFilter,
					(w, o) =>
					{
						// Empty filters and parameter lists are not written, matching the
						// ShouldSerialize methods, so a missing entry leaves the defaults in place
						// on read.
						if (o._subreportFilter.ShouldSerialize(null))
							w.WriteObject(c_SubreportFilter, o._subreportFilter, false, false);
					},
					(r, o) => { r.ReadObject(o._subreportFilter, null); });
				RegisterProp(c_ParameterValues,
					(w, o) =>
					{
						if (o._parameterValues.Count > 0)
							w.WriteCollection(c_ParameterValues, o._parameterValues, false, false, false, true);
					},
					(r, o) => { r.ReadCollection(o._parameterValues, null); });
			}
		}

		/// <summary>
		/// Runs only once per pass, even though sizing and brick building both call it. The brick
		/// must exist before rendering starts, because the subreport's AddBrick callbacks write
		/// into it. With no subreport, the empty brick is kept.
		/// </summary>
		void BuildSubreport()
		{
			if (_subreportBrick != null)
				return;
			_subreportBrick = SubreportBrick.Create(this);
			if (_subreport == null)
				return;
			try
			{
				// Owner is set only while rendering. The finally block clears it even after a
				// failure.
				_subreport.Owner = this;
				_subreport.InternalRenderSubreport(null, _subreportFilter.Value, _parameterValues);
			}
			catch (Exception ex)
			{
				// On failure the SubreportBrick is replaced by an error-message brick. Code that
				// expects a SubreportBrick must therefore use 'as' or a type check.
				_subreportBrick = ParentReport.BuildErrorMessageBrick(this, string.Format(Strings.SubreportCanNotRender + "\r\n\r\n", _subreport.ReportName), ex);
			}
			finally { _subreport.Owner = null; }
		}

		internal override AutoSizeBehavior GetDefAutoHeight()
		{
			return AutoSizeBehavior.GrowAndShrink;
		}

		internal override void BeforeRender()
		{
			base.BeforeRender();
		}

		internal override void AfterRender()
		{
			base.AfterRender();
			// Clearing the cache makes the next pass rebuild the brick and render the subreport
			// again.
			_subreportBrick = null;
			_subreportFilter.Deinit();
			_parameterValues.AfterRender();
		}

		internal override void ResetState()
		{
			base.ResetState();
			_subreportBrick = null;
			_subreportFilter.ResetValue();
			_parameterValues.ResetState();
		}

		/// <summary>
		/// A TextBrick is measured by laying its text out at the given width in pixels and
		/// converting the pixel height back. Any other brick reports the Height that AddBrick
		/// accumulated, for example sections of 100, 200 and 50 give 350.
		/// </summary>
		internal override double GetContentAutoHeight(double width)
		{
			BuildSubreport();
			if (_subreportBrick is TextBrick)
			{
				RenderTextFragment textFragment = (RenderTextFragment)_subreportBrick.RenderFragment;
				var measureContext = ParentReport.MeasureContext;
				var textLayout = measureContext.TextLayout;
				textFragment.BuildTextLayout(measureContext, textLayout, measureContext.ToPixelsX(width), null, null, false);
				textLayout.MeasureAutoSize();
				return measureContext.FromPixelsY(textLayout.Height);
			}
			else
				return _subreportBrick.Height;
		}

		internal override double GetContentAutoWidth(double height)
		{
			// Width never auto-sizes. It is the field width minus both offsets, for example 1000 −
			// 20 − 30 = 950.
			var offs = GetOffsets();
			return _width - offs.Left - offs.Right;
		}

		internal override void GetContentAutoSize(out double autoWidth, out double autoHeight)
		{
			var offs = GetOffsets();
			autoWidth = _width - offs.Left - offs.Right;
			// Height is measured at that fixed content width.
			autoHeight = GetContentAutoHeight(autoWidth);
		}

		void InitStyle()
		{
			StyleKey key = new StyleKey();
			BuildStyleKey(key);
			m_StyleCache.BuildStyle(key);
		}

		internal override FieldBrickBase InternalBuildBrick(SubSectionBrick subSectionBrick)
		{
			// Reuses the brick built during sizing if there is one. Its render object and fragment
			// are attached to the subsection before the split behaviours, style and bounds are
			// applied.
			BuildSubreport();
			subSectionBrick.RenderObject.ChildObjects.Add(_subreportBrick.RenderObject);
			subSectionBrick.RenderFragment.ChildFragments.Add(_subreportBrick.RenderFragment);
			_subreportBrick.SplitHorzBehavior = SplitHorzBehavior;
			_subreportBrick.SplitVertBehavior = SplitVertBehavior;
			var subBrick = _subreportBrick as SubreportBrick;
			if (subBrick != null)
			{
				// The style is built lazily and only for a real SubreportBrick. An error brick
				// keeps its own style.
				if (m_StyleCache.Style == null)
					InitStyle();
				subBrick.RenderObject.Style.Parents = m_StyleCache.Style;
				subBrick.UpdateContentWidth(m_RenderBounds.Width);
			}
			_subreportBrick.Bounds = m_RenderBounds;
			return _subreportBrick;
		}

		/// <summary>
		/// Only a SubreportBrick whose style has not been built gets the style initialised and
		/// linked.
		/// </summary>
		internal override void InternalRefreshBrick(FieldBrickBase brick)
		{
			if (brick is SubreportBrick && m_StyleCache.Style == null)
			{
				InitStyle();
				brick.RenderObject.Style.Parents = m_StyleCache.Style;
			}
		}

		public override void AssignFrom(ReportObject source, bool assignName)
		{
			base.AssignFrom(source, assignName);
			var srcSubreport = source as SubreportField;
			if (srcSubreport != null)
			{
				// The reference is copied, so both fields share the same C1FlexReport instance.
				// The filter and parameter values are copied into this field's existing objects.
				_subreport = srcSubreport._subreport;
				_subreportFilter.AssignFrom(srcSubreport._subreportFilter);
				_parameterValues.AssignFrom(srcSubreport._parameterValues);
				_outlinesVisible = srcSubreport._outlinesVisible;
			}
		}

		/// <summary>
		/// Specifies another C1FlexReport object to be rendered within this field.
		/// </summary>
		[DefaultValue(null)]
		[C1Category("Data")]
		[C1Description("SubreportField.Subreport", "Specifies another C1FlexReport object to be rendered within this field.")]
		public C1FlexReport Subreport
		{
			get { return _subreport; }
			set
			{
				// Casting to object forces a reference comparison, bypassing any overloaded
				// equality operator.
				if ((object)_subreport == (object)value)
					return;
				_subreport = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets whether the subreport field would evaluate to at least one section.
		/// </summary>
		[Browsable(false)]
		public bool SubreportHasData
		{
			get
			{
				if (_subreport == null)
					return false;
				// Evaluated with the same filter value and parameters that rendering uses.
				return _subreport.InternalGetSubReportHasData(_subreportFilter.Value, _parameterValues); 
			}
		}

		/// <summary>
		/// Specifies the text or expression yielding the filter that will be applied to the main data source of the subreport.
		/// </summary>
		[C1Category("Data")]
		[C1Description("SubreportField.SubreportFilter", "Text or expression yielding the filter that will be applied to the main data source of the subreport.")]
		public ScriptStringValue SubreportFilter
		{
			get { return _subreportFilter; }
			set
			{
				// SetProp reports whether anything changed, so the notification fires only then.
				if (_subreportFilter.SetProp(value))
					OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets the list of named values that will be assigned to the parameters of the subreport.
		/// </summary>
		[C1Category("Data")]
		[C1Description("SubreportField.ParameterValues", "The list of named values that will be assigned to the parameters of the subreport.")]
		public ReportParameterValues ParameterValues
		{
			get { return _parameterValues; }
		}

		/// <summary>
		/// <para>Gets or sets a value indicating whether outlines generated by this subreport
		/// should be included in the master report's outline tree.</para>
		/// <para>The default value is <b>true</b>.</para>
		/// </summary>
		[DefaultValue(c_DefOutlinesVisible)]
		[C1Category("Navigation")]
		[C1Description("SubreportField.OutlinesVisible", "Indicates whether outlines generated by this subreport should be included in the master report's outline tree.")]
		public bool OutlinesVisible
		{
			get { return _outlinesVisible; }
			set
			{
				if (_outlinesVisible == value)
					return;
				_outlinesVisible = value;
				OnPropertyChanged();
			}
		}

		#region IC1ReportOwner Members

		C1FlexReport IC1ReportOwner.ParentReport
		{
			get { return ParentReport; }
		}

		bool IC1ReportOwner.RightToLeft
		{
			get { return ActualRightToLeft; }
		}

		/// <summary>
		/// Stacks section bricks vertically. Each section is placed at the current content height,
		/// then the content and outer bricks both grow by its height. For example, content at 120
		/// and a section of 40 give Bounds top 120 and a new height of 160. This only works while
		/// _subreportBrick is a SubreportBrick, which holds during BuildSubreport's render call.
		/// </summary>
		void IC1ReportOwner.AddBrick(BrickBase sectionBrick)
		{
			var subBrick = (SubreportBrick)_subreportBrick;
			var contentBrick = subBrick.ContentBrick;
			contentBrick.Bricks.Add(sectionBrick);
			sectionBrick.Parent = contentBrick;
			if (_outlinesVisible)
				subBrick.OutlinesBuilder.AddBrickOutlines(sectionBrick);
			sectionBrick.Bounds = new Rect(0, contentBrick.Height, 0, sectionBrick.Height);
			contentBrick.Height += sectionBrick.Height;
			subBrick.Height += sectionBrick.Height;
			contentBrick.RenderObject.ChildObjects.Add(sectionBrick.RenderObject);
			contentBrick.RenderFragment.ChildFragments.Add(sectionBrick.RenderFragment);
		}

		void IC1ReportOwner.PushOutline(OutlineInfo outline)
		{
			// Push and pop both test the same flag, so hidden outlines are skipped in matched
			// pairs.
			if (_outlinesVisible)
				((SubreportBrick)_subreportBrick).OutlinesBuilder.PushOutline(outline, null);
		}

		void IC1ReportOwner.PopOutline()
		{
			if(_outlinesVisible)
				((SubreportBrick)_subreportBrick).OutlinesBuilder.PopOutline();
		}

		#endregion

		#region IReportParameterValuesOwner Members

		/// <summary>
		/// Parameter values resolve against the report that contains this field, not against the
		/// subreport.
		/// </summary>
		C1FlexReport IReportParameterValuesOwner.Report
		{
			get { return ParentReport; }
		}

		#endregion
	}
}
