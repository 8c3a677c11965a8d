// What 217's own input classes (InputAction, ActionHandlerBase, RenderInputBase) name and the engine lacks,
// written from their callers: a class marked for partial serialization (its attribute without the serializable
// flag: such a class is serializable).
namespace C1.FenleVel.Serialization
{
	partial class C1ClassSerializationAttribute
	{
		private bool _partialSerializationSupported;

		/// <summary>A serializable class (used with <see cref="PartialSerializationSupported"/>).</summary>
		public C1ClassSerializationAttribute()
			: this(true)
		{
		}

		/// <summary>Whether an object of the class may be stored in part (only what differs from its defaults).</summary>
		public bool PartialSerializationSupported
		{
			get { return _partialSerializationSupported; }
			set { _partialSerializationSupported = value; }
		}
	}
}
