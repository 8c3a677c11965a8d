/*
 * Loads an assembly by name and creates objects from it by reflection, wrapping each reflection
 * failure in AssemblyLoadingException, which records the loaded assembly's full name.
 * AssemblyLoader holds one loaded assembly and a cache of the types found in it, keyed by full
 * name. LoadType fills that cache, and CreateInstance(string) reads it back through
 * TypeCollection. An assembly must be loaded, by a constructor or by LoadAssembly, before LoadType
 * or the string overload of CreateInstance is called, or they throw. Loading another assembly
 * drops the previous one and empties the cache.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace C1.Reflection
{
  /// <summary>
  /// Represents the exception thrown when some exception of reflection happens
  /// </summary>
  public sealed class AssemblyLoadingException : Exception
  {
    /// <summary>
    /// Indicates the assembly that caused exception
    /// </summary>
    public string Assembly { get; private set; }

    internal AssemblyLoadingException(string message, AssemblyLoader loader) : base(message)
    {
      Assembly = loader.AssemblyName;
    }

    internal AssemblyLoadingException(string message, AssemblyLoader loader, Exception innerException) : base(message, innerException)
    {
      Assembly = loader.AssemblyName;
    }

  }

  internal class TypeCollection
  {
    private Dictionary<string, Type> _types;

    public TypeCollection(Dictionary<string, Type> types)
    {
      _types = types;
    }

    /// <summary>
    /// Returns null for a name that LoadType has not cached, rather than throwing as the dictionary
    /// indexer would.
    /// </summary>
    public Type this[string name]
    {
      get
      {
        if (!_types.ContainsKey(name))
          return null;
        return _types[name];
      }
    }
  }

  internal class AssemblyLoader
  {
    private Assembly _assembly;
    private Dictionary<string, Type> _types;

    // Default constructor
    public AssemblyLoader()
    {
      _assembly = null;
      _types = new Dictionary<string, Type>();
    }

    // Load assembly when constructor is used
    public AssemblyLoader(string assemblyName)
    {
      LoadAssembly(assemblyName);
      _types = new Dictionary<string, Type>();
    }

    // Load assembly whose name ends with the version suffix of the executing assembly's name
    public AssemblyLoader(string assemblyName, Assembly executingAssembly)
    {
      var assemblyFullName = executingAssembly.GetName().Name;

      // Get reference version
      var rx = new Regex(@"\.[0-9][0-9\.]*");
      // Takes the last run of a dot followed by digits and dots in the executing assembly's simple
      // name. For example, "Lib.Core.4.2" gives ".4.2", so "Lib.Grid" loads "Lib.Grid.4.2"; if
      // there is no such run, the name loads unchanged.
      var versionString = rx.Matches(assemblyFullName).Cast<Match>().LastOrDefault()?.Value ?? string.Empty;

      // Load assembly with the version suffix
      LoadAssembly(assemblyName + versionString);
      _types = new Dictionary<string, Type>();
    }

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
        // Wraps the live cache rather than a copy, so types added by later LoadType calls appear
        // in collections already handed out.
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

    public object CreateInstance(Type type)
    {
      if (type != null)
      {
        // Create type requested
        try
        {
          var instance = Activator.CreateInstance(type);
          if (instance != null)
          {
            return instance;
          }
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
      return null;
    }

    public object CreateInstance(string name, object[] args = null)
    {
      // Load type
      if (LoadType(name))
      {
        // Get type
        var type = Types[name];
        if (type != null)
        {
          // Create type requested
          try
          {
            object instance = null;
            if (args != null)
            {
              // NonPublic lets the arguments match non-public constructors, while the
              // parameterless branch uses only a public constructor.
              var bind = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.CreateInstance;
              instance = Activator.CreateInstance(type, bind, null, args, null);
            }
            else
            {
              instance = Activator.CreateInstance(type);
            }
            if (instance != null)
            {
              return instance;
            }
          }
          catch (Exception e)
          {
            throw new AssemblyLoadingException(string.Format("Unable to create instance of type: {0}", name), this, e);
          }
        }
      }
      return null;
    }

    public bool LoadAssembly(string assemblyName)
    {
      // Clearing first means a failed Assembly.Load leaves the loader invalid with an empty cache,
      // and the thrown exception's Assembly is null.
      if (_assembly != null)
      {
        // Clear loaded assembly
        _assembly = null;

        // Clear loaded types cache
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
        // A cached name returns true without reflecting again, but a name that was not found is
        // never cached, so it is looked up on every call.
        if (_types.ContainsKey(typeFullName))
        {
          return true;
        }
        Type type = null;
        try
        {
          type = _assembly.GetType(typeFullName);
        }
        catch (Exception e)
        {
          throw new AssemblyLoadingException(string.Format("Unable to load type: {0}", typeFullName), this, e);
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
      return false;
    }
  }
}
