using System;
using System.Collections;
using System.Drawing.Printing;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Diagnostics.CodeAnalysis;
using C1.Util;
using C1.FenleVel;
using System.Drawing.Drawing2D;

#if WPF
namespace BELVIVAN.C1Viewer
#else
namespace C1.Win.FenleVel
#endif
{
    internal class DocumentHandlerPageList : DocumentHandlerBase
    {
		System.Collections.IEnumerable _doc;
        PageSettings _pageSettings;

        public DocumentHandlerPageList(FenleVelPane pane, System.Collections.IEnumerable doc)
            : base(pane)
        {
			_doc = doc;
        }

        public override object Document
        {
            get { return _doc; }
        }

        public override PageSettings PageSettings
        {
            get
            {
                if (_pageSettings == null)
                {
                    if (_pane.PrinterSettings != null)
                        _pageSettings = new PageSettings(_pane.PrinterSettings);
                    else
                        _pageSettings = new PageSettings();
                }
                return _pageSettings;
            }
            set
            {
                _pageSettings = value;
            }
        }

        public override bool CanSetPageSettings
        {
            get
            {
                return false;
            }
        }


        public override void RefreshPreview()
        {
			double numWork = 0;
			double totalWork;
			if (_doc is ICollection)
				totalWork = ((ICollection)_doc).Count;
			else
				totalWork = 1000;

			foreach (Image im in _doc)
			{
				if (im != null)
					_pane.Pages.Add(new PreviewPageSimple(im));
				_pane.OnLongOperation(numWork / Math.Max(totalWork, numWork), false);
				numWork++;
			}
        }

        public override bool Reflowable
        {
            get { return false; }
        }

        public override void Reflow()
        {
        }

        public override bool SetPageMargin(MarginIndexEnum marginIndex, float value)
        {
            return false;
        }

        public override void GetPageLayout(int pageIdx, out SizeF pageSize, out RectangleF contentRectangle, out float headerHeight, out float footerHeight)
        {
			Image page = null;
			if (_doc is IList)
			{
				page = ((IList)_doc)[pageIdx] as Image;
			}
            PrintingUtil.LayoutPage(page, null, UnitTypeEnum.Pixel, _pane.DpiX, _pane.DpiY, out pageSize, out contentRectangle);
            headerHeight = footerHeight = 0;
        }

        public override C1HyperlinkInfoCollection GetPageHyperlinksMap(int pageIdx)
        {
            // work just as in "defaul" method
			int i = 0;
			Metafile mf = null;
			foreach (object o in _doc)
			{
				if (i == pageIdx)
				{
					mf = o as Metafile;
					break;
				}
				i++;
			}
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
			int i = 0;
			C1AnchorInfoCollection anchorInfos = new C1AnchorInfoCollection();
			foreach (object o in _doc)
			{
				Metafile mf = o as Metafile;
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
				i++;
			}
			return null;

        }

		protected override Type GetVisitedDocumentStorageType()
		{
			return typeof(VisitedDocumentStorageImages);
		}

        protected override void SaveDocumentToStream(Stream stream)
        {
			foreach (Image im in _doc)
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

	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class VisitedDocumentStorageImages : VisitedDocumentStorage
	{
		#region VisitedDocumentStorage overrides

		protected override object CreateDocument(Stream stream)
		{
			var al = new ArrayList();
			while (stream.Position < stream.Length)
			{
				int type = Utils.ReadInt(stream);
				Image image = null;
				int sz = Utils.ReadInt(stream);
				var buffer = new byte[sz];
				stream.Read(buffer, 0, buffer.Length);
				if (type == 1)
				{
					image = GraphicsUtils.ReadMetafileFromMemory(buffer);
				}
				else
				{
					MemoryStream ms = new MemoryStream(buffer);
					image = Image.FromStream(ms);
				}
				if (image != null)
					al.Add(image);
			}
			return al;
		}

		#endregion

	}
}
