/*
 * Provides the shared base for document serializers. It holds a per-instance registry of type
 * aliases with numeric ids, a per-type table of magic keys and the progress-reporting state, while
 * derived classes do the actual writing in InternalSerialize. Every Serialize overload ends in the
 * stream-and-format overload, which stores the format, resets the progress counter and only then
 * calls InternalSerialize. Derived writers call CheckSerializeProgress for each object they emit,
 * and it raises LongOperation as a share of ProgressMax or, when ProgressMax is not positive, as a
 * share of the next virtual step. Static helpers build type names that leave mscorlib types
 * unqualified and map file extensions to formats.
 */
using System;
using System.IO;
using System.Text;
using System.Reflection;
using System.ComponentModel;
using System.Collections.Generic;

namespace C1.TalreNex
{
    internal abstract partial class SerializerBase
    {
        /// <summary>
        /// Id meaning "no id": Aliases.RegisterTypeAlias never puts this id in its id map, so
        /// GetTypeById(0) returns null and any number of types may register with id 0.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int c_NullTypeId = 0;
        /// <summary>
        /// Alias registry owned by this serializer instance; every alias registration and lookup
        /// below delegates to it.
        /// </summary>
        private Aliases _aliases = new Aliases();
        /// <summary>
        /// Type-to-magic-key table; RegisterMagicInfo uses Dictionary.Add, so registering the same
        /// type twice throws ArgumentException.
        /// </summary>
        private Dictionary<Type, string> _magicInfo = new Dictionary<Type, string>();

        /// <summary>
        /// Delegate chain behind the LongOperation event; while it is null, CheckSerializeProgress
        /// returns before counting anything.
        /// </summary>
        private C1.Win.LongOperationEventHandler _longOperation;
        private C1FormatVersion _formatVersion;
        private C1DocumentFormatEnum _format;
        /// <summary>
        /// When not null, only objects that are instances of one of these types (subclasses
        /// included, via IsInstanceOfType) are counted toward progress.
        /// </summary>
        private Type[] _progressTypes;
        /// <summary>
        /// Expected count of progress objects; zero or a negative value switches
        /// CheckSerializeProgress to virtual-step reporting.
        /// </summary>
        private int _progressMax;
        private int _progressCur;
        /// <summary>
        /// Last share reported, used to throttle events to changes of about 1%; Serialize resets
        /// _progressCur but not this field.
        /// </summary>
        private double _progressPriorComplete;
        // steps for check and raise progress in case of absent ProgressMax property
        private static int[] s_VirtualProgressSteps;
        /// <summary>
        /// Keys are stored lower case because GetTypeName looks them up with
        /// assemblyName.ToLower().
        /// </summary>
        private static Dictionary<string, bool> s_SystemAssemblies;
        static SerializerBase()
        {
            s_VirtualProgressSteps = new int[] { 100, 1000, 10000, 100000 };
            s_SystemAssemblies = new Dictionary<string, bool>();
            s_SystemAssemblies.Add("mscorlib", true); // lower case!
        }
        /// <summary>
        /// Returns true only for a non-null converter whose exact runtime type is none of the five
        /// general-purpose converters listed; because Equals compares exact types, a subclass of
        /// one of them still counts as valid.
        /// </summary>
        internal static bool IsValidTypeConverter(TypeConverter typeConverter)
        {
            if (typeConverter == null)
            {
                return false;
            }
            Type converterType = typeConverter.GetType();
            if (converterType.Equals(typeof(TypeConverter)) || converterType.Equals(typeof(ComponentConverter)) ||
                converterType.Equals(typeof(ExpandableObjectConverter)) || converterType.Equals(typeof(CollectionConverter)) ||
                converterType.Equals(typeof(ArrayConverter)))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Builds "FullName,AssemblyName" with no space after the comma, or the bare FullName for
        /// unqualified requests and mscorlib types. For generic types, the FullName is cut at its
        /// first '[' and each argument is added recursively in its own brackets. For example,
        /// List&lt;int&gt; gives "System.Collections.Generic.List`1[[System.Int32]]".
        /// </summary>
        internal static string GetTypeName(Type type, bool assemblyQualified)
        {
            string assemblyName = null;
            if (assemblyQualified)
            {
                assemblyName = type.Assembly.GetName().Name;
                if (s_SystemAssemblies.ContainsKey(assemblyName.ToLower()))
                {
                    // The cleared flag is also what the recursion below receives, so once the
                    // outer type is from a listed assembly, its generic arguments are written
                    // unqualified as well.
                    assemblyQualified = false; // do not qualify mscorlib types
                }
            }
            if (type.IsGenericType)
            {
                StringBuilder sb = new StringBuilder();
                string fullName = type.FullName;
                fullName = fullName.Substring(0, fullName.IndexOf('['));
                sb.Append(assemblyQualified ? (fullName + "," + assemblyName) : fullName);
                sb.Append('[');
                Type[] genericTypes = type.GetGenericArguments();
                foreach (Type genericType in genericTypes)
                {
                    sb.Append('[');
                    sb.Append(GetTypeName(genericType, assemblyQualified));
                    sb.Append(']');
                }
                sb.Append(']');
                return sb.ToString();
            }
            return (!assemblyQualified) ? type.FullName : (type.FullName + "," + assemblyName);
        }
        internal static string GetAssemblyQualifiedTypeName(Type type)
        {
            return GetTypeName(type, true);
        }
        /// <summary>
        /// Matches the extension case-insensitively. A null or empty name, a missing extension and
        /// any unknown extension all give C1d, ".c1db" gives C1db, and ".c1dx" throws
        /// NotSupportedException.
        /// </summary>
        internal static C1DocumentFormatEnum GetFormat(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return C1DocumentFormatEnum.C1d; // .c1d by default
            }
            switch (Path.GetExtension(fileName).ToLower())
            {
            case @".c1dx":
                throw new NotSupportedException("C1DX is not supported by this build (SKIP_C1DX).");
            case @".c1db":
                return C1DocumentFormatEnum.C1db;
            default:
                return C1DocumentFormatEnum.C1d;
            }
        }
        /// <summary>
        /// Requires _progressTypes to be non-null; CheckSerializeProgress checks this before
        /// calling.
        /// </summary>
        private bool IsExistsInProgressTypes(object o)
        {
            foreach (Type t in _progressTypes)
            {
                if (t.IsInstanceOfType(o))
                {
                    return true;
                }
            }
            return false;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual void OnLongOperation(double complete)
        {
            if (_longOperation != null)
            {
                _longOperation(this, new C1.Win.LongOperationEventArgs(complete));
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal void CheckSerializeProgress(object o)
        {
            if (_longOperation == null)
            {
                return;
            }
            if (_progressTypes != null && !IsExistsInProgressTypes(o))
            {
                return;
            }
            _progressCur++;
            if (_progressMax > 0)
            {
                if (_progressCur > _progressMax)
                {
                    return;
                }
                double complete = (double)_progressCur / (double)_progressMax;
                if (Math.Abs(complete - _progressPriorComplete) > 0.009 || _progressCur == _progressMax)
                { // raise event only if complete changed by about 1% or at the end of process
                    OnLongOperation(complete);
                    _progressPriorComplete = complete;
                }
            }
            else
            { // unknown progress: need to raise "progress" event, which will be "move"
                // Virtual mode raises an event on every call without throttling. For example, cur
                // 50 gives 50/100 = 0.5, cur 100 gives 1.0 because the test is strictly greater,
                // cur 150 skips step 100 and gives 150/1000 = 0.15, and past 100000 the divisor
                // becomes int.MaxValue.
                int nextStep = 0;
                while (nextStep < s_VirtualProgressSteps.Length && _progressCur > s_VirtualProgressSteps[nextStep])
                { // skip all previous steps
                    nextStep++;
                }
                int stepLen = (nextStep >= s_VirtualProgressSteps.Length) ? int.MaxValue : s_VirtualProgressSteps[nextStep];
                OnLongOperation((double)_progressCur / (double)stepLen);
            }
        }
        /// <summary>
        /// Returns false, with magicKey null, for a type never passed to RegisterMagicInfo.
        /// </summary>
        internal bool TryGetMagicKey(Type type, out string magicKey)
        {
            return _magicInfo.TryGetValue(type, out magicKey);
        }
        internal void RegisterMagicInfo(Type type, string magicKey)
        {
            _magicInfo.Add(type, magicKey);
        }
        /// <summary>
        /// The three lookups below return null when nothing is registered for the key.
        /// </summary>
        internal TypeAlias GetAliasByType(Type type)
        {
            return _aliases.GetAliasByType(type);
        }
        internal Type GetTypeByAlias(string alias)
        {
            return _aliases.GetTypeByAlias(alias);
        }
        internal Type GetTypeById(int id)
        {
            return _aliases.GetTypeById(id);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected abstract void InternalSerialize(Stream stream, object o);
        [EditorBrowsable(EditorBrowsableState.Never)]
        public C1DocumentFormatEnum Format
        {
            get
            {
                return _format;
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public C1FormatVersion FormatVersion
        {
            get
            {
                return _formatVersion;
            }
            internal set
            {
                _formatVersion = value;
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int ProgressMax
        {
            get
            {
                return _progressMax;
            }
            set
            {
                _progressMax = value;
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Type[] ProgressTypes
        {
            get
            {
                return _progressTypes;
            }
            set
            {
                _progressTypes = value;
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public event C1.Win.LongOperationEventHandler LongOperation
        {
            add
            {
                _longOperation += value;
            }
            remove
            {
                _longOperation -= value;
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsTypeAliasValid(Type type, string alias, int id)
        {
            return _aliases.IsTypeAliasValid(type, alias, id);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void RegisterTypeAlias(Type type, string alias, int id)
        {
            _aliases.RegisterTypeAlias(type, alias, id);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Serialize(Stream stream, object o, C1DocumentFormatEnum format)
        {
            _format = format;
            _progressCur = 0;
            InternalSerialize(stream, o);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Serialize(string fileName, object o)
        {
            Serialize(fileName, o, GetFormat(fileName));
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Serialize(Stream stream, object o)
        {
            Serialize(stream, o, C1DocumentFormatEnum.C1d);
        }
        /// <summary>
        /// FileMode.Create truncates an existing file, and the using block closes it even if
        /// InternalSerialize throws.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Serialize(string fileName, object o, C1DocumentFormatEnum format)
        {
            using (FileStream stream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
            {
                Serialize(stream, o, format);
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string SerializeToString(object o, C1DocumentFormatEnum format)
        {
            string ret = string.Empty;
            using (MemoryStream stream = new MemoryStream())
            {
                Serialize(stream, o, format);
                if (stream.Length > 0)
                {
                    stream.Position = 0;
                    StreamReader reader = new StreamReader(stream);
                    ret = reader.ReadToEnd();
                    reader.Close();
                }
            }
            return ret;
        }
        internal struct Alias
        {
            public Type Type;
            public string Name;
            public int Id;
            public Alias(Type type, string name, int id)
            {
                Type = type;
                Name = name;
                Id = id;
            }
        }
        /// <summary>
        /// Immutable alias record; ToString gives "alias:id", e.g. "Foo:5".
        /// </summary>
        internal class TypeAlias
        {
            private string _alias;
            private int _id;
            public TypeAlias(string alias, int id)
            {
                _alias = alias;
                _id = id;
            }
            public override string ToString()
            {
                return _alias + @":" + _id;
            }
            public string Alias
            {
                get
                {
                    return _alias;
                }
            }
            public int Id
            {
                get
                {
                    return _id;
                }
            }
        }
        /// <summary>
        /// Keeps three maps in step: alias to type, id to type (except id 0) and type to TypeAlias.
        /// Each member locks this instance, so registrations and lookups from different threads do
        /// not interleave.
        /// </summary>
        internal class Aliases
        {
            private Dictionary<string, Type> _aliasToType = new Dictionary<string, Type>();
            private Dictionary<int, Type> _idToType = new Dictionary<int, Type>();
            private Dictionary<Type, TypeAlias> _typeToAlias = new Dictionary<Type, TypeAlias>();
            public void RegisterTypeAlias(Type type, string alias, int id)
            {
                // All three duplicate checks run before any Add, so a rejected registration leaves
                // every map unchanged. The id check can never fire for c_NullTypeId because that
                // id is never stored.
                lock (this)
                {
                    if (_aliasToType.ContainsKey(alias))
                    {
                        throw new Exception(string.Format(
                            Strings.Serializer.Errors.AliasAlreadyUsed,
                            alias,
                            type));
                    }
                    if (_idToType.ContainsKey(id))
                    {
                        throw new Exception(string.Format(
                            Strings.Serializer.Errors.IdAlreadyUsed,
                            alias,
                            id));
                    }
                    if (_typeToAlias.ContainsKey(type))
                    {
                        throw new Exception(string.Format(
                            Strings.Serializer.Errors.TypeAlreadyAliased,
                            alias,
                            type));
                    }
                    _aliasToType.Add(alias, type);
                    if (id != c_NullTypeId)
                    {
                        _idToType.Add(id, type);
                    }
                    _typeToAlias.Add(type, new TypeAlias(alias, id));
                }
            }
            /// <summary>
            /// Runs the same three checks as RegisterTypeAlias. A true result means that call would
            /// pass its duplicate checks, as long as no registration happens in between.
            /// </summary>
            public bool IsTypeAliasValid(Type type, string alias, int id)
            {
                lock (this)
                {
                    return (!_aliasToType.ContainsKey(alias) && !_idToType.ContainsKey(id) && !_typeToAlias.ContainsKey(type));
                }
            }
            public TypeAlias GetAliasByType(Type type)
            {
                lock (this)
                {
                    TypeAlias res;
                    if (_typeToAlias.TryGetValue(type, out res))
                    {
                        return res;
                    }
                    return null;
                }
            }
            public Type GetTypeByAlias(string alias)
            {
                lock (this)
                {
                    Type res;
                    if (_aliasToType.TryGetValue(alias, out res))
                    {
                        return res;
                    }
                    return null;
                }
            }
            public Type GetTypeById(int id)
            {
                lock (this)
                {
                    Type res;
                    if (_idToType.TryGetValue(id, out res))
                    {
                        return res;
                    }
                    return null;
                }
            }
        }
    }
}
