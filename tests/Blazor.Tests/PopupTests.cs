using Bunit;
using C1.Blazor.Input;
using Microsoft.AspNetCore.Components;
using Xunit;

namespace Blazor.Tests
{
    public class PopupTests
    {
        // The page script reports the triggers on the target (here as a menu item's sub-menu has them): a click opens
        // the popup and a second click leaves it open, while a focus on the target, a close trigger, closes it.
        [Fact]
        public void TargetTriggersOpenAndClosePopup()
        {
            using var ctx = new BunitContext();
            var init = ctx.JSInterop.SetupVoid(i => i.Identifier == "C1Popup.init");
            var cut = ctx.Render<C1Popup>(p => p
                .Add(c => c.Target, "item-1")
                .Add(c => c.OpenTrigger, PopupTrigger.Click | PopupTrigger.GotFocus | PopupTrigger.KeyboardClick)
                .Add(c => c.CloseTrigger, PopupTrigger.GotFocus | PopupTrigger.KeyboardClick)
                .Add(c => c.PopupContent, (RenderFragment)(b => b.AddMarkupContent(0, "<span class=\"sub\">Sub</span>"))));

            var call = init.VerifyInvoke("C1Popup.init");
            Assert.Equal("item-1", call.Arguments[1]);
            Assert.Equal((int)(PopupTrigger.Click | PopupTrigger.GotFocus | PopupTrigger.KeyboardClick), call.Arguments[3]);
            Assert.Empty(cut.FindAll("span.sub"));

            cut.InvokeAsync(() => cut.Instance.OnTargetTrigger((int)PopupTrigger.Click));
            cut.WaitForAssertion(() => Assert.Single(cut.FindAll("span.sub")));
            cut.InvokeAsync(() => cut.Instance.OnTargetTrigger((int)PopupTrigger.Click));
            Assert.True(cut.Instance.IsOpened());
            cut.InvokeAsync(() => cut.Instance.OnTargetTrigger((int)PopupTrigger.GotFocus));
            cut.WaitForAssertion(() => Assert.Empty(cut.FindAll("span.sub")));
        }
    }
}
