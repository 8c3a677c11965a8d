/*
 * Client metadata for one Entity Framework entity type, built from the conceptual model reached
 * through an ObjectContext. The constructor maps the CLR type to its object-space type and then to
 * its conceptual (C-space) type; properties are created from the conceptual members. Relationship
 * and modification data come from the context's relationship managers and object state manager.
 */
using System;
using System.Linq;
using C1.Data.ClientDb.Metadata;
using System.Collections.Generic;
using System.Data.Entity.Core;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Core.Objects.DataClasses;

namespace C1.Data.Entities
{
	internal class EFEntityType : ClientEntityType
	{
		internal  ObjectContext _ctx;

		public EntityTypeBase CSpaceType { get; private set; }

		public EntityTypeBase OSpaceType { get; private set; }

		public EFEntityType(ObjectContext ctx, Type clrType, IClientMetadataWorkspace meta)
			: base(clrType, meta)
		{
			// The order matters: the object-space type is needed to find the matching conceptual
			// type.
			OSpaceType = (EntityTypeBase)EntityUtil.GetObjectType(ctx.MetadataWorkspace, clrType);
			CSpaceType = (EntityTypeBase)ctx.MetadataWorkspace.GetEdmSpaceType((StructuralType)OSpaceType);

			_ctx = ctx;
		}


		protected override IEnumerable<ClientEntityProperty> CreateProperties()
		{
			return CSpaceType.Members.Select(member => new EFEntityProperty(this, member));
		}


		/// <summary>
		/// Entities that do not implement IEntityWithRelationships use the base extraction.
		/// </summary>
		public override IEnumerable<object> ExtractRelationships(object entity)
		{
			var relObj = entity as IEntityWithRelationships;
			if (relObj != null)
				return ExtractRelationships(relObj.RelationshipManager);
			return base.ExtractRelationships(entity);
		}

		/// <summary>
		/// Lazily yields every related entity from each related end; ends that are not loaded are
		/// skipped, so only data already in memory is returned.
		/// </summary>
		public IEnumerable<object> ExtractRelationships(RelationshipManager relationships)
		{
			foreach (var relatedEnd in relationships.GetAllRelatedEnds().OfType<RelatedEnd>())
			{
				if (!relatedEnd.IsLoaded)
					continue;

				var iter = relatedEnd.GetEnumerator();
				// The enumerator is disposed only when it implements IDisposable.
				using (iter as IDisposable)
				{
					while (iter.MoveNext())
						yield return iter.Current;
				}
			}
		}
		public override IEnumerable<string> GetModifiedProperties(object entity)
		{
			var entry = default(ObjectStateEntry);
			// Untracked entities report no modified properties instead of throwing.
			if(_ctx.ObjectStateManager.TryGetObjectStateEntry(entity, out entry))
				return entry.GetModifiedProperties();

			return Enumerable.Empty<string>();
		}
	}
}
