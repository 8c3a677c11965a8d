// Stand-in for vswhere, the Visual Studio instance locator this machine lacks. It lists the
// instances the Visual Studio installer records, one folder each with a state.json under
// %ProgramData%\Microsoft\VisualStudio\Packages\_Instances, as vswhere's JSON array (-format json).
// Every instance is listed; filter options are not applied.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web.Script.Serialization;

namespace VsWhere
{
    internal static class Program
    {
        static int Main(string[] args)
        {
            var data = Environment.GetEnvironmentVariable("ProgramData") ?? Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            var root = Path.Combine(data, "Microsoft", "VisualStudio", "Packages", "_Instances");
            var json = new JavaScriptSerializer();
            var list = new List<Dictionary<string, object>>();
            foreach (var dir in Directory.Exists(root) ? Directory.GetDirectories(root).OrderBy(d => d) : Enumerable.Empty<string>())
            {
                var file = Path.Combine(dir, "state.json");
                if (!File.Exists(file))
                    continue;
                var state = json.Deserialize<Dictionary<string, object>>(File.ReadAllText(file));
                state.TryGetValue("installationPath", out var path);
                state.TryGetValue("launchParams", out var launch);
                state.TryGetValue("product", out var product);
                state.TryGetValue("channelId", out var channel);
                var exe = (launch as Dictionary<string, object>)?["fileName"] as string;
                list.Add(new Dictionary<string, object>
                {
                    ["instanceId"] = Path.GetFileName(dir),
                    ["installationPath"] = path,
                    ["installationVersion"] = state.TryGetValue("installationVersion", out var version) ? version : null,
                    ["productId"] = (product as Dictionary<string, object>)?["id"],
                    ["productPath"] = exe == null ? null : Path.Combine((string)path, exe.Replace('\\', Path.DirectorySeparatorChar)),
                    ["channelId"] = channel,
                });
            }
            Console.Write(json.Serialize(list));
            return 0;
        }
    }
}
