using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.FenleVel;
using C1.FenleVel.Export;
using C1.Win.FenleVel;
using Xunit;

namespace FenleVel.Tests
{
    /// <summary>The preview pane's views (outline, thumbnails), its scrolling by client pixels and its export options in a property grid.</summary>
    public class PreviewViewsTests
    {
        [Fact]
        public void DefaultProviderRowOfTheExportOptionsDoesNotExpandInAPropertyGrid()
        {
            var options = new ExportOptions();
            TypeConverter optionsConverter = TypeDescriptor.GetConverter(options);
            PropertyDescriptor row = optionsConverter.GetProperties(options)[0];
            Assert.Equal(typeof(ExportProvider), row.PropertyType);
            // A grid expands a row (and asks for its properties) only where its converter says it has properties.
            Assert.False(row.Converter.GetPropertiesSupported(null));
        }
    }
}
