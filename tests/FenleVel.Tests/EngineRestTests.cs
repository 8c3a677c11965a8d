using System;
using System.Drawing;
using C1.FenleVel;
using Xunit;

namespace FenleVel.Tests
{
    /// <summary>
    /// The engine's own files: the calculated values' table and the embedded fonts' collection.
    /// </summary>
    public class EngineRestTests
    {
        [Fact]
        public void ClearingDataIndependentValuesKeepsTheDataDependentOnes()
        {
            var table = new CalculatedValuesHashtable();
            table.SetPropValue(3, "fixed", false);
            table.SetPropValue(5, "from data", true);
            table.SetPropValue(7, 42, false);

            table.ClearDataIndependentValues();

            Assert.Equal(new[] { 5 }, table.Keys);
            Assert.Equal(new object[] { "from data" }, table.Values);
        }

        [Fact]
        public void ADeletedKeyForgetsItsDataDependentMark()
        {
            var table = new CalculatedValuesHashtable();
            table.SetPropValue(9, "from data", true);
            table.DeletePropValue(9);
            table.SetPropValue(9, "fixed");

            Assert.False(table.IsDataDependent(9));
        }

        [Fact]
        public void Key64HasItsOwnFlagsApartFromKey0()
        {
            var table = new CalculatedValuesHashtable();
            table.SetPropValue(0, "fixed", false);
            table.SetPropValue(64, "from data", true);
            Assert.False(table.IsDataDependent(0));

            table.DeletePropValue(64);
            Assert.True(table.IsPropExists(0));
            Assert.False(table.IsPropExists(64));
        }

        [Fact]
        public void AFontOfNoEmbeddedFaceIsBuiltFromItsDescription()
        {
            var fonts = new EmbeddedFontCollection();
            using (Font font = fonts.BuildFont("Arial, 12pt, style=Bold, Italic", null, null))
            {
                Assert.Equal(12f, font.Size);
                Assert.Equal(GraphicsUnit.Point, font.Unit);
                Assert.Equal(FontStyle.Bold | FontStyle.Italic, font.Style);
            }
        }

        [Fact]
        public void ABoldItalicFaceFallsBackToBoldThenRegular()
        {
            var fonts = new EmbeddedFontCollection();
            fonts.Add(new EmbeddedFont { FontName = "Face", Bold = false, Italic = false });
            fonts.Add(new EmbeddedFont { FontName = "Face", Bold = true, Italic = false });

            Assert.True(fonts.FindBestMatch("Face", int.MinValue, FontStyle.Bold | FontStyle.Italic).Bold);
            Assert.False(fonts.FindBestMatch("Face", int.MinValue, FontStyle.Italic).Bold);
            Assert.Null(fonts.FindBestMatch("Other", int.MinValue, FontStyle.Regular));
        }

        [Fact]
        public void TheSameFaceIsNotAddedTwiceAndFacesWithoutDataAreDropped()
        {
            var fonts = new EmbeddedFontCollection();
            fonts.Add(new EmbeddedFont { FontName = "Face", FontData = new byte[] { 1 } });
            fonts.Add(new EmbeddedFont { FontName = "Face", Italic = true });

            var e = Assert.Throws<Exception>(() => fonts.Add(new EmbeddedFont { FontName = "Face" }));
            Assert.Contains("[Face]", e.Message);

            fonts.RemoveFontsWithoutFontData();
            Assert.Equal(1, fonts.Count);
            Assert.False(fonts[0].Italic);
        }
    }
}
