using System;
using System.Drawing;
using System.Reflection;

namespace C1.FenleVel
{
    // What the preview's design-time sample document (026's Design/SampleC1PrintDocument.cs) calls on the engine and the
    // built engine lacks, written from its calls: the runtime-key constructor (the key goes through the
    // licensing's runtime-key check, which answers for this key and caller as it does for any control), outline nodes
    // with an icon, and the document's starting hook.

    public partial class C1PrintDocument
    {
        /// <summary>A document made with a runtime licence key: the key and the calling assembly are checked as a control's are.</summary>
        public C1PrintDocument(string runtimeKey)
            : this()
        {
            C1.Util.Licensing.ProviderInfo.Validate(typeof(C1PrintDocument), this, Assembly.GetCallingAssembly(), runtimeKey ?? string.Empty);
        }
    }

    public partial class OutlineNode
    {
        /// <summary>A node with a caption, the place it leads to and an icon.</summary>
        public OutlineNode(string caption, IDocumentLocation location, Icon icon)
            : this(caption, location)
        {
            Image = icon == null ? null : icon.ToBitmap();
        }

        /// <summary>The node's image (shown by outline views; null for none).</summary>
        public Image Image { get; set; }
    }

    public partial class OutlineNodeCollection
    {
        /// <summary>Adds a node with a caption, the place it leads to and an icon; returns its index.</summary>
        public int Add(string caption, IDocumentLocation location, Icon icon)
        {
            return Add(new OutlineNode(caption, location, icon));
        }
    }
}
