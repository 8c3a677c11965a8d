using System;
using Bunit;
using BlazorHost;
using BlazorHost.Components.Pages;
using C1.Blazor.DateTimeEditors;
using Xunit;

namespace Blazor.Tests
{
    public class DateTimeEditorsTests
    {
        // The date picker shows its value in its format; a typed date that parses becomes the value, and text that
        // doesn't brings the last accepted value back. (The controls redraw in batches, so each step waits for them.)
        [Fact]
        public void DatePickerShowsAndTakesTypedDates()
        {
            using var ctx = new BunitContext();
            DateTime? changed = null;
            var cut = ctx.Render<C1DatePicker>(p => p
                .Add(c => c.Format, "yyyy-MM-dd")
                .Add(c => c.Value, new DateTime(2026, 12, 24))
                .Add(c => c.OnValueChanged, (s, e) => changed = e.Value));
            Assert.Equal("2026-12-24", cut.Find("input").GetAttribute("value"));

            cut.Find("input").Input("2027-01-05");
            cut.Find("input").Change("2027-01-05");
            cut.WaitForAssertion(() => Assert.Equal(new DateTime(2027, 1, 5), cut.Instance.Value));
            Assert.Equal(new DateTime(2027, 1, 5), changed);

            cut.Find("input").Input("no date");
            cut.WaitForAssertion(() => Assert.Equal("no date", cut.Find("input").GetAttribute("value")));
            cut.Find("input").Change("no date");
            cut.WaitForAssertion(() => Assert.Equal("2027-01-05", cut.Find("input").GetAttribute("value")));
            Assert.Equal(new DateTime(2027, 1, 5), cut.Instance.Value);
        }

        // A typed date past MaxDate is refused; text that doesn't parse after it brings back the last date
        // accepted before it (the refused date is no date to go back to).
        [Fact]
        public void TextAfterRefusedDateBringsBackLastAcceptedDate()
        {
            using var ctx = new BunitContext();
            Check(ctx.Render<C1DatePicker>(p => p.Add(c => c.Format, "yyyy-MM-dd").Add(c => c.MaxDate, new DateTime(2026, 12, 31))));
            Check(ctx.Render<C1DateTimePicker>(p => p.Add(c => c.Format, "yyyy-MM-dd").Add(c => c.MaxDate, new DateTime(2026, 12, 31))));

            static void Check<T>(IRenderedComponent<T> cut) where T : C1DateTimeBase<DateTime?>
            {
                foreach (var text in new[] { "2026-12-20", "2027-01-05", "no date" })
                {
                    cut.Find("input").Input(text);
                    cut.Find("input").Change(text);
                }
                cut.WaitForAssertion(() => Assert.Equal("2026-12-20", cut.Find("input").GetAttribute("value")));
                Assert.Equal(new DateTime(2026, 12, 20), cut.Instance.Value);
            }
        }

        // A range built with the public constructor keeps its dates when given to the picker, and a range typed
        // into the picker is reported as its new value.
        [Fact]
        public void DateRangePickerTakesBuiltAndTypedRanges()
        {
            using var ctx = new BunitContext();
            DateRange? changed = null;
            var range = new DateRange { Start = new DateTime(2026, 12, 1), End = new DateTime(2026, 12, 24) };
            var cut = ctx.Render<C1DateRangePicker>(p => p
                .Add(c => c.Format, "yyyy-MM-dd")
                .Add(c => c.Value, range)
                .Add(c => c.OnValueChanged, (s, e) => changed = e.Value));
            Assert.Equal("2026-12-01 - 2026-12-24", cut.Find("input").GetAttribute("value"));

            cut.Find("input").Input("2027-01-05 - 2027-01-09");
            cut.WaitForAssertion(() => Assert.Equal(new DateTime(2027, 1, 9), changed?.End));
            Assert.Equal(new DateTime(2027, 1, 5), changed!.Start);
        }

        // The drop-down button opens the calendar, which refuses its licence; the host page shows the refusal.
        [Fact]
        public void OpeningTheCalendarShowsLicenceMessage()
        {
            using var ctx = new BunitContext();
            ctx.Services.AddLicenceRefusalActivator();
            var cut = ctx.Render<DateTimeEditorsPage>();
            Assert.Equal("2026-12-24", cut.Find("input").GetAttribute("value"));
            cut.Find("button.c1-dropdown-button").Click();
            cut.WaitForAssertion(() => Assert.Equal("The VelteNor license key is invalid or missing.", cut.Find("p.licence-error").TextContent));
        }
    }
}
