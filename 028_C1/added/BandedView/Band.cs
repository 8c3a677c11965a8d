// The banded view's bands (no part holds them; written from the callers in the design server 008 and the
// design client 227): a band is a header over grid columns; a band without children stands for the grid
// column of its name, a band with children spans the columns of its leaves.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Linq;

namespace C1.Win.FlexGrid.BandedView
{
    /// <summary>
    /// A band of a <see cref="C1FlexGridBandedView"/>: a header over the grid columns of its leaf bands.
    /// </summary>
    public interface IBand
    {
        /// <summary>Gets or sets the band's name; a band without children shows the grid column of this name.</summary>
        string Name { get; set; }

        /// <summary>Gets or sets the text shown in the band's header.</summary>
        string Caption { get; set; }

        /// <summary>Gets or sets the image shown in the band's header.</summary>
        Image Image { get; set; }

        /// <summary>Gets the child bands.</summary>
        IBandCollection Children { get; }
    }

    /// <summary>
    /// An ordered collection of bands.
    /// </summary>
    public interface IBandCollection : IEnumerable<IBand>, INotifyCollectionChanged
    {
        /// <summary>Gets the number of bands.</summary>
        int Count { get; }

        /// <summary>Gets the band at the index.</summary>
        IBand this[int index] { get; }

        /// <summary>Adds a new band; a null name gets a free "BandN" name, a null caption the name.</summary>
        IBand Add(string name, string caption);

        /// <summary>Adds the bands in order.</summary>
        void AddRange(IEnumerable<IBand> bands);

        /// <summary>Removes the band; false if it is not in the collection.</summary>
        bool Remove(IBand band);

        /// <summary>Removes all bands.</summary>
        void Clear();
    }

    /// <summary>
    /// A band of a <see cref="C1FlexGridBandedView"/>.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class Band : IBand, ICloneable
    {
        private string _name;
        private string _caption;
        private Image _image;

        /// <summary>Creates a band without a name.</summary>
        public Band() : this(null, null)
        {
        }

        /// <summary>Creates a band; a null caption shows the name.</summary>
        public Band(string name, string caption)
        {
            _name = name;
            _caption = caption;
            Children = new BandCollection(this);
        }

        /// <summary>Gets or sets the band's name; a band without children shows the grid column of this name.</summary>
        [DefaultValue(null)]
        public string Name
        {
            get { return _name; }
            set { if (_name != value) { _name = value; OnChanged(); } }
        }

        /// <summary>Gets or sets the header text; the name when not set.</summary>
        public string Caption
        {
            get { return _caption ?? _name; }
            set { if (_caption != value) { _caption = value; OnChanged(); } }
        }

        private bool ShouldSerializeCaption() => _caption != null;

        private void ResetCaption() => Caption = null;

        /// <summary>Gets or sets the image shown in the band's header.</summary>
        [DefaultValue(null)]
        public Image Image
        {
            get { return _image; }
            set { if (_image != value) { _image = value; OnChanged(); } }
        }

        /// <summary>Gets the child bands.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BandCollection Children { get; }

        IBandCollection IBand.Children => Children;

        /// <summary>Gets the band whose child this band is, or null for a top band.</summary>
        [Browsable(false)]
        public Band Parent => Collection?.Owner;

        /// <summary>The collection the band stands in.</summary>
        internal BandCollection Collection { get; set; }

        /// <summary>Whether the band has no children (it stands for a grid column).</summary>
        [Browsable(false)]
        public bool IsLeaf => Children.Count == 0;

        /// <summary>The bands without children under this band, in order (the band itself when it has none).</summary>
        internal IEnumerable<Band> GetLeaves()
            => IsLeaf ? new[] { this } : Children.OfType<Band>().SelectMany(child => child.GetLeaves());

        /// <summary>The number of band levels from this band down to its deepest leaf.</summary>
        internal int GetDepth() => 1 + (IsLeaf ? 0 : Children.OfType<Band>().Max(child => child.GetDepth()));

        internal void OnChanged() => Collection?.OnItemChanged();

        /// <summary>A copy of the band with copies of its children, in no collection.</summary>
        public object Clone()
        {
            var band = new Band(_name, _caption) { _image = _image };
            foreach (Band child in Children.OfType<Band>())
                band.Children.Add((Band)child.Clone());
            return band;
        }

        /// <summary>The caption.</summary>
        public override string ToString() => Caption ?? base.ToString();
    }

    /// <summary>
    /// The bands of a <see cref="C1FlexGridBandedView"/> or the children of a band.
    /// </summary>
    public class BandCollection : Collection<IBand>, IBandCollection
    {
        private readonly C1FlexGridBandedView _view;

        internal BandCollection(C1FlexGridBandedView view)
        {
            _view = view;
        }

        internal BandCollection(Band owner)
        {
            Owner = owner;
        }

        /// <summary>The band whose children these are; null for the view's top bands.</summary>
        internal Band Owner { get; }

        /// <summary>Occurs when bands are added, removed or replaced in this collection.</summary>
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary>Gets the band of the name at any depth, or null.</summary>
        public IBand this[string name] => FindBand(this, name);

        private static IBand FindBand(IEnumerable<IBand> bands, string name)
        {
            foreach (var band in bands)
            {
                if (band.Name == name)
                    return band;
                var found = FindBand(band.Children, name);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>Adds a new band; a null name gets the first free "BandN" name among these bands.</summary>
        public IBand Add(string name, string caption)
        {
            if (name == null)
            {
                int i = Count + 1;
                while (this.Any(b => b.Name == "Band" + i)) i++;
                name = "Band" + i;
            }
            var band = new Band(name, caption);
            Add(band);
            return band;
        }

        /// <summary>Adds the bands in order.</summary>
        public void AddRange(IEnumerable<IBand> bands)
        {
            foreach (var band in bands.ToList())
                Add(band);
        }

        /// <inheritdoc/>
        protected override void InsertItem(int index, IBand item)
        {
            if (item == null)
                throw new ArgumentNullException(nameof(item));
            if (item is Band band)
            {
                // A band stands in one collection: moving it takes it out of the one it was in.
                if (band.Collection != null && band.Collection != this)
                    band.Collection.Remove(band);
                for (var parent = Owner; parent != null; parent = parent.Parent)
                    if (parent == band)
                        throw new ArgumentException("A band can't be a child of itself.", nameof(item));
                band.Collection = this;
            }
            base.InsertItem(index, item);
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index));
        }

        /// <inheritdoc/>
        protected override void RemoveItem(int index)
        {
            var item = this[index];
            if (item is Band band && band.Collection == this)
                band.Collection = null;
            base.RemoveItem(index);
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item, index));
        }

        /// <inheritdoc/>
        protected override void SetItem(int index, IBand item)
        {
            var old = this[index];
            if (old is Band oldBand && oldBand.Collection == this)
                oldBand.Collection = null;
            if (item is Band band)
                band.Collection = this;
            base.SetItem(index, item);
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, item, old, index));
        }

        /// <inheritdoc/>
        protected override void ClearItems()
        {
            foreach (var band in this.OfType<Band>())
                if (band.Collection == this)
                    band.Collection = null;
            base.ClearItems();
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        private void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            CollectionChanged?.Invoke(this, e);
            OnItemChanged();
        }

        /// <summary>A band here or below changed: the view lays its bands over the grid again.</summary>
        internal void OnItemChanged()
        {
            if (Owner != null)
                Owner.OnChanged();
            else
                _view?.OnBandsChanged();
        }
    }
}
