using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using C1.Util.Licensing;
using C1.Win.Input.DbNavigator;
using GrapeCity.Common;
using Xunit;

namespace Infrastructure.Tests
{
    public class LicensingTests
    {
        // ProviderInfo keeps the process's license result; each test starts as a new process would.
        static void NewProcess()
        {
            foreach (var name in new[] { "_gcLicenseInfo", "_nagged" })
            {
                var f = typeof(ProviderInfo).GetField(name, BindingFlags.NonPublic | BindingFlags.Static);
                f.SetValue(null, f.FieldType.IsValueType ? System.Activator.CreateInstance(f.FieldType) : null);
            }
        }

        class Lines : TraceListener
        {
            public readonly List<string> All = new List<string>();
            public override void Write(string message) { }
            public override void WriteLine(string message) { All.Add(message); }
        }

        [Fact]
        public void ControlWithoutLicense_ThrowsFirstThenGetsNoLicenseData_EveryRun()
        {
            for (int run = 0; run < 2; run++)
            {
                NewProcess();
                var ex = Assert.Throws<LicenseException>(() => new C1DbNavigator());
                Assert.Equal("No License", ex.Message);

                // the code nags once per process; later controls get the cached no-license data
                using (var nav = new C1DbNavigator())
                    Assert.Equal(ActivationState.NoLicense, ProviderInfo.Validate(typeof(C1DbNavigator), nav).State);
            }
        }

        [Fact]
        public void AboutBox_FromDesigner_ReachesLicenseDialog()
        {
            NewProcess();
            var lines = new Lines();
            Trace.Listeners.Add(lines);
            try
            {
                ProviderInfo.ShowAboutBox(typeof(C1DbNavigator), null, true);
            }
            finally
            {
                Trace.Listeners.Remove(lines);
            }
            Assert.Contains("License dialog: VelteNor WinForms Edition: NoLicense", lines.All);
        }
    }
}
