// Replaces the wire protocol of the Photon client library (ExitGames.Client.Photon): typed values in length-prefixed frames.
using System;
using System.Buffers.Binary;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ExitGames.Client.Photon
{
	public delegate byte[] SerializeMethod(object customObject);

	public delegate object DeserializeMethod(byte[] serializedCustomObject);

	/// <summary>
	/// A message is a frame: its length (4 bytes, little-endian), the operation code (byte)
	/// and the parameters as one value. A value is a type descriptor, then its body; the elements of arrays and the keys
	/// and values of dictionaries are values again, so nulls and mixed contents survive and every .NET type comes back
	/// as it went in. Enums travel as their underlying integer type. Registered custom types travel as their code and
	/// the bytes of their serialize method.
	/// </summary>
	internal static class Protocol
	{
		enum Tag : byte { Null, Bool, Byte, SByte, Short, UShort, Int, UInt, Long, ULong, Float, Double, String, Object, Array, Dictionary, Hashtable, Custom }

		// Indexed by Tag, up to Object.
		static readonly Type[] simple =
		{
			null, typeof(bool), typeof(byte), typeof(sbyte), typeof(short), typeof(ushort), typeof(int), typeof(uint),
			typeof(long), typeof(ulong), typeof(float), typeof(double), typeof(string), typeof(object)
		};

		class CustomType
		{
			public Type type;
			public byte code;
			public SerializeMethod serialize;
			public DeserializeMethod deserialize;
		}

		static readonly Dictionary<Type, CustomType> customByType = new Dictionary<Type, CustomType>();
		static readonly Dictionary<byte, CustomType> customByCode = new Dictionary<byte, CustomType>();

		public static bool Register(Type type, byte code, SerializeMethod serialize, DeserializeMethod deserialize)
		{
			lock (customByType)
			{
				if (customByType.ContainsKey(type) || customByCode.ContainsKey(code))
				{
					return false;
				}
				CustomType custom = new CustomType { type = type, code = code, serialize = serialize, deserialize = deserialize };
				customByType[type] = custom;
				customByCode[code] = custom;
				return true;
			}
		}

		// The registration of the type or of its nearest registered base type.
		static CustomType FindCustom(Type type)
		{
			lock (customByType)
			{
				CustomType custom = null;
				for (; type != null && !customByType.TryGetValue(type, out custom); type = type.BaseType)
				{
				}
				return custom;
			}
		}

		public static byte[] Encode(byte operationCode, Dictionary<byte, object> parameters)
		{
			MemoryStream stream = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(stream, Encoding.UTF8);
			writer.Write(0);
			writer.Write(operationCode);
			WriteValue(writer, parameters ?? new Dictionary<byte, object>());
			writer.Flush();
			byte[] frame = stream.ToArray();
			BinaryPrimitives.WriteInt32LittleEndian(frame, frame.Length - 4);
			return frame;
		}

		public static Dictionary<byte, object> Decode(byte[] payload, out byte operationCode)
		{
			BinaryReader reader = new BinaryReader(new MemoryStream(payload), Encoding.UTF8);
			operationCode = reader.ReadByte();
			return (Dictionary<byte, object>)ReadValue(reader);
		}

		/// <summary>
		/// Reads the payload of the next frame; null when the stream ends before one starts.
		/// </summary>
		public static byte[] ReadFrame(Stream stream)
		{
			byte[] length = new byte[4];
			if (stream.ReadAtLeast(length, 4, false) < 4)
			{
				return null;
			}
			byte[] payload = new byte[BinaryPrimitives.ReadInt32LittleEndian(length)];
			stream.ReadExactly(payload);
			return payload;
		}

		// Writes the descriptor of a type and returns its first tag.
		static Tag WriteType(BinaryWriter writer, Type type)
		{
			if (type.IsEnum)
			{
				type = Enum.GetUnderlyingType(type);
			}
			Tag tag;
			int index = Array.IndexOf(simple, type);
			if (index > 0)
			{
				tag = (Tag)index;
				writer.Write((byte)tag);
			}
			else if (type.IsSZArray)
			{
				writer.Write((byte)(tag = Tag.Array));
				WriteType(writer, type.GetElementType());
			}
			else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
			{
				writer.Write((byte)(tag = Tag.Dictionary));
				WriteType(writer, type.GetGenericArguments()[0]);
				WriteType(writer, type.GetGenericArguments()[1]);
			}
			else if (FindCustom(type) != null)
			{
				writer.Write((byte)(tag = Tag.Custom));
				writer.Write(FindCustom(type).code);
			}
			else if (typeof(IDictionary).IsAssignableFrom(type))
			{
				writer.Write((byte)(tag = Tag.Hashtable));
			}
			else
			{
				throw new NotSupportedException("Photon cannot send a value of type " + type);
			}
			return tag;
		}

		static Type ReadType(BinaryReader reader, Tag tag)
		{
			switch (tag)
			{
			case Tag.Array:
				return ReadType(reader, (Tag)reader.ReadByte()).MakeArrayType();
			case Tag.Dictionary:
				Type key = ReadType(reader, (Tag)reader.ReadByte());
				return typeof(Dictionary<,>).MakeGenericType(key, ReadType(reader, (Tag)reader.ReadByte()));
			case Tag.Hashtable:
				return typeof(Hashtable);
			case Tag.Custom:
				byte code = reader.ReadByte();
				lock (customByType)
				{
					CustomType custom;
					if (customByCode.TryGetValue(code, out custom))
					{
						return custom.type;
					}
				}
				throw new InvalidDataException("Photon custom type " + code + " is not registered");
			default:
				if (tag == Tag.Null || tag > Tag.Object)
				{
					throw new InvalidDataException("Photon type tag " + tag + " is unknown");
				}
				return simple[(int)tag];
			}
		}

		static void WriteValue(BinaryWriter writer, object value)
		{
			if (value == null)
			{
				writer.Write((byte)Tag.Null);
				return;
			}
			// Boxed enums unbox to their underlying type.
			switch (WriteType(writer, value.GetType()))
			{
			case Tag.Bool: writer.Write((bool)value); break;
			case Tag.Byte: writer.Write((byte)value); break;
			case Tag.SByte: writer.Write((sbyte)value); break;
			case Tag.Short: writer.Write((short)value); break;
			case Tag.UShort: writer.Write((ushort)value); break;
			case Tag.Int: writer.Write((int)value); break;
			case Tag.UInt: writer.Write((uint)value); break;
			case Tag.Long: writer.Write((long)value); break;
			case Tag.ULong: writer.Write((ulong)value); break;
			case Tag.Float: writer.Write((float)value); break;
			case Tag.Double: writer.Write((double)value); break;
			case Tag.String: writer.Write((string)value); break;
			case Tag.Array:
				Array array = (Array)value;
				writer.Write(array.Length);
				foreach (object item in array)
				{
					WriteValue(writer, item);
				}
				break;
			case Tag.Dictionary:
			case Tag.Hashtable:
				IDictionary dictionary = (IDictionary)value;
				writer.Write(dictionary.Count);
				foreach (DictionaryEntry entry in dictionary)
				{
					WriteValue(writer, entry.Key);
					WriteValue(writer, entry.Value);
				}
				break;
			case Tag.Custom:
				byte[] bytes = FindCustom(value.GetType()).serialize(value);
				writer.Write(bytes.Length);
				writer.Write(bytes);
				break;
			default:
				throw new NotSupportedException("Photon cannot send a bare " + value.GetType());
			}
		}

		static object ReadValue(BinaryReader reader)
		{
			Tag tag = (Tag)reader.ReadByte();
			if (tag == Tag.Null)
			{
				return null;
			}
			Type type = ReadType(reader, tag);
			switch (tag)
			{
			case Tag.Bool: return reader.ReadBoolean();
			case Tag.Byte: return reader.ReadByte();
			case Tag.SByte: return reader.ReadSByte();
			case Tag.Short: return reader.ReadInt16();
			case Tag.UShort: return reader.ReadUInt16();
			case Tag.Int: return reader.ReadInt32();
			case Tag.UInt: return reader.ReadUInt32();
			case Tag.Long: return reader.ReadInt64();
			case Tag.ULong: return reader.ReadUInt64();
			case Tag.Float: return reader.ReadSingle();
			case Tag.Double: return reader.ReadDouble();
			case Tag.String: return reader.ReadString();
			case Tag.Array:
				Array array = Array.CreateInstance(type.GetElementType(), reader.ReadInt32());
				for (int i = 0; i < array.Length; i++)
				{
					array.SetValue(ReadValue(reader), i);
				}
				return array;
			case Tag.Dictionary:
			case Tag.Hashtable:
				IDictionary dictionary = (IDictionary)Activator.CreateInstance(type);
				for (int count = reader.ReadInt32(); count > 0; count--)
				{
					object key = ReadValue(reader);
					dictionary[key] = ReadValue(reader);
				}
				return dictionary;
			case Tag.Custom:
				return FindCustom(type).deserialize(reader.ReadBytes(reader.ReadInt32()));
			default:
				throw new InvalidDataException("Photon cannot read a bare " + type);
			}
		}
	}
}
