/*
 * Extension methods that wrap an Entity Framework EntityCollection as a live View or an
 * ICollectionView. The AsLive overloads take the collection's binding list from
 * IListSource.GetList, build a view over it, and then replace the root view's _updater so that
 * adding a row goes through an EF-aware updater. One updater loads a related collection before the
 * first add and commits new rows through the binding list; the POCO updater creates objects from
 * the scope's ObjectContext instead. The AttachTo overloads point a view's item factory at an
 * EntityClientScope.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Core.Objects.DataClasses;
using C1.LiveLinq;
using C1.LiveLinq.Collections;
using C1.LiveLinq.LiveViews;
using Relation = C1.LiveLinq.LiveViews.Relation;
using C1.LiveLinq.Utils.DataBinding;

namespace C1.Data.Entities
{
    /// <summary>
    /// General EF related extension methods.
    /// </summary>
    public static class EntityFrameworkExtensions
    {
        /// <summary>
        /// Create a <see cref="View{T}"/> for an entity collection.
        /// </summary>
        /// <typeparam name="T">Entity type.</typeparam>
        /// <param name="entities">EntityCollection.</param>
        /// <returns>A <see cref="View{T}"/>.</returns>
        public static View<T> AsLive<T>(this EntityCollection<T> entities) where T : class, IEntityWithRelationships
        {
            Argument.NotNull(entities, "entities");
            IBindingList list = (IBindingList)((IListSource)entities).GetList();
            View<T> view = ((IBindingList)list).AsLive<T>();
            // The root operation is cast to BaseDataView so that its default updater can be
            // replaced; how rows are added then depends on this updater.
            var baseView = (Relation.BaseDataView<T>)view.RootOp;
            baseView._updater = new EntityCollectionUpdater<T>(baseView, list, entities);
            return view;
        }

        /// <summary>
        /// Create a <see cref="ICollectionView"/> for an entity collection.
        /// </summary>
        /// <typeparam name="T">Entity type.</typeparam>
        /// <param name="entities">EntityCollection.</param>
        /// <returns>A <see cref="ICollectionView"/>.</returns>
        public static ICollectionView AsCollectionView<T>(this EntityCollection<T> entities) where T : class, IEntityWithRelationships
        {
            Argument.NotNull(entities, "entities");
            return new C1CollectionView<T>(new ObservableEntityCollection<T>(entities), null);
        }

        #region Attach to client

        internal static View<T> AttachTo<T>(this View<T> view, EntityClientScope scope)
        {
            Argument.NotNull(view, "view");
            Argument.NotNull(scope, "scope");
            ((ViewImpl)view.RootOp).UseItemFactory(scope);
            return view;
        }
        #endregion

        #region For POCO
        internal static ClientView<T> AttachTo<T>(this ClientView<T> view, EntityClientScope scope)
        {
            Argument.NotNull(view, "view");
            Argument.NotNull(scope, "scope");
            ((ViewImpl)view.RootOp).UseItemFactory(scope);
            return view;
        }

        /// <summary>
        /// Create a <see cref="View{T}"/> for a POCO entity collection (an EntityCollection that hasn't been attached to any ObjectContext).
        /// </summary>
        /// <typeparam name="T">POCO entity type.</typeparam>
        /// <param name="pocoCollection">POCO entity collection.</param>
        /// <returns>A <see cref="View{T}"/>.</returns>
        /// <param name="scope">Client scope used to create new entities.</param>
        public static View<T> AsLive<T>(this ICollection<T> pocoCollection, EntityClientScope scope) where T : class
        {
            Argument.NotNull(pocoCollection, "pocoCollection");
            Argument.NotNull(scope, "scope");
            // Only the runtime type is checked, so any ICollection<T> that is not an
            // EntityCollection<> is rejected with an ArgumentException before GetList is called.
            if (!pocoCollection.GetType().IsOfGenericType(typeof(EntityCollection<>)))
            {
                throw new ArgumentException(EMData.POCO_EntityCollectionExpected, "pocoCollection");
            }

            IBindingList list = (IBindingList)((IListSource)pocoCollection).GetList();
            View<T> view = ((IBindingList)list).AsLive<T>();
            var baseView = (Relation.BaseDataView<T>)view.RootOp;
            baseView._updater = new PocoCollectionUpdater<T>(baseView, list, scope);
            return view;
        }

        private class EntityCollectionUpdater<T> : Relation.BaseDataView<T>.BindingListUpdater where T : class, IEntityWithRelationships
        {
            private EntityCollection<T> _collection;
            private IBindingList _bindingList;
            private bool _preparedForAdd;

            public EntityCollectionUpdater(Relation.BaseDataView<T> owner, IBindingList list, EntityCollection<T> collection)
                : base(owner, list)
            {
                _collection = collection;
                _bindingList = (IBindingList)((IListSource)collection).GetList();
            }

            private bool CanLoad()
            {
                try
                {
                    // CreateSourceQuery is only a probe here: if it throws
                    // InvalidOperationException, the collection is treated as not loadable and
                    // Load is skipped.
                    _collection.CreateSourceQuery();
                    return true;
                }
                catch (InvalidOperationException)
                {
                    return false;
                }
            }

            public override void PrepareForAdd()
            {
                if (!_preparedForAdd)
                {
                    // The load is attempted at most once per updater, because the flag is set even
                    // when loading is skipped or the collection was already loaded.
                    if (!_collection.IsLoaded && CanLoad())
                    {
                        _collection.Load();
                    }
                    _preparedForAdd = true;
                }
                base.PrepareForAdd();
            }

            public override void AddNew(ViewImpl.ItemAddingOutput output)
            {
                // The new item is committed at once with EndNew at its own index, so any rollback
                // depends on the Cancel callback, which removes the item from the binding list.
                var item = _bindingList.AddNew();
                ((ICancelAddNew)_bindingList).EndNew(_bindingList.IndexOf(item));
                output.Cancel = () => _bindingList.Remove(item);
            }
        }

        private class PocoCollectionUpdater<T> : Relation.BaseDataView<T>.BindingListUpdater where T : class
        {
            private EntityClientScope _scope;

            public PocoCollectionUpdater(Relation.BaseDataView<T> view, IBindingList list, EntityClientScope scope)
                : base(view, list)
            {
                _scope = scope;
            }

            public override void AddNew(ViewImpl.ItemAddingOutput output)
            {
                // CreateObject builds the entity through the scope's context, which allows an EF
                // proxy type where one is configured, and the item is then added straight to the
                // underlying list.
                T item = _scope.ObjectContext.CreateObject<T>();
                _list.Add(item);
                output.Cancel = () => _list.Remove(item);
            }
        }
        #endregion
    }
}
