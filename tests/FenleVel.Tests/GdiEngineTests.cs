using System;
using System.Drawing;
using System.Windows.Forms;
using C1.FenleVel;
using C1.FenleVel.FontProcessing;
using C1.FenleVel.Forms;
using Xunit;

namespace FenleVel.Tests
{
    /// <summary>
    /// The engine's own GDI layer (217's GraphicsUtils, FontHandleCache), the input controls built on it
    /// (ScalableCheckBox) and the tags dialog (TagsInputForm).
    /// </summary>
    public class GdiEngineTests
    {
        [Fact]
        public void ScreenResolutionIsReadAsANumber()
        {
            // The physical resolution is the screen's pixels over its millimetres; where the device caps of the screen
            // answered 0 (Mono), it came out NaN.
            Assert.False(float.IsNaN(GraphicsUtils.RealDpiX) || float.IsInfinity(GraphicsUtils.RealDpiX));
            Assert.True(GraphicsUtils.RealDpiY > 0);
        }

        [Fact]
        public void FontHandlesAreSharedAcrossFullTurns()
        {
            using (var font = new Font("Arial", 12f))
            {
                FontHandle turned = FontHandleCache.GetFont(font, "Arial", 1, 370f, TextPositionEnum.Normal, false, 96f, 96f, false);
                FontHandle same = FontHandleCache.GetFont(font, "Arial", 1, 10f, TextPositionEnum.Normal, false, 96f, 96f, false);
                FontHandle other = FontHandleCache.GetFont(font, "Arial", 1, 20f, TextPositionEnum.Normal, false, 96f, 96f, false);

                Assert.Same(turned, same);
                Assert.NotSame(turned, other);
                Assert.Equal(10f, turned.FontAngle);
            }
        }

        [Fact]
        public void CheckBoxClickReportsItsValueUnlessReadOnly()
        {
            using (var box = new ClickedCheckBox())
            {
                int changes = 0;
                box.ValueChanged += (s, e) => changes++;

                box.Click();
                Assert.Equal(true, ((IValueProvider)box).Value);
                Assert.Equal(1, changes);

                box.ReadOnly = true;
                box.Click();
                Assert.Equal(true, ((IValueProvider)box).Value);
                Assert.Equal(1, changes);
            }
        }

        [Fact]
        public void TagsDialogTakesTheValuesEnteredAndRefusesOnesNotOfTheTagsType()
        {
            var doc = new C1PrintDocument();
            var count = new Tag("Count", 1, typeof(int)) { ShowInDialog = true, Description = "Copies" };
            doc.Tags.Add(count);
            Color refusedColor = Color.Empty, acceptedColor = Color.Empty;
            bool accepted;
            using (var form = new TagsInputForm())
            {
                form.Shown += (s, e) =>
                {
                    TextBox box = FindAll<TextBox>(form)[0];
                    Label label = FindAll<Label>(form).Find(l => l.Text == "Copies");
                    Button ok = FindAll<Button>(form).Find(b => b.Name == "btnOk");
                    var leave = typeof(Control).GetMethod("OnLeave", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                    box.Text = "many";
                    leave.Invoke(box, new object[] { EventArgs.Empty });
                    refusedColor = label.ForeColor;
                    box.Text = "12";
                    leave.Invoke(box, new object[] { EventArgs.Empty });
                    acceptedColor = label.ForeColor;
                    ok.PerformClick();
                };
                accepted = form.EditTags(doc);
            }
            Assert.Equal(Color.Red, refusedColor);
            Assert.Equal(SystemColors.ControlText, acceptedColor);
            Assert.True(accepted);
            Assert.Equal(12, count.Value);
        }

        static System.Collections.Generic.List<T> FindAll<T>(Control parent) where T : Control
        {
            var found = new System.Collections.Generic.List<T>();
            foreach (Control child in parent.Controls)
            {
                if (child is T)
                    found.Add((T)child);
                found.AddRange(FindAll<T>(child));
            }
            return found;
        }

        /// <summary>A check box clicked from code, as a mouse click reaches it.</summary>
        class ClickedCheckBox : ScalableCheckBox
        {
            public void Click()
            {
                OnClick(EventArgs.Empty);
            }
        }
    }
}
