/*
 * Keyboard navigation step: every move, submit and reset returns a SlotMove, so callers replace
 * their current step with the result.
 */
using C1.Blazor.Calendar;

namespace C1.Blazor.Calendar
{
    abstract class SlotMove
    {
        public abstract SlotMove MoveLeft();
        public abstract SlotMove MoveRight();
        public abstract SlotMove MoveUp();
        public abstract SlotMove MoveDown();
        public abstract SlotMove Submit(Microsoft.AspNetCore.Components.Web.KeyboardEventArgs e);
        public abstract SlotMove Reset();
    }
}
