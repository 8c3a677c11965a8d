/*
 * Six concrete toolbars, one for each strip of the preview control. Each exposes its strip's items
 * as properties returning the control's fields; the base constructor uses these to name each item.
 * Each also declares the action flags that govern its Visible. Hidden ToolTip<Name> properties
 * read and write an item's ToolTipText, with ShouldSerialize methods that decide when that text is
 * written out. ShouldSerialize<Item> methods report whether an item's tracked state differs from
 * its snapshot. The strips and items themselves are created in the control's InitializeComponent.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using SmartAssembly.Attributes;

using C1.Util.Win;
using System.Reflection;
using System.IO;
using SysMath = System.Math;
using DependencyObject = System.Object;

namespace C1.Win.FenleVel
{
    public partial class C1PrintPreviewControl
    {
        /// <summary>
        /// Toolbar for the file strip, whose items are Open, Save, PageSetup, Print and Reflow, in
        /// that order; its Visible uses the File flags.
        /// </summary>
        [Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscateType]
		public class FileToolBar : PreviewToolBar
		{
            /// <summary>
            /// All setup happens in the base constructor, which resolves every item on the strip to
            /// one of the properties below.
            /// </summary>
            internal FileToolBar(PreviewToolBars owner, ToolStrip toolStrip) : base(owner, toolStrip) { }
			#region ** Localization
			/// <summary>
			/// Reads and writes the Open button's ToolTipText directly; the toolbar keeps no copy
			/// of it.
			/// </summary>
			[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
			public String ToolTipFileOpen
			{
				get
				{
					return Open.ToolTipText;
				}
				set
				{
					Open.ToolTipText = value;
				}
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected bool ShouldSerializeToolTipFileOpen()
			{
				// True only when the tooltip is null or empty and that differs from the default
				// string; a non-empty customized tooltip returns false. For example, "" against a
				// non-empty default gives true, while "Open report" gives false because it is not
				// empty.
				return Open.ToolTipText != Strings.PreviewAction.ToolTipFileOpen && String.IsNullOrEmpty(Open.ToolTipText);
			}
			[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
			public String ToolTipFileSave
			{
				get
				{
					return Save.ToolTipText;
				}
				set
				{
					Save.ToolTipText = value;
				}
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected bool ShouldSerializeToolTipFileSave()
			{
				// Same empty-only rule as for Open, checked against the Save default string.
				return Save.ToolTipText != Strings.PreviewAction.ToolTipFileSave && String.IsNullOrEmpty(Save.ToolTipText);
			}
			[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
			public String ToolTipPageSetup
			{
				get
				{
					return PageSetup.ToolTipText;
				}
				set
				{
					PageSetup.ToolTipText = value;
				}
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected bool ShouldSerializeToolTipPageSetup()
			{
				return PageSetup.ToolTipText != Strings.PreviewAction.ToolTipPageSetup && String.IsNullOrEmpty(PageSetup.ToolTipText);
			}
			[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
			public String ToolTipPrint
			{
				get
				{
					return Print.ToolTipText;
				}
				set
				{
					Print.ToolTipText = value;
				}
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected bool ShouldSerializeToolTipPrint()
			{
				return Print.ToolTipText != Strings.PreviewAction.ToolTipPrint && String.IsNullOrEmpty(Print.ToolTipText);
			}
			[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
			public String ToolTipReflow
			{
				get
				{
					return Reflow.ToolTipText;
				}
				set
				{
					Reflow.ToolTipText = value;
				}
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected bool ShouldSerializeToolTipReflow()
			{
				return Reflow.ToolTipText != Strings.PreviewAction.ToolTipReflow && String.IsNullOrEmpty(Reflow.ToolTipText);
			}
			/// <summary>
			/// Named to follow the ShouldSerialize&lt;Property&gt; pattern that component-model
			/// reflection looks up for Open. It is true when the Open button's tracked state
			/// differs from its snapshot or its action is turned off. Open must be a recorded item,
			/// because the indexer returns null otherwise.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected virtual bool ShouldSerializeOpen()
			{
                return !ToolStripItems[Open].State.IsEqual();
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected virtual bool ShouldSerializeSave()
			{
                // The Save button is tracked by the button state, so toggling Checked or
                // CheckState never makes this return true.
                return !ToolStripItems[Save].State.IsEqual();
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected virtual bool ShouldSerializePageSetup()
			{
                return !ToolStripItems[PageSetup].State.IsEqual();
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected virtual bool ShouldSerializePrint()
			{
                return !ToolStripItems[Print].State.IsEqual();
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected virtual bool ShouldSerializeReflow()
			{
                return !ToolStripItems[Reflow].State.IsEqual();
			}
			#endregion //** Localization
			#region ** PreviewToolBar overrides
			/// <summary>
			/// Bits that the toolbar's Visible reads and writes in AvailablePreviewActions.
			/// </summary>
			public override FenleVelActionFlags PreviewAction
			{
				get
				{
					return FenleVelActionFlags.File;
				}
			}
			#endregion //** PreviewToolBar overrides
			#region ** properties
			/// <summary>
			/// Gets "Open" tool bar button.
			/// </summary>
			[Browsable(false)]
			[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
			public ToolStripSplitButton Open
			{
				get
				{
					// Returns the control's own split button; reference identity with the strip
					// item is what lets the base constructor name it "Open".
					return PreviewControl.btnFileOpen;
				}
			}
			/// <summary>
			/// Gets "Save" tool bar button.
			/// </summary>
			[Browsable(false)]
			[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
			public ToolStripButton Save
			{
				get
				{
					return PreviewControl.btnFileSave;
				}
			}
			/// <summary>
			/// Gets "Page Setup" tool bar button.
			/// </summary>
			[Browsable(false)]
			[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
			public ToolStripButton PageSetup
			{
				get
				{
					return PreviewControl.btnPageSetup;
				}
			}
			/// <summary>
			/// Gets "Print" tool bar button.
			/// </summary>
			[Browsable(false)]
			[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
			public ToolStripButton Print
			{
				get
				{
					return PreviewControl.btnPrint;
				}
			}
			/// <summary>
			/// Gets "Reflow" tool bar button.
			/// </summary>
			[Browsable(false)]
			[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
			public ToolStripButton Reflow
			{
				get
				{
					return PreviewControl.btnReflow;
				}
			}
			#endregion //** properties
		}

        /// <summary>
        /// Toolbar for the page-layout strip, with the Single, Continuous, Facing and
        /// FacingContinuous buttons; its Visible uses the PageView flags.
        /// </summary>
        [Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscateType]
		public class PageToolBar : PreviewToolBar
		{
			/// <summary>
			/// Like the other toolbars, it relies on the base constructor to snapshot the page
			/// strip and name its four buttons.
			/// </summary>
			internal PageToolBar(PreviewToolBars owner, ToolStrip toolStrip) : base(owner, toolStrip) { }
			#region ** Localization
			[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
			public String ToolTipViewSinglePage
			{
				get
				{
					return Single.ToolTipText;
				}
				set
				{
					Single.ToolTipText = value;
				}
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected bool ShouldSerializeToolTipViewSinglePage()
			{
				// True only when the single-page tooltip is null or empty and the default
				// view-single-page string is not; any non-empty tooltip, changed or not, gives
				// false.
				return Single.ToolTipText != Strings.PreviewAction.ToolTipViewSinglePage && String.IsNullOrEmpty(Single.ToolTipText);
			}
			[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
			public String ToolTipViewContinuous
			{
				get
				{
					return Continuous.ToolTipText;
				}
				set
				{
					Continuous.ToolTipText = value;
				}
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected bool ShouldSerializeToolTipViewContinuous()
			{
				return Continuous.ToolTipText != Strings.PreviewAction.ToolTipViewContinuous && String.IsNullOrEmpty(Continuous.ToolTipText);
			}
			[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
			public String ToolTipViewFacing
			{
				get
				{
					return Facing.ToolTipText;
				}
				set
				{
					Facing.ToolTipText = value;
				}
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected bool ShouldSerializeToolTipViewFacing()
			{
				return Facing.ToolTipText != Strings.PreviewAction.ToolTipViewFacing && String.IsNullOrEmpty(Facing.ToolTipText);
			}
			[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
			public String ToolTipViewFacingContinuous
			{
				get
				{
					return FacingContinuous.ToolTipText;
				}
				set
				{
					FacingContinuous.ToolTipText = value;
				}
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected bool ShouldSerializeToolTipViewFacingContinuous()
			{
				// The facing-continuous tooltip follows the same empty-only rule, against its own
				// default string.
				return FacingContinuous.ToolTipText != Strings.PreviewAction.ToolTipViewFacingContinuous && String.IsNullOrEmpty(FacingContinuous.ToolTipText);
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected virtual bool ShouldSerializeSingle()
			{
                // Reports whether the Single button's tracked properties or its action bits differ
                // from the snapshot taken when this toolbar was built.
                return !ToolStripItems[Single].State.IsEqual();
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected virtual bool ShouldSerializeContinuous()
			{
                return !ToolStripItems[Continuous].State.IsEqual();
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected virtual bool ShouldSerializeFacing()
			{
                return !ToolStripItems[Facing].State.IsEqual();
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected virtual bool ShouldSerializeFacingContinuous()
			{
                return !ToolStripItems[FacingContinuous].State.IsEqual();
			}
			#endregion //** Localization
			#region ** PreviewToolBar overrides
			public override FenleVelActionFlags PreviewAction
			{
				get
				{
					// The PageView bits; clearing them through Visible hides the toolbar and keeps
					// nothing on the strip itself.
					return FenleVelActionFlags.PageView;
				}
			}
			#endregion //** PreviewToolBar overrides
			#region ** properties
			/// <summary>
			/// Gets "Single Page" tool bar button. 
			/// </summary>
			[Browsable(false)]
			[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
			public ToolStripButton Single
			{
				get
				{
					// Each of these properties returns the control's field, so its value is the
					// exact object held on the page strip.
					return PreviewControl.btnPageSingle;
				}
			}
			/// <summary>
			/// Gets "Continous View" tool bar button.
			/// </summary>
			[Browsable(false)]
			[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
			public ToolStripButton Continuous
			{
				get
				{
					return PreviewControl.btnPageContinuous;
				}
			}
			/// <summary>
			/// Gets "Facing View" tool bar button.
			/// </summary>
			[Browsable(false)]
			[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
			public ToolStripButton Facing
			{
				get
				{
					return PreviewControl.btnPageFacing;
				}
			}
			/// <summary>
			/// Gets "Facing Continuous View" tool bar button.
			/// </summary>
			[Browsable(false)]
			[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
			public ToolStripButton FacingContinuous
			{
				get
				{
					return PreviewControl.btnPageFacingContinuous;
				}
			}
			#endregion //** properties
		}

        /// <summary>
        /// Toolbar for the navigation strip: first, previous, page label, page number box, page
        /// count label, next and last, then, after a separator, the two history split buttons. Its
        /// Visible uses the Navigation flags.
        /// </summary>
        [Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscateType]
		public class NavigationToolBar : PreviewToolBar
		{
			/// <summary>
			/// The separator on the strip has no property here; the base constructor skips
			/// separators, so none is needed.
			/// </summary>
			internal NavigationToolBar(PreviewToolBars owner, ToolStrip toolStrip) : base(owner, toolStrip) { }
			#region ** Localization
			[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
			public String ToolTipGoToFirstPage
			{
				get
				{
					return GoFirst.ToolTipText;
				}
				set
				{
					GoFirst.ToolTipText = value;
				}
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected bool ShouldSerializeToolTipGoToFirstPage()
			{
				return GoFirst.ToolTipText != Strings.PreviewAction.ToolTipGoToFirstPage && String.IsNullOrEmpty(GoFirst.ToolTipText);
			}
			[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
			public String ToolTipGoToPrevPage
			{
				get
				{
					return GoPrev.ToolTipText;
				}
				set
				{
					GoPrev.ToolTipText = value;
				}
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected bool ShouldSerializeToolTipGoToPrevPage()
			{
				return GoPrev.ToolTipText != Strings.PreviewAction.ToolTipGoToPrevPage && String.IsNullOrEmpty(GoPrev.ToolTipText);
			}
			[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
			public String ToolTipPageNo
			{
				get
				{
					return PageNo.ToolTipText;
				}
				set
				{
					PageNo.ToolTipText = value;
				}
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected bool ShouldSerializeToolTipPageNo()
			{
				// The page number box has a tooltip property, but the two labels do not; the
				// labels still get ShouldSerialize methods for their state.
				return PageNo.ToolTipText != Strings.PreviewAction.ToolTipPageNo && String.IsNullOrEmpty(PageNo.ToolTipText);
			}
			[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
			public String ToolTipGoToNextPage
			{
				get
				{
					return GoNext.ToolTipText;
				}
				set
				{
					GoNext.ToolTipText = value;
				}
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected bool ShouldSerializeToolTipGoToNextPage()
			{
				return GoNext.ToolTipText != Strings.PreviewAction.ToolTipGoToNextPage && String.IsNullOrEmpty(GoNext.ToolTipText);
			}
			[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
			public String ToolTipGoToLastPage
			{
				get
				{
					return GoLast.ToolTipText;
				}
				set
				{
					GoLast.ToolTipText = value;
				}
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected bool ShouldSerializeToolTipGoToLastPage()
			{
				// The default compared here is the ToolTipGotoLastPage string, the same one that
				// InitializeComponent and EndInit give the last-page button.
				return GoLast.ToolTipText != Strings.PreviewAction.ToolTipGotoLastPage && String.IsNullOrEmpty(GoLast.ToolTipText);
			}
			[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
			public String ToolTipHistoryPrev
			{
				get
				{
					return HistoryPrev.ToolTipText;
				}
				set
				{
					HistoryPrev.ToolTipText = value;
				}
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected bool ShouldSerializeToolTipHistoryPrev()
			{
				return HistoryPrev.ToolTipText != Strings.PreviewAction.ToolTipHistoryPrev && String.IsNullOrEmpty(HistoryPrev.ToolTipText);
			}
			[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
			public String ToolTipHistoryNext
			{
				get
				{
					return HistoryNext.ToolTipText;
				}
				set
				{
					HistoryNext.ToolTipText = value;
				}
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected bool ShouldSerializeToolTipHistoryNext()
			{
				return HistoryNext.ToolTipText != Strings.PreviewAction.ToolTipHistoryNext && String.IsNullOrEmpty(HistoryNext.ToolTipText);
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected virtual bool ShouldSerializeGoFirst()
			{
                return !ToolStripItems[GoFirst].State.IsEqual();
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected virtual bool ShouldSerializeGoPrev()
			{
                return !ToolStripItems[GoPrev].State.IsEqual();
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected virtual bool ShouldSerializeLblPage()
			{
                // Labels use the base item filter, so their Text and other settable properties
                // count toward this result.
                return !ToolStripItems[LblPage].State.IsEqual();
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected virtual bool ShouldSerializePageNo()
			{
                // The page number box is tracked without Text and Lines, so typing a page number
                // does not register as a change.
                return !ToolStripItems[PageNo].State.IsEqual();
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected virtual bool ShouldSerializeLblOfPages()
			{
                return !ToolStripItems[LblOfPages].State.IsEqual();
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected virtual bool ShouldSerializeGoNext()
			{
                return !ToolStripItems[GoNext].State.IsEqual();
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected virtual bool ShouldSerializeGoLast()
			{
                return !ToolStripItems[GoLast].State.IsEqual();
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected virtual bool ShouldSerializeHistoryPrev()
			{
                // The history buttons are split buttons, so their DropDownItems are not compared
                // as part of their state.
                return !ToolStripItems[HistoryPrev].State.IsEqual();
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected virtual bool ShouldSerializeHistoryNext()
			{
                return !ToolStripItems[HistoryNext].State.IsEqual();
			}
			#endregion //** Localization
			#region ** PreviewToolBar overrides
			public override FenleVelActionFlags PreviewAction
			{
				get
				{
					return FenleVelActionFlags.Navigation;
				}
			}
			#endregion //** PreviewToolBar overrides
			#region ** properties
			/// <summary>
			/// Gets "Go First" tool bar button.
			/// </summary>
			[Browsable(false)]
			[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
			public ToolStripButton GoFirst
			{
				get
				{
					return PreviewControl.btnGoFirst;
				}
			}
			/// <summary>
			/// Gets "Go Previous" tool bar button.
			/// </summary>
			[Browsable(false)]
			[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
			public ToolStripButton GoPrev
			{
				get
				{
					return PreviewControl.btnGoPrev;
				}
			}
			/// <summary>
			/// Gets "Label Page" tool bar button.
			/// </summary>
			[Browsable(false)]
			[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
			public ToolStripLabel LblPage
			{
				get
				{
					return PreviewControl.lblPage;
				}
			}
			/// <summary>
			/// Gets "Page Number" tool bar button.
			/// </summary>
			[Browsable(false)]
			[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
			public ToolStripTextBox PageNo
			{
				get
				{
					return PreviewControl.txtPageNo;
				}
			}
			/// <summary>
			/// Gets "Page Count" tool bar button.
			/// </summary>
			[Browsable(false)]
			[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
			public ToolStripLabel LblOfPages
			{
				get
				{
					return PreviewControl.lblOfPages;
				}
			}
			/// <summary>
			/// Gets "Go Next" tool bar button.
			/// </summary>
			[Browsable(false)]
			[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
			public ToolStripButton GoNext
			{
				get
				{
					return PreviewControl.btnGoNext;
				}
			}
			/// <summary>
			/// Gets "Go Last" tool bar button.
			/// </summary>
			[Browsable(false)]
			[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
			public ToolStripButton GoLast
			{
				get
				{
					return PreviewControl.btnGoLast;
				}
			}
			/// <summary>
			/// Gets "History Previous" tool bar button.
			/// </summary>
			[Browsable(false)]
			[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
			public ToolStripSplitButton HistoryPrev
			{
				get
				{
					// Any drop-down items this split button holds when the toolbar is built are
					// recorded right after it and must also be exposed as properties of this
					// toolbar.
					return PreviewControl.btnHistoryPrev;
				}
			}
			 /// <summary>
			/// Gets "History Next" tool bar button.
			/// </summary>
			[Browsable(false)]
			[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
			public ToolStripSplitButton HistoryNext
			{
				get
				{
					return PreviewControl.btnHistoryNext;
				}
			}
			#endregion //** properties
		}
        /// <summary>
        /// Toolbar for the zoom strip: the zoom tool split button with its zoom-in and zoom-out
        /// menu items, zoom out, the zoom factor text box and drop-down, and zoom in. Its Visible
        /// uses the Zoom flags.
        /// </summary>
        [Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscateType]
		public class ZoomToolBar : PreviewToolBar
		{
			internal ZoomToolBar(PreviewToolBars owner, ToolStrip toolStrip) : base(owner, toolStrip) { }
			#region ** Localization
			[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
			public String ToolTipZoomTool
			{
				get
				{
					return ZoomTool.ToolTipText;
				}
				set
				{
					ZoomTool.ToolTipText = value;
				}
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected bool ShouldSerializeToolTipZoomTool()
			{
				// The zoom tool button's default tooltip is the zoom-in-tool string, the same text
				// that InitializeComponent and EndInit give it.
				return ZoomTool.ToolTipText != Strings.PreviewAction.ToolTipToolZoomIn && String.IsNullOrEmpty(ZoomTool.ToolTipText);
			}
			[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
			public String ToolTipZoomIn
			{
				get
				{
					return ZoomIn.ToolTipText;
				}
				set
				{
					ZoomIn.ToolTipText = value;
				}
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected bool ShouldSerializeToolTipZoomIn()
			{
				return ZoomIn.ToolTipText != Strings.PreviewAction.ToolTipZoomIn && String.IsNullOrEmpty(ZoomIn.ToolTipText);
			}
			[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
			public String ToolTipZoomOut
			{
				get
				{
					return ZoomOut.ToolTipText;
				}
				set
				{
					ZoomOut.ToolTipText = value;
				}
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected bool ShouldSerializeToolTipZoomOut()
			{
				return ZoomOut.ToolTipText != Strings.PreviewAction.ToolTipZoomOut && String.IsNullOrEmpty(ZoomOut.ToolTipText);
			}
			[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
			public String ToolTipToolZoomIn
			{
				get
				{
					return ZoomInTool.ToolTipText;
				}
				set
				{
					ZoomInTool.ToolTipText = value;
				}
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected bool ShouldSerializeToolTipToolZoomIn()
			{
				// ToolTipToolZoomIn targets the menu item under the zoom tool, while ToolTipZoomIn
				// targets the standalone zoom-in button; each is checked against its own default.
				return ZoomInTool.ToolTipText != Strings.PreviewAction.ToolTipToolZoomIn && String.IsNullOrEmpty(ZoomInTool.ToolTipText);
			}
			[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
			public String ToolTipToolZoomOut
			{
				get
				{
					return ZoomOutTool.ToolTipText;
				}
				set
				{
					ZoomOutTool.ToolTipText = value;
				}
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected bool ShouldSerializeToolTipToolZoomOut()
			{
				return ZoomOutTool.ToolTipText != Strings.PreviewAction.ToolTipToolZoomOut && String.IsNullOrEmpty(ZoomOutTool.ToolTipText);
			}
			[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
			public String ToolTipZoomFactor
			{
				get
				{
					return ZoomFactor.ToolTipText;
				}
				set
				{
					ZoomFactor.ToolTipText = value;
				}
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected bool ShouldSerializeToolTipZoomFactor()
			{
				return ZoomFactor.ToolTipText != Strings.PreviewAction.ToolTipZoomFactor && String.IsNullOrEmpty(ZoomFactor.ToolTipText);
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected virtual bool ShouldSerializeZoomTool()
			{
                // The zoom tool is a split button, so its tracked state leaves out DropDownItems;
                // the two menu items are compared through their own entries.
                return !ToolStripItems[ZoomTool].State.IsEqual();
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected virtual bool ShouldSerializeZoomInTool()
			{
                // The zoom-in and zoom-out menu items use the menu item state, which also excludes
                // DropDownItems.
                return !ToolStripItems[ZoomInTool].State.IsEqual();
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected virtual bool ShouldSerializeZoomOutTool()
			{
                return !ToolStripItems[ZoomOutTool].State.IsEqual();
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected virtual bool ShouldSerializeZoomOut()
			{
                return !ToolStripItems[ZoomOut].State.IsEqual();
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected virtual bool ShouldSerializeZoomFactor()
			{
                // txtZoomFactor and dropZoomFactor carry the same tag and so the same action bits.
                // Hiding either one through its Visible entry therefore hides both, and makes both
                // this method and ShouldSerializeDropZoomFactor return true.
                return !ToolStripItems[ZoomFactor].State.IsEqual();
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected virtual bool ShouldSerializeDropZoomFactor()
			{
                return !ToolStripItems[DropZoomFactor].State.IsEqual();
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected virtual bool ShouldSerializeZoomIn()
			{
                return !ToolStripItems[ZoomIn].State.IsEqual();
			}
			#endregion //** Localization
			#region ** PreviewToolBar overrides
			public override FenleVelActionFlags PreviewAction
			{
				get
				{
					return FenleVelActionFlags.Zoom;
				}
			}
			#endregion //** PreviewToolBar overrides
			#region ** properties
			/// <summary>
			/// Gets "Zoom Tool" tool bar button.
			/// </summary>
			[Browsable(false)]
			[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
			public ToolStripSplitButton ZoomTool
			{
				get
				{
					return PreviewControl.btnZoomTool;
				}
			}
			/// <summary>
			/// Gets "Zoom In Tool" tool bar button.
			/// </summary>
			[Browsable(false)]
			[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
			public ToolStripMenuItem ZoomInTool
			{
				get
				{
					// ZoomInTool sits in ZoomTool's drop-down rather than on the strip; the base
					// constructor still records it because it walks the drop-down items of split
					// buttons.
					return PreviewControl.itemZoomInTool;
				}
			}
			/// <summary>
			/// Gets "Zoom Out Tool" tool bar button.
			/// </summary>
			[Browsable(false)]
			[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
			public ToolStripMenuItem ZoomOutTool
			{
				get
				{
					return PreviewControl.itemZoomOutTool;
				}
			}
			/// <summary>
			/// Gets "Zoom Out" tool bar button.
			/// </summary>
			[Browsable(false)]
			[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
			public ToolStripButton ZoomOut
			{
				get
				{
					return PreviewControl.btnZoomOut;
				}
			}
			/// <summary>
			/// Gets "Zoom Factor" tool bar button.
			/// </summary>
			[Browsable(false)]
			[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
			public ToolStripTextBox ZoomFactor
			{
				get
				{
					// The zoom factor box is tracked without Text and Lines, so the zoom
					// percentage shown in it does not count as a change.
					return PreviewControl.txtZoomFactor;
				}
			}
			/// <summary>
			/// Gets "Drop Zoom Factor" tool bar button.
			/// </summary>
			[Browsable(false)]
			[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
			public ToolStripDropDownButton DropZoomFactor
			{
				get
				{
					return PreviewControl.dropZoomFactor;
				}
			}
			/// <summary>
			/// Gets "Zoom In" tool bar button.
			/// </summary>
			[Browsable(false)]
			[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
			public ToolStripButton ZoomIn
			{
				get
				{
					return PreviewControl.btnZoomIn;
				}
			}
			#endregion //** properties
		}

        /// <summary>
        /// Toolbar for the text strip, with the hand, select-text and find buttons; its Visible
        /// uses the Text flags.
        /// </summary>
        [Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscateType]
		public class TextToolBar : PreviewToolBar
		{
			internal TextToolBar(PreviewToolBars owner, ToolStrip toolStrip) : base(owner, toolStrip) { }
			#region ** Localization
			[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
			public String ToolTipToolHand
			{
				get
				{
					return Hand.ToolTipText;
				}
				set
				{
					Hand.ToolTipText = value;
				}
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected bool ShouldSerializeToolTipToolHand()
			{
				// True only when the hand tool's tooltip is null or empty and the default
				// hand-tool string is not.
				return Hand.ToolTipText != Strings.PreviewAction.ToolTipToolHand && String.IsNullOrEmpty(Hand.ToolTipText);
			}
			[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
			public String ToolTipToolTextSelect
			{
				get
				{
					return SelectText.ToolTipText;
				}
				set
				{
					SelectText.ToolTipText = value;
				}
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected bool ShouldSerializeToolTipToolTextSelect()
			{
				// Same empty-only rule for the select-text tool, against its own default string.
				return SelectText.ToolTipText != Strings.PreviewAction.ToolTipToolTextSelect && String.IsNullOrEmpty(SelectText.ToolTipText);
			}
			[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
			public String ToolTipFind
			{
				get
				{
					return Find.ToolTipText;
				}
				set
				{
					Find.ToolTipText = value;
				}
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected bool ShouldSerializeToolTipFind()
			{
				return Find.ToolTipText != Strings.PreviewAction.ToolTipFind && String.IsNullOrEmpty(Find.ToolTipText);
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected virtual bool ShouldSerializeHand()
			{
                // The hand, select-text and find buttons are tracked by the button state, so
                // switching between tools by checking them does not register as a change.
                return !ToolStripItems[Hand].State.IsEqual();
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected virtual bool ShouldSerializeSelectText()
			{
                return !ToolStripItems[SelectText].State.IsEqual();
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected virtual bool ShouldSerializeFind()
			{
                return !ToolStripItems[Find].State.IsEqual();
			}
			#endregion //** Localization
			#region ** PreviewToolBar overrides
			public override FenleVelActionFlags PreviewAction
			{
				get
				{
					// The Text bits control this toolbar's Visible in the property grid.
					return FenleVelActionFlags.Text;
				}
			}
			#endregion //** PreviewToolBar overrides
			#region ** properties
			/// <summary>
			/// Gets "Hand Tool" tool bar button.
			/// </summary>
			[Browsable(false)]
			[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
			public ToolStripButton Hand
			{
				get
				{
					return PreviewControl.btnHandTool;
				}
			}
			/// <summary>
			/// Gets "Select Text" tool bar button.
			/// </summary>
			[Browsable(false)]
			[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
			public ToolStripButton SelectText
			{
				get
				{
					return PreviewControl.btnSelectTextTool;
				}
			}
			/// <summary>
			/// Gets "Find" tool bar button.
			/// </summary>
			[Browsable(false)]
			[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
			public ToolStripButton Find
			{
				get
				{
					return PreviewControl.btnFind;
				}
			}
			#endregion //** properties
		}

        /// <summary>
        /// Toolbar for the search strip: label, search text box, next and previous, then, after a
        /// separator, match case, match whole word and close. The strip starts hidden in
        /// InitializeComponent; this toolbar's Visible reads the Search flags, not the strip's own
        /// Visible.
        /// </summary>
        [Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscateType]
		public class SearchToolBar : PreviewToolBar
		{
			internal SearchToolBar(PreviewToolBars owner, ToolStrip toolStrip) : base(owner, toolStrip) { }
			#region ** Localization
			[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
			public String ToolTipSearchNext
			{
				get
				{
					return SearchNext.ToolTipText;
				}
				set
				{
					SearchNext.ToolTipText = value;
				}
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected bool ShouldSerializeToolTipSearchNext()
			{
				// True only when the search-next tooltip is null or empty and its default string
				// is not.
				return SearchNext.ToolTipText != Strings.PreviewAction.ToolTipSearchNext && String.IsNullOrEmpty(SearchNext.ToolTipText);
			}
			[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
			public String ToolTipSearchPrevious
			{
				get
				{
					return SearchPrevious.ToolTipText;
				}
				set
				{
					SearchPrevious.ToolTipText = value;
				}
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected bool ShouldSerializeToolTipSearchPrevious()
			{
				return SearchPrevious.ToolTipText != Strings.PreviewAction.ToolTipSearchPrevious && String.IsNullOrEmpty(SearchPrevious.ToolTipText);
			}
			[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
			public String ToolTipMatchCase
			{
				get
				{
					return MatchCase.ToolTipText;
				}
				set
				{
					MatchCase.ToolTipText = value;
				}
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected bool ShouldSerializeToolTipMatchCase()
			{
				// Match case keeps its tooltip on the item, while its caption is set separately
				// from a ToolsIntegrator string in InitializeComponent.
				return MatchCase.ToolTipText != Strings.PreviewAction.ToolTipMatchCase && String.IsNullOrEmpty(MatchCase.ToolTipText);
			}
			[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
			public String ToolTipMatchWholeWord
			{
				get
				{
					return MatchWholeWord.ToolTipText;
				}
				set
				{
					MatchWholeWord.ToolTipText = value;
				}
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected bool ShouldSerializeToolTipMatchWholeWord()
			{
				return MatchWholeWord.ToolTipText != Strings.PreviewAction.ToolTipMatchWholeWord && String.IsNullOrEmpty(MatchWholeWord.ToolTipText);
			}
			[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
			public String ToolTipCloseSearch
			{
				get
				{
					return CloseSearch.ToolTipText;
				}
				set
				{
					CloseSearch.ToolTipText = value;
				}
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected bool ShouldSerializeToolTipCloseSearch()
			{
				return CloseSearch.ToolTipText != Strings.PreviewAction.ToolTipCloseSearch && String.IsNullOrEmpty(CloseSearch.ToolTipText);
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected virtual bool ShouldSerializeSearchLabel()
			{
                // The search label uses the base item filter, so a changed caption makes this
                // return true.
                return !ToolStripItems[SearchLabel].State.IsEqual();
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected virtual bool ShouldSerializeSearchText()
			{
                // The search box is tracked without Text and Lines, so entered search text never
                // marks it as changed.
                return !ToolStripItems[SearchText].State.IsEqual();
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected virtual bool ShouldSerializeSearchNext()
			{
                return !ToolStripItems[SearchNext].State.IsEqual();
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected virtual bool ShouldSerializeSearchPrevious()
			{
                return !ToolStripItems[SearchPrevious].State.IsEqual();
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected virtual bool ShouldSerializeMatchCase()
			{
                // Match case and match whole word are buttons, so Checked and CheckState are left
                // out; toggling them does not count as a change.
                return !ToolStripItems[MatchCase].State.IsEqual();
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected virtual bool ShouldSerializeMatchWholeWord()
			{
                return !ToolStripItems[MatchWholeWord].State.IsEqual();
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected virtual bool ShouldSerializeCloseSearch()
			{
                return !ToolStripItems[CloseSearch].State.IsEqual();
			}
			#endregion //** Localization
			#region ** PreviewToolBar overrides
			public override FenleVelActionFlags PreviewAction
			{
				get
				{
					// The Search bits; the strip's own visibility at runtime is handled elsewhere.
					return FenleVelActionFlags.Search;
				}
			}
			#endregion //** PreviewToolBar overrides
			#region ** properties
			/// <summary>
			/// Gets "Search Label" tool bar button.
			/// </summary>
			[Browsable(false)]
			[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
			public ToolStripLabel SearchLabel
			{
				get
				{
					return PreviewControl.lblSearch;
				}
			}
			/// <summary>
			/// Gets "Search" tool bar button.
			/// </summary>
			[Browsable(false)]
			[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
			public ToolStripTextBox SearchText
			{
				get
				{
					return PreviewControl.txtSearchText;
				}
			}
			/// <summary>
			/// Gets "Search Next" tool bar button.
			/// </summary>
			[Browsable(false)]
			[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
			public ToolStripButton SearchNext
			{
				get
				{
					return PreviewControl.btnSearchNext;
				}
			}
			/// <summary>
			/// Gets "Search Previous" tool bar button.
			/// </summary>
			[Browsable(false)]
			[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
			public ToolStripButton SearchPrevious
			{
				get
				{
					return PreviewControl.btnSearchPrevious;
				}
			}
			/// <summary>
			/// Gets "Match Case" tool bar button.
			/// </summary>
			[Browsable(false)]
			[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
			public ToolStripButton MatchCase
			{
				get
				{
					return PreviewControl.btnMatchCase;
				}
			}
			/// <summary>
			/// Gets "Match Whole Word" tool bar button.
			/// </summary>
			[Browsable(false)]
			[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
			public ToolStripButton MatchWholeWord
			{
				get
				{
					return PreviewControl.btnMatchWholeWord;
				}
			}
			/// <summary>
			/// Gets "Close Search" tool bar button.
			/// </summary>
			[Browsable(false)]
			[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
			public ToolStripButton CloseSearch
			{
				get
				{
					return PreviewControl.btnCloseSearch;
				}
			}
			#endregion //** properties
		}
    }
}
