using System.ComponentModel;

namespace C1.FenleVel
{
	/// <summary>
	/// An object that takes no space and is invisible.
	/// </summary>
	/// <remarks>
	/// <para>The class is used when there is a need in a <see cref="RenderObject"/> that does not actually generate any output.
	/// Most often that could be used to insert page/column/row breaks in certain places.</para>
	/// </remarks>
	public class RenderEmpty : RenderObject
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="T:C1.FenleVel.RenderEmpty"/> class.
		/// </summary>
		public RenderEmpty() : this((C1PrintDocument)null) { }

		/// <param name="width">Width</param>
		/// <param name="height">Height</param>
		/// <remarks>
		/// <para>All <see cref="RenderEmpty"/> objects have a size even when invisible.</para>
		/// <para>The <see cref="RenderEmpty(C1.FenleVel.Unit, C1.FenleVel.Unit)"/> constructor is used to create
		/// an empty <see cref="RenderObject"/> with specified <see cref="Unit">width and height</see>.</para>
		/// </remarks>
		public RenderEmpty(Unit width, Unit height)
			: this((C1PrintDocument)null)
		{
			// Width and Height default to Unit.Empty, so an explicit size is the only thing that
			// makes this object take space.
			Width = width;
			Height = height;
		}

		/// <param name="height">Height.</param>
		/// <remarks>
		/// <para>All <see cref="C1.FenleVel.RenderEmpty"/> objects have a size even when invisible.</para>
		/// <para>The <see cref="RenderEmpty(C1.FenleVel.Unit)"/> constructor is used to create
		/// an empty <see cref="RenderObject"/> with specified <see cref="Unit">height</see> and automatic width..</para>
		/// </remarks>
		public RenderEmpty(Unit height)
			: this((C1PrintDocument)null)
		{
			Height = height;
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderEmpty(C1PrintDocument document) : base(document)
		{ }

		/// <param name="brk">BreakEnum defining behavior of the <see cref="RenderEmpty"/> object as a breaking element in documents.</param>
		public RenderEmpty(BreakEnum brk) : this((C1PrintDocument)null)
		{
			// The break is set after the element, so the object's only effect is the break at its
			// position.
			BreakAfter = brk;
		}

		/// <exclude/>
		protected override RenderObject CreateSame()
		{
			return new RenderEmpty(Document);
		}

		/// <exclude/>
		internal override RenderFragment InternalBuildFragment()
		{
			RenderFragment rv = new RenderEmptyFragment(this);
			// Children are still processed so that any children of this object are laid out, even
			// though the object itself draws nothing.
			BuildMainFragmentProcessChildren(rv);
			return rv;
		}

		/// <exclude/>
		protected override Unit GetDefaultHeight()
		{
			// Unit.Empty for both dimensions overrides any parent-relative default. A
			// default-constructed instance therefore takes no space.
			return Unit.Empty;
		}

		/// <exclude/>
		protected override Unit GetDefaultWidth()
		{
			return Unit.Empty;
		}
	}
}
