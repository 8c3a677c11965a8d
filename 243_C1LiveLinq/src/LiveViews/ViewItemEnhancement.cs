/*
 * Rewrites LINQ lambda expressions so that object initializers and anonymous-type constructions
 * build instances of classes generated at run time with Reflection.Emit. ExtendTypes walks a
 * lambda and hands each MemberInitExpression to ExtendMemberInit. It hands each anonymous
 * construction converted to object to ExtendAnonymous. Both describe the wanted class as a
 * ClassDefinition and ask GetExtendedType for it. GetExtendedType keeps one GeneratorResult per
 * equal definition in a static dictionary under a lock; otherwise it lets a Generator subclass
 * emit a derived type whose interface members and property accessors forward to a lazily created
 * ViewItemEnhancementHelper. The rewritten expression then writes initial values straight into the
 * storage fields listed in GeneratorResult.StorageFields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Reflection.Emit;
using C1.LiveLinq.Expressions;
using C1.LiveLinq.Metadata;

namespace C1.LiveLinq.LiveViews
{
    /// <summary>
    /// Holds only static members and nested types; its state is the type cache and the
    /// TypesWithoutVirtualProperties set, both shared by all callers.
    /// </summary>
    class ViewItemEnhancement
    {
        /// <summary>
        /// Base types or declaring types listed here may have non-virtual properties in an
        /// initializer. For these, DefineProperty keeps the base accessors and creates no storage
        /// field instead of throwing PropertyIsNotVirtualException.
        /// </summary>
        public static readonly HashSet<Type> TypesWithoutVirtualProperties = new HashSet<Type>();

        #region ClassDefinition, GeneratorResult

        /// <summary>
        /// Cache key describing the class to generate. By itself it asks for a class derived from
        /// object, which NewClassDefinition relies on because it does not override BaseType.
        /// </summary>
        public class ClassDefinition
        {
            public virtual Type BaseType { get { return typeof(object); } }
        }

        /// <summary>
        /// Describes a subclass of an existing type that re-implements the given properties.
        /// Equality ignores property order, so two initializers binding the same properties in a
        /// different order share one generated type.
        /// </summary>
        public class ExtendedClassDefinition: ClassDefinition, IEquatable<ExtendedClassDefinition>
        {
            readonly Type _baseType;
            public readonly IList<PropertyInfo> Properties;
            public override Type BaseType { get { return _baseType; } }

            public ExtendedClassDefinition(Type baseType, IEnumerable<PropertyInfo> properties)
            {
                _baseType = baseType;
                // Copied into a read-only list so the key cannot change while it sits in the type
                // cache, where a changed hash would make it unreachable.
                Properties = properties.ToList().AsReadOnly();
            }

            /// <summary>
            /// Equal when base types match, counts match and every property here is also found in
            /// the other list.
            /// </summary>
            public bool Equals(ExtendedClassDefinition key)
            {
                if (key.BaseType == BaseType && Properties.Count == key.Properties.Count)
                    return Properties.All(key.Properties.Contains);
                return false;
            }

            /// <summary>
            /// The dictionary compares keys through this overload, and it is false for any
            /// NewClassDefinition, so the two kinds of definition never share a cache entry.
            /// </summary>
            public override bool Equals(object obj)
            {
                return obj is ExtendedClassDefinition && Equals((ExtendedClassDefinition)obj);
            }

            /// <summary>
            /// XOR of the base type hash and every property hash, which is order-independent to
            /// match Equals; base hash B with properties P and Q gives B^P^Q in either order.
            /// </summary>
            public override int GetHashCode()
            {
                int result = BaseType.GetHashCode();
                foreach (PropertyInfo property in Properties)
                {
                    result ^= property.GetHashCode();
                }
                return result;
            }
        }
        
        /// <summary>
        /// Describes a brand-new class derived from object with the listed name and type pairs,
        /// built from an anonymous type's members by ExtendAnonymous.
        /// </summary>
        public class NewClassDefinition: ClassDefinition, IEquatable<NewClassDefinition>
        {
            public List<Tuple<string, Type>> Properties { get; set; }

            public NewClassDefinition()
            {
                this.Properties = new List<Tuple<string, Type>>();
            }

            /// <summary>
            /// Comparison and hashing are left to the Sequence helpers over the name/type pairs;
            /// BaseType is not compared because for this class it is always object.
            /// </summary>
            public bool Equals(NewClassDefinition other)
            {
                return Sequence.SetEquals(this.Properties, other.Properties);
            }

            public override bool Equals(object obj)
            {
                return obj is NewClassDefinition && Equals((NewClassDefinition)obj);
            }

            public override int GetHashCode()
            {
                return Sequence.GetSequenceHashCode(this.Properties);
            }
        }

        /// <summary>
        /// Pairs the created runtime type with its storage fields; being a struct, a default value
        /// has both members null.
        /// </summary>
        public struct GeneratorResult
        {
            public Type GeneratedClass { get; set; }
            /// <summary>
            /// Maps a property name to the public field of GeneratedClass that backs it. Only
            /// properties given a storage field appear, so a non-virtual property allowed through
            /// TypesWithoutVirtualProperties has no entry.
            /// </summary>
            public Dictionary<string, FieldInfo> StorageFields { get; set; }
        }

        #endregion

        #region TypeCache, Generate...

        /// <summary>
        /// One generated type per distinct definition. Entries are only ever added, so the count
        /// used as a name suffix grows with each new type and keeps generated names distinct.
        /// </summary>
        static Dictionary<ClassDefinition, GeneratorResult> _typeCache = new Dictionary<ClassDefinition, GeneratorResult>();

        /// <summary>
        /// Returns the cached type for an equal definition, or generates one while still holding
        /// the lock, so concurrent requests for the same definition wait and then reuse the first
        /// result instead of emitting twice. If generation throws, nothing is stored and a later
        /// call tries again.
        /// </summary>
        public static GeneratorResult GetExtendedType(ClassDefinition def)
        {
            lock (_typeCache)
            {
                GeneratorResult result;
                if (!_typeCache.TryGetValue(def, out result))
                {
                    // Example: with three cached entries, a definition based on a class Customer
                    // yields Customer_Extended3. An anonymous replacement yields Object_Extended3
                    // because its base type is object.
                    string newTypeName = string.Format("{0}_Extended{1}", def.BaseType.Name, _typeCache.Count);
                    // The definition's runtime kind picks the generator. Any ClassDefinition that
                    // is not an ExtendedClassDefinition goes to NewClassGenerator, which casts it
                    // to NewClassDefinition.
                    Generator generator = def is ExtendedClassDefinition
                        ? new ExtendedClassGenerator() as Generator
                        : new NewClassGenerator();
                    _typeCache[def] = result = generator.GenerateExtendedType(def, newTypeName);
                }
                return result;
            }
        }

        /// <summary>
        /// Rewrites every member initializer and every anonymous construction converted to object
        /// inside the lambda, returning ExpressionExtensions.Nothing for nodes not handled here.
        /// </summary>
        public static LambdaExpression ExtendTypes(LambdaExpression expression)
        {
            return (LambdaExpression)expression.Replace(x =>
            {
                // Quote nodes are returned unchanged rather than passed on to the checks below.
                if (x.NodeType == ExpressionType.Quote)
                    return x;
                var memberInit = x as MemberInitExpression;
                if (memberInit != null)
                {
                    try
                    {
                        return ExtendMemberInit(memberInit);
                    }
                    catch (PropertyIsNotVirtualException ex)
                    {
                        // DefineProperty throws without knowing the expression, so the exception
                        // is rebuilt here with the whole lambda attached, keeping the property and
                        // ResultType of the original.
                        throw new PropertyIsNotVirtualException(ex.Property, expression, ex.ResultType);
                    }
                }

                // object anonType = new { ... };
                if (x.NodeType == ExpressionType.Convert && x.Type == typeof(object))
                {
                    // Only an anonymous construction wrapped in a conversion to object is
                    // replaced. The replacement is converted back to object so the node keeps its
                    // type; ConvertToDynamic produces exactly this shape.
                    NewExpression newAnon = AsNewAnonymous(((UnaryExpression)x).Operand);
                    if (newAnon != null)
                        return Expression.Convert(ExtendAnonymous(newAnon), typeof(object));
                }

                return ExpressionExtensions.Nothing;
            });
        }
        #endregion

        static bool ShouldRaiseException(LambdaExpression lambda, NewExpression nex)
        {
            // there's no transformation possible
            if (nex != lambda.Body)
                return true;

            // ignore constructors found in VB.Net lambda expressions
            var parameters = lambda.Parameters;
            if (parameters.Any(p => p.Name.StartsWith("$VB$")))
                return false;

            var arguments = nex.Arguments;
            if (parameters.Count == 2 && arguments.Count == 2)
            {
                if (  (arguments[0] == parameters[0] && arguments[1] == parameters[1])
                    ||(arguments[0] == parameters[1] && arguments[1] == parameters[0]))
                    return false;
            }
            if (parameters.Count == 1 && arguments.Count == 2)
            {
                if (arguments[0] == parameters[0])
                    return false;
            }

            if (nex.Type.Name.StartsWith("VB$AnonymousType")
                && nex.Members != null
                && nex.Members.Count >= lambda.Parameters.Count)
            {
                if (lambda.Parameters.Select((p, i) => nex.Arguments[i] == p && nex.Members[i].Name == p.Name).All(x => x))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Accepts a NewExpression only when it carries a Members list made entirely of properties;
        /// an empty Members list passes the check, and anything else yields null.
        /// </summary>
        internal static NewExpression AsNewAnonymous(Expression expr)
        {
            var newExpr = expr as NewExpression;

            if (newExpr == null
                || newExpr.Members == null
                || !newExpr.Members.All(m => m is PropertyInfo))
                return null;
                
            return newExpr;
        }

        /// <summary>
        /// Replaces new T(...) { P = ... } with the same initializer on a generated subclass of T
        /// whose properties are re-implemented, then converts back to the original initializer type
        /// so the surrounding expression keeps its type. Returns Nothing in several cases: T is
        /// already a generated type, the constructor or its parameter types fail IsGloballyPublic,
        /// T is sealed or not a class, or no binding targets a property.
        /// </summary>
        static Expression ExtendMemberInit(MemberInitExpression memberInit)
        {
            var result = ExpressionExtensions.Nothing;

            var ctor = memberInit.NewExpression.Constructor;

            // is it a type created by ViewItemEnhancement?
            if (memberInit.NewExpression.Type.IsDefined(typeof(EnhancedObjectAttribute), true))
                return result;

            // A null constructor appears for a value type built without arguments.
            if (ctor == null
                || !ctor.IsGloballyPublic()
                || !ctor.GetParameters().All(p => p.ParameterType.IsGloballyPublic()))
                return result;

            // A sealed class cannot be derived from, and the rewrite depends on a generated
            // subclass.
            if (memberInit.NewExpression.Type.IsSealed || !memberInit.NewExpression.Type.IsClass)
                return result;

            // get properties
            var properties = memberInit.Bindings
                .OfType<MemberBinding>()
                .Select(b => new { b, prop = b.Member as PropertyInfo })
                .Where(a => a.prop != null)
                .Select(a => a.prop).ToList();
            // Field bindings are excluded from the definition, so if only fields are bound there
            // is nothing to re-implement.
            if (!properties.Any())
                return result;

            // how about adding some properties?
            var definition = new ExtendedClassDefinition(memberInit.NewExpression.Type, properties);
            // The generated class clones each public base constructor whose parameter types pass
            // IsGloballyPublic, the same test applied above. The constructor is looked up among
            // those clones by these parameter types.
            Type[] ctorParams = ctor.GetParameters().Select(p => p.ParameterType).ToArray();

            var genResult = GetExtendedType(definition);

            // get constructor
            var ctorInfo = genResult.GeneratedClass.GetConstructor(ctorParams);

            // cast explicit field access
            var newBindings = memberInit.Bindings.Select(b =>
            {
                // Assignments to properties that received a storage field are redirected to that
                // field, so initial values bypass the generated setter and its helper Set call.
                var assignment = b as MemberAssignment;
                var prop = b.Member as PropertyInfo;
                FieldInfo fieldInfo;
                if (assignment != null
                    && prop != null
                    && genResult.StorageFields.TryGetValue(prop.Name, out fieldInfo))
                    return Expression.Bind(fieldInfo, assignment.Expression);
                // Other bindings still target the original member, which the generated subclass
                // inherits. These include nested member or list bindings and properties left
                // without storage.
                return b;
            }).ToArray();

            // compose new expression
            return Expression.Convert(
                Expression.MemberInit(
                    Expression.New(ctorInfo, memberInit.NewExpression.Arguments), newBindings)
                , memberInit.Type);
        }

        /// <summary>
        /// Builds new X() { field = arg, ... } on a generated object subclass in place of an
        /// anonymous construction, using the parameterless constructor cloned from object. Every
        /// member gets a storage field because NewClassGenerator never overrides a base property,
        /// so the dictionary lookup below always finds one.
        /// </summary>
        static Expression ExtendAnonymous(NewExpression newAnonymous)
        {
            // note: if this new anonymous type has the same property names and types 
            //       as an existing extended type, we'll hit the GetExtendedType cache.
            var def = new NewClassDefinition();
            // Members and Arguments are parallel: Members[i] names the property that receives
            // Arguments[i]. The name and the property type become the definition.
            foreach (var prop in newAnonymous.Members)
                def.Properties.Add(Tuple.Create(prop.Name, ((PropertyInfo)prop).PropertyType));

            var res = ViewItemEnhancement.GetExtendedType(def);

            var newBindings = new MemberBinding[newAnonymous.Members.Count];
            for (int i = 0; i < newBindings.Length; i++)
            {
                var prop = (PropertyInfo)newAnonymous.Members[i];
                var storageField = res.StorageFields[prop.Name];
                newBindings[i] = Expression.Bind(storageField, newAnonymous.Arguments[i]);
            }

            // The result has the generated type; ExtendTypes wraps it in a conversion to object.
            return Expression.MemberInit(Expression.New(res.GeneratedClass), newBindings);
        }

        /// <summary>
        /// Prepares a lambda for ExtendTypes. An anonymous-construction body is wrapped in a
        /// conversion to object, giving a new lambda that returns object. A body already typed
        /// object whose stripped form is an anonymous construction is returned as is. Anything else
        /// gives null.
        /// </summary>
        internal static LambdaExpression ConvertToDynamic(LambdaExpression expression)
        {
            NewExpression newAnonymous = AsNewAnonymous(expression.Body);
            if (newAnonymous != null)
                return Expression.Lambda(
                    Expression.Convert(newAnonymous, typeof(object)),
                    expression.Parameters.ToArray());

            if (expression.Body.Type == typeof(object)
                    && AsNewAnonymous(expression.Body.StripConversion()) != null)
                return expression;

            return null;
        }

        #region Generator

        /// <summary>
        /// Emits a class deriving from the definition's base type that implements IViewRowItem,
        /// IEditableObject and ICustomTypeDescriptor and implements or hooks
        /// INotifyPropertyChanged, all by forwarding to a per-instance ViewItemEnhancementHelper.
        /// Subclasses supply only the property list and how properties are emitted.
        /// </summary>
        abstract class Generator
        {
            /// <summary>
            /// Name and type pairs recorded in the EnhancedObjectAttribute of the generated type.
            /// </summary>
            protected abstract IEnumerable<Tuple<string, Type>> GetProperties(ClassDefinition def);
            /// <summary>
            /// Defines the properties and adds each created storage field to storageFields, keyed
            /// by property name.
            /// </summary>
            protected abstract void ImplementProperties(ClassDefinition def, TypeBuilder type, MethodInfo helper,
                Dictionary<string, FieldInfo> storageFields);

            /// <summary>
            /// Emission order matters. The helper accessor comes first because every other emitted
            /// body calls it, and CreateType runs last, after all members exist. The storage fields
            /// are then looked up again by name on the created type, so the result holds fields of
            /// GeneratedClass rather than the builders.
            /// </summary>
            internal GeneratorResult GenerateExtendedType(ClassDefinition def, string newTypeName)
            {
                // A base type that already implements any of these three interfaces is rejected,
                // since the generated class supplies its own implementations of them.
                if (typeof(IEditableObject).IsAssignableFrom(def.BaseType))
                    throw new NotSupportedException(EMLiveViews.ViewItemEnhancement_BaseTypeImplementsIEditableObject.InvariantFormat(def.BaseType));

                if (typeof(ICustomTypeDescriptor).IsAssignableFrom(def.BaseType))
                    throw new NotSupportedException(EMLiveViews.ViewItemEnhancement_BaseTypeImplementsICustomTypeDescriptor.InvariantFormat(def.BaseType));

                if (typeof(IViewRowItem).IsAssignableFrom(def.BaseType))
                    throw new NotSupportedException(EMLiveViews.ViewItemEnhancement_BaseTypeImplementsIViewRowItem.InvariantFormat(def.BaseType));

                var typeAttributes = TypeAttributes.Public | TypeAttributes.AutoClass | TypeAttributes.BeforeFieldInit;
                // The full name is prefixed with ViewItemEnhancement's, giving for example
                // C1.LiveLinq.LiveViews.ViewItemEnhancement.Customer_Extended0.
                var type = TypeGeneration.Module.DefineType(typeof(ViewItemEnhancement).FullName + "." + newTypeName, typeAttributes, def.BaseType);

                // define helper methods
                var helper = DefineHelper(type);

                // implement interfaces
                ImplementIViewRowItem(type, helper);
                ImplementIEditingObject(type);
                DefineToStringMethod(type, helper);
                // Also attaches EnhancedObjectAttribute, which ExtendMemberInit checks so it does
                // not derive again from a generated type.
                ImplementICustomTypeDescriptor(type, GetProperties(def), helper);

                // clone public ctors
                foreach (var ctor in def.BaseType.GetConstructors())
                {
                    // Only constructors whose parameter types pass IsGloballyPublic are cloned;
                    // ExtendMemberInit applies the same test before asking for a generated type.
                    if (ctor.GetParameters().All(p => p.ParameterType.IsGloballyPublic()))
                        CloneConstructor(type, ctor);
                }

                // implement new properties
                var refsToNewFields = new Dictionary<string, FieldInfo>();
                ImplementProperties(def, type, helper, refsToNewFields);

                // create new type to be used by generated code
                var result = new GeneratorResult
                {
                    GeneratedClass = type.CreateType(),
                    StorageFields = new Dictionary<string, FieldInfo>()
                };
                foreach (var kvp in refsToNewFields)
                {
                    result.StorageFields.Add(kvp.Key, result.GeneratedClass.GetField(kvp.Value.Name));
                }
                return result;
            }

            /// <summary>
            /// Defines a constructor with the base one's attributes, calling convention and
            /// parameters. Its body loads this and each argument in order, then calls the base
            /// constructor. For a base constructor (string, int) that is ldarg.0, ldarg 1, ldarg 2,
            /// call, ret.
            /// </summary>
            ConstructorBuilder CloneConstructor(TypeBuilder type, ConstructorInfo baseCtor)
            {
                var parms = baseCtor.GetParameters();
                var parmTypes = parms.Select(p => p.ParameterType).ToArray();
                var newCtor = type.DefineConstructor(baseCtor.Attributes, baseCtor.CallingConvention, parmTypes);
                for (int i = 0; i < parms.Length; i++)
                    newCtor.DefineParameter(i + 1, parms[i].Attributes, parms[i].Name);

                var gen = newCtor.GetILGenerator();
                gen.Emit(OpCodes.Ldarg_0);
                for (int i = 0; i < parms.Length; i++)
                    gen.Emit(OpCodes.Ldarg, i + 1);
                gen.Emit(OpCodes.Call, baseCtor);
                gen.Emit(OpCodes.Ret);

                return newCtor;
            }

            /// <summary>
            /// Emits a private field and a private accessor ___getHelper. The accessor creates the
            /// ViewItemEnhancementHelper on first use, passing this to its only constructor, and
            /// returns the stored instance afterwards. The returned MethodInfo is what every other
            /// emitted body calls.
            /// </summary>
            MethodInfo DefineHelper(TypeBuilder type)
            {
                var helperField = type.DefineField("_____helper", typeof(ViewItemEnhancementHelper), FieldAttributes.Private);
                var helper = type.DefineMethod("___getHelper", MethodAttributes.Private | MethodAttributes.HideBySig, typeof(ViewItemEnhancementHelper), Type.EmptyTypes);

                var gen = helper.GetILGenerator();
                var lblHaveHelper = gen.DefineLabel();

                gen.Emit(OpCodes.Ldarg_0);
                gen.Emit(OpCodes.Ldfld, helperField);
                gen.Emit(OpCodes.Brtrue_S, lblHaveHelper);

                // Two copies of this are loaded: the first is the target of stfld, the second is
                // the constructor argument.
                gen.Emit(OpCodes.Ldarg_0);
                gen.Emit(OpCodes.Ldarg_0);
                // Single() requires ViewItemEnhancementHelper to have exactly one public
                // constructor.
                gen.Emit(OpCodes.Newobj, typeof(ViewItemEnhancementHelper).GetConstructors().Single());
                gen.Emit(OpCodes.Stfld, helperField);

                gen.MarkLabel(lblHaveHelper);
                gen.Emit(OpCodes.Ldarg_0);
                gen.Emit(OpCodes.Ldfld, helperField);
                gen.Emit(OpCodes.Ret);

                return helper;
            }

            /// <summary>
            /// Adds GetRow and SetRow, then wires property change notification. When the base does
            /// not implement INotifyPropertyChanged, the event is generated and forwarded to the
            /// helper; otherwise the base add and remove accessors are overridden so the helper
            /// also receives each handler. IViewRowItem.OnPropertyChanged is emitted last, against
            /// whichever OnPropertyChanged was found or generated.
            /// </summary>
            void ImplementIViewRowItem(TypeBuilder type, MethodInfo helper)
            {
                type.AddInterfaceImplementation(typeof(IViewRowItem));

                DefineRowProperty(type, helper);

                // Finds an instance OnPropertyChanged(string) on the base at any visibility;
                // ImplementOnPropertyChanged calls it only when it is public or protected.
                var onPropertyChanged = type.BaseType.GetMethod("OnPropertyChanged",
                    BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance,
                    null, new[] { typeof(string), }, null);

                // In this branch the found method is replaced by the generated OnPropertyChanged.
                if (!typeof(INotifyPropertyChanged).IsAssignableFrom(type.BaseType))
                    ImplementINotifyPropertyChanged(type, helper, out onPropertyChanged);
                else
                {
                    // The interface map pairs each INotifyPropertyChanged method with the base
                    // method that implements it, which may be an explicit implementation. The new
                    // method is therefore bound to the interface method explicitly.
                    var pcInterface = type.BaseType.GetInterfaceMap(typeof(INotifyPropertyChanged));
                    for (int i = 0; i < pcInterface.InterfaceMethods.Length; i++)
                    {
                        MethodInfo mi = null;
                        if (pcInterface.InterfaceMethods[i].Name == "add_PropertyChanged")
                            mi = OverridePropertyChanged(type, pcInterface.TargetMethods[i], true, helper);
                        else if (pcInterface.InterfaceMethods[i].Name == "remove_PropertyChanged")
                            mi = OverridePropertyChanged(type, pcInterface.TargetMethods[i], false, helper);
                        if (mi != null)
                            type.DefineMethodOverride(mi, pcInterface.InterfaceMethods[i]);
                    }
                }

                ImplementOnPropertyChanged(type, helper, onPropertyChanged);
            }

            /// <summary>
            /// For each IEditableObject method, emits a public method that fetches the row through
            /// IViewRowItem.GetRow and, if it is not null, calls the same interface method on the
            /// row. With no row attached, the call does nothing.
            /// </summary>
            void ImplementIEditingObject(TypeBuilder type)
            {
                var getRowMethod = typeof(IViewRowItem).GetMethod("GetRow");

                type.AddInterfaceImplementation(typeof(IEditableObject));
                foreach (var ifMethod in typeof(IEditableObject).GetMethods())
                {
                    // Family | FamANDAssem sets the same bits as Public (4 | 2 = 6), and
                    // VtableLayoutMask has the value of NewSlot. Each method therefore takes a new
                    // public virtual slot, bound to the interface by DefineMethodOverride.
                    var method = type.DefineMethod(ifMethod.Name,
                        MethodAttributes.Family | MethodAttributes.Virtual | MethodAttributes.FamANDAssem | MethodAttributes.VtableLayoutMask);
                    var gen = method.GetILGenerator();

                    gen.DeclareLocal(typeof(ViewRow));
                    var lblDone = gen.DefineLabel();

                    gen.Emit(OpCodes.Ldarg_0);
                    gen.Emit(OpCodes.Callvirt, getRowMethod);
                    gen.Emit(OpCodes.Stloc_0);

                    gen.Emit(OpCodes.Ldloc_0);
                    gen.Emit(OpCodes.Brfalse_S, lblDone);
                    gen.Emit(OpCodes.Ldloc_0);
                    gen.Emit(OpCodes.Callvirt, ifMethod);

                    gen.MarkLabel(lblDone);
                    gen.Emit(OpCodes.Ret);

                    type.DefineMethodOverride(method, ifMethod);
                }
            }

            /// <summary>
            /// GetRow and SetRow read and write the helper's Row property. No DefineMethodOverride
            /// is declared for them, so they are left to be matched to IViewRowItem by name and
            /// signature as public virtual new-slot methods.
            /// </summary>
            void DefineRowProperty(TypeBuilder type, MethodInfo helper)
            {
                var methodAttributes = MethodAttributes.FamANDAssem | MethodAttributes.Family | MethodAttributes.Virtual | MethodAttributes.VtableLayoutMask;

                var getRow = type.DefineMethod("GetRow", methodAttributes);
                getRow.SetReturnType(typeof(ViewRow));
                var ilGetRow = getRow.GetILGenerator();
                ilGetRow.Emit(OpCodes.Ldarg_0);
                ilGetRow.Emit(OpCodes.Call, helper);
                ilGetRow.Emit(OpCodes.Call, helper.ReturnType.GetMethod("get_Row"));
                ilGetRow.Emit(OpCodes.Ret);

                var setRow = type.DefineMethod("SetRow", methodAttributes, CallingConventions.Standard, typeof(void), new[] { typeof(ViewRow) });
                setRow.DefineParameter(0, ParameterAttributes.None, "value");
                var ilSetRow = setRow.GetILGenerator();
                ilSetRow.Emit(OpCodes.Ldarg_0);
                ilSetRow.Emit(OpCodes.Call, helper);
                ilSetRow.Emit(OpCodes.Ldarg_1);
                ilSetRow.Emit(OpCodes.Call, helper.ReturnType.GetMethod("set_Row"));
                ilSetRow.Emit(OpCodes.Ret);
            }

            /// <summary>
            /// Returns the helper's RowToString. Without NewSlot the method reuses the slot of the
            /// inherited ToString, so it overrides it.
            /// </summary>
            void DefineToStringMethod(TypeBuilder type, MethodInfo helper)
            {
                var methodAttributes = MethodAttributes.Virtual | MethodAttributes.Family | MethodAttributes.FamANDAssem | MethodAttributes.HideBySig;
                var method = type.DefineMethod("ToString", methodAttributes);
                method.SetReturnType(typeof(string));
                var il = method.GetILGenerator();
                il.Emit(OpCodes.Ldarg_0);
                il.Emit(OpCodes.Call, helper);
                il.Emit(OpCodes.Call, helper.ReturnType.GetMethod("RowToString"));
                il.Emit(OpCodes.Ret);
            }

            /// <summary>
            /// Explicit implementation of IViewRowItem.OnPropertyChanged. It calls the found or
            /// generated OnPropertyChanged directly when that method is public or protected,
            /// otherwise the helper's FallbackOnPropertyChanged. A generated OnPropertyChanged
            /// counts as public because its Family | FamANDAssem bits equal Public, so it takes the
            /// first path and reaches the helper's OnPropertyChanged.
            /// </summary>
            void ImplementOnPropertyChanged(TypeBuilder type, MethodInfo helper, MethodInfo baseOnPropertyChanged)
            {
                var methodAttributes = MethodAttributes.HideBySig | MethodAttributes.Virtual | MethodAttributes.Private;
                var method = type.DefineMethod("IViewRowItem.OnPropertyChanged", methodAttributes, typeof(void), new[] { typeof(string), });
                method.DefineParameter(1, ParameterAttributes.None, "propertyName");
                type.DefineMethodOverride(method, typeof(IViewRowItem).GetMethod("OnPropertyChanged"));

                var il = method.GetILGenerator();
                // this is the call target in both branches below.
                il.Emit(OpCodes.Ldarg_0);                                                       // this
                if (baseOnPropertyChanged != null && (baseOnPropertyChanged.IsPublic || baseOnPropertyChanged.IsFamily))
                {
                    il.Emit(OpCodes.Ldarg_1);                                                   // propertyName
                    il.Emit(OpCodes.Call, baseOnPropertyChanged);
                }
                else
                {
                    il.Emit(OpCodes.Call, helper);                                              // helper
                    il.Emit(OpCodes.Ldarg_1);                                                   // propertyName
                    il.Emit(OpCodes.Call, typeof(ViewItemEnhancementHelper).GetMethod("FallbackOnPropertyChanged"));
                }
                il.Emit(OpCodes.Ret);
            }

            /// <summary>
            /// Generates the PropertyChanged event and an OnPropertyChanged method, each forwarding
            /// to the helper method of the same name. The out parameter receives the generated
            /// OnPropertyChanged.
            /// </summary>
            void ImplementINotifyPropertyChanged(TypeBuilder type, MethodInfo helper, out MethodInfo onPropertyChanged)
            {
                type.AddInterfaceImplementation(typeof(INotifyPropertyChanged));

                // Copies the named helper method's signature and emits a body that loads the
                // helper and passes every argument through. The method is mapped to the
                // INotifyPropertyChanged method of that name if one exists; OnPropertyChanged has
                // none, so it stays an ordinary public virtual method. Each name must resolve to
                // exactly one public helper method.
                Func<string, MethodBuilder> genMethod = methodName =>
                {
                    var callMethod = typeof(ViewItemEnhancementHelper).GetMethod(methodName);
                    var callParms = callMethod.GetParameters();
                    var methodAttributes = MethodAttributes.VtableLayoutMask | MethodAttributes.HideBySig | MethodAttributes.Virtual | MethodAttributes.Family | MethodAttributes.FamANDAssem;
                    var method = type.DefineMethod(callMethod.Name, methodAttributes, callMethod.ReturnType, callParms.Select(p => p.ParameterType).ToArray());
                    for (int i = 0; i < callParms.Length; i++)
                        method.DefineParameter(i + 1, callParms[i].Attributes, callParms[i].Name);
                    var il = method.GetILGenerator();

                    il.Emit(OpCodes.Ldarg_0);
                    il.Emit(OpCodes.Call, helper);
                    for (int i = 0; i < callParms.Length; i++)
                        il.Emit(OpCodes.Ldarg, i + 1);
                    il.Emit(OpCodes.Call, callMethod);
                    il.Emit(OpCodes.Ret);

                    var methodMapping = typeof(INotifyPropertyChanged).GetMethod(methodName);
                    if (methodMapping != null)
                        type.DefineMethodOverride(method, methodMapping);

                    return method;
                };

                // The event record ties the two generated accessors together under the name
                // PropertyChanged.
                var ev = type.DefineEvent("PropertyChanged", EventAttributes.None, typeof(PropertyChangedEventHandler));
                ev.SetAddOnMethod(genMethod("add_PropertyChanged"));
                ev.SetRemoveOnMethod(genMethod("remove_PropertyChanged"));

                onPropertyChanged = genMethod("OnPropertyChanged");
            }

            /// <summary>
            /// Overrides a base add or remove accessor of PropertyChanged; increase selects add
            /// over remove. The handler is first added to or removed from the helper, then passed
            /// to the base accessor by a non-virtual call, so both the helper and the base receive
            /// it.
            /// </summary>
            MethodInfo OverridePropertyChanged(TypeBuilder type, MethodInfo baseMethod, bool increase, MethodInfo helper)
            {
                var baseParams = baseMethod.GetParameters().Single();
                // Follows the base accessor: virtual if it is, with a new slot when the base is
                // final.
                var methodAttributes = GetAccessorAttributes(baseMethod);
                var method = type.DefineMethod(baseMethod.Name, methodAttributes, baseMethod.ReturnType, new[] { baseParams.ParameterType });
                method.DefineParameter(1, ParameterAttributes.None, "value");
                var il = method.GetILGenerator();

                il.Emit(OpCodes.Ldarg_0);                                                       // this
                il.Emit(OpCodes.Call, helper);
                il.Emit(OpCodes.Ldarg_1);                                                       // value
                var mimicMethodName = increase ? "add_PropertyChanged" : "remove_PropertyChanged";
                il.Emit(OpCodes.Call, helper.ReturnType.GetMethod(mimicMethodName));
                il.Emit(OpCodes.Ldarg_0);                                                       // this
                il.Emit(OpCodes.Ldarg_1);                                                       // value
                il.Emit(OpCodes.Call, baseMethod);

                il.Emit(OpCodes.Ret);

                return method;
            }

            /// <summary>
            /// Stamps EnhancedObjectAttribute with parallel arrays of property names and types. It
            /// then implements every ICustomTypeDescriptor method, overloads included, by
            /// forwarding the arguments to the same interface method on the helper, which must
            /// therefore implement ICustomTypeDescriptor.
            /// </summary>
            void ImplementICustomTypeDescriptor(TypeBuilder type, IEnumerable<Tuple<string, Type>> properties, MethodInfo helper)
            {
                var customAttrBuilder = new CustomAttributeBuilder(
                    typeof(EnhancedObjectAttribute).GetConstructors().Single(),
                    new object[]
                    {
                        properties.Select(p => p.Item1).ToArray(),
                        properties.Select(p => p.Item2).ToArray(),
                    });
                type.SetCustomAttribute(customAttrBuilder);

                type.AddInterfaceImplementation(typeof(ICustomTypeDescriptor));
                var methods = typeof(ICustomTypeDescriptor).GetMethods();
                foreach (var mi in methods)
                {
                    var parms = mi.GetParameters();
                    var method = type.DefineMethod(mi.Name,
                        MethodAttributes.Virtual | MethodAttributes.Family | MethodAttributes.FamANDAssem,
                        mi.ReturnType, parms.Select(p => p.ParameterType).ToArray());
                    for (int i = 0; i < parms.Length; i++)
                        method.DefineParameter(i + 1, ParameterAttributes.None, parms[i].Name);
                    var il = method.GetILGenerator();
                    il.Emit(OpCodes.Ldarg_0);
                    il.Emit(OpCodes.Call, helper);
                    for (int i = 0; i < parms.Length; i++)
                        il.Emit(OpCodes.Ldarg, i + 1);
                    il.Emit(OpCodes.Callvirt, mi);
                    il.Emit(OpCodes.Ret);

                    type.DefineMethodOverride(method, mi);
                }
            }

            /// <summary>
            /// Defines one property and its accessors, after widening propType to its nearest
            /// ancestor that passes IsGloballyPublic. Overriding a virtual property, or defining a
            /// new one, creates a public storage field named __LiveLinqStorageFor____ plus the
            /// property name. A non-virtual base property is allowed only for types in
            /// TypesWithoutVirtualProperties, and then the property uses the base accessors with no
            /// field.
            /// </summary>
            protected PropertyBuilder DefineProperty(TypeBuilder type, string name, Type propType,
                MethodInfo helper, PropertyInfo propToOverride, out FieldInfo storageField)
            {
                // Example: a property typed as a non-public subclass of a public class is emitted
                // with the public class as its type.
                for (; !propType.IsGloballyPublic(); propType = propType.BaseType)
                { }

                bool isOverride = true;
                // Only the getter decides whether the base property counts as virtual.
                if (propToOverride != null && !(propToOverride.GetGetMethod(true).IsVirtual))
                {
                    if (!TypesWithoutVirtualProperties.Contains(type.BaseType) && !TypesWithoutVirtualProperties.Contains(propToOverride.DeclaringType))
                        throw new PropertyIsNotVirtualException(propToOverride, null, type.BaseType);
                    isOverride = false;
                }

                storageField = null;
                if (isOverride)
                {
                    var field = type.DefineField("__LiveLinqStorageFor____" + name, propType, FieldAttributes.Public);
                    // The field gets PropertyDescriptorAttribute with Name set to the property
                    // name and Ignore false, while the property itself gets Name null and Ignore
                    // true.
                    field.SetCustomAttribute(CreatePropertyDescriptorAttribute(name, false));
                    storageField = field;
                }

                var prop = type.DefineProperty(name, PropertyAttributes.None, CallingConventions.HasThis, propType, null);
                prop.SetCustomAttribute(CreatePropertyDescriptorAttribute(null, true));
                prop.SetGetMethod(DefineGetter(type, name, propToOverride, helper, propType, storageField));
                prop.SetSetMethod(DefineSetter(type, name, propToOverride, helper, propType, storageField));
                return prop;
            }

            /// <summary>
            /// Uses the attribute's only constructor with no arguments and sets Name and Ignore as
            /// named properties.
            /// </summary>
            CustomAttributeBuilder CreatePropertyDescriptorAttribute(string name, bool ignore)
            {
                Type propDescType = typeof(PropertyDescriptorAttribute);
                var builder = new CustomAttributeBuilder(
                    propDescType.GetConstructors().Single(),
                    EmptyArray<object>.Instance,
                    new[] { propDescType.GetProperty("Name"), propDescType.GetProperty("Ignore") },
                    new object[] { name, ignore });
                return builder;
            }

            /// <summary>
            /// Family | FamANDAssem equals Public. With no base method or a non-virtual one, the
            /// accessor is a plain public method. For a virtual base it becomes virtual: it takes a
            /// new slot (VtableLayoutMask equals NewSlot) when the base is final, and otherwise
            /// reuses the base slot (PrivateScope is zero), which makes it an override.
            /// </summary>
            MethodAttributes GetAccessorAttributes(MethodInfo baseMethod)
            {
                var attrs = MethodAttributes.Family | MethodAttributes.FamANDAssem | MethodAttributes.HideBySig | MethodAttributes.SpecialName;
                if (baseMethod != null && baseMethod.IsVirtual)
                {
                    attrs |= MethodAttributes.Virtual;
                    if (baseMethod.IsFinal)
                        attrs |= MethodAttributes.VtableLayoutMask;
                    else
                        attrs |= MethodAttributes.PrivateScope;
                }
                return attrs;
            }
            
            /// <summary>
            /// Getter body is helper.Get&lt;T&gt;(propName, value), where value comes from the
            /// storage field or, without one, from a non-virtual call to the base getter. The
            /// property yields whatever Get returns.
            /// </summary>
            MethodBuilder DefineGetter(TypeBuilder type, string propName, PropertyInfo baseProp, MethodInfo helper, Type propType, FieldInfo storeField)
            {
                var baseGetter = baseProp != null ? baseProp.GetGetMethod(true) : null;
                // Reusing the base getter's name keeps the override on that name, for example
                // get_Name for a property Name.
                var name = baseGetter != null ? baseGetter.Name : "get_" + propName;
                var getter = type.DefineMethod(name, GetAccessorAttributes(baseGetter), propType, Type.EmptyTypes);

                var il = getter.GetILGenerator();
                il.Emit(OpCodes.Ldarg_0);                                                       // this
                il.Emit(OpCodes.Call, helper);                                                  // implementorHelper

                il.Emit(OpCodes.Ldstr, propName);                                               // propName
                il.Emit(OpCodes.Ldarg_0);                                                       // this

                if (storeField != null)
                    il.Emit(OpCodes.Ldfld, storeField);                                         // value
                else
                    il.Emit(OpCodes.Call, baseGetter);                                          // value

                il.Emit(OpCodes.Call, helper.ReturnType.GetMethod("Get").MakeGenericMethod(getter.ReturnType));
                il.Emit(OpCodes.Ret);

                return getter;
            }

            /// <summary>
            /// Setter body: if helper.Set&lt;T&gt;(propName, value) returns true, the method
            /// returns at once. Otherwise the value goes into the storage field or, without one, to
            /// the base setter by a non-virtual call.
            /// </summary>
            MethodBuilder DefineSetter(TypeBuilder type, string propName, PropertyInfo baseProp, MethodInfo helper, Type propType, FieldInfo storeField)
            {
                var baseSetter = baseProp != null ? baseProp.GetSetMethod(true) : null;
                var name = baseSetter != null ? baseSetter.Name : "set_" + propName;
                var setter = type.DefineMethod(name, GetAccessorAttributes(baseSetter), typeof(void), new[] { propType });
                setter.DefineParameter(1, ParameterAttributes.None, "value");

                var il = setter.GetILGenerator();
                var lblDone = il.DefineLabel();

                il.Emit(OpCodes.Ldarg_0);                                                       // this
                il.Emit(OpCodes.Call, helper);                                                  // implementorHelper

                il.Emit(OpCodes.Ldstr, propName);                                               // propName
                il.Emit(OpCodes.Ldarg_1);                                                       // value

                il.Emit(OpCodes.Call, helper.ReturnType.GetMethod("Set").MakeGenericMethod(propType));
                il.Emit(OpCodes.Brtrue, lblDone);

                il.Emit(OpCodes.Ldarg_0);                                                       // this
                il.Emit(OpCodes.Ldarg_1);                                                       // value

                if (storeField != null)
                    il.Emit(OpCodes.Stfld, storeField);
                else
                    il.Emit(OpCodes.Call, baseSetter);

                il.MarkLabel(lblDone);

                il.Emit(OpCodes.Ret);

                return setter;
            }
        }

        /// <summary>
        /// Re-implements each bound property of the initializer on the subclass, overriding the
        /// base property. Storage fields are recorded only for properties that got one.
        /// </summary>
        class ExtendedClassGenerator : Generator
        {
            protected override IEnumerable<Tuple<string, Type>> GetProperties(ClassDefinition def)
            {
                return ((ExtendedClassDefinition)def).Properties.Select(p => Tuple.Create(p.Name, p.PropertyType));
            }

            protected override void ImplementProperties(ClassDefinition def, TypeBuilder type, MethodInfo helper,
                Dictionary<string, FieldInfo> storageFields)
            {
                foreach (var existingProp in ((ExtendedClassDefinition)def).Properties)
                {
                    FieldInfo storageField;
                    DefineProperty(type, existingProp.Name, existingProp.PropertyType, helper, existingProp, out storageField);
                    if (storageField != null)
                        storageFields.Add(existingProp.Name, storageField);
                }
            }
        }

        /// <summary>
        /// Creates every anonymous member as a new property. Since nothing is overridden, each gets
        /// a storage field and every name is recorded.
        /// </summary>
        class NewClassGenerator : Generator
        {
            protected override IEnumerable<Tuple<string, Type>> GetProperties(ClassDefinition def)
            {
                return ((NewClassDefinition)def).Properties;
            }

            protected override void ImplementProperties(ClassDefinition def, TypeBuilder type, MethodInfo helper,
                Dictionary<string, FieldInfo> storageFields)
            {
                foreach (var newProp in ((NewClassDefinition)def).Properties)
                {
                    FieldInfo storageField;
                    var name = newProp.Item1;
                    var returnType = newProp.Item2;
                    DefineProperty(type, name, returnType, helper, null, out storageField);
                    storageFields.Add(name, storageField);
                }
            }
        }
        #endregion
    }
}
