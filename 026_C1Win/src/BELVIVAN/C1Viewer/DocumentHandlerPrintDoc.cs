using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Diagnostics.CodeAnalysis;
using C1.Util;
using C1.FenleVel;
using System.IO;
using System.Drawing.Imaging;

#if WPF
namespace BELVIVAN.C1Viewer
#else
namespace C1.Win.FenleVel
#endif
{
    internal class DocumentHandlerPrintDoc : DocumentHandlerBase
    {
        PrintDocument _doc;

        public DocumentHandlerPrintDoc(FenleVelPane pane, PrintDocument doc)
            : base(pane)
        {
            _doc = doc;
        }

        protected override void Disposing()
        {
            base.Disposing();
        }

        public override object Document
        {
            get { return _doc; }
        }

        public override PageSettings PageSettings
        {
            get
            {
                if (_doc == null || _doc.DefaultPageSettings == null)
                    return null;
                return (PageSettings)_doc.DefaultPageSettings.Clone();
            }
            set
            {
                if (_doc == null)
                    throw new WinPreviewException(Strings.DocumentHandler.CannotAssignPageSettings);
                var oldSettings = PageSettings;
                _doc.DefaultPageSettings = value;
                if (DocumentNeedsReflow(oldSettings))
                    _refreshDocument();
            }
        }

        public override bool CanSetPageSettings
        {
            get
            {
                return (_doc != null);
            }
        }


        public override void RefreshPreview()
        {
            _refreshDocument();
        }

        public override bool Reflowable
        {
            get { return true; }
        }

        public override void Reflow()
        {
            _refreshDocument();
        }

        public override void GetPageLayout(int pageIdx, out SizeF pageSize, out RectangleF contentRectangle, out float headerHeight, out float footerHeight)
        {
            PrintingUtil.LayoutPage(_pane.Pages[pageIdx].GetImage(false), PageSettings, UnitTypeEnum.Pixel, _pane.DpiX, _pane.DpiY, out pageSize, out contentRectangle);
            headerHeight = footerHeight = 0;
        }

        public override bool SetPageMargin(MarginIndexEnum marginIndex, float value)
        {
            if (_doc != null)
            {
                switch (marginIndex)
                {
                    case MarginIndexEnum.Left:
                        _doc.DefaultPageSettings.Margins.Left = (int)Math.Round(Utils.ConvertUnits(value, UnitTypeEnum.Pixel, UnitTypeEnum.Document, _pane.DpiX, 0));
                        break;
                    case MarginIndexEnum.Right:
                        _doc.DefaultPageSettings.Margins.Right = (int)Math.Round(Utils.ConvertUnits(value, UnitTypeEnum.Pixel, UnitTypeEnum.Document, _pane.DpiX, 0));
                        break;
                    case MarginIndexEnum.Top:
                        _doc.DefaultPageSettings.Margins.Top = (int)Math.Round(Utils.ConvertUnits(value, UnitTypeEnum.Pixel, UnitTypeEnum.Document, _pane.DpiY, 0));
                        break;
                    case MarginIndexEnum.Bottom:
                        _doc.DefaultPageSettings.Margins.Bottom = (int)Math.Round(Utils.ConvertUnits(value, UnitTypeEnum.Pixel, UnitTypeEnum.Document, _pane.DpiY, 0));
                        break;
                    case MarginIndexEnum.Vertical:
                    default:
                        break;
                }
                _refreshDocument();
                return true;
            }
            return false;
        }

        private void _refreshDocument()
        {
            using (new DocumentChangingSection(this))
            {
                _pane.Pages.Clear();
                _pane.Pages.BeginChanges(true);
                var li = C1PrintController.MakePageImageList(_doc);
                int currentWork = 0;
                foreach (Image im in li)
                {
                    if (im != null)
                        _pane.Pages.Add(new PreviewPageSimple(im));
                    _pane.OnLongOperation((double)currentWork / Math.Max(li.Count, currentWork), false);
                    currentWork++;
                }
                _pane.Pages.EndChanges();
            }
        }

        public override C1HyperlinkInfoCollection GetPageHyperlinksMap(int pageIdx)
        {
            if (_pane.Pages.Count <= pageIdx)
                return null;
            Metafile mf = _pane.Pages[pageIdx].GetImage(false) as Metafile;
            if (mf == null)
                return null;

            C1HyperlinkInfoCollection hls = new C1HyperlinkInfoCollection();
            MetafileHyperlinksHelper helper = new MetafileHyperlinksHelper();
            helper.GetHyperlinksAndAnchors(mf, pageIdx, hls, null, _pane.DpiX, _pane.DpiY);
            if (hls.Count > 0)
                return hls;
            return null;
        }

        public override C1AnchorInfo FindAnchor(string anchorName)
        {
            C1AnchorInfoCollection anchorInfos = new C1AnchorInfoCollection();
            for (int i = 0; i < _pane.Pages.Count; i++)
            {
                Metafile mf = _pane.Pages[i].GetImage(false) as Metafile;
                if (mf != null)
                {
                    anchorInfos.Clear();
                    MetafileHyperlinksHelper helper = new MetafileHyperlinksHelper();
                    helper.GetHyperlinksAndAnchors(mf, i, null, anchorInfos, _pane.DpiX, _pane.DpiY);
                    foreach (C1AnchorInfo a in anchorInfos)
                    {
                        if (a.Anchor.Name == anchorName)
                        {
                            return a;
                        }
                    }
                }
            }
            return null;
        }

		protected override Type GetVisitedDocumentStorageType()
		{
			return typeof(VisitedDocumentStorageImages);
		}

        protected override void SaveDocumentToStream(Stream stream)
        {
			var list = C1PrintController.MakePageImageList(_doc);
			foreach (Image im in list)
			{
				var mem = GraphicsUtils.SaveImageToStream(im, im.RawFormat);
				if (mem == null) continue;
				var data = mem.ToArray();
				if (im is Metafile)
					Utils.WriteInt(stream, 1);
				else
					Utils.WriteInt(stream, 0);
				Utils.WriteInt(stream, data.Length);
				stream.Write(data, 0, data.Length);
			}
        }
    }
}
