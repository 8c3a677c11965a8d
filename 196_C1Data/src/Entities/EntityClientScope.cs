/*
 * Client scope bound to an EntityClientCache that exposes live client views over entity sets.
 * Typed requests build an EntityBaseQuery for the set. When the set name is omitted, it comes from
 * the default container and the element type. Untyped requests resolve the CLR type from the set
 * name and reach the generic path through reflection. New items are created through the
 * ObjectContext.
 */
using System;
using System.Reflection;
using C1.Data.ClientDb;
using C1.LiveLinq;
using C1.LiveLinq.LiveViews;
using System.Data.Entity.Core.Objects;

namespace C1.Data.Entities
{
	public class EntityClientScope : ClientScope
	{
		public new EntityClientCache ClientCache
		{
			get { return (EntityClientCache)base.ClientCache; }
		}

		internal ObjectContext ObjectContext
		{
			get { return this.ClientCache.ObjectContext; }
		}
		public EntityClientScope(EntityClientCache clientCache)
			: base(clientCache)
		{
		}

		public ClientView<T> GetItems<T>()
		{
			return this.GetItems<T>(null);
		}

		public ClientView<T> GetItems<T>(string entitySetName)
		{
			this.CheckDisposed();
			if (string.IsNullOrEmpty(entitySetName))
				entitySetName = ClientCache.GetEntitySet(ObjectContext.DefaultContainerName, typeof(T)).Name;

			var query = new EntityBaseQuery<T>(this.ClientCache.Database, entitySetName);
			return GetItems(query).AttachTo(this);
		}

		[SmartAssembly.Attributes.DoNotObfuscate]
		internal ClientView<T> GetEntitiesLateBound<T>(string entitySetName)
		{
			return this.GetItems<T>(entitySetName);
		}

		internal View GetItems(string entitySetName)
		{
			this.CheckDisposed();
			var clrType = ClientCache.GetClrType(entitySetName);
			// Reflection finds GetEntitiesLateBound by its name string, so renaming that method
			// breaks this call.
			return (View)GetType().GetMethod("GetEntitiesLateBound", BindingFlags.Instance | BindingFlags.NonPublic).MakeGenericMethod(clrType).Invoke(this, new object[] { entitySetName });
		}


		internal override ItemFactory<T> ProvideItemFactory<T>()
		{
			// Value types get no factory.
			if (typeof(T).IsValueType) return null;

			//Create a new item factory which can be used by the client cache to create items as they are created on the server
			var proxyFactoryType = typeof(ProxyObjectFactory<>).MakeGenericType(typeof(T));
			// Activator is used because ProxyObjectFactory requires a class constraint that T does
			// not carry here.
			return (ItemFactory<T>)Activator.CreateInstance(proxyFactoryType, ObjectContext);
		}


		private class ProxyObjectFactory<T> : ItemFactory<T> where T : class
		{
			private ObjectContext _ctx;

			public ProxyObjectFactory(ObjectContext ctx)
			{
				_ctx = ctx;
			}

			public override T Create()
			{
				// CreateObject lets the context produce its own instance, such as a proxy, instead
				// of a plain constructor call.
				return _ctx.CreateObject<T>();
			}
		}
	}
}
