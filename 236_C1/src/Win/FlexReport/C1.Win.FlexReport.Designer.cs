using C1.Win.FlexReport;
using C1.Win.FlexReport.FlexDesigner;
using C1.Util.Licensing;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using C1.Util.DX;
using C1.Win.C1DX;

namespace C1.Win.FlexReport
{
	#region public class C1FlexReportDesigner

	/// <summary>
	/// Provides a designer user interface for flexible layout reports.
	/// </summary>
	public partial class C1FlexReportDesigner : DxControlBase, IRenderResourcesProvider
	{
		#region public methods

		/// <summary>
		/// Gets the border of selected VisualReportObjects.
		/// </summary>
		/// <returns>Border of selected section(s) or primitive(s), null if border is not the same for all of the objects selected.</returns>
		public C1.Win.C1Document.Border GetBorder()
		{
			C1.Win.C1Document.Border res = null;

			foreach (var designer in GetSelectedVisualDesigners())
			{
				var border = designer.GetBorder();

				if (res != null)
				{
					if (!res.Compare(border))
						return null;
				}
				else
				{
					res = border;
				}

			}
			return res;
		}

		/// <summary>
		/// Gets the border style of selected VisualReportObjects.
		/// </summary>
		/// <returns>Border style of selected section(s) or primitive(s), null if border style is not the same for all of the objects selected.</returns>
		public C1.Win.C1Document.DashStyle? GetBorderStyle()
		{
			C1.Win.C1Document.DashStyle? res = null;

			foreach (var designer in GetSelectedVisualDesigners())
			{
				var style = designer.GetBorderStyle();

				if (style != null)
				{
					if (res != null)
					{
						if (res != style)
							return null;
					}
					else
					{
						res = style;
					}
				}
			}
			return res;
		}

		/// <summary>
		/// Gets the border width of the selected VisualReportObjects.
		/// </summary>
		/// <returns>Border width of selected section(s) or primitive(s), null if border width is not the same for all of the objects selected.</returns>
		public double? GetBorderWidth()
		{
			double? res = null;

			foreach (var designer in GetSelectedVisualDesigners())
			{
				var width = designer.GetBorderWidth();

				if (width != null)
				{
					if (res != null)
					{
						if (res != width)
							return null;
					}
					else
					{
						res = width;
					}
				}
			}
			return res;
		}

		/// <summary>
		/// Gets the border color of the selected VisualReportObjects.
		/// </summary>
		/// <returns>Border color of selected section(s) or primitive(s), null if border color is not the same for all of the objects selected.</returns>
		public Color? GetBorderColor()
		{
			Color? res = null;

			foreach (var designer in GetSelectedVisualDesigners())
			{
				var col = designer.GetBorderColor();

				if (col != null)
				{
					if (res != null)
					{
						if (res != col)
							return null;
					}
					else
					{
						res = col;
					}
				}
			}

			return res;
		}

		/// <summary>
		/// Gets the Field's SubReport.
		/// </summary>
		/// <param name="field">Field.</param>
		/// <returns>C1FlexReport object.</returns>
		public C1FlexReport GetSubreport(FieldBase field)
		{
			var brick = FindBrick(field);
			return brick?.Field.Designer?.GetSubreport();
		}

		/// <summary>
		/// Gets the Field's SubReport.
		/// </summary>
		/// <param name="field">Field.</param>
		/// <returns>C1FlexReport object.</returns>
		public static C1FlexReport MetaGetSubreport(FieldBase field)
		{
			var field_designer = FieldBaseDesigner.MakeFieldDesigner(null, field);
			if (field_designer == null)
				return null;
			return field_designer.GetSubreport();
		}

		/// <summary>
		/// Sets the Field's SubReport.
		/// </summary>
		/// <param name="field">Field.</param>
		/// <param name="subreport">C1FlexReport object.</param>
		public static void MetaSetSubreport(FieldBase field, C1FlexReport subreport)
		{
			var field_designer = FieldBaseDesigner.MakeFieldDesigner(null, field);
			if (field_designer == null)
				return;
			field_designer.SetSubreport(subreport);
		}

		/// <summary>
		/// Supports shutting off licensing in the UI controls, so this
		/// method should not be called by regular user code.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ShowAboutBox()
		{
			ProviderInfo.ShowAboutBox(this);
		}

		#endregion

		#region public properties

		/// <summary>
		/// Gets this report's design-time preferences.
		/// </summary>
		[Browsable(false)]
		public UserPrefs Preferences { get => _userPrefs; }

		/// <summary>
		/// Gets this report's design-time state. This includes all the properties
		/// that are persisted from one design session to another (such as zoom
		/// factor, number of collapsed bands, etc.).
		/// </summary>
		[Browsable(false)]
		public UserState State { get => _userState; }

		/// <summary>
		/// Gets this report's design-time state that is transient (i.e. non-persistent).
		/// </summary>
		[Browsable(false)]
		public TransientState TransientState { get => _transState; }

		/// <summary>
		/// Gets or sets host services for this report. If not overridden, a reasonable default is used.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public FlexDesignerHostServices HostServices
		{
			get { return _hostServices; }
			set
			{
				_hostServices = value;
				if (_hostServices != null)
				{
					_tooltipService = _hostServices.GetTooltipService();
					_dirtyStateService = _hostServices.GetDirtyStateService();
				}
			}
		}

		/// <summary>
		/// Gets this report's <see cref="IDirtyStateService "/>. This is a convenience method
		/// and is equivalent to calling <c>FlexReport.HostServices.GetDirtyStateService()</c>.
		/// </summary>
		[Browsable(false)]
		public IDirtyStateService DirtyStateService { get => _dirtyStateService; }

		/// <summary>
		/// Gets the minimum zoom factor (i.e. the maximum zoom-out allowed in the designer).
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public float MinZoomFactor { get => c_minZoomFactor; }

		/// <summary>
		/// Gets the maximum zoom factor (i.e. the maximum zoom-in allowed in the designer).
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public float MaxZoomFactor { get => c_maxZoomFactor; }

		static readonly Tuple<int, float>[] s_rulerMarksImperial = new[] {
			Tuple.Create(1 * 16, 0f), Tuple.Create(1 * 8, 8f), Tuple.Create(1 * 4, 6f), Tuple.Create(1 * 2, 4f), Tuple.Create(1 * 1, 2f)
		};

		static readonly Tuple<int, float>[] s_rulerMarksMetric = new[] {
			Tuple.Create(1 * 10, 0f), Tuple.Create(1 * 5, 8f), Tuple.Create(1 * 1, 4f)
		};

		/// <summary>
		/// Gets or sets the zoom factor (1 is actual size).
		/// </summary>
		[C1Description("C1FlexReportDesigner.ZoomFactor", "Gets or sets the zoom factor (1 is actual size).")]
		[DefaultValue(1f)]
		public float ZoomFactor
		{
			get
			{
				return _zoomFactor;
			}
			set
			{
				if (value != _zoomFactor)
				{
					value = Math.Max(c_minZoomFactor, Math.Min(c_maxZoomFactor, value));

					var ty = -_tlOffset.Y;    // this is the y offset for the intended report design space that we want to keep constant (we use the top band's top line).
					int ibandTop;             // the top band. if there aren't any bands in the report, this will fail.
					Point2F? hitPnt, hitPnt2;

					if (BandHitTest(ContentRect.Left, ContentRect.Top, ignoreRT: false, out ibandTop, out hitPnt, out hitPnt2))
					{
						// see BandHitTest to understand the details, the invariant here is that we want to keep this point stationary in the DESIGN space, or else 
						// the design viewport would "move" while the user is zooming in and out (i.e. the zoom would focus on the bottom area).
						ty = _bands.Take(ibandTop).Aggregate(0f, (s, b) => s += b.GetTotalHeight(value));
						if (hitPnt != null)
							ty += hitPnt.Value.Y;
						else
						{
							ty += _bands[ibandTop].CaptionHeight;
							ty += (int)Math.Round(hitPnt2.Value.Y * (value / _zoomFactor));
						}
					}
					var tx = (int)Math.Round(-_tlOffset.X * (value / _zoomFactor));

					_zoomFactor = value;

					UpdateTlOffset(-tx, -ty);
					UpdateScrollRange();
					InvalidateRT(topLevelOnly: true);

					OnZoomFactorChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the report associated with the designer.
		/// </summary>
		[C1Category("Data")]
		[C1Description("C1FlexReportDesigner.Report", "Gets or sets the report associated with the designer.")]
		[DefaultValue(null)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public C1FlexReport Report
		{
			get { return _model?.Report; }
			set
			{
				if (Report != null) Report.ReportDefinitionChanged -= ReportDefinitionChanged;

				// clear design-time state.
				_undo.Clear();
				_selector.Clear();
				_bands.ForEach(b_ => b_.Collapsed = false);
				UpdateTlOffset(0, 0);

				// now load the report, set event handler and notify.
				RebuildModel(value);

				if (Report != null) Report.ReportDefinitionChanged += ReportDefinitionChanged;

				OnReportChanged(EventArgs.Empty);
				OnSelectionChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets the selected objects that derive from VisualReportObject.
		/// </summary>
		[Browsable(false)]
		public ReadOnlyCollection<VisualReportObject> SelectedVisualObjects
		{
			get
			{
				var res = new List<VisualReportObject>();
				res.AddRange(SelectedFields);
				res.AddRange(SelectedSubSections);
				res.AddRange(SelectedSections);
				return res.AsReadOnly();
			}
		}

		/// <summary>
		/// Gets a value indicating whether VisualReportObjects are selected.
		/// </summary>
		[Browsable(false)]
		public bool HasSelectedVisualObjects
		{
			get { return _selector.SelectedItemsCount > 0 || _selector.SelectedSectionsCount > 0; }
		}

		/// <summary>
		/// Gets all the selected objects.
		/// </summary>
		[Browsable(false)]
		public ReadOnlyCollection<object> SelectedObjects
		{
			get
			{
				var res = new List<object>();
				res.AddRange(SelectedFields);
				res.AddRange(SelectedSubSections);
				res.AddRange(SelectedSections);
				if ((res.Count == 0) && (Report != null))
					res.Add(Report);
				return res.AsReadOnly();
			}
		}

		/// <summary>
		/// Gets the selected fields.
		/// </summary>
		[Browsable(false)]
		public ReadOnlyCollection<FieldBase> SelectedFields
		{
			get
			{
				var res = new List<FieldBase>();
				foreach (var iband_brick in GetSelectedNonDummyBricks())
					res.Add(_bands[iband_brick.Item1].Bricks[iband_brick.Item2].Field.Field);     // look for the brick w/ the actual field in the Bricks list.
				return res.AsReadOnly();
			}
		}

		/// <summary>
		/// Gets the selected sub-sections.
		/// </summary>
		[Browsable(false)]
		public ReadOnlyCollection<SubSection> SelectedSubSections
		{
			get
			{
				var res = new List<SubSection>();
				foreach (var bbid in _selector.SelectedItems.Where(id_ => id_.IsBand))
					if (bbid.FindBandBrick(this, out int iband, out int ibrick))
						res.Add(_bands[iband].SubSection.SubSection);
				return res.AsReadOnly();
			}
		}

		/// <summary>
		/// Gets the selected sections.
		/// </summary>
		[Browsable(false)]
		public ReadOnlyCollection<Section> SelectedSections
		{
			get
			{
				var res = new List<Section>();
				foreach (var bbid in _selector.SelectedSections)
					if (bbid.FindBandBrick(this, out int iband, out int ibrick))
						res.Add(_bands[iband].SubSection.Owner.Section);
				return res.AsReadOnly();
			}
		}

		[Browsable(false)]
		public object SelectedInplaceObject
		{
			get
			{
				if (_paragraphFieldEditor.IsEditing)
					return _paragraphFieldEditor.SelectedObject;
				return null;
			}
		}

		/// <summary>
		/// Gets or sets whether changing selection is allowed in this FlexReportDesigner.
		/// </summary>
		[DefaultValue(false)]
		public bool Locked
		{
			get
			{
				return _locked;
			}

			set
			{
				if (value != _locked)
				{
					_locked = value;
					_pendingMouseAction = MouseMoveAction.None;
					this.Cursor = Cursors.Default;
					InvalidateRT();
				}
			}
		}

		/// <summary>
		/// Gets or sets how sections/sub-sections' captions are shown in the designer.
		/// The default shows sections' captions, and hairlines for sub-sections.
		/// </summary>
		[DefaultValue(CaptionsVisibility.All)]
		[C1Description("C1FlexReportDesigner.CaptionsVisibility", "Gets or sets how sections/sub-sections' captions are shown in the designer. The default shows sections' captions, and hairlines for sub-sections.")]
		public CaptionsVisibility CaptionsVisibility
		{
			get { return _captionsVisibility; }
			set
			{
				if(value != _captionsVisibility)
				{
					_captionsVisibility = value;
					RebuildModel(Report);
					_geometry.Update();
				}
			}
		}


		/// <summary>
		/// Gets or sets the current field info.
		/// </summary>
		[Browsable(false)]
		public object CreateFieldInfo
		{
			get { return _createFieldInfo; }
			set { _createFieldInfo = value; }
		}


		/// <summary>
		/// Gets or sets whether the FlexReportDesigner ruler will shown in metric units or in inches.
		/// </summary>
		[C1Description("C1FlexReportDesigner.MetricRulers", "Gets or sets whether the FlexReportDesigner ruler will shown in metric units or in inches.")]
		[DefaultValue(false)]
		public bool MetricRulers
		{
			get { return _metricRulers; }
			set
			{
				if (_metricRulers != value)
				{
					_metricRulers = value;
					Invalidate();
				}
			}
		}
		#endregion
	}
	#endregion
}
