/*
 * Supplies factories that create new items: a per-type default factory built from a parameterless
 * constructor when one exists, and a decorator that prefers a source's own creation delegate and
 * falls back to that default.
 */
using System;
using SmartAssembly.Attributes;

namespace C1.LiveLinq
{
	internal class CtorFactory<T> : ItemFactory<T> where T : new()
	{
		public override T Create()
		{
			return new T();
		}
	}

	[DoNotObfuscateType]
	internal abstract class ItemFactory<T> : IItemFactory
	{
		/// <summary>
		/// The static constructor runs once per T; CtorFactory needs the new() constraint, so it is
		/// built by reflection, and without a suitable constructor Default stays null.
		/// </summary>
		static ItemFactory()
		{
			// Ok, we're using reflection in a generic constraint. 
			if (typeof(T).GetParameterlessConstructor(true) != null)
				Default = Activator.CreateInstance(typeof(CtorFactory<>).MakeGenericType(typeof(T))) as ItemFactory<T>;
		}

		public static readonly ItemFactory<T> Default;

		public abstract T Create();

		[DoNotObfuscate, DoNotPrune]
		public virtual bool CanCreate { get { return true; } }

		object IItemFactory.Create()
		{
			return Create();
		}
	}

	internal sealed class ItemFactoryDecorator<T> : ItemFactory<T>
	{
		public IObservableSource<T> Source { get; set; }

		[DoNotObfuscate]
		public override T Create()
		{
			if (Source != null && Source.CreateNew != null)
				return Source.CreateNew();
			// Default is null for types without a parameterless constructor; CanCreate reports
			// whether either route exists.
			return ItemFactory<T>.Default.Create();
		}

		[DoNotObfuscate, DoNotPrune]
		public override bool CanCreate
		{
			get
			{
				return (Source != null && Source.CreateNew != null) || Default != null;
			}
		}
	}
}
