using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Microsoft.Win32;
using Xunit;

namespace TordeRix.Tests
{
    // Runs the launcher's own code (Main and its steps, through reflection) in this process. Each
    // test has its own temp folder: the working folder, Temp\path.txt (XDG_DATA_HOME), the Visual
    // Studio instances (ProgramData) and the msiexec record; HKLM is Mono's registry under a temp
    // folder (MONO_REGISTRY_PATH). Registry keys the tests write are deleted afterwards.
    public class LauncherTests : IDisposable
    {
        static readonly Type P = Type.GetType("TordeRix.Program, TordeRix", true);
        static readonly string Root = Path.Combine(Path.GetTempPath(), "TordeRix.Tests");
        static readonly string Msi = Path.Combine(Path.GetDirectoryName(P.Assembly.Location), "C1Studios.msi");
        readonly string dir = Path.Combine(Root, Guid.NewGuid().ToString());
        readonly string cwd = Environment.CurrentDirectory;

        public LauncherTests()
        {
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "registry"));
            Environment.SetEnvironmentVariable("TORDERIX_SHELL", "/bin/sh");
            Environment.SetEnvironmentVariable("TORDERIX_MSIEXEC", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "msiexec.exe"));
            foreach (var v in new[] { "XDG_DATA_HOME", "ProgramData", "ProgramFiles", "MSIEXEC_RECORD" })
                Environment.SetEnvironmentVariable(v, Path.Combine(dir, v));
            Directory.CreateDirectory(dir);
            Environment.CurrentDirectory = dir;
            foreach (var f in P.GetFields(BindingFlags.Static | BindingFlags.NonPublic).Where(f => !f.IsLiteral && f.Name != "msi"))
                f.SetValue(null, f.FieldType == typeof(bool) ? (object)false : f.FieldType == typeof(string) ? "" : null);
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = cwd;
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\VelteNor", false);
            foreach (var k in new[] { @"SOFTWARE\VelteNor", @"SOFTWARE\Microsoft\NET Framework Setup", @"SOFTWARE\Microsoft\.NETFramework", @"HARDWARE\DESCRIPTION" })
                Registry.LocalMachine.DeleteSubKeyTree(k, false);
            Directory.Delete(dir, true);
        }

        static object Call(string name, params object[] args) => P.GetMethod(name, BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, args);
        static object Field(string name) => P.GetField(name, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        static RegistryKey Machine(string key) => Registry.LocalMachine.CreateSubKey(key);
        const string Ndp = @"SOFTWARE\Microsoft\NET Framework Setup\NDP\";

        // Runs Main and returns the arguments the msiexec stand-in was started with.
        string[] RunMain(params string[] args)
        {
            Call("Main", (object)args);
            var record = Path.Combine(dir, "MSIEXEC_RECORD");
            for (int i = 0; i < 300 && !File.Exists(record); i++)
                Thread.Sleep(100);
            return File.ReadAllLines(record);
        }

        // An instance as the Visual Studio installer records it, found by vswhere.
        void Instance(string id, string version, string edition, string channel, string folder, bool extensions = true)
        {
            var ide = Path.Combine(dir, folder, "Common7", "IDE");
            Directory.CreateDirectory(extensions ? Path.Combine(ide, "Extensions") : ide);
            File.WriteAllText(Path.Combine(ide, "devenv.exe"), "");
            var state = Path.Combine(dir, "ProgramData", "Microsoft", "VisualStudio", "Packages", "_Instances", id);
            Directory.CreateDirectory(state);
            File.WriteAllText(Path.Combine(state, "state.json"), $"{{\"installationPath\":\"{Path.Combine(dir, folder)}\",\"installationVersion\":\"{version}\",\"channelId\":\"{channel}\"," +
                $"\"product\":{{\"id\":\"Microsoft.VisualStudio.Product.{edition}\"}},\"launchParams\":{{\"fileName\":\"Common7\\\\IDE\\\\devenv.exe\"}}}}");
        }

        [Fact]
        public void Arguments_PrefixMatchedAndLaterOnesWin()
        {
            Assert.Equal(new[] { "/i", Msi, "/qn", "ADDLOCAL=MVC_Features,UWP_Features,Common_Feature", "ISMVC=1", "ISUWP=1", "/lvex", "two.log" },
                RunMain("-pWPF", "-s", "-pMVC,UWP", "-lone.log", "-ltwo.log", "other"));
        }

        [Fact]
        public void Msiexec_SilentWithoutProductsInstallsAllButWinUI()
        {
            Assert.Equal(new[] { "/i", Msi, "/qn", "ADDLOCAL=WIF_Feature,WPF_Feature,API_Feature,Asp_Wjm_Features,INS_Features,MVC_Features,COR_Features,UWP_Features,BLZ_Features,Common_Feature,SVC_Features",
                "ISWIN=1", "ISWPF=1", "ISMVC=1", "ISMVCCORE=1", "ISUWP=1", "ISAPI=1", "ISINTELLISPELL=1", "ISASPNET=1", "ISSVC=1", "ISBLZ=1", "/lvex", "setup.log" }, RunMain("-s", "-lsetup.log"));
            Assert.Contains("ADDLOCAL=", File.ReadAllText(Path.Combine(dir, "setup.log")));
        }

        [Theory]
        [InlineData("-pWPF -lx.log", "")]
        [InlineData("-s -pWPF,XYZ,WPF", "/qn|ADDLOCAL=WPF_Feature,WPF_Feature,Common_Feature|ISWPF=1|ISWPF=1")]
        [InlineData("-s -pXYZ -la\"b.log", "/qn|ADDLOCAL=Common_Feature|/lvex|ab.log")]
        public void Msiexec_ProductAndLogRules(string args, string expected)
        {
            Assert.Equal(new[] { "/i", Msi }.Concat(expected.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries)), RunMain(args.Split(' ')));
        }

        [Fact]
        public void PathTxt_HoldsLauncherFolder()
        {
            RunMain();
            Assert.Equal(Path.GetDirectoryName(Msi), File.ReadAllText(Path.Combine(dir, "XDG_DATA_HOME", "Temp", "path.txt")));
        }

        [Fact]
        public void VisualStudio_EditionsFoundThroughVswhereAndFolders()
        {
            Instance("a", "16.11.5", "Community", "VisualStudio.16.Release", "2019/Community");
            Instance("b", "16.11.5", "Professional", "VisualStudio.16.Release", "2019/Professional", extensions: false);
            Instance("c", "16.11.5", "Enterprise", "VisualStudio.16.Preview", "2019/Preview");
            Instance("d", "17.8.0", "Enterprise", "VisualStudio.17.Release", "2022/Enterprise");
            Instance("e", "17.9.0", "Community", "VisualStudio.17.Preview", "2022/Preview");
            var fallback = Path.Combine(dir, "ProgramFiles", "Microsoft Visual Studio", "2019", "Professional", "Common7", "IDE", "Extensions");
            Directory.CreateDirectory(fallback);
            Call("PopulateVSDetails");
            Assert.False((bool)Field("ISVS2019Professional"));
            Call("DoubleCheckVS19Details");
            Assert.Equal(Path.Combine(dir, "2019/Community/Common7/IDE/Extensions"), Field("VS2019CommunityExtension"));
            Assert.Equal(Path.Combine(dir, "2019/Preview/Common7/IDE/Extensions"), Field("VS2019PreviewExtension"));
            Assert.Equal(fallback, Field("VS2019ProfessionalExtension"));
            Assert.False((bool)Field("ISVS2019Enterprise"));
            var vs = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\VelteNor");
            Assert.Equal(Path.Combine(dir, "2022/Enterprise/Common7/IDE"), vs.GetValue("VS22ENT"));
            Assert.Equal(Path.Combine(dir, "2022/Preview/Common7/IDE"), vs.GetValue("VS22PRV"));
        }

        [Fact]
        public void Frameworks_DetectedFromRegistry()
        {
            Machine(Ndp + "v2.0.50727").SetValue("Install", 1);
            var client = Machine(Ndp + @"v4\Client");
            client.SetValue("Install", 1);
            client.SetValue("Version", "4.0.30319");
            Machine(Ndp + @"v4\Full").SetValue("Release", 528040);
            Machine(@"SOFTWARE\Microsoft\.NETFramework");
            Call("CheckFrameWorks");
            Assert.True((bool)Field("ISFRAMEWORK20") && (bool)Field("ISFRAMEWORK40") && (bool)Field("ISFRAMEWORK452"));
            Assert.NotNull(Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\.NETFramework\v2.0.50727\AssemblyFoldersEx"));
            Assert.NotNull(Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\.NETFramework\v4.5.2\AssemblyFoldersEx"));
        }

        [Theory]
        [InlineData("4.0.30318.9", 379892, false, false)]
        [InlineData("4.1", 379893, true, true)]
        public void Frameworks_VersionAndReleaseThresholds(string version, int release, bool is40, bool is452)
        {
            var full = Machine(Ndp + @"v4\Full");
            full.SetValue("Install", 1);
            full.SetValue("Version", version);
            full.SetValue("Release", release);
            Call("CheckFrameWorks");
            Assert.Equal(is40, (bool)Field("ISFRAMEWORK40"));
            Assert.Equal(is452, (bool)Field("ISFRAMEWORK452"));
        }

        [Fact]
        public void RegistryFlags_WrittenUnderUserKey()
        {
            Machine(@"HARDWARE\DESCRIPTION\System\CentralProcessor\0").SetValue("Identifier", "Intel64 Family 6 Model 85");
            var full = Machine(Ndp + @"v4\Full");
            full.SetValue("Install", 1);
            full.SetValue("Version", "4.8.09032");
            RunMain("-s");
            var key = Registry.CurrentUser.OpenSubKey(@"Software\VelteNor");
            Assert.Equal(new[] { "IS64BIT", "ISFRAMEWORK40" }, key.GetValueNames().OrderBy(n => n));
            Assert.All(key.GetValueNames(), n => Assert.Equal("1", key.GetValue(n)));
        }
    }
}
