using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Bunit;
using C1.Blazor.Core;
using Xunit;

// The licence state is per process: the tests that meet it run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Blazor.Tests
{
    public class CoreTests
    {
        [Fact]
        public void ActivityIndicatorRendersItsStyle()
        {
            using var ctx = new BunitContext();
            var cut = ctx.Render<C1ActivityIndicator>(p => p
                .Add(c => c.Class, "busy")
                .Add(c => c.Style, new C1Style { Width = 32, BackgroundColor = C1Color.Parse("rgb(255,0,0)") }));

            var img = cut.Find("img.busy");
            Assert.Equal("width:32px;background-color:#FF0000;", img.GetAttribute("style"));
            Assert.EndsWith("_content/C1.Blazor.Core/activity_indicator.gif", img.GetAttribute("src"));
        }

        [Fact]
        public void OrderedSetMergesAndSplitsRanges()
        {
            C1OrderedSet set = "1-3,7";
            set.Add(4);
            set.AddRange(9, 8);
            Assert.Equal("1,2,3,4,7,8,9", set.ToString());
            Assert.Equal(7, set.Count);
            Assert.Equal(7, set[4]);

            set.RemoveRange(2, 8);
            Assert.Equal(new[] { 1, 9 }, set.ToArray());
            Assert.False(C1OrderedSet.TryParse("1,1", out _));
        }

        [Fact]
        public void ColorsParseAndWriteCss()
        {
            Assert.Equal("#112233", C1Color.Parse("#123").ToString());
            Assert.Equal(C1Color.FromArgb(0x80, 255, 0, 0), C1Color.Parse("#80ff0000"));
            Assert.Equal("rgba(255,0,0,0.502)", C1Color.Parse("#80ff0000").ToString());
            Assert.Equal(C1Color.FromArgb(0, 0, 0, 0), C1Color.Parse("no colour"));
            Assert.Equal("#102030", C1Color.FromArgb(255, 16, 32, 48).ToHexString(false));
            Assert.Equal(C1Color.FromArgb(127, 255, 0, 0), C1Color.Parse(C1Color.FromArgb(127, 255, 0, 0).ToString()));
            Assert.Equal(C1Color.FromArgb(192, 255, 0, 0), C1Color.FromArgb(128, 255, 0, 0).BlendWithAlpha(C1Color.FromArgb(128, 255, 0, 0)));
        }

        [Fact]
        public void MalformedColorTextIsNoColor()
        {
            Assert.Equal(C1Color.FromArgb(0, 0, 0, 0), C1Color.Parse("#ggg"));
            Assert.False(C1Color.TryParse("rgb(red,0,0)", out _));
        }

        [Fact]
        public void StyleTextKeepsGradientsAndLengths()
        {
            Assert.Equal("background-image:url(http://x/a.png);", C1Style.Parse("background-image:url(http://x/a.png)").ToString());
            Assert.Equal("linear-gradient(to top,#FF0000,#0000FF)", C1StyleBackgroundImage.Parse("linear-gradient(to top, #f00, #00f)").ToString());
            Assert.Equal("radial-gradient(at 25% 1.5em,#FF0000,#0000FF)", C1StyleBackgroundImage.Parse("radial-gradient(at 25% 1.5em, #f00, #00f)").ToString());
            Assert.Equal("radial-gradient(circle at 100% 0,#FF0000,#0000FF)", C1StyleBackgroundImage.Parse("radial-gradient(circle at top right, #f00, #00f)").ToString());
            Assert.Equal("radial-gradient(circle,#FF0000,#0000FF)", C1StyleBackgroundImage.Parse("radial-gradient(circle, #f00, #00f)").ToString());

            var culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.Equal("1.5em", C1StyleLength.Parse("1.5em").ToString());
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        private class Source : INotifyPropertyChanged
        {
            private string _name;
            public event PropertyChangedEventHandler PropertyChanged;
            public string Name
            {
                get => _name;
                set { _name = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Name))); }
            }
        }

        private class Target : IDependencyObject
        {
            public static readonly DependencyProperty TextProperty = DependencyPropertyEx.Register<Target, string>("Text", "none");
        }

        [Fact]
        public void BindingFollowsSourceAndWritesBackTwoWay()
        {
            var source = new Source { Name = "a" };
            IDependencyObject target = new Target();
            Assert.Equal("none", target.GetValue(Target.TextProperty));

            target.SetBinding(Target.TextProperty, source, s => s.Name, mode: BindingMode.TwoWay);
            Assert.Equal("a", target.GetValue(Target.TextProperty));
            source.Name = "b";
            Assert.Equal("b", target.GetValue(Target.TextProperty));
            target.SetValue(Target.TextProperty, "c");
            Assert.Equal("c", source.Name);

            target.ClearValue(Target.TextProperty);
            source.Name = "d";
            Assert.Equal("none", target.GetValue(Target.TextProperty));

            // One-way: a new binding replaces the old one, and a local value ends it.
            var other = new Source { Name = "x" };
            target.SetBinding(Target.TextProperty, source, s => s.Name);
            target.SetBinding(Target.TextProperty, other, s => s.Name);
            source.Name = "e";
            Assert.Equal("x", target.GetValue(Target.TextProperty));
            target.SetValue(Target.TextProperty, "local");
            other.Name = "y";
            Assert.Equal("local", target.GetValue(Target.TextProperty));
        }
    }
}
