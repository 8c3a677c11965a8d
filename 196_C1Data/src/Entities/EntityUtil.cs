/*
 * Resolves Entity Framework metadata for CLR entity types. It finds an entity set in a container,
 * maps types between object space and conceptual space, and recovers CLR types. Object-space
 * lookups go through TrySelectMetadata. That method gives a non-throwing lookup, a throwing final
 * lookup and three assembly-loading steps of widening scope to Misc.TryMany. The steps cover the
 * candidate assembly, then its references, then every assembly in the AppDomain. The class also
 * reports whether a state manager has pending changes and whether a CLR type is a mapped entity
 * type.
 */
namespace C1.Data.Entities
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Data.Entity.Core.Metadata.Edm;
    using System.Linq;
    using System.Data.Entity.Core;
    using System.Data.Entity.Core.Objects;
    using System.Data;
    using System.Data.Entity;
    using System.Windows;
    using System.Windows.Threading;
    using System.Reflection;
    using C1.LiveLinq;
    using System.Transactions;
    using System.Data.Common;
    using C1.Data.Util;

    internal static class EntityUtil
    {
        /// <summary>
        /// Maps the CLR type to its object-space type, then to its conceptual type, and picks the
        /// container set whose element type is exactly that type. A derived type whose set is
        /// declared on its base type therefore does not match. Every failure inside the outer try,
        /// including the ArgumentException for an unknown container, is rewrapped by the outer
        /// catch as an InvalidOperationException.
        /// </summary>
        public static EntitySetBase GetEntitySet(MetadataWorkspace metadata, string entityContainerName, Type entityType)
        {
            bool foundMetadataWithName = true;

            try
            {
                EntityTypeBase edmType;
                try
                {
                    StructuralType objectType = GetObjectType(metadata, entityType);
                    edmType = (EntityTypeBase)metadata.GetEdmSpaceType(objectType);

                }
                catch (Exception e)
                {
                    // Type-mapping failures keep the original exception as the inner exception of
                    // this error.
                    throw new InvalidOperationException(EMData.EF_EntityTypeMappingNotFound.InvariantFormat(entityType), e);
                }

                EntityContainer container;
                if (!metadata.TryGetEntityContainer(entityContainerName, DataSpace.CSpace, out container))
                    throw new ArgumentException(EMData.EF_EntityContainerNotFound.InvariantFormat(entityContainerName), "entityContainerName");
                var result = container.BaseEntitySets.FirstOrDefault(es => es.ElementType == edmType);
                if (result == null)
                {
                    foundMetadataWithName = false;
                    // This exception only transfers control to the catch. Because the flag is now
                    // false, no inner exception is attached there.
                    throw new Exception();
                }
                return result;
            }
            catch(Exception e)
            {
                // When no set matches, the outer error has no inner exception. Any other failure
                // is kept as the inner exception.
                var innerException = foundMetadataWithName ? e : null;
                throw new InvalidOperationException(EMData.EF_EntitySetNotFoundByType.InvariantFormat(entityType), innerException);
            }
        }

        /// <summary>
        /// Looks up the object-space type by the CLR type's name and namespace, using the type's
        /// own assembly as the candidate metadata source.
        /// </summary>
        internal static System.Data.Entity.Core.Metadata.Edm.StructuralType GetObjectType(System.Data.Entity.Core.Metadata.Edm.MetadataWorkspace metadata, Type entityType)
        {
            var objectItemCollection = (System.Data.Entity.Core.Metadata.Edm.ObjectItemCollection)metadata.GetItemCollection(System.Data.Entity.Core.Metadata.Edm.DataSpace.OSpace);

            Func<Tuple<bool, System.Data.Entity.Core.Metadata.Edm.EdmType>> selector = () =>
                {
                    System.Data.Entity.Core.Metadata.Edm.EdmType result;
                    return Tuple.Create(objectItemCollection.TryGetType(entityType.Name, entityType.Namespace, out result), result);
                };

            // The final lookup uses GetType rather than TryGetType, so it throws if the type is
            // still unknown.
            Func<System.Data.Entity.Core.Metadata.Edm.EdmType> finalAttempt = () => objectItemCollection.GetType(entityType.Name, entityType.Namespace);

            return (System.Data.Entity.Core.Metadata.Edm.StructuralType)TrySelectMetadata(metadata, entityType.Assembly, selector, finalAttempt);
        }

        /// <summary>
        /// Maps a conceptual type to its object-space counterpart. The possibleMetadataContainer
        /// argument is the first assembly loaded into the workspace.
        /// </summary>
        internal static System.Data.Entity.Core.Metadata.Edm.StructuralType GetObjectType(System.Data.Entity.Core.Metadata.Edm.MetadataWorkspace metadata, System.Data.Entity.Core.Metadata.Edm.StructuralType edmType, Assembly possibleMetadataContainer)
        {
            Func<Tuple<bool, System.Data.Entity.Core.Metadata.Edm.StructuralType>> selector = () =>
            {
                bool gotOSpaceType;
                gotOSpaceType = metadata.TryGetObjectSpaceType(edmType, out System.Data.Entity.Core.Metadata.Edm.StructuralType result);
                return Tuple.Create(gotOSpaceType, result);
            };

            Func<System.Data.Entity.Core.Metadata.Edm.StructuralType> finalAttempt =
                () => metadata.GetObjectSpaceType(edmType);

            return TrySelectMetadata(metadata, possibleMetadataContainer, selector, finalAttempt);
        }

        /// <summary>
        /// Conceptual-space types are first mapped to object space, using the context's own
        /// assembly as the candidate. The object item collection then returns the CLR type. Types
        /// already in object space skip the mapping.
        /// </summary>
        internal static Type GetClrType(ObjectContext ctx, System.Data.Entity.Core.Metadata.Edm.StructuralType edmType)
        {
            var workspace = ctx.MetadataWorkspace;
            if ((DataSpace)edmType.MetadataProperties["DataSpace"].Value == DataSpace.CSpace)
                edmType = GetObjectType(workspace, edmType, ctx.GetType().Assembly);
            return ((System.Data.Entity.Core.Metadata.Edm.ObjectItemCollection)workspace.GetItemCollection(System.Data.Entity.Core.Metadata.Edm.DataSpace.OSpace)).GetClrType(edmType);
        }

        private static T TrySelectMetadata<T>(
            MetadataWorkspace metadata,
            Assembly possibleMetadataContainer,
            Func<Tuple<bool /*success*/, T /*result if success*/>> selectMetadata,
            Func<T> selectMetadataAfterLoadingAssemblies)
        {
            // The second step creates this set and the third step reads it. The third step
            // therefore depends on the second having run first.
            HashSet<Assembly> exclude = null;
            var attempts = new Action[]
                {
                    () => {
                        metadata.LoadFromAssembly(possibleMetadataContainer);
                    },
                    () =>
                    {
                        // The set is seeded with the candidate assembly and framework or library
                        // assemblies so that neither later step loads them again.
                        exclude = new HashSet<Assembly>()
                        {
                            possibleMetadataContainer,
                            typeof(ClientCacheBase).Assembly,
                            typeof(C1.LiveLinq.LiveLinqExtensions).Assembly,
                            typeof(int).Assembly, // mscorlib
                            typeof(Uri).Assembly, // System
                        };

                        foreach (var referencedAssemblyName in possibleMetadataContainer.GetReferencedAssemblies())
                        {
                            try
                            {
                                // Referenced assemblies that fail to load or parse are ignored,
                                // and the loop moves on to the next reference.
                                var referencedAssembly = Assembly.Load(referencedAssemblyName);
                                // HashSet.Add returns false for an assembly already present, so
                                // each assembly is loaded at most once.
                                if (exclude.Add(referencedAssembly)) // avoid parsing same assembly twice
                                    metadata.LoadFromAssembly(referencedAssembly);
                            }
                            catch
                            {
                            }
                        }
                    },
                    () =>
                    {
                        // The widest step scans every assembly already loaded in the AppDomain and
                        // skips those covered by the previous steps.
                        foreach (var anyAssembly in AppDomain.CurrentDomain.GetAssemblies())
                        {
                            if (!exclude.Contains(anyAssembly)) // dont parse twice
                                metadata.LoadFromAssembly(anyAssembly);
                        }
                    }
                };

            return Misc.TryMany(selectMetadata, selectMetadataAfterLoadingAssemblies, attempts);
        }

        public static bool HasPendingChanges(this System.Data.Entity.Core.Objects.ObjectStateManager stateManager)
        {
            // Unchanged and Detached entries are not counted. Any Added, Modified or Deleted entry
            // makes this true.
            return stateManager.GetObjectStateEntries(EntityState.Added | EntityState.Modified | EntityState.Deleted).Any();
        }

        public static bool IsValidEntityType(MetadataWorkspace metadata, Type clrType)
        {
            // Primitive types are rejected without a lookup. Other types must be found by name and
            // namespace in the currently loaded object-space metadata, with no assembly loading.
            // They must also be an EntityTypeBase, which excludes types such as complex types.
            if (clrType.IsPrimitive)
                return false;

            var itemCollection = (ObjectItemCollection)metadata.GetItemCollection(DataSpace.OSpace);
            EdmType edmType;
            return itemCollection.TryGetType(clrType.Name, clrType.Namespace, out edmType) && edmType is EntityTypeBase;
        }
    }
}
