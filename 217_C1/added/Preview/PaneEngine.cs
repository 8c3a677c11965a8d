using System;
using System.Collections.Generic;
using C1.Util.Licensing;

namespace C1
{
    // The engine's module information, in no part: the preview pane (026) makes its documents with
    // ProviderInfo.GetModuleInfoForPane(C1.FenleVelInfo.ModuleInfo). It carries no licence.

    /// <summary>This engine's module.</summary>
    internal static class FenleVelInfo
    {
        internal static readonly ModuleInfo ModuleInfo = new ModuleInfo(typeof(C1.FenleVel.C1PrintDocument));
    }
}

namespace C1.FenleVel
{
    // What the preview pane (026) calls on the engine and the built engine lacks, written from its callers:
    // a document made with a module's information (loading a saved document is in added/FenleVel/DocumentLoad.cs), an outline node's
    // link target and the page a link target leads to (the input-form classes the pane's events name are 217's own:
    // src/FenleVel/InputAction.cs, ActionHandlerBase.cs, RenderInputBase.cs).

    public partial class C1PrintDocument
    {
        private ModuleInfo _moduleInfo;

        /// <summary>A document made on behalf of the module <paramref name="moduleInfo"/> describes (e.g. by a preview pane).</summary>
        internal C1PrintDocument(ModuleInfo moduleInfo)
            : this()
        {
            _moduleInfo = moduleInfo;
        }

        /// <summary>The module the document was made for (null when made directly).</summary>
        internal ModuleInfo ModuleInfo
        {
            get { return _moduleInfo; }
        }
    }

    public partial class OutlineNode
    {
        /// <summary>Where the node leads: its location in the document as a link target (null when it has none).</summary>
        public C1LinkTarget LinkTarget
        {
            get { return Location == null ? null : new C1LinkTargetDocumentLocation(Location); }
        }

        /// <summary>Whether the node has child nodes.</summary>
        public bool HasChildren
        {
            get { return _children != null && _children.Count > 0; }
        }
    }

    public abstract partial class C1LinkTarget
    {
        /// <summary>
        /// The page this target leads to in <paramref name="document"/> (a C1PrintDocument or C1MultiDocument), with a
        /// render object's area on it in points (a page's top left corner for page targets), counted from
        /// <paramref name="currentPageIndex"/> for relative jumps; null when the target is not in the document.
        /// </summary>
        public DocumentLocation GetDocumentLocation(int currentPageIndex, object document)
        {
            int pageIndex = -1;
            RectangleD bounds = new RectangleD(0, 0, 0, 0);
            C1LinkTargetPage pageTarget = this as C1LinkTargetPage;
            C1LinkTargetDocumentLocation locationTarget = this as C1LinkTargetDocumentLocation;
            int pageCount = PageCount(document);
            if (pageTarget != null)
            {
                switch (pageTarget.PageJumpType)
                {
                    case PageJumpTypeEnum.First: pageIndex = 0; break;
                    case PageJumpTypeEnum.Last: pageIndex = pageCount - 1; break;
                    case PageJumpTypeEnum.Next: pageIndex = currentPageIndex + 1; break;
                    case PageJumpTypeEnum.Prev: pageIndex = currentPageIndex - 1; break;
                    case PageJumpTypeEnum.PageOffset: pageIndex = currentPageIndex + pageTarget.PageNo; break;
                    default: pageIndex = pageTarget.PageNo - 1; break;
                }
            }
            else if (locationTarget != null && locationTarget.DocumentLocation is RenderObject)
            {
                RenderObject ro = (RenderObject)locationTarget.DocumentLocation;
                C1MultiDocument md = document as C1MultiDocument;
                if (md != null)
                    pageIndex = md.FindPageIndex(ro);
                else if (document is C1PrintDocument)
                    pageIndex = ((C1PrintDocument)document).FindPageIndex(ro);
                // The object's area on that page (the same page of its own document), so that a jump shows the object
                // and not only the page's top left corner.
                bounds = ((IDocumentLocation)ro).Location;
            }
            if (pageIndex < 0 || pageIndex >= pageCount)
                return null;
            return new DocumentLocation(pageIndex + 1, pageIndex, bounds, UnitTypeEnum.Point, 72f);
        }

        private static int PageCount(object document)
        {
            if (document is C1MultiDocument)
                return ((C1MultiDocument)document).PageCount;
            if (document is C1PrintDocument)
                return ((C1PrintDocument)document).Pages.Count;
            return 0;
        }
    }
}
