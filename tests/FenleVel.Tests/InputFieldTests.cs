using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.FenleVel;
using Xunit;

namespace FenleVel.Tests
{
    /// <summary>The engine's own input fields (RenderInputBase and its button) and line definition (217's LineDef).</summary>
    public class InputFieldTests
    {
        [Fact]
        public void AnInputButtonIsLaidOutAtItsControlsSizeAboveWhatFollows()
        {
            var doc = new C1PrintDocument();
            var button = new RenderInputButton("Print") { Width = Unit.Auto };
            doc.Body.Children.Add(button);
            doc.Body.Children.Add(new RenderText("after"));

            Page page = doc.Pages[0];
            var field = Assert.IsType<RenderInputFragment>(page.Items[0].Fragment);
            Assert.Same(button, field.RenderInput);
            Assert.InRange(field.Width, 1f, page.Size.Width / 2);
            Assert.True(field.Height > 0);
            Assert.Equal(page.Items[0].Location.Y + field.Height, page.Items[1].Location.Y, 2);
        }

        [Fact]
        public void AnInputFieldRefusesToBeSplit()
        {
            var button = new RenderInputButton("OK");

            Assert.Throws<ArgumentException>(() => button.SplitVertBehavior = SplitBehaviorEnum.SplitIfNeeded);
            Assert.Throws<ArgumentException>(() => button.SplitHorzBehavior = SplitBehaviorEnum.SplitIfLarge);
            Assert.Equal(SplitBehaviorEnum.Never, button.SplitVertBehavior);
        }

        [Fact]
        public void ALineWithBackColourAndDashPatternIsReadBackFromItsText()
        {
            var line = new LineDef(new Unit("2pt"), Color.Red, Color.Yellow, new[] { 3f, 1.5f });

            LineDef back = LineDef.Parse(line.ToString(), true);

            Assert.Equal(line, back);
            Assert.Equal(DashStyle.Custom, back.DashStyle);
            Assert.Equal(Color.Yellow, back.BackColor);
            Assert.Null(LineDef.Parse("2pt", false));
        }
    }
}
