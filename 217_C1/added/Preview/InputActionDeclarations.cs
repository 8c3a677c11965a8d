// The input actions the preview pane's event arguments carry (issue 22), declared from their callers until 217's own
// InputAction.cs and ActionHandlerBase.cs build with the engine (split from InputDeclarations.cs, U13b, so that each
// can be replaced on its own).
namespace C1.FenleVel
{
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
