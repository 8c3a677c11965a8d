using System.Drawing;
using System.Windows.Forms;
using C1.Chart;
using C1.Win.Chart.Interaction;
using Xunit;

public class RangeSliderTests
{
    class Slider : C1RangeSlider
    {
        public void Press(Keys key)
        {
            OnKeyDown(new KeyEventArgs(key));
        }
    }

    [Fact]
    public void TabbingInFocusesTheLowerThumbForTheArrowKeys()
    {
        using (var form = new Form { ClientSize = new Size(300, 100) })
        {
            var button = new Button { Location = new Point(0, 0), TabIndex = 0 };
            var slider = new Slider { Location = new Point(0, 40), Size = new Size(300, 30), TabIndex = 1, LowerValue = 10, UpperValue = 90 };
            form.Controls.Add(button);
            form.Controls.Add(slider);
            form.Show();
            button.Focus();
            Application.DoEvents();
            form.SelectNextControl(button, true, true, true, true);
            Application.DoEvents();
            Assert.True(slider.Focused);
            slider.Press(Keys.Right);
            Assert.Equal(10.1, slider.LowerValue, 6);
            Assert.Equal(90, slider.UpperValue);
        }
    }
}
