using System.Drawing;
using System.IO;
using C1.FenleVel;
using Xunit;

namespace FenleVel.Tests
{
    /// <summary>217's full document class (C1PrintDocument.cs, .PublicMembers.cs): its options, loading and init.</summary>
    public class FullDocumentTests
    {
        [Fact]
        public void ScriptingOptionsReadBackFromC1db()
        {
            var doc = new C1PrintDocument();
            doc.Body.Children.Add(new RenderText("Orders"));
            doc.ScriptingOptions.Namespaces.Add("System.Data");
            doc.ScriptingOptions.ExternalAssemblies.Add("System.Data.dll");
            var stream = new MemoryStream();
            doc.Save(stream, C1DocumentFormatEnum.C1db);
            stream.Position = 0;

            var loaded = new C1PrintDocument();
            loaded.ScriptingOptions.Namespaces.Add("before");
            loaded.Load(stream, C1DocumentFormatEnum.C1db);

            Assert.Equal(new[] { "System.Data" }, System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Cast<string>(loaded.ScriptingOptions.Namespaces)));
            Assert.Equal("System.Data.dll", loaded.ScriptingOptions.ExternalAssemblies[0]);
        }

        [Fact]
        public void LoadingIntoAGeneratedDocumentShowsTheLoadedPages()
        {
            var saved = new C1PrintDocument();
            saved.Body.Children.Add(new RenderText("second"));
            var stream = new MemoryStream();
            saved.Save(stream, C1DocumentFormatEnum.C1db);
            stream.Position = 0;
            var doc = new C1PrintDocument();
            doc.Body.Children.Add(new RenderText("first"));
            Assert.Contains("first", doc.Pages[0].GetText());

            doc.Load(stream, C1DocumentFormatEnum.C1db);

            Assert.Contains("second", doc.Pages[0].GetText());
            Assert.DoesNotContain("first", doc.Pages[0].GetText());
        }

        [Fact]
        public void CreationDeviceSetDuringInitIsKeptAfterEndInit()
        {
            var doc = new C1PrintDocument();
            var init = (System.ComponentModel.ISupportInitialize)doc;
            init.BeginInit();
            doc.CreationDevice = MeasurementDeviceEnum.Screen;
            init.EndInit();

            Assert.Equal(MeasurementDeviceEnum.Screen, doc.CreationDevice);
            Assert.Equal(MeasurementDeviceEnum.Screen, doc.ActualCreationDevice);
        }

        [Fact]
        public void FontsOfTheDocumentHoldTheDefaultAndTheStylesFonts()
        {
            var doc = new C1PrintDocument();
            var text = new RenderText("Orders");
            text.Style.Font = new Font("Arial", 15f);
            doc.Body.Children.Add(text);

            Font[] fonts = doc.GetFonts();

            Assert.Contains(doc.Style.Font, fonts);
            Assert.Contains(text.Style.Font, fonts);
        }
    }
}
