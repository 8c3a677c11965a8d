/*
 * Keeps a registry that maps types to alias strings and integer ids in three dictionaries, each
 * access guarded by locking the instance. RegisterTypeAlias adds all three mappings together. A
 * comma-separated alias string registers every name for lookup, while the first name is the one
 * stored in the TypeAlias record. Lookups return null when nothing is registered.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace C1.Win.Document.Serialization
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class TypeAlias
  {
    Type _type;
    string _alias;
    int _id;

    public TypeAlias(Type type, string alias, int id)
    {
      _type = type;
      _alias = alias;
      _id = id;
    }

    public System.Type Type { get { return _type; } }
    public string Alias { get { return _alias; } }
    public int Id { get { return _id; } }
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  public class TypeAliases
  {
    /// <summary>
    /// Several alias names may point to one type, while ids and types are kept one to one.
    /// </summary>
    Dictionary<string, Type> _aliasToType = new Dictionary<string, Type>();
    Dictionary<int, Type> _idToType = new Dictionary<int, Type>();
    Dictionary<Type, TypeAlias> _typeToAlias = new Dictionary<Type, TypeAlias>();

    public void RegisterTypeAlias(Type type, string alias, int id)
    {
      lock(this)
      {
        // Every check runs before any Add, so a conflicting registration throws without leaving
        // partial entries. For example, "Pt,Point" registers two lookup names for one type and one
        // id, and "Pt" becomes the stored alias.
        string[] aliases = alias.Split(',');
        foreach (string a in aliases)
          if (_aliasToType.ContainsKey(a))
            throw new Exception(string.Format(Strings.AliasAlreadyUsed, a, type));

        if (_idToType.ContainsKey(id))
          throw new Exception(string.Format(Strings.IdAlreadyUsed, alias, id));

        if (_typeToAlias.ContainsKey(type))
          throw new Exception(string.Format(Strings.TypeAlreadyAliased, alias, type));

        foreach (string a in aliases)
          _aliasToType.Add(a, type);

        _idToType.Add(id, type);
        _typeToAlias.Add(type, new TypeAlias(type, aliases[0], id));
      }
    }

    public bool IsTypeAliasValid(Type type, string alias, int id)
    {
      lock (this)
      {
        return !_aliasToType.ContainsKey(alias) && !_idToType.ContainsKey(id) && !_typeToAlias.ContainsKey(type);
      }
    }

    public TypeAlias GetAliasByType(Type type)
    {
      lock (this)
      {
        TypeAlias alias;
        return _typeToAlias.TryGetValue(type, out alias) ? alias : null;
      }
    }

    public Type GetTypeByAlias(string alias)
    {
      lock (this)
      {
        Type type;
        return _aliasToType.TryGetValue(alias, out type) ? type : null;
      }
    }

    public Type GetTypeById(int id)
    {
      lock (this)
      {
        Type type;
        return _idToType.TryGetValue(id, out type) ? type : null;
      }
    }
  }
}
