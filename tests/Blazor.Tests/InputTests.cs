using Bunit;
using C1.Blazor.Input;
using Xunit;

namespace Blazor.Tests
{
    public class InputTests
    {
        // A typed number is kept within Max, the spin buttons step the value, and text that is no number brings the
        // value back. (The controls redraw in batches, so each step waits for them.)
        [Fact]
        public void NumericBoxTakesTypedNumbersWithinLimitsAndSteps()
        {
            using var ctx = new BunitContext();
            object reported = null;
            var cut = ctx.Render<C1NumericBox<double?>>(p => p
                .Add(c => c.Value, 5)
                .Add(c => c.Max, 10)
                .Add(c => c.Step, 2)
                .Add(c => c.ButtonDisplayMode, ButtonDisplayMode.SpinButton)
                .Add(c => c.OnValueChanged, (s, e) => reported = e.Value));
            Assert.Equal("5", cut.Find("input").GetAttribute("value"));

            cut.Find("input").Change("12");
            cut.WaitForAssertion(() => Assert.Equal(10, cut.Instance.Value));
            Assert.Equal(10d, reported);

            cut.Find("button.c1-numericbox-down").Click();
            cut.WaitForAssertion(() => Assert.Equal("8", cut.Find("input").GetAttribute("value")));

            cut.Find("input").Input("abc");
            cut.WaitForAssertion(() => Assert.Equal("abc", cut.Find("input").GetAttribute("value")));
            cut.Find("input").Change("abc");
            cut.WaitForAssertion(() => Assert.Equal("8", cut.Find("input").GetAttribute("value")));
            Assert.Equal(8, cut.Instance.Value);
        }
    }
}
