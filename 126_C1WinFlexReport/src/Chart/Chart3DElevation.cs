#if !FREE
using C1.Win.C1Document;
using C1.Win.C1Document.Serialization;
using C1.Win.Interop;
#endif
using System.ComponentModel;
using System.Drawing;
namespace C1.Win.FlexReport.Chart
{
	/// <summary>
	/// Represents Chart3DElevation object.
	/// </summary>
	/// <remarks>
	/// This class describes the elevation of a figure drawn in three-dimensional Flexchart.
	/// </remarks>
	public class Chart3DElevation : ChartObject
	{
		internal Chart3DElevation( Chart3DGroup group )
		{
			_group = group;
		}

        internal Chart3DGroup Group { get { return _group; } }

		#region Element defaults

		private static readonly Color c_DefMeshBottomColor = C1Colors.Black;
		private static readonly Color c_DefMeshTopColor = C1Colors.Black;
		private static readonly Color c_DefShadedBottomColor = C1Colors.FromRgb( 169, 169, 169 );
		private static readonly Color c_DefShadedTopColor = C1Colors.White;
		#endregion

		#region Element names

		private const string c_DepthCur = "DepthCur";
		private const string c_DropLines = "DropLines";
		private const string c_IsMeshed = "IsMeshed";
		private const string c_IsShaded = "IsShaded";
		private const string c_MeshBottomColor = "MeshBottomColor";
		private const string c_MeshTopColor = "MeshTopColor";
		private const string c_ShadedBottomColor = "ShadedBottomColor";
		private const string c_ShadedTopColor = "ShadedTopColor";
		private const string c_Transparency = "Transparency";
		#endregion

		#region Fields

		private bool _depthCur;
		private const bool c_DefDepthCur = false;

		private bool _dropLines;
		private const bool c_DefDropLines = false;

        private Chart3DGroup _group;

		private bool _isMeshed = c_DefIsMeshed;
		private const bool c_DefIsMeshed = true;

		private bool _isShaded = c_DefIsShaded;
		private const bool c_DefIsShaded = true;

		private Color _meshBottomColor = c_DefMeshBottomColor;

		private Color _meshTopColor = c_DefMeshTopColor;

		private Color _shadedBottomColor = c_DefShadedBottomColor;

		private Color _shadedTopColor = c_DefShadedTopColor;

		private byte _transparency = c_DefTransparency;
		private const byte c_DefTransparency = 255;
		#endregion Fields

		#region Public

		/// <summary>
		/// Gets or sets a value indicating whether a scatter chart's point sizes are dependant upon their distance
		/// from the eye.
		/// </summary>
		[C1Description( "Chart3DElevation.DepthCur", "Indicates whether a scatter chart's point sizes are dependant upon their distance from the eye." )]
		[DefaultValue( false )]
		[NotifyParentProperty( true )]
		[RefreshProperties( RefreshProperties.All )]
		public bool DepthCur
		{
			get
			{
				return _depthCur;
			}
			set
			{
				if ( _depthCur == value )
					return;
				_depthCur = value;
				OnPropertyChanged( c_DepthCur );
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether a scatter chart's points should have drop lines.
		/// </summary>
		[C1Description( "Chart3DElevation.DropLines", "Indicates whether a scatter chart's points should have drop lines." )]
		[DefaultValue( false )]
		[NotifyParentProperty( true )]
		[RefreshProperties( RefreshProperties.All )]
		public bool DropLines
		{
			get
			{
				return _dropLines;
			}
			set
			{
				if ( _dropLines == value )
					return;
				_dropLines = value;
				OnPropertyChanged( c_DropLines );
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether surface charts are meshed, or whether bars in bar charts are
		/// outlined.
		/// </summary>
		[C1Description( "Chart3DElevation.IsMeshed", "Indicates whether surface charts are meshed, or whether bars in bar charts are outlined." )]
		[DefaultValue( true )]
		[NotifyParentProperty( true )]
		[RefreshProperties( RefreshProperties.All )]
		public bool IsMeshed
		{
			get
			{
				return _isMeshed;
			}
			set
			{
				if ( _isMeshed == value )
					return;
				_isMeshed = value;
				OnPropertyChanged( c_IsMeshed );
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether surface or bar charts use shading.
		/// </summary>
		[C1Description( "Chart3DElevation.IsShaded", "Indicates whether surface or bar charts use shading." )]
		[DefaultValue( true )]
		[NotifyParentProperty( true )]
		[RefreshProperties( RefreshProperties.All )]
		public bool IsShaded
		{
			get
			{
				return _isShaded;
			}
			set
			{
				if ( _isShaded == value )
					return;
				_isShaded = value;
				OnPropertyChanged( c_IsShaded );
			}
		}

		/// <summary>
		/// Gets or sets the bottom color of a mesh.
		/// </summary>
		[C1Description( "Chart3DElevation.MeshBottomColor", "The bottom color of a mesh." )]
		[NotifyParentProperty( true )]
		[RefreshProperties( RefreshProperties.All )]
		public Color MeshBottomColor
		{
			get
			{
				return _meshBottomColor;
			}
			set
			{
				if ( C1Colors.AreColorsEqual( _meshBottomColor, value ) )
					return;
				_meshBottomColor = value;
				OnPropertyChanged( c_MeshBottomColor );
			}
		}

		/// <summary>
		/// Retrieves whether the MeshBottomColor.
		/// </summary>
		/// <returns>True if the MeshBottomColor needs to be serialized.</returns>
		[System.Reflection.Obfuscation( Exclude = true )]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeMeshBottomColor()
		{
			return ( !C1Colors.AreColorsEqual( _meshBottomColor, c_DefMeshBottomColor ) );
		}

		[System.Reflection.Obfuscation( Exclude = true )]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private void ResetMeshBottomColor()
		{
			MeshBottomColor = c_DefMeshBottomColor;
		}

		/// <summary>
		/// Gets or sets the top color of the mesh.
		/// </summary>
		[C1Description( "Chart3DElevation.MeshTopColor", "The top color of the mesh." )]
		[NotifyParentProperty( true )]
		[RefreshProperties( RefreshProperties.All )]
		public Color MeshTopColor
		{
			get
			{
				return _meshTopColor;
			}
			set
			{
				if ( C1Colors.AreColorsEqual( _meshTopColor, value ) )
					return;
				_meshTopColor = value;
				OnPropertyChanged( c_MeshTopColor );
			}
		}

		/// <summary>
		/// Retrieves whether the MeshTopColor.
		/// </summary>
		/// <returns>True if the MeshTopColor needs to be serialized.</returns>
		[System.Reflection.Obfuscation( Exclude = true )]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeMeshTopColor()
		{
			return ( !C1Colors.AreColorsEqual( _meshTopColor, c_DefMeshTopColor ) );
		}

		[System.Reflection.Obfuscation( Exclude = true )]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private void ResetMeshTopColor()
		{
			MeshTopColor = c_DefMeshTopColor;
		}

		/// <summary>
		/// Gets or sets the bottom color of the shaded surface.
		/// </summary>
		[C1Description( "Chart3DElevation.ShadedBottomColor", "The bottom color of the shaded surface." )]
		[NotifyParentProperty( true )]
		[RefreshProperties( RefreshProperties.All )]
		public Color ShadedBottomColor
		{
			get
			{
				return _shadedBottomColor;
			}
			set
			{
				if ( C1Colors.AreColorsEqual( _shadedBottomColor, value ) )
					return;
				_shadedBottomColor = value;
				OnPropertyChanged( c_ShadedBottomColor );
			}
		}

		/// <summary>
		/// Retrieves whether the ShadedBottomColor.
		/// </summary>
		/// <returns>True if the ShadedBottomColor needs to be serialized.</returns>
		[System.Reflection.Obfuscation( Exclude = true )]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeShadedBottomColor()
		{
			return ( !C1Colors.AreColorsEqual( _shadedBottomColor, c_DefShadedBottomColor ) );
		}

		[System.Reflection.Obfuscation( Exclude = true )]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private void ResetShadedBottomColor()
		{
			ShadedBottomColor = c_DefShadedBottomColor;
		}

		/// <summary>
		/// Gets or sets the top color of a shaded surface.
		/// </summary>
		[C1Description( "Chart3DElevation.ShadedTopColor", "The top color of a shaded surface." )]
		[NotifyParentProperty( true )]
		[RefreshProperties( RefreshProperties.All )]
		public Color ShadedTopColor
		{
			get
			{
				return _shadedTopColor;
			}
			set
			{
				if ( C1Colors.AreColorsEqual( _shadedTopColor, value ) )
					return;
				_shadedTopColor = value;
				OnPropertyChanged( c_ShadedTopColor );
			}
		}

		/// <summary>
		/// Retrieves whether the ShadedTopColor.
		/// </summary>
		/// <returns>True if the ShadedTopColor needs to be serialized.</returns>
		[System.Reflection.Obfuscation( Exclude = true )]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeShadedTopColor()
		{
			return ( !C1Colors.AreColorsEqual( _shadedTopColor, c_DefShadedTopColor ) );
		}

		[System.Reflection.Obfuscation( Exclude = true )]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private void ResetShadedTopColor()
		{
			ShadedTopColor = c_DefShadedTopColor;
		}

		/// <summary>
		/// Gets or sets the transparency of chart data, from 0 (transparent) to 255 (opaque).
		/// Used only for non-contoured and non-zoned charts.
		/// </summary>
		[C1Description( "Chart3DElevation.Transparency", "The transparency of chart data, from 0 (transparent) to 255 (opaque). Used only for non-contoured and non-zoned charts." )]
		[DefaultValue( c_DefTransparency )]
		[NotifyParentProperty( true )]
		[RefreshProperties( RefreshProperties.All )]
		public byte Transparency
		{
			get
			{
				return _transparency;
			}
			set
			{
				if ( _transparency == value )
					return;
				_transparency = value;
				OnPropertyChanged( c_Transparency );
			}
		}
		#endregion

		#region Internal

		internal override bool IsDefault
		{
			get
			{
				return ( base.IsDefault 
					&& !_depthCur
					&& !_dropLines
					&& _isMeshed
					&& _isShaded
					&& !ShouldSerializeMeshBottomColor()
					&& !ShouldSerializeMeshTopColor()
					&& !ShouldSerializeShadedBottomColor()
					&& !ShouldSerializeShadedTopColor()
					&& ( _transparency == c_DefTransparency )
					);
			}
		}
		#endregion

		#region Overrides

		/// <summary>
		/// Assigns from the given source.
		/// </summary>
		/// <param name="source">The source object to assign from.</param>
		public override void AssignFrom( ChartObject source )
		{
			base.AssignFrom( source );

			Chart3DElevation s = source as Chart3DElevation;
			if ( s == null )
				return;

			_depthCur = s._depthCur;
			_dropLines = s._dropLines;
			_isMeshed = s._isMeshed;
			_isShaded = s._isShaded;
			_meshBottomColor = s._meshBottomColor;
			_meshTopColor = s._meshTopColor;
			_shadedBottomColor = s._shadedBottomColor;
			_shadedTopColor = s._shadedTopColor;
			_transparency = s._transparency;
		}

		#endregion

		#region Serialization

		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		class PropsTable : C1PropsTable<Chart3DElevation>
		{
			public PropsTable()
			{
				RegisterProp( c_DepthCur, ( w, o ) =>
				{
					w.WriteBool( c_DepthCur, o._depthCur, c_DefDepthCur );
				}, ( r, o ) =>
				{
					o._depthCur = r.ReadBool();
				} );

				RegisterProp( c_DropLines, ( w, o ) =>
				{
					w.WriteBool( c_DropLines, o._dropLines, c_DefDropLines );
				}, ( r, o ) =>
				{
					o._dropLines = r.ReadBool();
				} );

				RegisterProp( c_IsMeshed, ( w, o ) =>
				{
					w.WriteBool( c_IsMeshed, o._isMeshed, c_DefIsMeshed );
				}, ( r, o ) =>
				{
					o._isMeshed = r.ReadBool();
				} );

				RegisterProp( c_IsShaded, ( w, o ) =>
				{
					w.WriteBool( c_IsShaded, o._isShaded, c_DefIsShaded );
				}, ( r, o ) =>
				{
					o._isShaded = r.ReadBool();
				} );

				RegisterProp( c_Transparency, ( w, o ) =>
				{
					w.WriteInt( c_Transparency, o._transparency, c_DefTransparency );
				}, ( r, o ) =>
				{
					o._transparency = ( byte )r.ReadInt();
				} );

				RegisterProp( c_MeshBottomColor, ( w, o ) =>
				{
					w.WriteColor( c_MeshBottomColor, o._meshBottomColor, c_DefMeshBottomColor );
				}, ( r, o ) =>
				{
					o._meshBottomColor = r.ReadColor();
				} );

				RegisterProp( c_MeshTopColor, ( w, o ) =>
				{
					w.WriteColor( c_MeshTopColor, o._meshTopColor, c_DefMeshTopColor );
				}, ( r, o ) =>
				{
					o._meshTopColor = r.ReadColor();
				} );

				RegisterProp( c_ShadedBottomColor, ( w, o ) =>
				{
					w.WriteColor( c_ShadedBottomColor, o._shadedBottomColor, c_DefShadedBottomColor );
				}, ( r, o ) =>
				{
					o._shadedBottomColor = r.ReadColor();
				} );

				RegisterProp( c_ShadedTopColor, ( w, o ) =>
				{
					w.WriteColor( c_ShadedTopColor, o._shadedTopColor, c_DefShadedTopColor );
				}, ( r, o ) =>
				{
					o._shadedTopColor = r.ReadColor();
				} );
			}
		}

		static readonly PropsTable s_PropsTable = new PropsTable();
		#endregion
	}
}
