// Entity collection support of the Entity Framework edition that no part holds, written from its callers
// (EntityFrameworkExtensions.AsCollectionView, EntityClientCache's static constructor): an EntityCollection as a
// LiveLinq source, and the hook that shows entity collection properties of bound items as collection views.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity.Core.Objects.DataClasses;
using System.Linq;
using System.Runtime.CompilerServices;
using C1.LiveLinq;
using C1.LiveLinq.Metadata;

namespace C1.Data.Entities
{
    /// <summary>The items of an EntityCollection as a LiveLinq source: additions and removals of the
    /// collection's association are reported as changes.</summary>
    internal class ObservableEntityCollection<T> : IObservableSource<T> where T : class
    {
        private readonly EntityCollection<T> _collection;

        public ObservableEntityCollection(EntityCollection<T> collection)
        {
            Argument.NotNull(collection, "collection");
            _collection = collection;
            _collection.AssociationChanged += OnAssociationChanged;
        }

        private void OnAssociationChanged(object sender, CollectionChangeEventArgs e)
        {
            var handler = Changed;
            if (handler == null) return;
            switch (e.Action)
            {
                case CollectionChangeAction.Add:
                    handler(this, new SourceChangeEventArgs<T>((T)e.Element, SourceChangeType.Add, -1));
                    break;
                case CollectionChangeAction.Remove:
                    handler(this, new SourceChangeEventArgs<T>((T)e.Element, SourceChangeType.Remove, -1));
                    break;
                default:
                    handler(this, new SourceChangeEventArgs<T>(default(T), SourceChangeType.Reset, -1));
                    break;
            }
        }

        public event EventHandler<SourceChangeEventArgs<T>> Changed;

        public IEnumerator<T> GetEnumerator() => _collection.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public void EnableItemOrdinals()
        {
            throw new NotSupportedException();
        }

        public bool SupportsItemOrdinals => false;

        public bool IsDeletedStateAvailable => false;

        public Func<T> CreateNew => null;
    }

    /// <summary>Makes LiveLinq show EntityCollection properties of view items as collection views of the
    /// collections (for master-detail binding); other properties are left to LiveLinq.</summary>
    internal static class EntityCollectionPropertyDescriptorInitializer
    {
        private static bool _initialized;

        public static void Init()
        {
            if (_initialized) return;
            _initialized = true;
            var previous = PropertyDescriptorExtensions.DelegatePrepareForExposion;
            PropertyDescriptorExtensions.DelegatePrepareForExposion = property =>
            {
                var type = property.PropertyType;
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(EntityCollection<>)
                    && typeof(IEntityWithRelationships).IsAssignableFrom(type.GetGenericArguments()[0]))
                {
                    return new EntityCollectionPropertyDescriptor(property, type.GetGenericArguments()[0]);
                }
                return previous == null ? null : previous(property);
            };
        }

        private sealed class EntityCollectionPropertyDescriptor : PropertyDescriptor
        {
            private readonly PropertyDescriptor _property;
            private readonly System.Reflection.MethodInfo _asCollectionView;
            private readonly ConditionalWeakTable<object, ICollectionView> _views = new ConditionalWeakTable<object, ICollectionView>();

            public EntityCollectionPropertyDescriptor(PropertyDescriptor property, Type itemType)
                : base(property)
            {
                _property = property;
                _asCollectionView = typeof(EntityFrameworkExtensions).GetMethod("AsCollectionView").MakeGenericMethod(itemType);
            }

            /// <summary>One collection view per collection, so the view keeps its current item between reads.</summary>
            public override object GetValue(object component)
            {
                var collection = _property.GetValue(component);
                if (collection == null) return null;
                return _views.GetValue(collection, c => (ICollectionView)_asCollectionView.Invoke(null, new[] { c }));
            }

            public override Type PropertyType => typeof(ICollectionView);
            public override Type ComponentType => _property.ComponentType;
            public override bool IsReadOnly => true;
            public override bool CanResetValue(object component) => false;
            public override void ResetValue(object component) { }
            public override void SetValue(object component, object value) { throw new NotSupportedException(); }
            public override bool ShouldSerializeValue(object component) => false;
        }
    }
}
