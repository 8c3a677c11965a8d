using System;
using System.Globalization;
using System.Windows.Forms;
using C1.Win.Calendar;
using C1.Win.Input;
using Xunit;

public class DateEditTests
{
    // A value set shows in the text in the editor's culture; a typed text is parsed back into the value.
    [Fact]
    public void ValueAndTextFollowEachOther()
    {
        var edit = Controls.Create(() => new C1DateEdit());
        var form = new Form { ShowInTaskbar = false };
        // Another box holds the focus: a date edit holding it edits its date field by field and keeps it whatever text is set.
        form.Controls.Add(new TextBox());
        form.Controls.Add(edit);
        form.Show();
        edit.CultureInfo = CultureInfo.InvariantCulture;
        edit.FormatType = FormatType.ShortDate;

        edit.Value = new DateTime(2024, 3, 15);
        Assert.Equal("03/15/2024", edit.Text);

        edit.Text = "12/01/2023";
        Assert.Equal(ErrorReason.None, edit.ParseContent(out object parsed, edit.ErrorInfo));
        Assert.Equal(new DateTime(2023, 12, 1), parsed);
        form.Close();
    }
}
