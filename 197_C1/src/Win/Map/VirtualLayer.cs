/*
 * A vector layer whose items come from an IMapVirtualSource, partitioned by slices that each give
 * a minimum zoom and division counts. A VirtualLayerUpdater is created on demand and discarded
 * whenever the source changes, so the next access starts from the new source.
 */
using System;
using C1.Win.Map.Localization;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Reflection;
using System.Security.Permissions;
using SmartAssembly.Attributes;
using System.Drawing.Design;
using C1.FlexMap;
using C1.Win.Map.Design;
using C1.Win.Map.Rendering;

namespace C1.Win.Map
{
	/// <summary>
	/// Represents a virtual layer on the <see cref="C1Map"/>.
	/// </summary>
	public class VirtualLayer : VectorLayerBase
	{
		#region ** fields

		private readonly MapSlicesCollection _slices = new MapSlicesCollection();
		private IMapVirtualSource _itemsSource;
        private Rendering.VirtualLayerUpdater _updater;

		#endregion

		#region ** ctor

		/// <summary>
		/// Initializes a new instance of the <see cref="VirtualLayer"/> class.
		/// </summary>
		public VirtualLayer()
		{
			_slices.SetNotify(this);
		}

		#endregion

		#region ** implemented/overridden abstract
		

        /// <summary>
        /// Created on first access, and created again after ResetUpdater clears it.
        /// </summary>
        internal Rendering.VirtualLayerUpdater Updater
        {
            get
            {
                if (_updater == null)
                    _updater = new Rendering.VirtualLayerUpdater(this);
                return _updater;
            }
        }
		#endregion

		#region ** object model
		/// <summary>
		/// Gets the <see cref="MapSlicesCollection"/> specifying how the layer is partitioned for virtualizaiton.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("VirtualLayer.Slices", "Gets the MapSlicesCollection specifying how the layer is partitioned for virtualizaiton.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Editor("C1.Win.Map.Design.MapSlicesCollectionEditor, C1.Win.Map.6.Design, Version=6.0.20223.584", typeof(UITypeEditor))]
		[NotifyParentProperty(true)]
		public MapSlicesCollection Slices
		{
			get { return _slices; }
		}

		/// <summary>
		/// Found by name by designer serialization; slices are written only when there is at least
		/// one.
		/// </summary>
		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeSlices()
		{
			return _slices != null && _slices.Count > 0;
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private void ResetSlices()
		{
			if (_slices != null)
				_slices.Clear();
		}

		/// <summary>
		/// Gets or sets the current <see cref="IMapVirtualSource"/> for this virtual layer.
		/// </summary>
		[C1Category("Data")]
		[C1Description("VirtualLayer.ItemsSource", "Gets or sets the current IMapVirtualSource for this virtual layer.")]
		[DefaultValue(null)]
		[NotifyParentProperty(true)]
        [Browsable(false)]
		public IMapVirtualSource ItemsSource
		{
			get { return _itemsSource; }
			set
			{
				// Setting the same source again is ignored. A new source clears current items and
				// drops the updater before being stored and notified, so nothing from the old
				// source remains.
				if (_itemsSource == value)
					return;

				InternalItems.Clear();
				ResetUpdater();

				_itemsSource = value;

				NotifyChanges();
			}
		}

        internal void ResetUpdater()
        {
            _updater = null;
        }

		#endregion

		#region Serialize
		
		/// <summary>
		/// Serialization is needed if base state, any slice or a source is present.
		/// </summary>
		internal override bool ShouldSerialize()
		{
			return base.ShouldSerialize() ||
				ShouldSerializeSlices() ||
				_itemsSource != null;
		}

		/// <summary>
		/// Sets the source field directly, so unlike the ItemsSource setter it does not clear
		/// items, drop the updater or notify.
		/// </summary>
		internal override void Reset()
		{
			base.Reset();
			ResetSlices();
			_itemsSource = null;
		}

		#endregion
	}
}
