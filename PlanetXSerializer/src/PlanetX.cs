using System.IO;

namespace ProtoBuf
{
	/// <summary>
	/// The static entry that the game's scripts call: every call goes through one precompiled
	/// PlanetXSerializer, so no reflection model is built at run time.
	/// </summary>
	public static class PlanetX
	{
		private static readonly PlanetXSerializer model = new PlanetXSerializer();

		public static void Serialize<T>(Stream destination, T instance)
		{
			model.Serialize(destination, instance);
		}

		public static T Deserialize<T>(Stream source)
		{
			return (T)model.Deserialize(source, null, typeof(T));
		}

		public static void SerializeWithLengthPrefix<T>(Stream destination, T instance, PrefixStyle style)
		{
			model.SerializeWithLengthPrefix(destination, instance, typeof(T), style, 0);
		}

		public static T DeserializeWithLengthPrefix<T>(Stream source, PrefixStyle style)
		{
			return (T)model.DeserializeWithLengthPrefix(source, null, typeof(T), style, 0);
		}

		public static bool TryReadLengthPrefix(Stream source, PrefixStyle style, out int length)
		{
			return Serializer.TryReadLengthPrefix(source, style, out length);
		}
	}
}
