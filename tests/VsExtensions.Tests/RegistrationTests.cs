using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.VisualStudio.Shell;
using Xunit;

namespace VsExtensions.Tests
{
    // Records what a registration attribute writes, as the pkgdef creation utility would.
    class RecordingContext : RegistrationAttribute.RegistrationContext
    {
        public readonly Dictionary<string, Dictionary<string, object>> Keys = new Dictionary<string, Dictionary<string, object>>(StringComparer.OrdinalIgnoreCase);

        class RecordingKey : RegistrationAttribute.Key
        {
            readonly RecordingContext _context; readonly string _path;
            public RecordingKey(RecordingContext context, string path) { _context = context; _path = path; context.Keys[path] = new Dictionary<string, object>(); }
            public override void Close() { }
            public override RegistrationAttribute.Key CreateSubkey(string name) => new RecordingKey(_context, _path + "\\" + name);
            public override void SetValue(string valueName, object value) => _context.Keys[_path][valueName ?? ""] = value;
        }

        public override RegistrationAttribute.Key CreateKey(string name) => new RecordingKey(this, name);
        public override void RemoveKey(string name)
        {
            foreach (var path in Keys.Keys.Where(k => k.Equals(name, StringComparison.OrdinalIgnoreCase) || k.StartsWith(name + "\\", StringComparison.OrdinalIgnoreCase)).ToList())
                Keys.Remove(path);
        }
        public override void RemoveValue(string keyname, string valuename) => throw new NotSupportedException();
        public override void RemoveKeyIfEmpty(string name) => throw new NotSupportedException();
        public override string EscapePath(string str) => str;
        public override string ComponentPath => null;
        public override Type ComponentType => null;
        public override string CodeBase => null;
        public override string InprocServerPath => null;
        public override RegistrationMethod RegistrationMethod => RegistrationMethod.Default;
        public override TextWriter Log => TextWriter.Null;
        public override string RootFolder => null;
    }

    public class RegistrationTests
    {
        public static IEnumerable<object[]> Registrations => new[]
        {
            typeof(C1.AdoNet.ServiceNow.VSIX.C1ServiceNowProviderRegistration),
            typeof(C1.AdoNet.Salesforce.VSIX.C1SalesforceProviderRegistration),
            typeof(C1.AdoNet.Json.VSIX.C1JsonProviderRegistration),
            typeof(C1.AdoNet.D365S.VSIX.C1D365SProviderRegistration),
            typeof(C1.AdoNet.QuickBooksOnline.VSIX.C1QuickBooksOnlineProviderRegistration),
            typeof(C1.AdoNet.OData.VSIX.C1ODataProviderRegistration),
            typeof(C1.AdoNet.CSV.VSIX.C1CSVProviderRegistration),
            typeof(C1.AdoNet.Kintone.VSIX.C1KintoneProviderRegistration),
        }.Select(t => new object[] { t });

        // The data source must name the registered provider, and Unregister must take back all it wrote.
        [Theory, MemberData(nameof(Registrations))]
        public void RegisterLinksDataSourceToProviderAndUnregisterRemovesAll(Type registrationType)
        {
            var registration = (RegistrationAttribute)Activator.CreateInstance(registrationType);
            var providerGuid = (string)registrationType.GetField("DataProviderGuid").GetValue(null);
            var sourceGuid = (string)registrationType.GetField("DataSourceGuid").GetValue(null);
            var context = new RecordingContext();

            registration.Register(context);

            Assert.True(context.Keys.ContainsKey(@"DataProviders\" + providerGuid));
            Assert.Equal(providerGuid, context.Keys[@"DataSources\" + sourceGuid]["DefaultProvider"]);
            Assert.True(context.Keys.ContainsKey(@"DataSources\" + sourceGuid + @"\SupportingProviders\" + providerGuid));

            registration.Unregister(context);

            Assert.Empty(context.Keys);
        }

        // The host loads the support classes by the names and assembly the registration writes.
        [Fact]
        public void ServiceNowRegistrationNamesTheDesignerAssemblyAndItsClasses()
        {
            var context = new RecordingContext();
            new C1.AdoNet.ServiceNow.VSIX.C1ServiceNowProviderRegistration().Register(context);
            var provider = @"DataProviders\" + C1.AdoNet.ServiceNow.VSIX.C1ServiceNowProviderRegistration.DataProviderGuid;
            var designer = typeof(C1.AdoNet.ServiceNow.C1ServiceNowConnectionSupport).Assembly;

            Assert.StartsWith(designer.GetName().Name + ",", (string)context.Keys[provider]["Assembly"]);
            foreach (var service in new[] { "IVsDataConnectionSupport", "IVsDataConnectionEquivalencyComparer" })
                Assert.NotNull(designer.GetType((string)context.Keys[provider + @"\SupportedObjects\" + service][""]));
        }
    }
}
