// The table of contents item's and vertical text's fragments, which 217's NativeSerializer registers: they are 217's own
// src/FenleVel/C1PrintDocument.Fragments.cs, which is still out of the build (on the full engine's paragraph text model;
// -p:DocumentRestTrial=true compiles it and leaves these out). Here they are their objects' boxes, with the bases and
// constructors that file gives them (issue 22, W3).
namespace C1.FenleVel
{
	public class RenderTocItemFragment : RenderParagraphFragment
	{
		internal RenderTocItemFragment() { }

		internal RenderTocItemFragment(RenderObject ro) : base(ro) { }
	}

	public class RenderVerticalTextFragment : RenderTextFragment
	{
		internal RenderVerticalTextFragment() { }

		internal RenderVerticalTextFragment(RenderObject ro) : base(ro, ro is RenderText ? ((RenderText)ro).Text : null) { }
	}

	public class RenderVerticalParagraphFragment : RenderParagraphFragment
	{
		internal RenderVerticalParagraphFragment() { }

		internal RenderVerticalParagraphFragment(RenderObject ro) : base(ro) { }
	}
}
