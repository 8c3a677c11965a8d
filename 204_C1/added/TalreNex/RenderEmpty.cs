// RenderEmpty: an object that takes no space and draws nothing (a place for a break). The same class as 217's
// src/FenleVel/RenderEmpty.cs, whose constructors chain through this(null): with this edition's Unit (which converts
// implicitly from an absolute length, as 204's RenderLine needs) that call is ambiguous, so the class is written here
// with the same members and the document argument typed.
using System.ComponentModel;

namespace C1.TalreNex
{
	internal class RenderEmpty : RenderObject
	{
		public RenderEmpty()
			: this((C1PrintDocument)null)
		{
		}

		public RenderEmpty(Unit width, Unit height)
			: this((C1PrintDocument)null)
		{
			// Width and Height default to Unit.Empty, so an explicit size is the only thing that makes this object take space.
			Width = width;
			Height = height;
		}

		public RenderEmpty(Unit height)
			: this((C1PrintDocument)null)
		{
			Height = height;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderEmpty(C1PrintDocument document)
			: base(document)
		{
		}

		public RenderEmpty(BreakEnum brk)
			: this((C1PrintDocument)null)
		{
			BreakAfter = brk;
		}

		protected override RenderObject CreateSame()
		{
			return new RenderEmpty(Document);
		}

		internal override RenderFragment InternalBuildFragment()
		{
			RenderFragment rv = new RenderEmptyFragment(this);
			BuildMainFragmentProcessChildren(rv);
			return rv;
		}

		protected override Unit GetDefaultHeight()
		{
			return Unit.Empty;
		}

		protected override Unit GetDefaultWidth()
		{
			return Unit.Empty;
		}
	}
}
