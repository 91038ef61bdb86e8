// Stand-in for the Photon Unity client: the wire format shared by the Photon client stand-in and the
// game server stand-in (stubs/GameServer). A message is a 4-byte length and a type-tagged object[].
using System;
using System.Collections.Generic;
using System.IO;

namespace Photon
{
    public static class Protocol
    {
        public const byte Request = 1, Response = 2, Event = 3;

        const byte TNull = 0, TByte = 1, TShort = 2, TInt = 3, TLong = 4, TFloat = 5, TDouble = 6, TBool = 7, TString = 8,
            TBytes = 9, TArray = 10, TObjects = 11, TByteDict = 12, TLongDict = 13, TDictList = 14, TLongList = 15;

        static readonly Type[] Types =
        {
            typeof(object), typeof(byte), typeof(short), typeof(int), typeof(long), typeof(float), typeof(double), typeof(bool),
            typeof(string), typeof(byte[]), typeof(Array), typeof(object[]), typeof(Dictionary<byte, object>), typeof(Dictionary<long, object>),
            typeof(List<Dictionary<byte, object>>), typeof(List<long>)
        };

        public static void WriteMessage(Stream stream, params object[] parts)
        {
            var body = new MemoryStream();
            Write(new BinaryWriter(body), parts);
            var frame = new byte[4 + body.Length];
            BitConverter.GetBytes((int)body.Length).CopyTo(frame, 0);
            body.ToArray().CopyTo(frame, 4);
            lock (stream)
            {
                stream.Write(frame, 0, frame.Length);
                stream.Flush();
            }
        }

        /// <summary>Reads one message; null when the stream has ended.</summary>
        public static object[] ReadMessage(Stream stream)
        {
            var head = ReadExactly(stream, 4);
            if (head == null)
            {
                return null;
            }
            var body = ReadExactly(stream, BitConverter.ToInt32(head, 0));
            if (body == null)
            {
                return null;
            }
            return (object[])Read(new BinaryReader(new MemoryStream(body)));
        }

        public static byte[] Serialize(object value)
        {
            var body = new MemoryStream();
            Write(new BinaryWriter(body), value);
            return body.ToArray();
        }

        public static object Deserialize(byte[] data)
        {
            return Read(new BinaryReader(new MemoryStream(data)));
        }

        static byte[] ReadExactly(Stream stream, int count)
        {
            var buffer = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n <= 0)
                {
                    return null;
                }
                read += n;
            }
            return buffer;
        }

        static byte TagOf(Type type)
        {
            int tag = Array.IndexOf(Types, type);
            // Tag 0 is reserved for null, so typeof(object) at index 0 is not accepted as a value
            // type here.
            if (tag > 0)
            {
                return (byte)tag;
            }
            if (type.IsArray)
            {
                return TArray;
            }
            // Photon's serializer also takes types such as Hashtable. Here anything outside the
            // fifteen listed types and arrays throws NotSupportedException.
            throw new NotSupportedException("Photon stand-in cannot send a " + type);
        }

        static void Write(BinaryWriter w, object value)
        {
            if (value == null)
            {
                w.Write(TNull);
                return;
            }
            if (value is Enum)
            {
                value = Convert.ChangeType(value, Enum.GetUnderlyingType(value.GetType()));
            }
            byte tag = TagOf(value.GetType());
            w.Write(tag);
            switch (tag)
            {
                case TByte: w.Write((byte)value); break;
                case TShort: w.Write((short)value); break;
                case TInt: w.Write((int)value); break;
                case TLong: w.Write((long)value); break;
                case TFloat: w.Write((float)value); break;
                case TDouble: w.Write((double)value); break;
                case TBool: w.Write((bool)value); break;
                case TString: w.Write((string)value); break;
                case TBytes:
                    w.Write(((byte[])value).Length);
                    w.Write((byte[])value);
                    break;
                case TArray:
                case TObjects:
                    var array = (Array)value;
                    if (tag == TArray)
                    {
                        w.Write(TagOf(array.GetType().GetElementType()));
                    }
                    w.Write(array.Length);
                    foreach (var item in array)
                    {
                        Write(w, item);
                    }
                    break;
                case TByteDict:
                    var bytes = (Dictionary<byte, object>)value;
                    w.Write(bytes.Count);
                    foreach (var pair in bytes)
                    {
                        w.Write(pair.Key);
                        Write(w, pair.Value);
                    }
                    break;
                case TLongDict:
                    var longs = (Dictionary<long, object>)value;
                    w.Write(longs.Count);
                    foreach (var pair in longs)
                    {
                        w.Write(pair.Key);
                        Write(w, pair.Value);
                    }
                    break;
                case TDictList:
                    var list = (List<Dictionary<byte, object>>)value;
                    w.Write(list.Count);
                    foreach (var item in list)
                    {
                        Write(w, item);
                    }
                    break;
                case TLongList:
                    var ids = (List<long>)value;
                    w.Write(ids.Count);
                    foreach (var id in ids)
                    {
                        w.Write(id);
                    }
                    break;
            }
        }

        static object Read(BinaryReader r)
        {
            byte tag = r.ReadByte();
            switch (tag)
            {
                case TNull: return null;
                case TByte: return r.ReadByte();
                case TShort: return r.ReadInt16();
                case TInt: return r.ReadInt32();
                case TLong: return r.ReadInt64();
                case TFloat: return r.ReadSingle();
                case TDouble: return r.ReadDouble();
                case TBool: return r.ReadBoolean();
                case TString: return r.ReadString();
                case TBytes: return r.ReadBytes(r.ReadInt32());
                case TArray:
                case TObjects:
                    var array = Array.CreateInstance(tag == TArray ? Types[r.ReadByte()] : typeof(object), r.ReadInt32());
                    for (int i = 0; i < array.Length; i++)
                    {
                        array.SetValue(Read(r), i);
                    }
                    return array;
                case TByteDict:
                    var bytes = new Dictionary<byte, object>();
                    for (int i = r.ReadInt32(); i > 0; i--)
                    {
                        bytes[r.ReadByte()] = Read(r);
                    }
                    return bytes;
                case TLongDict:
                    var longs = new Dictionary<long, object>();
                    for (int i = r.ReadInt32(); i > 0; i--)
                    {
                        longs[r.ReadInt64()] = Read(r);
                    }
                    return longs;
                case TDictList:
                    var list = new List<Dictionary<byte, object>>();
                    for (int i = r.ReadInt32(); i > 0; i--)
                    {
                        list.Add((Dictionary<byte, object>)Read(r));
                    }
                    return list;
                case TLongList:
                    var ids = new List<long>();
                    for (int i = r.ReadInt32(); i > 0; i--)
                    {
                        ids.Add(r.ReadInt64());
                    }
                    return ids;
            }
            throw new InvalidDataException("Unknown Photon stand-in type tag " + tag);
        }
    }
}
