// The input-field classes the preview pane's event arguments carry (issue 22), declared from their callers until
// 217's own InputAction.cs, ActionHandlerBase.cs and RenderInputBase.cs build with the engine (this engine lays out no
// input fields); moved here from PaneEngine.cs so that -p:EngineRestTrial=true can put 217's own in their place.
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

    /// <summary>What a user action on an input field does.</summary>
    public class InputAction
    {
        public InputAction(UserActionEnum userAction, ActionHandlerBase actionHandler)
        {
            UserAction = userAction;
            ActionHandler = actionHandler;
        }

        public UserActionEnum UserAction { get; private set; }

        public ActionHandlerBase ActionHandler { get; private set; }
    }

    /// <summary>The base of the handlers of input actions.</summary>
    public abstract class ActionHandlerBase
    {
    }
}
