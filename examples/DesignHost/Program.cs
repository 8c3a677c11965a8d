using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Vs = Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using Wd = Microsoft.Windows.Design.Metadata;

// Loads each design assembly named on the command line the way the designer does (by its
// ProvideMetadata / ProvideAttributeTable registrations) and prints the attribute tables it builds.
static class Program
{
	static int Main(string[] args)
	{
		int failed = 0;
		foreach (string path in args)
		{
			Console.WriteLine("== " + Path.GetFileName(path));
			try
			{
				Assembly asm = Assembly.LoadFrom(Path.GetFullPath(path));
				foreach (Vs.AttributeTable table in Vs.MetadataStore.LoadDesignAssembly(asm))
				{
					foreach (string type in table.AttributedTypes)
					{
						Print(type, table.GetCustomAttributes(type), table.GetAttributedMembers(type).Select(m => (m, table.GetCustomAttributes(type, m))));
					}
				}
				foreach (Wd.AttributeTable table in Wd.MetadataStore.LoadDesignAssembly(asm))
				{
					foreach (Type type in table.AttributedTypes)
					{
						Print(type.FullName, table.GetCustomAttributes(type), table.GetAttributedMembers(type).Select(m => (m, table.GetCustomAttributes(type, m))));
					}
				}
			}
			catch (Exception e)
			{
				failed++;
				Console.WriteLine("  cannot build its table here: " + (e.InnerException ?? e).GetType().Name + ": " + (e.InnerException ?? e).Message);
			}
		}
		return failed == 0 ? 0 : 1;
	}

	static void Print(string type, IEnumerable<Attribute> attributes, IEnumerable<(string, IEnumerable<Attribute>)> members)
	{
		Console.WriteLine("  " + type + ": " + Describe(attributes));
		foreach ((string member, IEnumerable<Attribute> memberAttributes) in members)
		{
			Console.WriteLine("    ." + member + ": " + Describe(memberAttributes));
		}
	}

	static string Describe(IEnumerable<Attribute> attributes)
	{
		return string.Join(", ", attributes.Select(a => a.GetType().Name.Replace("Attribute", "")));
	}
}
