using System;
using System.Xml;

using System.Windows.Forms;
using C1.Win.Document.Serialization;
using C1.Win.Interop;

namespace C1.Win.Document
{
	/// <summary>
	/// Base class of document links targets.
	/// </summary>
	public abstract class C1LinkTargetBase : IC1Serializable
	{
		/// <summary>
		/// Maps link target types to short aliases and numeric ids used in the serialized form.
		/// </summary>
		internal class Serializer : C1Serializer
		{
			/// <summary>
			/// The alias table is static and shared by every serializer, so RegisterType affects
			/// every later Encode and Parse.
			/// </summary>
			private static readonly TypeAliases s_Aliases;

			static Serializer()
			{
				s_Aliases = new TypeAliases();
				s_Aliases.RegisterTypeAlias(typeof(C1LinkTarget), "LT", 1);
				s_Aliases.RegisterTypeAlias(typeof(C1LinkTargetPage), "LTP", 2);
				s_Aliases.RegisterTypeAlias(typeof(C1LinkTargetFile), "LTF", 3);
			}

			public Serializer()
			{
				Aliases = s_Aliases;
			}

			/// <summary>
			/// A type must be registered before any text that uses its alias is parsed.
			/// </summary>
			public static void RegisterType(Type type, string alias, int id)
			{
				s_Aliases.RegisterTypeAlias(type, alias, id);
			}
		}

		#region serialization

		internal abstract class PropsTable<T> : C1PropsTable<T>
			where T : C1LinkTargetBase
		{
		}

		internal abstract IC1PropsTable GetPropsTable();

		internal virtual void Serialize(C1WriterBase writer)
		{
			GetPropsTable().Serialize(writer, this);
		}

		internal virtual void Deserialize(C1ReaderBase reader)
		{
			GetPropsTable().Deserialize(reader, this);
		}

		#endregion

		#region equalities

		/// <summary>
		/// Determines whether the specified <see cref="object"/> instance is equal to the current instance.
		/// </summary>
		/// <param name="obj">The other object to be compared with the current instance.</param>
		/// <returns>True if the specified object is equal to the current instance.
		/// Otherwise false.</returns>
		public override bool Equals(object obj)
		{
			// Base equality compares only DocumentAction, and derived classes add their own
			// fields. Two targets whose actions are both null compare equal here.
			C1LinkTargetBase other = obj as C1LinkTargetBase;
			return other != null && Object.Equals(DocumentAction, other.DocumentAction);
		}

		/// <summary>
		/// Return the hash code value of the current instance.
		/// </summary>
		/// <returns>The hash code as an Int32.</returns>
		public override int GetHashCode()
		{
			// A null action hashes to 0, which stays consistent with Equals treating two nulls as
			// equal.
			return DocumentAction != null ? DocumentAction.GetHashCode() : 0;
		}

		#endregion

		/// <summary>
		/// Returns a string containing a serialized representation of this object.
		/// </summary>
		public string Encode()
		{
			using (var stream = new System.IO.MemoryStream())
			{
				using (var writer = XmlWriter.Create(stream))
				{
					var serializer = new Serializer();
					serializer.Serialize(writer, this, "LT");
					writer.Flush();
				}
				// The result is "CA:" followed by the base64 of the XML bytes. Parse expects this
				// prefix.
				return "CA:" + Convert.ToBase64String(stream.ToArray());
			}
		}

		/// <summary>
		/// Creates an instance of <see cref="C1LinkTargetBase"/> from the specified string.
		/// </summary>
		/// <param name="s">A string containing a serialized representation of an object to create.</param>
		/// <returns>
		/// An instance of <see cref="C1LinkTargetBase"/> or null if the specified string is not valid.
		/// </returns>
		public static C1LinkTargetBase Parse(string s)
		{
			// A null, empty or unprefixed string yields null without throwing.
			if (string.IsNullOrEmpty(s) || !s.StartsWith("CA:"))
				return null;

			// Any failure while decoding or deserializing returns null instead of propagating.
			try
			{
				// Skips the three-character "CA:" prefix.
				var doc = XDocumentWrapper.FromBase64(s.Substring(3));
				var serializer = new Serializer();
				serializer.Deserialize(doc.Root.GetFirstChild(), null);
				return serializer.RootObject as C1LinkTargetBase;
			}
			catch
			{
				//IC1Serializable errors: should not show message boxes to users, so, just return null
				// in case the parsed is not valid
				return null;
			}
		}

		#region public properties

		/// <summary>
		/// Gets the document action of the link target.
		/// </summary>
		public virtual C1DocumentAction DocumentAction { get { return null; } }

		#endregion

		#region IC1Serializable implementation

		void IC1Serializable.Serialize(C1WriterBase writer)
		{
			Serialize(writer);
		}

		void IC1Serializable.Deserialize(C1ReaderBase reader)
		{
			Deserialize(reader);
		}

		void IC1Serializable.ReadProp(C1ReaderBase reader)
		{
			//empty
		}

		#endregion
	}
}
