/*
 * Maps Entity Framework conceptual-model members onto the client metadata property model. Each
 * instance pairs an EDM member of its declaring EFEntityType with the same-named CLR property,
 * then answers key, collection, navigation and load-state questions from that EDM member.
 */
using System.Linq;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Core.Objects.DataClasses;
using C1.Data.ClientDb.Metadata;

namespace C1.Data.Entities
{
	internal class EFEntityProperty : ClientEntityProperty
	{
		public EdmMember EdmMember { get; private set; }

		public new EFEntityType DeclaringType
		{
			get { return (EFEntityType)base.DeclaringType; }
		}

		public override bool IsKey
		{
			get
			{
				// True only when the member is among the conceptual type's key members.
				var efListInterfaces = DeclaringType.CSpaceType.KeyMembers;
				return (efListInterfaces.Contains(this.EdmMember));
			}
		}

		protected override ClientEntityProperty GetNavigationPropertyKey()
		{
			var p = this.EdmMember as NavigationProperty;
			if (p == null) return null;
			// For a navigation property, the first dependent (foreign-key) property stands for the
			// key; returns null for scalar members or when no dependent property exists.
			var prop = p.GetDependentProperties().FirstOrDefault();
			if (prop == null) return null;
			ClientEntityType type;
			// When the dependent property sits on another EDM type, its CLR type is resolved and
			// that type's client metadata is fetched from the workspace.
			if (prop.DeclaringType == this.EdmMember.DeclaringType)
			{
				type = DeclaringType;
			}
			else
			{
				var dt = DeclaringType;
				var clrType = EntityUtil.GetClrType(dt._ctx, prop.DeclaringType);
				type = dt._workspace.GetEntityType(clrType);
			}

			return (EFEntityProperty)type.Properties[prop.Name];
		}

		public override bool IsCollection
		{
			// Collection-typed members are the many side of a navigation.
			get { return this.EdmMember.TypeUsage.EdmType is CollectionType; }
		}

		public override bool IsLoaded(object entity)
		{
			var navPro = this.EdmMember as NavigationProperty;
			var relObj = entity as IEntityWithRelationships;
			// Entities without a relationship manager, or members that are not navigation
			// properties, fall back to the base check.
			if (relObj != null && navPro != null)
			{
				return relObj.RelationshipManager.GetRelatedEnd(navPro.RelationshipType.Name, navPro.ToEndMember.Name).IsLoaded;
			}

			return base.IsLoaded(entity);
		}

		/// <summary>
		/// The CLR property is looked up by the EDM member name, so both models must use the same
		/// names.
		/// </summary>
		public EFEntityProperty(EFEntityType type, EdmMember edmMember)
			: base(type, type.ClrType.GetProperty(edmMember.Name))
		{
			EdmMember = edmMember;
		}

		
	}
}
