using System;
using System.Globalization;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using C1.Win.Input;
using Xunit;

/// <summary>The numeric editor and the masked text box, typed into as a user does.</summary>
public class NumericMaskedTests
{
    public NumericMaskedTests()
    {
        Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo("en-US");
    }

    /// <summary>Presses the keys of the text on the control's editor, as typing does.</summary>
    private static void Type(Control control, string text)
    {
        var editor = control.Controls[0];
        var onKeyPress = typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance);
        foreach (var ch in text)
            onKeyPress.Invoke(editor, new object[] { new KeyPressEventArgs(ch) });
    }

    private static Form Show(Control control)
    {
        var form = new Form { ShowInTaskbar = false };
        control.SetBounds(10, 10, 160, 24);
        form.Controls.Add(control);
        form.Show();
        control.Controls[0].Focus();
        Application.DoEvents();
        return form;
    }

    [Fact]
    public void NumericEdit_TypedValueIsShownInDisplayFormat()
    {
        var num = Controls.Create(() => new C1NumericEdit());
        using (var form = Show(num))
        {
            num.DisplayFormat.FormatType = FormatType.StandardNumber;
            num.Controls[0].Focus();
            Application.DoEvents();
            num.SelectAll();
            Type(num, "1234.5");
            // Read while editing, the value is the typed one, and ending the edit still reports it.
            Assert.Equal(1234.5m, num.Value);
            int changes = 0;
            num.ValueChanged += (s, e) => changes++;
            Assert.True(num.UpdateValueWithCurrentText());
            Assert.Equal(1234.5m, num.Value);
            Assert.Equal(1, changes);
            // Leaving the editor ends editing: the value is shown in the display format.
            var next = new Button();
            form.Controls.Add(next);
            next.Focus();
            Application.DoEvents();
            Assert.Equal("1,234.50", num.Text);
        }
    }

    [Fact]
    public void NumericEdit_SeparatorTypedAmidGroupedDigits_SplitsAtTheCaret()
    {
        var num = Controls.Create(() => new C1NumericEdit());
        num.EditFormat.FormatType = FormatType.StandardNumber;
        using (var form = Show(num))
        {
            num.SelectAll();
            Type(num, "12345");
            Assert.Equal("12,345", num.Text);
            // The caret stands after "12,3": the two digits to its right become the decimals.
            num.Select(4, 0);
            Type(num, ".");
            Assert.True(num.UpdateValueWithCurrentText());
            Assert.Equal(123.45m, num.Value);
        }
    }

    [Fact]
    public void NumericEdit_SpinButtonsStepTheValue()
    {
        using (var num = Controls.Create(() => new C1NumericEdit()))
        {
            num.Value = 10m;
            num.Increment = 2.5m;
            int clicks = 0;
            num.UpDownButtonClick += (s, e) => clicks++;
            var click = typeof(C1.Win.Input.Base.C1TextBoxBase).GetMethod("OnUpDownButtonClick", BindingFlags.NonPublic | BindingFlags.Instance);
            click.Invoke(num, new object[] { new UpDownButtonClickEventArgs(1) });
            Assert.Equal(12.5m, num.Value);
            click.Invoke(num, new object[] { new UpDownButtonClickEventArgs(-1) });
            click.Invoke(num, new object[] { new UpDownButtonClickEventArgs(-1) });
            Assert.Equal(7.5m, num.Value);
            Assert.Equal(3, clicks);
        }
    }

    [Fact]
    public void NumericEdit_NonNumberIsRefusedAsItsErrorActionSays()
    {
        var num = Controls.Create(() => new C1NumericEdit());
        using (var form = Show(num))
        {
            num.ErrorInfo.ShowErrorMessage = false;
            num.ErrorInfo.BeepOnError = false;
            num.SelectAll();
            Type(num, "4x2");
            Assert.Equal("42", num.Text);
        }

        // Out of editing a text is parsed as it stands, and a non-number is refused as the error action says.
        using (num = Controls.Create(() => new C1NumericEdit()))
        {
            num.ErrorInfo.ShowErrorMessage = false;
            num.ErrorInfo.BeepOnError = false;
            num.ErrorInfo.ErrorAction = ErrorAction.ThrowException;
            Assert.Throws<ValidationException>(() => num.Text = "abc");

            num.ErrorInfo.ErrorAction = ErrorAction.SetValueOnError;
            num.ErrorInfo.ValueOnError = -1m;
            num.Text = "xyz";
            Assert.Equal(-1m, num.Value);
        }
    }

    [Fact]
    public void MaskedTextBox_TypedCharactersFillThePhoneMask_WrongOneIsRejected()
    {
        var box = Controls.Create(() => new C1MaskedTextBox());
        box.MaskInfo.EditMask = "(999) 000-0000";
        using (var form = Show(box))
        {
            int invalid = 0;
            box.InvalidInput += (s, e) => invalid++;
            box.Select(0, 0);
            Type(box, "555a1234567");
            Assert.Equal(1, invalid);
            Assert.Equal("(555) 123-4567", box.Text);
            Assert.True(box.UpdateValueWithCurrentText());
            Assert.Equal("(555) 123-4567", box.Value);
        }
    }

    [Fact]
    public void NumericEdit_ShowsItsSpinButtonsBesideTheText()
    {
        var num = Controls.Create(() => new C1NumericEdit());
        var text = Controls.Create(() => new C1TextBox());
        using (var form = Show(num))
        {
            text.SetBounds(10, 40, 160, 24);
            form.Controls.Add(text);
            Application.DoEvents();
            // The default alignment stacks the up and down buttons at the right of the text.
            Assert.True(num.Controls[0].Width <= text.Controls[0].Width - 10,
                "numeric editor " + num.Controls[0].Width + ", text box editor " + text.Controls[0].Width);
        }
    }

    [Fact]
    public void NumericEdit_DecimalValidation_RefusedNumberTakesTheValueOnError()
    {
        using (var num = Controls.Create(() => new C1NumericEdit()))
        {
            num.DataType = typeof(int);
            num.PostValidation.Validation = PostValidationType.Decimal;
            num.ErrorInfo.ShowErrorMessage = false;
            num.ErrorInfo.BeepOnError = false;
            num.PostValidated += (s, e) =>
            {
                if ((int)e.Value > 255)
                {
                    e.Succeeded = false;
                    e.ErrorInfo.ValueOnError = 255;
                    e.ErrorInfo.ErrorAction = ErrorAction.ValueOnError;
                }
            };
            num.Text = "100";
            Assert.Equal(100, num.Value);
            num.Text = "300";
            Assert.Equal(255, num.Value);
        }
    }
}
