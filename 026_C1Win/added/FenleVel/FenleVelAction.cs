using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Win.FenleVel
{
    /// <summary>
    /// A preview action as the toolbars and menus show it (in no part; written from the tools creator's,
    /// tools integrator's and pane's callers): the tag that marks a tool strip item with its action
    /// ("FenleVelActionEnum.Print"), its flag, text, tooltip and image.
    /// </summary>
    internal sealed class FenleVelAction
    {
        private const string c_tagPrefix = "FenleVelActionEnum.";
        private readonly FenleVelActionEnum _action;

        private FenleVelAction(FenleVelActionEnum action)
        {
            _action = action;
        }

        /// <summary>The action for an action value.</summary>
        public static FenleVelAction FromAction(FenleVelActionEnum action)
        {
            return new FenleVelAction(action);
        }

        /// <summary>The action of a tool strip item's tag, or None when the tag names no action.</summary>
        public static FenleVelActionEnum ActionFromTag(string tag)
        {
            if (string.IsNullOrEmpty(tag) || !tag.StartsWith(c_tagPrefix, StringComparison.Ordinal))
                return FenleVelActionEnum.None;
            string name = tag.Substring(c_tagPrefix.Length);
            if (!Enum.IsDefined(typeof(FenleVelActionEnum), name))
                return FenleVelActionEnum.None;
            return (FenleVelActionEnum)Enum.Parse(typeof(FenleVelActionEnum), name);
        }

        /// <summary>The flag of an action (None for None).</summary>
        public static FenleVelActionFlags ActionFlags(FenleVelActionEnum action)
        {
            if (action == FenleVelActionEnum.None)
                return FenleVelActionFlags.None;
            return (FenleVelActionFlags)(1L << ((int)action - 1));
        }

        /// <summary>
        /// A new image of the action (the caller disposes it). The product's toolbar images are in no part; the image
        /// is the action's tooltip initial in a frame.
        /// </summary>
        public static Image GetImage(ImageSetEnum imageSet, FenleVelActionEnum action)
        {
            Bitmap bmp = new Bitmap(16, 16);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.Magenta);
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.FillRectangle(Brushes.White, 1, 1, 14, 14);
                g.DrawRectangle(Pens.DimGray, 1, 1, 13, 13);
                string text = FromAction(action).ToolTip;
                if (!string.IsNullOrEmpty(text))
                {
                    using (Font font = new Font(FontFamily.GenericSansSerif, 7f, FontStyle.Bold, GraphicsUnit.Pixel))
                    using (StringFormat sf = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
                        g.DrawString(text.Substring(0, 1).ToUpperInvariant(), font, Brushes.Black, new RectangleF(1, 1, 14, 14), sf);
                }
            }
            return bmp;
        }

        /// <summary>The action.</summary>
        public FenleVelActionEnum Action
        {
            get { return _action; }
        }

        /// <summary>The tag of the tool strip items of the action.</summary>
        public string Tag
        {
            get { return c_tagPrefix + _action.ToString(); }
        }

        /// <summary>The action's image (flat set).</summary>
        public Image Image
        {
            get { return GetImage(ImageSetEnum.Flat, _action); }
        }

        /// <summary>The action's item text (the labels of the page and search boxes, otherwise its tooltip).</summary>
        public string Text
        {
            get
            {
                switch (_action)
                {
                    case FenleVelActionEnum.GoPageLabel:
                        return Strings.ToolsIntegrator.LabelPage;
                    case FenleVelActionEnum.GoPageCount:
                        return string.Format(Strings.ToolsIntegrator.OfPagesFmt, 0);
                    case FenleVelActionEnum.SearchLabel:
                        return Strings.ToolsIntegrator.LabelFind;
                    case FenleVelActionEnum.MatchCase:
                        return Strings.ToolsIntegrator.LabelMatchCase;
                    case FenleVelActionEnum.MatchWholeWord:
                        return Strings.ToolsIntegrator.LabelMatchWholeWord;
                    default:
                        return ToolTip;
                }
            }
        }

        /// <summary>The action's tooltip.</summary>
        public string ToolTip
        {
            get
            {
                switch (_action)
                {
                    case FenleVelActionEnum.FileOpen: return Strings.PreviewAction.ToolTipFileOpen;
                    case FenleVelActionEnum.FileSave: return Strings.PreviewAction.ToolTipFileSave;
                    case FenleVelActionEnum.PageSetup: return Strings.PreviewAction.ToolTipPageSetup;
                    case FenleVelActionEnum.Print: return Strings.PreviewAction.ToolTipPrint;
                    case FenleVelActionEnum.Reflow: return Strings.PreviewAction.ToolTipReflow;
                    case FenleVelActionEnum.PageSingle: return Strings.PreviewAction.ToolTipViewSinglePage;
                    case FenleVelActionEnum.PageContinuous: return Strings.PreviewAction.ToolTipViewContinuous;
                    case FenleVelActionEnum.PageFacing: return Strings.PreviewAction.ToolTipViewFacing;
                    case FenleVelActionEnum.PageFacingContinuous: return Strings.PreviewAction.ToolTipViewFacingContinuous;
                    case FenleVelActionEnum.GoFirst: return Strings.PreviewAction.ToolTipGoToFirstPage;
                    case FenleVelActionEnum.GoPrev: return Strings.PreviewAction.ToolTipGoToPrevPage;
                    case FenleVelActionEnum.GoNext: return Strings.PreviewAction.ToolTipGoToNextPage;
                    case FenleVelActionEnum.GoLast: return Strings.PreviewAction.ToolTipGotoLastPage;
                    case FenleVelActionEnum.GoPageNumber: return Strings.PreviewAction.ToolTipPageNo;
                    case FenleVelActionEnum.HistoryPrev: return Strings.PreviewAction.ToolTipHistoryPrev;
                    case FenleVelActionEnum.HistoryNext: return Strings.PreviewAction.ToolTipHistoryNext;
                    case FenleVelActionEnum.HandTool: return Strings.PreviewAction.ToolTipToolHand;
                    case FenleVelActionEnum.ZoomInTool: return Strings.PreviewAction.ToolTipToolZoomIn;
                    case FenleVelActionEnum.ZoomOutTool: return Strings.PreviewAction.ToolTipToolZoomOut;
                    case FenleVelActionEnum.SelectTextTool: return Strings.PreviewAction.ToolTipToolTextSelect;
                    case FenleVelActionEnum.ZoomOut: return Strings.PreviewAction.ToolTipZoomOut;
                    case FenleVelActionEnum.ZoomIn: return Strings.PreviewAction.ToolTipZoomIn;
                    case FenleVelActionEnum.ZoomFactor: return Strings.PreviewAction.ToolTipZoomFactor;
                    case FenleVelActionEnum.Find: return Strings.PreviewAction.ToolTipFind;
                    case FenleVelActionEnum.SearchNext: return Strings.PreviewAction.ToolTipSearchNext;
                    case FenleVelActionEnum.SearchPrevious: return Strings.PreviewAction.ToolTipSearchPrevious;
                    case FenleVelActionEnum.MatchCase: return Strings.PreviewAction.ToolTipMatchCase;
                    case FenleVelActionEnum.MatchWholeWord: return Strings.PreviewAction.ToolTipMatchWholeWord;
                    case FenleVelActionEnum.CloseSearch: return Strings.PreviewAction.ToolTipCloseSearch;
                    default: return string.Empty;
                }
            }
        }
    }
}
