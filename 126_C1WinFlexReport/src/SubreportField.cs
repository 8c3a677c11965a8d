/*
 * Lets a report field host another C1FlexReport, render it in place, and lay it out inside the
 * parent report. During layout, BuildSubreport creates a SubreportBrick once and renders the
 * subreport into it. The subreport's Owner is set to this field for that render, so its sections
 * and outlines can come back through the IC1ReportOwner members. InternalBuildBrick then attaches
 * the result to the section brick. AfterRender and ResetState drop the cached brick so the next
 * render builds it again.
 */
using System;
using System.ComponentModel;
using System.Reflection;

using C1.Win.C1Document;
using C1.Win.C1Document.Serialization;
using C1.Win.C1Document.Util;

namespace C1.Win.FlexReport
{
	#region SubreportField Class
	/// <summary>
	/// Represents a custom field that contains another C1FlexReport (an nested, embedded or subreport).
	/// </summary>
	public class SubreportField : FieldBase, IC1ReportOwner, IReportParameterValuesOwner
	{
		#region Private Data

		/// <summary>
		/// Shared reference to the hosted report; AssignFrom copies this reference rather than the
		/// report.
		/// </summary>
		private C1FlexReport									_subreport;
		/// <summary>
		/// Filter and parameter values belong to this field, and both are passed to the subreport
		/// when it renders and when SubreportHasData runs.
		/// </summary>
		private ScriptStringValue								_subreportFilter;
		private ReportParameterValues							_parameterValues;
		/// <summary>
		/// Cached result of BuildSubreport: either a SubreportBrick or, after a render failure, an
		/// error brick; null means not yet built for this render.
		/// </summary>
		private Rendering.FieldBrickBase						_subreportBrick;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="SubreportField"/> class.
		/// </summary>
		public SubreportField()
		{
			// Owner is set so the script value and the parameter collection are tied to this
			// field.
			_subreportFilter = new ScriptStringValue();
			_subreportFilter.Owner = this;

			_parameterValues = new ReportParameterValues();
			_parameterValues.Owner = this;
		}

		#endregion

		#region Serialization support methods

		/// <summary>
		/// The filter is persisted only when it reports it has content; Reset clears it.
		/// </summary>
		[Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeSubreportFilter() { return _subreportFilter.ShouldSerialize(null); }
		
		[Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
		private void ResetSubreportFilter() { _subreportFilter.Clear(); }

		/// <summary>
		/// Parameter values are persisted only when the collection is non-empty.
		/// </summary>
		[Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeParameterValues() { return _parameterValues.Count > 0; }

		[Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
		private void ResetParameterValues() { _parameterValues.Clear(); }

		#endregion

		#region Serialization Properties Metadata

		/// <summary>
		/// One static table serves every SubreportField, because the registered delegates take the
		/// instance as an argument.
		/// </summary>
		private static PropsTable s_PropsTable = new PropsTable();

		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		private const string c_Subreport			= "Subreport";
		private const string c_SubreportFilter 		= "SubreportFilter";
		private const string c_ParameterValues 		= "ParameterValues";

		/// <summary>
		/// Registers the three persisted members, each with a write and a read delegate that act on
		/// the instance passed in.
		/// </summary>
		private class PropsTable : FieldBase.PropsTable<SubreportField>
		{
			public PropsTable()
			{
				RegisterProp(c_Subreport, C1PropsTable<SubreportField>.WriteMemberOfType.Struct,
					delegate(C1WriterBase w, SubreportField o) { 
						C1.Win.FlexReport.Serialization.C1WriterReaderExt.WriteSubreport(w, c_Subreport, o._subreport);
					},
					delegate(C1ReaderBase r, SubreportField o) { 
						o._subreport = C1.Win.FlexReport.Serialization.C1WriterReaderExt.ReadSubreport(r);
					}
				);

				RegisterProp(c_SubreportFilter, C1PropsTable<SubreportField>.WriteMemberOfType.Object,
					delegate(C1WriterBase w, SubreportField o) { 
						// Skipping the write here mirrors ShouldSerializeSubreportFilter, so an
						// empty filter leaves no element in the output.
						if (o._subreportFilter.ShouldSerialize(null))
							w.WriteObject(c_SubreportFilter, o._subreportFilter); 
					},
					delegate(C1ReaderBase r, SubreportField o) { 
						r.ReadObject(o._subreportFilter); 
					}
				);

				RegisterProp(c_ParameterValues, C1PropsTable<SubreportField>.WriteMemberOfType.Collection,
					delegate(C1WriterBase w, SubreportField o) { 
						if (o._parameterValues.Count > 0) 
							w.WriteCollection(c_ParameterValues, o._parameterValues, true); 
					},
					delegate(C1ReaderBase r, SubreportField o) { 
						r.ReadCollection(o._parameterValues); 
					}
				);
			}
		}

		#endregion

		#region Private helper methods

		#region Subreport brick building

		/// <summary>
		/// Builds at most once per render cycle, because both GetContentAutoHeight and
		/// InternalBuildBrick call it; a non-null brick short-circuits.
		/// </summary>
		private void BuildSubreport()
		{
			if (_subreportBrick != null)
				return;

			// The brick exists before rendering starts, because AddBrick, PushOutline and
			// PopOutline cast _subreportBrick and would fail on null.
			_subreportBrick = Rendering.SubreportBrick.Create(this);

			if (_subreport != null)
			{
				try
				{
					_subreport.Owner = this;
					// Renders with the current filter value and parameter values; the sections
					// produced are added through IC1ReportOwner.AddBrick, which grows the brick's
					// height.
					_subreport.InternalRenderSubreport(null, _subreportFilter.Value, _parameterValues);
				}
				catch (Exception ex)
				{
					// On any failure, the partly built brick is swapped for an error message brick
					// that names the subreport, followed by two line breaks and the exception.
					_subreportBrick = this.ParentReport.BuildErrorMessageBrick(this, string.Format(Strings.SubreportCanNotRender + "\r\n\r\n", _subreport.ReportName), ex);
				}
				finally
				{
					// Runs on both success and failure, so the subreport never keeps this field as
					// its owner after the call.
					_subreport.Owner = null;
				}
			}
		}

		#endregion

		/// <summary>
		/// By default the field grows or shrinks to the height of the rendered subreport.
		/// </summary>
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

			// Clearing the cache forces the next render to rebuild the subreport instead of
			// reusing bricks from this pass.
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
		/// Triggers the subreport render if it has not run yet, so measuring the height is also
		/// where rendering happens.
		/// </summary>
		internal override double GetContentAutoHeight(double width)
		{
			this.BuildSubreport();

			// A text brick, such as an error message, has no accumulated height, so its text is
			// laid out at the given width and measured instead.
			if (_subreportBrick is Rendering.TextBrick)
			{
				RenderTextFragment	renText = (RenderTextFragment)_subreportBrick.RenderFragment;

				C1DXTextMeasurementContext	ctx = this.ParentReport.MeasureContext;
				C1Document.Util.C1TextLayout layout = ctx.TextLayout;

				// Width is converted from cm to pixels for layout, and the pixel height is
				// converted back to cm on return.
				renText.BuildTextLayout(ctx, layout, C1TextMeasurementContextExt.ToPixelsX(ctx, width, UnitTypeEnum.Cm), null, null, false, UnitTypeEnum.Cm);
				layout.MeasureAutoSize();


				return C1TextMeasurementContextExt.FromPixelsY(ctx, layout.Height, UnitTypeEnum.Cm);
			}
			else
				return _subreportBrick.Height;
		}
		/// <summary>
		/// Width is fixed rather than derived from content: for example, a width of 10 with offsets
		/// of 0.5 and 0.3 gives 9.2, whatever the height.
		/// </summary>
		internal override double GetContentAutoWidth(double height)
		{
			Interop.Thickness	thk = this.GetOffsets();
			return _width - thk.Left - thk.Right;
		}

		internal override void GetContentAutoSize(out double autoWidth, out double autoHeight)
		{
			Interop.Thickness	thk = GetOffsets();
			autoWidth = _width - thk.Left - thk.Right;
			// Height depends on width, so the width is computed first and then passed to the
			// height measurement.
			autoHeight = GetContentAutoHeight(autoWidth);
		}

		private void InitStyle()
		{
			FieldBase.StyleKey	entry = new FieldBase.StyleKey();
			BuildStyleKey(entry);

			//Create the new style
			m_StyleCache.BuildStyle(entry);
		}

		internal override Rendering.FieldBrickBase InternalBuildBrick(Rendering.SubSectionBrick subSectionBrick)
		{	
			this.BuildSubreport();
			// The brick's render object and fragment become children of the section brick, so the
			// subreport is drawn as part of that section.
			subSectionBrick.RenderObject.ChildObjects.Add(_subreportBrick.RenderObject);
			subSectionBrick.RenderFragment.ChildFragments.Add(_subreportBrick.RenderFragment);
			_subreportBrick.SplitHorzBehavior = this.SplitHorzBehavior;
			_subreportBrick.SplitVertBehavior = this.SplitVertBehavior;

			Rendering.SubreportBrick brick = _subreportBrick as Rendering.SubreportBrick;

			if (brick != null)
			{
				// The style is built on first use and then serves as the parent style of the
				// subreport brick.
				if (m_StyleCache.Style == null)
					InitStyle();
				brick.RenderObject.Style.Parents = m_StyleCache.Style;
				// Content width follows the field's render bounds, which are also set on the brick
				// itself below.
				brick.UpdateContentWidth(m_RenderBounds.Width);
			}
			_subreportBrick.Bounds = m_RenderBounds;

			return _subreportBrick;
		}

		internal override void InternalRefreshBrick(Rendering.FieldBrickBase brick)
		{
			// Only needed when the style has not been built yet; otherwise the parent style was
			// already assigned in InternalBuildBrick.
			if (brick is Rendering.SubreportBrick && m_StyleCache.Style == null)
			{
				InitStyle();
				brick.RenderObject.Style.Parents = m_StyleCache.Style;	
			}
		}

		#endregion

		#region Public methods

		public override void AssignFrom(ReportObject source, bool assignName)
		{
			base.AssignFrom(source, assignName);

			SubreportField srcObj = source as SubreportField;
			if (srcObj != null)
			{
				_subreport = srcObj._subreport;
				// The filter and parameter values are filled through their own AssignFrom, so this
				// field keeps its own instances, with Owner still set to this field.
				_subreportFilter.AssignFrom(srcObj._subreportFilter);
				_parameterValues.AssignFrom(srcObj._parameterValues);
				_outlinesVisible = srcObj._outlinesVisible;
			}
		}

		#endregion

		#region Public Interface

		#region Properties

		/// <summary>
		/// Specifies another <see cref="C1FlexReport"/> object to be rendered within this field.
		/// </summary>
		[C1Category("Data")]
		[C1Description("SubreportField.Subreport", "Specifies another C1FlexReport object to be rendered within this field.")]
		[DefaultValue(null)]
		public C1FlexReport Subreport
		{
			get
			{
				return _subreport;
			}
			set
			{
				if (_subreport != value)
				{
					_subreport = value;
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether the subreport has any data.
		/// </summary>
		/// <remarks>
		/// This property returns <b>false</b> if the <see cref="Subreport"/> property is set to <b>null</b> or if the data source
		/// of the subreport exists but is empty.
		/// </remarks>
		[Browsable(false)]
		public bool SubreportHasData
		{
			get
			{
				if (_subreport == null)
					return false;

				// Evaluates with this field's filter and parameter values, so the answer matches
				// what a render would see.
				return _subreport.InternalGetSubReportHasData(_subreportFilter.Value, _parameterValues);
			}
		}

		/// <summary>
		/// Text or expression yielding the filter that will be applied to the main data source of the subreport.
		/// </summary>
		[C1Category("Data")]
		[C1Description("SubreportField.SubreportFilter", "Text or expression yielding the filter that will be applied to the main data source of the subreport.")]
		public ScriptStringValue SubreportFilter
		{
			get
			{
				return _subreportFilter;
			}
			set
			{
				// SetProp returns true only when the value actually changed, which avoids raising
				// a change notification for no-op assignments.
				if (_subreportFilter.SetProp(value))
					OnPropertyChanged();
			}
		}

		/// <summary>
		/// The list of named values that will be assigned to the parameters of the subreport.
		/// </summary>
		[C1Category("Data")]
		[C1Description("SubreportField.ParameterValues", "The list of named values that will be assigned to the parameters of the subreport.")]
		public ReportParameterValues ParameterValues
		{
			get
			{
				return _parameterValues;
			}
		}

		private const bool c_DefOutlinesVisible = true;
		private bool _outlinesVisible = c_DefOutlinesVisible;
		/// <summary>
		/// Indicates whether outlines generated by this subreport should be included in the master report's
		/// outline tree.
		/// </summary>
		[DefaultValue(true)]
		[C1Category("Navigation")]
		[C1Description("SubreportField.OutlinesVisible", "Indicates whether outlines generated by this subreport should be included in the master report's outline tree.")]
		public bool OutlinesVisible
		{
			get { return _outlinesVisible; }
			set
			{
				if (_outlinesVisible != value)
				{
					_outlinesVisible = value;
					OnPropertyChanged();
				}
			}
		}

		#endregion

		#region IC1ReportOwner Members

		C1FlexReport IC1ReportOwner.ParentReport
		{
			get { return this.ParentReport; }
		}

		bool IC1ReportOwner.RightToLeft
		{
			get { return ActualRightToLeft; }
		}

		/// <summary>
		/// Stacks each section below the previous one: with content height 3 and a section of
		/// height 2, the section's top is 3, the content height becomes 5, and the outer brick also
		/// grows by 2.
		/// </summary>
		void IC1ReportOwner.AddBrick(Rendering.BrickBase sectionBrick)
		{
			Rendering.SubreportBrick	srBrick = (Rendering.SubreportBrick)_subreportBrick;
			Rendering.SubreportContentBrick	contentBrick = srBrick.ContentBrick;
			
			contentBrick.Bricks.Add(sectionBrick);
			sectionBrick.Parent = contentBrick;

			// When outlines are hidden, the section is still added but contributes no entries to
			// the outline tree.
			if (_outlinesVisible)
				srBrick.OutlinesBuilder.AddBrickOutlines(sectionBrick);

			sectionBrick.Bounds = new Interop.Rect(0, contentBrick.Height, 0, sectionBrick.Height);
			contentBrick.Height = contentBrick.Height + sectionBrick.Height;
			srBrick.Height = srBrick.Height + sectionBrick.Height;

			contentBrick.RenderObject.ChildObjects.Add(sectionBrick.RenderObject);
			contentBrick.RenderFragment.ChildFragments.Add(sectionBrick.RenderFragment);
		}

		void IC1ReportOwner.PushOutline(Rendering.OutlineInfo outline)
		{
			// Push and pop are both gated by the same flag, so the outline stack stays balanced
			// whatever value OutlinesVisible has.
			if (_outlinesVisible)
				((Rendering.SubreportBrick)_subreportBrick).OutlinesBuilder.PushOutline(outline, null);
		}

		void IC1ReportOwner.PopOutline()
		{
			if (_outlinesVisible)
				((Rendering.SubreportBrick)_subreportBrick).OutlinesBuilder.PopOutline();
		}

		#endregion

		#region IReportParameterValuesOwner Members

		/// <summary>
		/// Returns the report that contains this field rather than the subreport.
		/// </summary>
		C1FlexReport IReportParameterValuesOwner.Report
		{
			get { return this.ParentReport; }
		}

		#endregion

		#endregion
	}
	#endregion
}
