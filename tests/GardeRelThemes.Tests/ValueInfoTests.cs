using System;
using System.Drawing;
using System.IO;
using C1.Win.Themes;
using GardeRel;
using GardeRel.Classes;
using Xunit;

// The value info the theme tree shows, with its names read as the library's (063).
public class ValueInfoTests
{
    [Fact]
    public void ValueInfoGivesTheLibrarysValueSourceAndReference()
    {
        MainFormStart.Start();
        ThemeHandler handler = new ThemeHandler();
        Assert.True(handler.OpenTheme(MainForm.Instance, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sea.c1theme"), false));
        var prop = (ColorProp)handler.Theme.Children.GetItemByPath(@"WinForms\Containers\BackColor");
        PropState state = ThemeValueInfo.Create(prop).ToPropState();
        Assert.Equal(ValueSource.Value, state.ValueSource);
        Assert.Equal(Color.Azure.ToArgb(), ((Color)state.Value).ToArgb());
        Assert.Null(state.Ref);

        // Linked to another colour, the property takes its value by reference.
        var target = handler.Theme.Children.GetItemByPath(@"GaldaZo\C1DbNavigator\Common\BackColor");
        Assert.True(handler.ChangeItemsReference(new ThemeItem[] { prop }, target));
        prop = (ColorProp)handler.Theme.Children.GetItemByPath(@"WinForms\Containers\BackColor");
        ThemeValueInfo info = ThemeValueInfo.Create(prop);
        Assert.Equal(RefType.Ref, info.RefType);
        state = info.ToPropState();
        Assert.Equal(ValueSource.Reference, state.ValueSource);
        Assert.Same(target, state.Ref);
    }
}
