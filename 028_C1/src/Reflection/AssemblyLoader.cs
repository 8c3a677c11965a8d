/*
 * Loads an assembly by name at run time, resolves types from it by full name and creates instances
 * of them, wrapping failures of those steps in AssemblyLoadingException. AssemblyLoader holds one
 * loaded assembly and a name-to-Type cache. LoadType fills the cache, the Types view reads it, and
 * the string overload of CreateInstance chains the two. An assembly must be loaded, through a
 * constructor or LoadAssembly, before LoadType is called, or LoadType throws. Loading another
 * assembly empties the cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace C1.Reflection
{
	/// <summary>
	/// The exception that is thrown by <see cref="AssemblyLoader"/> if there is any problem with opening assembly or
	/// creating type.
	/// </summary>
	public sealed class AssemblyLoadingException : Exception
	{
		/// <summary>
		/// Creates a new instance of <see cref="AssemblyLoadingException"/> class.
		/// </summary>
		/// <param name="message">The message.</param>
		/// <param name="loader">The assembly loader which causes exception.</param>
		internal AssemblyLoadingException(string message, AssemblyLoader loader) : base(message)
		{
			// The name is read when the exception is built. LoadAssembly drops the previous
			// assembly before trying the load, so an exception from a failed load carries a null
			// name.
			Assembly = loader.AssemblyName;
		}

		/// <summary>
		/// Creates a new instance of <see cref="AssemblyLoadingException"/> class.
		/// </summary>
		/// <param name="message">The message.</param>
		/// <param name="loader">The assembly loader which causes exception.</param>
		/// <param name="innerException">The exception caught by the assembly loader.</param>
		internal AssemblyLoadingException(string message, AssemblyLoader loader, Exception innerException) : base(message, innerException)
		{
			Assembly = loader.AssemblyName;
		}

		/// <summary>
		/// Gets the name of assembly which cause the problem.
		/// </summary>
		public string Assembly { get; private set;}
	}

	/// <summary>
	/// Read-only indexer over the loader's dictionary. It holds the same dictionary instance rather
	/// than a copy, so types cached later through LoadType show up in it. An unknown name gives
	/// null rather than throwing.
	/// </summary>
	internal class TypeCollection
	{
		private Dictionary<string, Type> _types;

		public TypeCollection(Dictionary<string, Type> types)
		{
			_types = types;
		}

		public Type this[string name]
		{
			get { return !_types.ContainsKey(name) ? null : _types[name]; }
		}
	}

	internal class AssemblyLoader
	{
		//**********************************fields

		private Assembly _assembly;
		private Dictionary<string, Type> _types;

		//**********************************ctr

		public AssemblyLoader()
		{
			_assembly = null;
			_types = new Dictionary<string, Type>();
		}

		/// <summary>
		/// LoadAssembly runs before _types exists. This works only because _assembly is still null,
		/// so its cache-clearing branch is skipped.
		/// </summary>
		public AssemblyLoader(string assemblyName)
		{
			LoadAssembly(assemblyName);
			_types = new Dictionary<string, Type>();
		}

		/// <summary>
		/// Loads assemblyName with the version-like suffix of the executing assembly's simple name
		/// appended. The pattern matches a dot followed by a digit and then any further digits or
		/// dots, and the last match is used. For example, with a caller named "Lib.Grid.4.5.2",
		/// assemblyName "Lib.Editor" becomes "Lib.Editor.4.5.2". With no such suffix, the name is
		/// used unchanged.
		/// </summary>
		public AssemblyLoader(string assemblyName, Assembly executingAssembly)
		{
			var thisName = executingAssembly.GetName().Name;
			var r = new Regex(@"\.[0-9][0-9\.]*");
			var matches = r.Matches(thisName).Cast<Match>();
			var versionInfo = matches.LastOrDefault()?.Value ?? string.Empty;
			LoadAssembly(assemblyName + versionInfo);
			_types = new Dictionary<string, Type>();
		}

		//**********************************properties

		public string AssemblyName
		{
			get
			{
				return _assembly?.FullName;
			}
		}

		public TypeCollection Types
		{
			get
			{
				return new TypeCollection(_types);
			}
		}

		public bool IsValid
		{
			get
			{
				return _assembly != null;
			}
		}

		//**********************************methods

		public object CreateInstance(Type type)
		{
			if (type != null)
			{
				try
				{
					var ret = Activator.CreateInstance(type);
					if (ret != null)
						return ret;
				}
				catch (Exception e)
				{
					throw new AssemblyLoadingException(string.Format("Unable to create instance of type: {0}", type.ToString()), this, e);
				}
			}
			else
			{
				throw new AssemblyLoadingException("Can not create instance of type null.", this);
			}
			// Reached only when the activator returned null; a null type throws instead.
			return null;
		}

		/// <summary>
		/// Looks up the type by full name, caching it, then creates it. With no args it uses the
		/// default constructor; with args it matches them against public and non-public instance
		/// constructors. Returns null when the assembly has no such type. Throws if no assembly is
		/// loaded or construction fails.
		/// </summary>
		public object CreateInstance(string name, object[] args = null)
		{
			if (LoadType(name))
			{
				var t = Types[name];
				if (t != null)
				{
					try
					{
						object o = null;
						if(args != null)
						{
							var flag = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.CreateInstance;
							o = Activator.CreateInstance(t, flag, null, args, null);
						}
						else
						{
							o = Activator.CreateInstance(t);
						}
						if (o != null)
							return o;
					}
					catch (Exception e)
					{
						throw new AssemblyLoadingException(string.Format("Unable to create instance of type: {0}", name), this, e);
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Any earlier assembly and its cached types are discarded first, so a failed load leaves
		/// the loader with no assembly (IsValid false) rather than the old one.
		/// </summary>
		public bool LoadAssembly(string assemblyName)
		{
			if (_assembly != null)
			{
				_assembly = null;
				_types.Clear();
			}
			try
			{
				_assembly = Assembly.Load(assemblyName);
			}
			catch (Exception e)
			{
				throw new AssemblyLoadingException(string.Format("Unable to load assembly: {0}", assemblyName), this, e);
			}
			return _assembly != null;
		}

		public bool LoadType(string typeFullName)
		{
			if (_assembly != null)
			{
				if (string.IsNullOrEmpty(typeFullName))
				{
					throw new AssemblyLoadingException("Can not create instance of type null.", this);
				}
				// An already cached name returns without querying the assembly again.
				if(_types.ContainsKey(typeFullName))
				{
					return true;
				}
				Type type = null;
				try
				{
					type = _assembly.GetType(typeFullName);
				}
				catch (Exception ex)
				{
					throw new AssemblyLoadingException(string.Format("Unable to load type: {0}", typeFullName), this, ex);
				}
				if (type != null)
				{
					_types.Add(typeFullName, type);
					return true;
				}
			}
			else
			{
				throw new AssemblyLoadingException("Assembly is not loaded.", this);
			}
			// Reached when the assembly has no type with that name. Nothing is cached for it, so a
			// later call looks it up again.
			return false;
		}
	}
}
