// The fragments 217's NativeSerializer (src/FenleVel/NativeSerialization/NativeSerializer.cs) registers:
// the serializer makes each by a parameterless constructor, so the fragments 204's layout (added/TalreNex/Layout.cs),
// ResolvedInfo.cs and RenderInputFragment.cs hold get one, and those of render objects this layout lays out as a plain box (lines, rectangles,
// graphics, rich text, barcodes, printable controls, paragraphs), which no part held, are written here: each is its
// object's box (RenderFragment's measure and draw). The saved pages hold no fragments in this edition (a loaded
// document is laid out again), so none is read from a document.
using System.Collections.ObjectModel;

namespace C1.FenleVel
{
	/// <summary>Fragments of a render object (the pieces it is laid out in).</summary>
	public class RenderFragmentCollection : Collection<RenderFragment>
	{
	}

	public partial class RenderEmptyFragment { internal RenderEmptyFragment() : base(null) { } }

	public partial class RenderTextFragment { internal RenderTextFragment() : this(null, null) { } }

	public partial class RenderImageFragment { internal RenderImageFragment() : base(null) { } }

	public partial class RenderTableFragment { internal RenderTableFragment() : base(null) { } }

	public partial class RenderAreaFragment { internal RenderAreaFragment() : base(null) { } }

	public partial class RenderInputFragment { internal RenderInputFragment() : base(null) { } }

	public class RenderGraphicsFragment : RenderImageFragment
	{
		internal RenderGraphicsFragment() { }

		public RenderGraphicsFragment(RenderGraphics renderObject) : base(renderObject) { }
	}

	public class RenderParagraphFragment : RenderFragment
	{
		internal RenderParagraphFragment() : base(null) { }

		internal RenderParagraphFragment(RenderObject renderObject) : base(renderObject) { }
	}

	public class RenderRichTextFragment : RenderFragment
	{
		internal RenderRichTextFragment() : base(null) { }

		public RenderRichTextFragment(RenderRichText renderObject) : base(renderObject) { }
	}

	public class RenderBarCodeFragment : RenderFragment
	{
		internal RenderBarCodeFragment() : base(null) { }

		public RenderBarCodeFragment(RenderBarCode renderObject) : base(renderObject) { }
	}

	public class RenderLineFragment : RenderFragment
	{
		internal RenderLineFragment() : base(null) { }

		public RenderLineFragment(RenderLine renderObject) : base(renderObject) { }
	}

	public class RenderRectangleFragment : RenderFragment
	{
		internal RenderRectangleFragment() : base(null) { }

		public RenderRectangleFragment(RenderRectangle renderObject) : base(renderObject) { }
	}

	public class RenderRoundRectangleFragment : RenderRectangleFragment
	{
		internal RenderRoundRectangleFragment() { }

		public RenderRoundRectangleFragment(RenderRoundRectangle renderObject) : base(renderObject) { }
	}

	public class RenderC1PrintableFragment : RenderFragment
	{
		internal RenderC1PrintableFragment() : base(null) { }

		public RenderC1PrintableFragment(RenderC1Printable renderObject) : base(renderObject) { }
	}
}
