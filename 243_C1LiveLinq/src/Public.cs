	/// <summary>
	/// Public key and name suffixes used to build assembly names.
	/// </summary>
	class Public {
		/// <summary>
		/// Public key used for strong-naming .NET assemblies.
		/// </summary>
		internal const string Key = "00240000048000009400000006020000002400005253413100040000010001008bba79646a06703ee31054834ce250b14f96ed15c60d30d313a30f83d6322801ad72b25d1a5f01c0e30d85e950ff800ccda4857a19351b7e9fdcc0b2d253955ec68d4dbd16a1bd06ac0dcc738c898ad52d1cc34986e197f198cb12ef46b62583da2efb7e5828998b03ee4f79327e1434c25592aa275354317a383e20add1f2b9";
		/// <summary>
		/// Add to the assembly name to get the assembly name used at runtime.
		/// </summary>
		internal const string RunTimeNameSuffix = ".4.6.2";
		/// <summary>
		/// Same as <see cref="RunTimeNameSuffix"/>, except when used for .NET 4 design-time assemblies.
		/// </summary>
		internal const string DesignTimeNet4NameSuffix = "";
		/// <summary>
		/// Same as <see cref="RunTimeNameSuffix"/>, except when used for .NET 4.5 design-time assemblies.
		/// </summary>
		internal const string DesignTimeNet45NameSuffix = ".4.0.3";
	}
