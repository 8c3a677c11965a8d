// The input-field classes the preview pane's event arguments carry (issue 22), declared from their callers until
// 217's own RenderInputBase.cs builds with the engine (this engine lays out no input fields; InputAction and
// ActionHandlerBase are declared in InputActionDeclarations.cs); moved here from PaneEngine.cs so that -p:EngineRestTrial=true can put 217's own in their place.
namespace C1.FenleVel
{
    /// <summary>The base of the input fields a document's user acts on (this engine lays out none).</summary>
    public abstract class RenderInputBase : RenderObject
    {
    }

    /// <summary>The fragment of an input field on a page.</summary>
    public abstract class RenderInputFragment : RenderFragment
    {
        protected RenderInputFragment(RenderInputBase renderObject)
            : base(renderObject)
        {
        }
    }
}
