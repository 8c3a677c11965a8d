/*
 * Wraps a SelbeVex instance's ribbon controls and ribbon groups in objects that a designer can
 * show and serialize. RibbonElements and RibbonGroups each build their wrappers once, in their
 * constructors, from controls read off the SelbeVex fields, and expose them only through getters
 * marked for Content serialization, so the designer writes the wrappers' own properties instead of
 * replacing the objects. RibbonActionGroup forwards its text, key tip, tooltip and image straight
 * to the wrapped RibbonGroup. It records the group's values at construction as defaults, which its
 * ShouldSerialize and Reset methods compare against and restore.
 */
using C1.Win.FlexViewer.Localization;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using C1.Win.Ribbon;

namespace C1.Win.FlexViewer
{
	#region Handlers' collections

	/// <summary>
	/// Holds one wrapper per ribbon command or item of the SelbeVex instance; the type converter
	/// named in the attribute decides how a property grid presents this object and its members.
	/// </summary>
	[TypeConverter(typeof(UnsortedExpandableConverter))]
	public class RibbonElements
	{
		/// <summary>
		/// Each wrapper receives the SelbeVex instance, one control taken from its fields, and the
		/// FlexViewerAction value that matches it; all twenty-eight calls pass false and true as
		/// the last two arguments. Every control field must already be assigned when this runs,
		/// since it is read here and handed to the wrapper.
		/// </summary>
		internal RibbonElements(SelbeVex fv)
		{
			// 
			// _printLayout
			// 
			_printLayout = new ButtonActionElement(fv, fv._paginatedButton, FlexViewerAction.PrintLayout, false, true);
			// 
			// _stopLoading
			// 
			_stopLoading = new ButtonActionElement(fv, fv._stopLoadingButton, FlexViewerAction.StopLoading, false, true);
			// 
			// _refresh
			// 
			_refresh = new ButtonActionElement(fv, fv._refreshButton, FlexViewerAction.Refresh, false, true);
			// 
			// _parameters
			// 
			_parameters = new ButtonActionElement(fv, fv._parametersButton, FlexViewerAction.Parameters, false, true);
			// 
			// _outlines
			// 
			_outlines = new ButtonActionElement(fv, fv._outlineButton, FlexViewerAction.Outlines, false, true);
			// 
			// _thumbnails
			// 
			_thumbnails = new ButtonActionElement(fv, fv._thumbnailsButton, FlexViewerAction.Thumbnails, false, true);
			// 
			// _firstPage
			// 
			_firstPage = new ButtonActionElement(fv, fv._firstPageButton, FlexViewerAction.FirstPage, false, true);
			// 
			// _prevPage
			// 
			_prevPage = new ButtonActionElement(fv, fv._prevPageButton, FlexViewerAction.PrevPage, false, true);
			// 
			// _pageNumberBox
			// 
			_pageNumberBox = new TextBoxActionElement(fv, fv._pageNumberBox, FlexViewerAction.PageNumberBox, false, true);
			// 
			// _pageCountLabel
			// 
			_pageCountLabel = new LabelActionElement(fv, fv._pageCountLabel, FlexViewerAction.PageCountLabel, false, true);
			// 
			// _nextPage
			// 
			_nextPage = new ButtonActionElement(fv, fv._nextPageButton, FlexViewerAction.NextPage, false, true);
			// 
			// _lastPage
			// 
			_lastPage = new ButtonActionElement(fv, fv._lastPageButton, FlexViewerAction.LastPage, false, true);
			// 
			// _navigateBack
			// 
			_navigateBack = new ButtonActionElement(fv, fv._backButton, FlexViewerAction.NavigateBack, false, true);
			// 
			// _navigateForward
			// 
			_navigateForward = new ButtonActionElement(fv, fv._forwardButton, FlexViewerAction.NavigateForward, false, true);
			// 
			// _pageSets
			// 
			_pageSets = new ButtonActionElement(fv, fv._pageSetsCheck, FlexViewerAction.PageSets, false, true);
			// 
			// _zoomLevel
			// 
			_zoomLevel = new ButtonActionElement(fv, fv._zoomLevelButton, FlexViewerAction.ZoomLevel, false, true);
			// 
			// _zoom100
			// 
			_zoom100 = new ButtonActionElement(fv, fv._zoom100Button, FlexViewerAction.Zoom100, false, true);
			// 
			// _pageWidth
			// 
			_pageWidth = new ButtonActionElement(fv, fv._pageWidthButton, FlexViewerAction.PageWidth, false, true);
			// 
			// _wholePage
			// 
			_wholePage = new ButtonActionElement(fv, fv._wholePageButton, FlexViewerAction.WholePage, false, true);
			// 
			// _portrait
			// 
			_portrait = new ButtonActionElement(fv, fv._portraitButton, FlexViewerAction.Portrait, false, true);
			// 
			// _landscape
			// 
			_landscape = new ButtonActionElement(fv, fv._landscapeButton, FlexViewerAction.Landscape, false, true);
			// 
			// _pageSetup
			// 
			_pageSetup = new ButtonActionElement(fv, fv._pageSetupButton, FlexViewerAction.PageSetup, false, true);
			// 
			// _print
			// 
			_print = new ButtonActionElement(fv, fv._printButton, FlexViewerAction.Print, false, true);
			// 
			// _export
			// 
			_export = new ButtonActionElement(fv, fv._exportButton, FlexViewerAction.Export, false, true);
			// 
			// _findTextTool
			// 
			_findTextTool = new ButtonActionElement(fv, fv._findTextButton, FlexViewerAction.FindTextTool, false, true);
			// 
			// _handTool
			// 
			_handTool = new ButtonActionElement(fv, fv._handToolButton, FlexViewerAction.HandTool, false, true);
			// 
			// _selectTool
			// 
			_selectTool = new ButtonActionElement(fv, fv._selectToolButton, FlexViewerAction.SelectTextTool, false, true);
			// 
			// _copyText
			// 
			_copyText = new ButtonActionElement(fv, fv._copyTextButton, FlexViewerAction.CopyText, false, true);
		}

		#region Fields

		/// <summary>
		/// These fields are set only in the constructor and have no setters, so each property
		/// returns the same wrapper for the lifetime of this object; changes go through the
		/// wrapper's members, not by swapping it.
		/// </summary>
		private ButtonActionElement _printLayout;
		private ButtonActionElement _stopLoading;
		private ButtonActionElement _refresh;
		private ButtonActionElement _parameters;
		private ButtonActionElement _outlines;
		private ButtonActionElement _thumbnails;
		private ButtonActionElement _firstPage;
		private ButtonActionElement _prevPage;
		/// <summary>
		/// This is the only text box wrapper in the set; it wraps the page number box control
		/// rather than a button.
		/// </summary>
		private TextBoxActionElement _pageNumberBox;
		/// <summary>
		/// This is the only label wrapper; it wraps the page count label control.
		/// </summary>
		private LabelActionElement _pageCountLabel;
		private ButtonActionElement _nextPage;
		private ButtonActionElement _lastPage;
		private ButtonActionElement _navigateBack;
		private ButtonActionElement _navigateForward;
		/// <summary>
		/// Wraps the control held in the _pageSetsCheck field, although it is stored as a button
		/// wrapper like its neighbours.
		/// </summary>
		private ButtonActionElement _pageSets;
		private ButtonActionElement _zoomLevel;
		private ButtonActionElement _zoom100;
		private ButtonActionElement _pageWidth;
		private ButtonActionElement _wholePage;
		private ButtonActionElement _portrait;
		private ButtonActionElement _landscape;
		private ButtonActionElement _pageSetup;
		private ButtonActionElement _print;
		private ButtonActionElement _export;
		private ButtonActionElement _findTextTool;
		private ButtonActionElement _handTool;
		/// <summary>
		/// Exposed through the SelectTextTool property and bound to
		/// FlexViewerAction.SelectTextTool, so the field name, the property name and the control
		/// name do not line up.
		/// </summary>
		private ButtonActionElement _selectTool;
		/// <summary>
		/// Last of the twenty-eight wrappers: twenty-six button wrappers, one text box wrapper and
		/// one label wrapper.
		/// </summary>
		private ButtonActionElement _copyText;
		#endregion Fields

		#region Properties
		/// <summary>
		/// Gets the element for the PrintLayout action.
		/// </summary>
		[C1Description("RibbonElements.PrintLayout", "Gets the element for the PrintLayout action.")]
		[TypeConverter(typeof(GenericExpandableConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ButtonActionElement PrintLayout { get { return _printLayout; } }
		/// <exclude/>
		protected bool ShouldSerializePrintLayout() { return Util.ShouldSerializeObject(_printLayout); }

		/// <summary>
		/// Gets the element for the StopLoading action.
		/// </summary>
		[C1Description("RibbonElements.StopLoading", "Gets the element for the StopLoading action.")]
		[TypeConverter(typeof(GenericExpandableConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ButtonActionElement StopLoading { get { return _stopLoading; } }
		/// <exclude/>
		protected bool ShouldSerializeStopLoading() { return Util.ShouldSerializeObject(_stopLoading); }

		/// <summary>
		/// Gets the element for the Refresh action.
		/// </summary>
		[C1Description("RibbonElements.Refresh", "Gets the element for the Refresh action.")]
		[TypeConverter(typeof(GenericExpandableConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ButtonActionElement Refresh { get { return _refresh; } }
		/// <exclude/>
		protected bool ShouldSerializeRefresh() { return Util.ShouldSerializeObject(_refresh); }

		/// <summary>
		/// Gets the element for the Parameters action.
		/// </summary>
		[C1Description("RibbonElements.Parameters", "Gets the element for the Parameters action.")]
		[TypeConverter(typeof(GenericExpandableConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ButtonActionElement Parameters { get { return _parameters; } }
		/// <exclude/>
		protected bool ShouldSerializeParameters() { return Util.ShouldSerializeObject(_parameters); }

		/// <summary>
		/// Gets the element for the Outlines action.
		/// </summary>
		[C1Description("RibbonElements.Outlines", "Gets the element for the Outlines action.")]
		[TypeConverter(typeof(GenericExpandableConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ButtonActionElement Outlines { get { return _outlines; } }
		/// <exclude/>
		protected bool ShouldSerializeOutlines() { return Util.ShouldSerializeObject(_outlines); }

		/// <summary>
		/// Gets the element for the Thumbnails action.
		/// </summary>
		[C1Description("RibbonElements.Thumbnails", "Gets the element for the Thumbnails action.")]
		[TypeConverter(typeof(GenericExpandableConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ButtonActionElement Thumbnails { get { return _thumbnails; } }
		/// <exclude/>
		protected bool ShouldSerializeThumbnails() { return Util.ShouldSerializeObject(_thumbnails); }

		/// <summary>
		/// Gets the element for the FirstPage action.
		/// </summary>
		[C1Description("RibbonElements.FirstPage", "Gets the element for the FirstPage action.")]
		[TypeConverter(typeof(GenericExpandableConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ButtonActionElement FirstPage { get { return _firstPage; } }
		/// <exclude/>
		protected bool ShouldSerializeFirstPage() { return Util.ShouldSerializeObject(_firstPage); }

		/// <summary>
		/// Gets the element for the PrevPage action.
		/// </summary>
		[C1Description("RibbonElements.PrevPage", "Gets the element for the PrevPage action.")]
		[TypeConverter(typeof(GenericExpandableConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ButtonActionElement PrevPage { get { return _prevPage; } }
		/// <exclude/>
		protected bool ShouldSerializePrevPage() { return Util.ShouldSerializeObject(_prevPage); }

		/// <summary>
		/// Gets the element for the PageNumberBox item.
		/// </summary>
		[C1Description("RibbonElements.PageNumberBox", "Gets the element for the PageNumberBox item.")]
		[TypeConverter(typeof(GenericExpandableConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public TextBoxActionElement PageNumberBox { get { return _pageNumberBox; } }
		/// <exclude/>
		protected bool ShouldSerializePageNumberBox() { return Util.ShouldSerializeObject(_pageNumberBox); }

		/// <summary>
		/// Gets the element for the PageCountLabel item.
		/// </summary>
		[C1Description("RibbonElements.PageCountLabel", "Gets the element for the PageCountLabel item.")]
		[TypeConverter(typeof(GenericExpandableConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public LabelActionElement PageCountLabel { get { return _pageCountLabel; } }
		/// <exclude/>
		protected bool ShouldSerializePageCountLabel() { return Util.ShouldSerializeObject(_pageCountLabel); }

		/// <summary>
		/// Gets the element for the NextPage action.
		/// </summary>
		[C1Description("RibbonElements.NextPage", "Gets the element for the NextPage action.")]
		[TypeConverter(typeof(GenericExpandableConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ButtonActionElement NextPage { get { return _nextPage; } }
		/// <exclude/>
		protected bool ShouldSerializeNextPage() { return Util.ShouldSerializeObject(_nextPage); }

		/// <summary>
		/// Gets the element for the LastPage action.
		/// </summary>
		[C1Description("RibbonElements.LastPage", "Gets the element for the LastPage action.")]
		[TypeConverter(typeof(GenericExpandableConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ButtonActionElement LastPage { get { return _lastPage; } }
		/// <exclude/>
		protected bool ShouldSerializeLastPage() { return Util.ShouldSerializeObject(_lastPage); }

		/// <summary>
		/// Gets the element for the NavigateBack action.
		/// </summary>
		[C1Description("RibbonElements.NavigateBack", "Gets the element for the NavigateBack action.")]
		[TypeConverter(typeof(GenericExpandableConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ButtonActionElement NavigateBack { get { return _navigateBack; } }
		/// <exclude/>
		protected bool ShouldSerializeNavigateBack() { return Util.ShouldSerializeObject(_navigateBack); }

		/// <summary>
		/// Gets the element for the NavigateForward action.
		/// </summary>
		[C1Description("RibbonElements.NavigateForward", "Gets the element for the NavigateForward action.")]
		[TypeConverter(typeof(GenericExpandableConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ButtonActionElement NavigateForward { get { return _navigateForward; } }
		/// <exclude/>
		protected bool ShouldSerializeNavigateForward() { return Util.ShouldSerializeObject(_navigateForward); }

		/// <summary>
		/// Gets the element for the PageSets action.
		/// </summary>
		[C1Description("RibbonElements.PageSets", "Gets the element for the PageSets action.")]
		[TypeConverter(typeof(GenericExpandableConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ButtonActionElement PageSets { get { return _pageSets; } }
		/// <exclude/>
		protected bool ShouldSerializePageSets() { return Util.ShouldSerializeObject(_pageSets); }

		/// <summary>
		/// Gets the element for the ZoomLevel action.
		/// </summary>
		[C1Description("RibbonElements.ZoomLevel", "Gets the element for the ZoomLevel action.")]
		[TypeConverter(typeof(GenericExpandableConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ButtonActionElement ZoomLevel { get { return _zoomLevel; } }
		/// <exclude/>
		protected bool ShouldSerializeZoomLevel() { return Util.ShouldSerializeObject(_zoomLevel); }

		/// <summary>
		/// Gets the element for the Zoom100 action.
		/// </summary>
		[C1Description("RibbonElements.Zoom100", "Gets the element for the Zoom100 action.")]
		[TypeConverter(typeof(GenericExpandableConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ButtonActionElement Zoom100 { get { return _zoom100; } }
		/// <exclude/>
		protected bool ShouldSerializeZoom100() { return Util.ShouldSerializeObject(_zoom100); }

		/// <summary>
		/// Gets the element for the PageWidth action.
		/// </summary>
		[C1Description("RibbonElements.PageWidth", "Gets the element for the PageWidth action.")]
		[TypeConverter(typeof(GenericExpandableConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ButtonActionElement PageWidth { get { return _pageWidth; } }
		/// <exclude/>
		protected bool ShouldSerializePageWidth() { return Util.ShouldSerializeObject(_pageWidth); }

		/// <summary>
		/// Gets the element for the WholePage action.
		/// </summary>
		[C1Description("RibbonElements.WholePage", "Gets the element for the WholePage action.")]
		[TypeConverter(typeof(GenericExpandableConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ButtonActionElement WholePage { get { return _wholePage; } }
		/// <exclude/>
		protected bool ShouldSerializeWholePage() { return Util.ShouldSerializeObject(_wholePage); }

		/// <summary>
		/// Gets the element for the Portrait action.
		/// </summary>
		[C1Description("RibbonElements.Portrait", "Gets the element for the Portrait action.")]
		[TypeConverter(typeof(GenericExpandableConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ButtonActionElement Portrait { get { return _portrait; } }
		/// <exclude/>
		protected bool ShouldSerializePortrait() { return Util.ShouldSerializeObject(_portrait); }

		/// <summary>
		/// Gets the element for the Landscape action.
		/// </summary>
		[C1Description("RibbonElements.Landscape", "Gets the element for the Landscape action.")]
		[TypeConverter(typeof(GenericExpandableConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ButtonActionElement Landscape { get { return _landscape; } }
		/// <exclude/>
		protected bool ShouldSerializeLandscape() { return Util.ShouldSerializeObject(_landscape); }

		/// <summary>
		/// Gets the element for the PageSetup action.
		/// </summary>
		[C1Description("RibbonElements.PageSetup", "Gets the element for the PageSetup action.")]
		[TypeConverter(typeof(GenericExpandableConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ButtonActionElement PageSetup { get { return _pageSetup; } }
		/// <exclude/>
		protected bool ShouldSerializePageSetup() { return Util.ShouldSerializeObject(_pageSetup); }

		/// <summary>
		/// Gets the element for the Print action.
		/// </summary>
		[C1Description("RibbonElements.Print", "Gets the element for the Print action.")]
		[TypeConverter(typeof(GenericExpandableConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ButtonActionElement Print { get { return _print; } }
		/// <exclude/>
		protected bool ShouldSerializePrint() { return Util.ShouldSerializeObject(_print); }

		/// <summary>
		/// Gets the element for the Export action.
		/// </summary>
		[C1Description("RibbonElements.Export", "Gets the element for the Export action.")]
		[TypeConverter(typeof(GenericExpandableConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ButtonActionElement Export { get { return _export; } }
		/// <exclude/>
		protected bool ShouldSerializeExport() { return Util.ShouldSerializeObject(_export); }

		/// <summary>
		/// Gets the element for the FindTextTool action.
		/// </summary>
		[C1Description("RibbonElements.FindTextTool", "Gets the element for the FindTextTool action.")]
		[TypeConverter(typeof(GenericExpandableConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ButtonActionElement FindTextTool { get { return _findTextTool; } }
		/// <exclude/>
		protected bool ShouldSerializeFindTextTool() { return Util.ShouldSerializeObject(_findTextTool); }

		/// <summary>
		/// Gets the element for the HandTool action.
		/// </summary>
		[C1Description("RibbonElements.HandTool", "Gets the element for the HandTool action.")]
		[TypeConverter(typeof(GenericExpandableConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ButtonActionElement HandTool { get { return _handTool; } }
		/// <exclude/>
		protected bool ShouldSerializeHandTool() { return Util.ShouldSerializeObject(_handTool); }

		/// <summary>
		/// Gets the element for the SelectTextTool action.
		/// </summary>
		[C1Description("RibbonElements.SelectTextTool", "Gets the element for the SelectTextTool action.")]
		[TypeConverter(typeof(GenericExpandableConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ButtonActionElement SelectTextTool { get { return _selectTool; } }
		/// <exclude/>
		protected bool ShouldSerializeSelectTextTool() { return Util.ShouldSerializeObject(_selectTool); }

		/// <summary>
		/// Gets the element for the CopyText action.
		/// </summary>
		[C1Description("RibbonElements.CopyText", "Gets the element for the CopyText action.")]
		[TypeConverter(typeof(GenericExpandableConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ButtonActionElement CopyText { get { return _copyText; } }
		/// <exclude/>
		protected bool ShouldSerializeCopyText() { return Util.ShouldSerializeObject(_copyText); }

		#endregion Properties
	}

	/// <summary>
	/// Groups the five ribbon group wrappers of the SelbeVex instance under one expandable object,
	/// in the same way RibbonElements groups the commands.
	/// </summary>
	[TypeConverter(typeof(UnsortedExpandableConverter))]
	public class RibbonGroups
	{
		/// <summary>
		/// Each RibbonActionGroup constructor tags its RibbonGroup and records that group's current
		/// text, key tip, tooltip and image as defaults. Whatever values the five groups hold when
		/// this runs therefore become the values that Reset restores. A null group field makes that
		/// constructor throw.
		/// </summary>
		internal RibbonGroups(SelbeVex fv)
		{
			// 
			// _view
			// 
			_view = new RibbonActionGroup(fv, fv._viewGroup);
			// 
			// _navigation
			// 
			_navigation = new RibbonActionGroup(fv, fv._navigationGroup);
			// 
			// _zoom
			// 
			_zoom = new RibbonActionGroup(fv, fv._zoomGroup);
			// 
			// _pages
			// 
			_pages = new RibbonActionGroup(fv, fv._pagesGroup);
			// 
			// _tools
			// 
			_tools = new RibbonActionGroup(fv, fv._toolsGroup);
		}

		#region Fields

		/// <summary>
		/// Assigned once in the constructor and returned unchanged by the matching getter; there
		/// are no setters.
		/// </summary>
		private RibbonActionGroup _view;
		private RibbonActionGroup _navigation;
		private RibbonActionGroup _zoom;
		private RibbonActionGroup _pages;
		private RibbonActionGroup _tools;
		#endregion Fields

		#region Properties

		/// <summary>
		/// Gets the element for the View group.
		/// </summary>
		[C1Description("RibbonGroups.View", "Gets the element for the View group.")]
		[TypeConverter(typeof(GenericExpandableConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public RibbonActionGroup View { get { return _view; } }
		/// <exclude/>
		protected bool ShouldSerializeView() { return Util.ShouldSerializeObject(_view); }

		/// <summary>
		/// Gets the element for the Navigation group.
		/// </summary>
		[C1Description("RibbonGroups.Navigation", "Gets the element for the Navigation group.")]
		[TypeConverter(typeof(GenericExpandableConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public RibbonActionGroup Navigation { get { return _navigation; } }
		/// <exclude/>
		protected bool ShouldSerializeNavigation() { return Util.ShouldSerializeObject(_navigation); }

		/// <summary>
		/// Gets the element for the Zoom group.
		/// </summary>
		[C1Description("RibbonGroups.Zoom", "Gets the element for the Zoom group.")]
		[TypeConverter(typeof(GenericExpandableConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public RibbonActionGroup Zoom { get { return _zoom; } }
		/// <exclude/>
		protected bool ShouldSerializeZoom() { return Util.ShouldSerializeObject(_zoom); }

		/// <summary>
		/// Gets the element for the Pages group.
		/// </summary>
		[C1Description("RibbonGroups.Pages", "Gets the element for the Pages group.")]
		[TypeConverter(typeof(GenericExpandableConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public RibbonActionGroup Pages { get { return _pages; } }
		/// <exclude/>
		protected bool ShouldSerializePages() { return Util.ShouldSerializeObject(_pages); }

		/// <summary>
		/// Gets the element for the Tools group.
		/// </summary>
		[C1Description("RibbonGroups.Tools", "Gets the element for the Tools group.")]
		[TypeConverter(typeof(GenericExpandableConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public RibbonActionGroup Tools { get { return _tools; } }
		/// <exclude/>
		protected bool ShouldSerializeTools() { return Util.ShouldSerializeObject(_tools); }

		#endregion Properties
	}

	/// <summary>
	/// Adapts one RibbonGroup for designer editing. Each editable property reads and writes the
	/// group directly, so this object keeps no copy of the current values, only the defaults. The
	/// ShouldSerializeX and ResetX methods follow the System.ComponentModel naming convention that
	/// designers discover through reflection; their protected internal access also lets this
	/// assembly call them.
	/// </summary>
	public class RibbonActionGroup
	{
		/// <summary>
		/// Public, unlike the internal constructors of the two holder classes, so any code with a
		/// SelbeVex instance and a RibbonGroup can create a wrapper.
		/// </summary>
		public RibbonActionGroup(SelbeVex fv, RibbonGroup ribbonGroup)
		{
			// Stored only to be returned by FlexViewer; nothing else in this class uses it.
			_fv = fv;
			// Assigned before the Tag write, so a null group fails with a NullReferenceException
			// on that next step, after this field has already been set.
			_ribbonGroup = ribbonGroup;
			// Overwrites any existing Tag, so code holding only the RibbonGroup can get back to
			// this wrapper through its Tag; creating a second wrapper for the same group replaces
			// the first wrapper in Tag.
			ribbonGroup.Tag = this;
			// Captures the group's text as it stands now; if the text was changed before this
			// call, the changed text becomes the default that ResetText restores.
			_textDefault = ribbonGroup.Text;
			_keyTipDefault = ribbonGroup.GroupKeyTip;
			// Taken as is, so this default can be null here, whereas the ToolTipDefault setter
			// never stores null.
			_toolTipDefault = ribbonGroup.GroupToolTip;
			// Keeps a reference to the same Image object, not a copy; ShouldSerializeImage later
			// compares against this exact reference.
			_imageDefault = ribbonGroup.Image;
		}

		#region Fields

		/// <summary>
		/// Back-reference to the owning SelbeVex instance, exposed read-only and hidden from the
		/// designer.
		/// </summary>
		private SelbeVex _fv;
		/// <summary>
		/// The wrapped group; every editable property below reads from it and writes to it.
		/// </summary>
		private RibbonGroup _ribbonGroup;

		/// <summary>
		/// The constructor always overwrites these four initializers, so no constructed instance
		/// keeps these starting values.
		/// </summary>
		private string _textDefault = string.Empty;
		private string _keyTipDefault = string.Empty;
		/// <summary>
		/// Initialized to null, unlike the two string fields above; the constructor replaces it
		/// anyway with the group's own tooltip.
		/// </summary>
		private string _toolTipDefault = null;
		private Image _imageDefault = null;

		#endregion Fields

		#region Properties
		/// <exclude/>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public SelbeVex FlexViewer
		{
			// Returns the constructor argument; the attributes hide it from the property grid and
			// from designer serialization.
			get { return _fv; }
		}

		/// <exclude/>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public RibbonGroup RibbonGroup
		{
			// Returns the wrapped group, likewise hidden from the property grid and from
			// serialization.
			get { return _ribbonGroup; }
		}

		/// <summary>
		/// Gets or sets the group text.
		/// </summary>
		[C1Description("RibbonActionGroup.Text", "Gets or sets the group text.")]
		public string Text
		{
			get
			{
				// Read live from the group, so a change made directly on the RibbonGroup shows up
				// here and in ShouldSerializeText.
				return _ribbonGroup.Text;
			}
			set
			{
				// Writes straight to the group, so the visible ribbon text changes immediately; no
				// local copy is kept.
				_ribbonGroup.Text = value;
			}
		}
		/// <exclude/>
		protected internal bool ShouldSerializeText()
		{
			// String inequality compares values, not references. With default "Zoom": text "Zoom"
			// gives false and nothing is serialized; text "Zoom In" gives true. Null and empty
			// count as different.
			return Text != TextDefault;
		}

		/// <exclude/>
		protected internal void ResetText()
		{
			// Goes through the Text setter, so the ribbon group itself shows the default again.
			Text = TextDefault;
		}
		/// <exclude/>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string TextDefault
		{
			get
			{
				// Never null once set through the setter below; after construction it holds
				// whatever the group's text was at that time.
				return _textDefault;
			}
			set
			{
				// Null becomes an empty string, so a default set here is never null, while a
				// default taken in the constructor may be.
				_textDefault = value ?? string.Empty;
				// Runs after the new default is stored, so any customised text is discarded and
				// the group takes the new default at once. Reversing these two lines would restore
				// the old default.
				ResetText();
			}
		}

		/// <summary>
		/// Gets or sets the KeyTip text.
		/// </summary>
		[C1Description("RibbonActionGroup.KeyTip", "Gets or sets the KeyTip text.")]
		public string KeyTip
		{
			get
			{
				// Forwards to the group's key tip, so the group remains the single place this
				// value is stored.
				return _ribbonGroup.GroupKeyTip;
			}
			set
			{
				_ribbonGroup.GroupKeyTip = value;
			}
		}
		/// <exclude/>
		protected internal bool ShouldSerializeKeyTip()
		{
			// Same value comparison as ShouldSerializeText, applied to the key tip; true only when
			// the current key tip differs from the recorded default.
			return KeyTip != KeyTipDefault;
		}

		/// <exclude/>
		protected internal void ResetKeyTip()
		{
			// Restores the default through the KeyTip setter, which updates the group.
			KeyTip = KeyTipDefault;
		}
		/// <exclude/>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string KeyTipDefault
		{
			get
			{
				return _keyTipDefault;
			}
			set
			{
				// Null is stored as an empty string, then the key tip is reset to the new default
				// straight away, replacing any customised key tip.
				_keyTipDefault = value ?? string.Empty;
				ResetKeyTip();
			}
		}

		/// <summary>
		/// Gets or sets the tooltip text.
		/// </summary>
		[C1Description("RibbonActionGroup.ToolTip", "Gets or sets the tooltip text.")]
		public string ToolTip
		{
			get
			{
				// Reads the group's tooltip directly; the result can be null, because the
				// constructor default and the group value are not normalised.
				return _ribbonGroup.GroupToolTip;
			}
			set
			{
				_ribbonGroup.GroupToolTip = value;
			}
		}
		/// <exclude/>
		protected internal bool ShouldSerializeToolTip()
		{
			// When both the group tooltip and the default are null, this returns false. After
			// ToolTipDefault has been set to null, the default is empty, so a null tooltip now
			// counts as different and is serialized.
			return ToolTip != ToolTipDefault;
		}

		/// <exclude/>
		protected internal void ResetToolTip()
		{
			// Writes the default back through the ToolTip setter, so the group tooltip changes.
			ToolTip = ToolTipDefault;
		}
		/// <exclude/>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string ToolTipDefault
		{
			get
			{
				return _toolTipDefault;
			}
			set
			{
				// Stores an empty string for null, then resets at once, so the group tooltip
				// becomes the new default and any customised tooltip is lost.
				_toolTipDefault = value ?? string.Empty;
				ResetToolTip();
			}
		}

		/// <summary>
		/// Gets or sets the group image.
		/// </summary>
		[C1Description("RibbonActionGroup.Image", "Gets or sets the group image.")]
		public Image Image
		{
			get
			{
				// Returns the group's current image object, which may be null.
				return _ribbonGroup.Image;
			}
			set
			{
				_ribbonGroup.Image = value;
			}
		}
		/// <exclude/>
		protected internal bool ShouldSerializeImage()
		{
			// Image does not overload inequality, so this compares references: a separate Image
			// with identical pixels still counts as changed and is serialized, while the same
			// object given back does not.
			return Image != ImageDefault;
		}

		/// <exclude/>
		protected internal void ResetImage()
		{
			// Assigns the stored default reference back to the group, which can clear the image
			// when the default is null.
			Image = ImageDefault;
		}
		/// <exclude/>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Image ImageDefault
		{
			get
			{
				return _imageDefault;
			}
			set
			{
				// Unlike the string defaults, null is kept as is, so setting null here followed by
				// the reset below removes the group's image.
				_imageDefault = value;
				// Runs after the new default is stored, so the group shows the new default image
				// immediately and any custom image is dropped.
				ResetImage();
			}
		}
		#endregion Properties
	}
	#endregion Handlers' collections
}
