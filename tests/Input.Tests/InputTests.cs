using System;
using System.Collections;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using C1.Win.Input;
using Xunit;

public class InputTests
{
    public InputTests()
    {
        Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo("en-US");
    }

    [Fact]
    public void TextBox_ShowsValueInItsFormat()
    {
        using (var tb = Controls.Create(() => new C1TextBox()))
        {
            tb.DataType = typeof(decimal);
            tb.FormatType = FormatType.Currency;
            tb.Value = 1234.5m;
            Assert.Equal("$1,234.50", tb.Text);
            Assert.Equal(1234.5m, tb.Value);
        }
    }

    [Fact]
    public void TextBox_IntegerFormatRoundsADecimalValue()
    {
        using (var tb = Controls.Create(() => new C1TextBox()))
        {
            tb.DataType = typeof(decimal);
            tb.FormatType = FormatType.Integer;
            tb.Value = 1234.6m;
            Assert.Equal("1235", tb.Text);
        }
    }

    [Fact]
    public void TextBox_AsEmbeddedEditor_TakesHostValueAndColors()
    {
        using (var tb = Controls.Create(() => new C1TextBox()))
        {
            IInputEditor editor = tb;
            editor.Initialize("abc", new Hashtable { { "BackColor", System.Drawing.Color.Yellow } });
            Assert.Equal("abc", editor.GetValue());
            Assert.Equal(System.Drawing.Color.Yellow, tb.Styles.Default.BackColor);
            Assert.True(((IEmbeddedEditor)tb).HandleFinishEdit(new KeyEventArgs(Keys.Return)));
        }
    }

    [Fact]
    public void Label_ShowsValueInCustomFormat()
    {
        using (var label = Controls.Create(() => new C1Label()))
        {
            label.DataType = typeof(DateTime);
            label.FormatType = FormatType.CustomFormat;
            label.CustomFormat = "yyyy-MM-dd";
            label.Value = new DateTime(2024, 5, 17);
            Assert.Equal("2024-05-17", label.Text);
        }
    }

    [Fact]
    public void Button_PerformClick_RaisesClick()
    {
        using (var button = Controls.Create(() => new C1Button()))
        {
            int clicks = 0;
            button.Click += (s, e) => clicks++;
            button.PerformClick();
            Assert.Equal(1, clicks);
        }
    }

    /// <summary>A check box the test presses keys on, as the user does.</summary>
    private class KeyCheckBox : C1CheckBox
    {
        public void Press(Keys key)
        {
            OnKeyDown(new KeyEventArgs(key));
            OnKeyUp(new KeyEventArgs(key));
        }
    }

    [Fact]
    public void CheckBox_SpaceKey_TogglesCheckState()
    {
        using (var check = Controls.Create(() => new KeyCheckBox()))
        {
            int changes = 0;
            check.CheckedChanged += (s, e) => changes++;
            check.Press(Keys.Space);
            Assert.True(check.Checked);
            check.Press(Keys.Space);
            Assert.False(check.Checked);
            Assert.Equal(2, changes);
        }
    }

    [Fact]
    public void CheckBox_BoolValueFollowsAnInvertedTranslation()
    {
        using (var check = Controls.Create(() => new C1CheckBox()))
        {
            check.TranslateValues.Checked = false;
            check.TranslateValues.Unchecked = true;
            check.Value = true;
            Assert.Equal(CheckState.Unchecked, check.CheckState);
            check.Value = false;
            Assert.Equal(CheckState.Checked, check.CheckState);
        }
    }

    [Fact]
    public void RangeSlider_NewMinimumOrMaximumPullsBothValuesIntoTheRange()
    {
        using (var slider = Controls.Create(() => new C1RangeSlider()))
        {
            slider.LowerValue = 10;
            slider.UpperValue = 20;
            slider.Minimum = 50;
            Assert.Equal(50, slider.LowerValue);
            Assert.Equal(50, slider.UpperValue);

            slider.Minimum = 0;
            slider.UpperValue = 90;
            slider.LowerValue = 80;
            slider.Maximum = 60;
            Assert.Equal(60, slider.LowerValue);
            Assert.Equal(60, slider.UpperValue);
        }
    }
}
