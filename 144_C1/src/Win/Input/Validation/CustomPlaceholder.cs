using System;
using System.ComponentModel;

using C1.Win.Input.Localization;
using System.Runtime.Serialization;

namespace C1.Win.Input.Validation
{
	/// <summary>
	/// Custom placeholder character used for input masks and display filters.
	/// </summary>
	[Serializable]
	public class CustomPlaceholder : ICloneable, ISerializable
	{
		/// <summary>
		/// Creates new CustomPlaceholder.
		/// </summary>
		public CustomPlaceholder()
		{}
		/// <summary>
		/// Creates new CustomPlaceholder with passed properties values.
		/// </summary>
		public CustomPlaceholder(char placeholder, bool optionalPlace, string lookupChars, bool caseSensitive, bool excluding)
		{
			// Properties are set directly, so a null lookupChars is kept as null.
			Placeholder = placeholder;
			Optional = optionalPlace;
			LookupChars = lookupChars;
			CaseSensitive = caseSensitive;
			Excluding = excluding;
		}
		/// <summary>
		/// Creates new CustomPlaceholder with passed properties values.
		/// </summary>
		public CustomPlaceholder(int placeholder, bool optionalPlace, string lookupChars, bool caseSensitive, bool excluding)
		{
			// The int is truncated to a single UTF-16 code unit; values above 0xFFFF lose their
			// high bits.
			Placeholder = (char) placeholder;
			Optional = optionalPlace;
			LookupChars = lookupChars;
			CaseSensitive = caseSensitive;
			Excluding = excluding;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CustomPlaceholder" /> class.
		/// </summary>
		/// <param name="info">Serialization information.</param>
		/// <param name="context">Streaming context.</param>
		protected CustomPlaceholder(SerializationInfo info, StreamingContext context)
		{
			// The keys must match those written in GetObjectData, or deserialization throws for a
			// missing entry.
			Placeholder = info.GetChar("Placeholder");
			Optional = info.GetBoolean("Optional");
			LookupChars = info.GetString("LookupChars");
			CaseSensitive = info.GetBoolean("CaseSensitive");
			Excluding = info.GetBoolean("Excluding");
		}

		/// <summary>
		/// Supports .NET serialization.
		/// </summary>
		/// <param name="info">Serialization information.</param>
		/// <param name="context">Streaming context.</param>
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Each property is stored under its own name; renaming a key breaks reading data saved
			// earlier.
			info.AddValue("Placeholder", Placeholder);
			info.AddValue("Optional", Optional);
			info.AddValue("LookupChars", LookupChars);
			info.AddValue("CaseSensitive", CaseSensitive);
			info.AddValue("Excluding", Excluding);
		}

		object ICloneable.Clone()
		{
			// Creates a new placeholder with the same property values; LookupChars is a string, so
			// sharing it is harmless.
			return new CustomPlaceholder(Placeholder, Optional, LookupChars, CaseSensitive, Excluding);
		}

		/// <summary>
		/// Gets or sets the special character used as a user-defined placeholder.
		/// </summary>
		[C1Description("CustomPlaceholder.Placeholder", "The special character used as a user-defined placeholder.")]
		public char Placeholder { get; set;}
	
		/// <summary>
		/// Gets or sets a value indicating whether the character is optional and can be omitted.
		/// </summary>
		[C1Description("CustomPlaceholder.Optional", "Indicates whether the character is optional and can be omitted.")]
		[DefaultValue(false)]
		public bool Optional { get; set;}
	
		/// <summary>
		/// Gets or sets the string representation of the list of characters matching the placeholder (see also Excluding).
		/// </summary>
		[C1Description("CustomPlaceholder.LookupChars", "The string representation of the list of characters matching the placeholder (see also Excluding).")]
		public string LookupChars { get; set;}
	
		/// <summary>
		/// Gets or sets a value indicating whether string comparisons are case-sensitive.
		/// </summary>
		[C1Description("C1TextBox.CaseSensitive", "Indicates whether string comparisons are case-sensitive.")]
		[DefaultValue(false)]
		public bool CaseSensitive { get; set;}
	
		/// <summary>
		/// Gets or sets a value indicating whether the LookupChars are interpreted as allowed or disallowed characters.
		/// </summary>
		[C1Description("CustomPlaceholder.Excluding", " Indicates whether the LookupChars are interpreted as allowed or disallowed characters.")]
		[DefaultValue(false)]
		public bool Excluding { get; set;}
	}
}
