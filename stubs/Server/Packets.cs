// Stand-in for the game's servers, its protocol side: reads the frames that App.Net.SocketClient sends into the
// request's C2S name and fields, and builds the server's packets with the Game assembly's own message classes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text;
using App.Net;

namespace StubServer
{
    /// <summary>
    /// One request from the client. Its fields are named after the parameters of the App.Net.GameMessage builder that
    /// made it (Create&lt;Name&gt;, xle for the ack, xmg for the reconnect): the body holds them as fields 1, 2, 3...
    /// </summary>
    internal sealed class Request
    {
        public int Type;
        public string Name;
        public readonly List<KeyValuePair<string, object>> Fields = new List<KeyValuePair<string, object>>();

        public bool TryGet(string name, out object value)
        {
            foreach (KeyValuePair<string, object> field in Fields)
                if (field.Key == name) { value = field.Value; return true; }
            value = null;
            return false;
        }

        public override string ToString()
        {
            StringBuilder text = new StringBuilder(Name);
            foreach (KeyValuePair<string, object> field in Fields)
                text.Append(' ').Append(field.Key).Append('=').Append(Packets.Describe(field.Value));
            return text.ToString();
        }
    }

    internal static class Packets
    {
        public const int Ack = (int)GameMessage.PacketTypeC2S.Ack;

        /// <summary>
        /// Decodes the content of a client frame: [type][user data][compressed flag][content]. The content is
        /// ciphered with SocketClient.PayloadCipher except for the login (4) and the reconnect (237), and was
        /// deflated (zlib) when the flag is 1.
        /// </summary>
        public static Request ReadRequest(byte[] frame)
        {
            int type = frame[0];
            byte[] content = new byte[frame.Length - 3];
            Array.Copy(frame, 3, content, 0, content.Length);
            if (type != (int)GameMessage.PacketTypeC2S.Login && type != (int)GameMessage.PacketTypeC2S.Reconnect)
                content = App.Net.SocketClient.PayloadCipher(content);
            if ((frame[2] & 1) != 0)
            {
                using (ZLibStream inflate = new ZLibStream(new MemoryStream(content), CompressionMode.Decompress))
                using (MemoryStream plain = new MemoryStream())
                {
                    inflate.CopyTo(plain);
                    content = plain.ToArray();
                }
            }
            return Decode(type, content);
        }

        static Request Decode(int type, byte[] body)
        {
            Request request = new Request { Type = type };
            request.Name = Enum.IsDefined(typeof(GameMessage.PacketTypeC2S), type) ? ((GameMessage.PacketTypeC2S)type).ToString() : "#" + type;
            ParameterInfo[] ps = Builder(type, request.Name).GetParameters();
            object[] values = new object[ps.Length];
            BinaryReader reader = new BinaryReader(new MemoryStream(body));
            int remaining = body.Length;
            while (remaining > 0)
            {
                int tag;
                remaining -= global::Encoding.WireFormat.ReadVarint32(reader, out tag);
                int number = tag >> 3;
                object raw;
                if ((tag & 7) == 0)
                {
                    int value;
                    remaining -= global::Encoding.WireFormat.ReadVarint32(reader, out value);
                    raw = value;
                }
                else if ((tag & 7) == 2)
                {
                    byte[] bytes;
                    remaining -= global::Encoding.WireFormat.ReadBytes(reader, out bytes);
                    raw = bytes;
                }
                else
                {
                    throw new InvalidDataException(request.Name + ": wire type " + (tag & 7) + " in field " + number);
                }
                if (number < 1 || number > ps.Length)
                {
                    request.Fields.Add(new KeyValuePair<string, object>("field" + number, raw));
                    continue;
                }
                Type type0 = ps[number - 1].ParameterType;
                Type item = ListItem(type0);
                if (item != null)
                {
                    if (values[number - 1] == null) values[number - 1] = new List<object>();
                    ((List<object>)values[number - 1]).Add(FromWire(raw, item));
                }
                else
                {
                    values[number - 1] = FromWire(raw, type0);
                }
            }
            for (int i = 0; i < ps.Length; i++)
                if (values[i] != null) request.Fields.Add(new KeyValuePair<string, object>(ps[i].Name, values[i]));
            return request;
        }

        /// <summary>The builder whose parameters name the request's fields.</summary>
        static MethodInfo Builder(int type, string name)
        {
            if (type == Ack) return typeof(GameMessage).GetMethod("xle");
            if (type == (int)GameMessage.PacketTypeC2S.Reconnect) return typeof(GameMessage).GetMethod("xmg");
            // 194, 196 and any type a caller passes go through CreateTypedRequest(stateId, index, type).
            return typeof(GameMessage).GetMethod("Create" + name, BindingFlags.Public | BindingFlags.Static)
                ?? typeof(GameMessage).GetMethod("CreateTypedRequest");
        }

        static Type ListItem(Type type)
        {
            if (type == typeof(string) || !typeof(IEnumerable).IsAssignableFrom(type)) return null;
            if (type.IsArray) return type.GetElementType();
            return type.IsGenericType ? type.GetGenericArguments()[0] : typeof(object);
        }

        static object FromWire(object raw, Type type)
        {
            byte[] bytes = raw as byte[];
            if (type == typeof(string)) return bytes == null ? raw.ToString() : System.Text.Encoding.UTF8.GetString(bytes);
            // A builder's generic element (MembersRequest's List<T>) names no class: its items stay bytes.
            if (bytes != null && typeof(global::MessageBase).IsAssignableFrom(type) && !type.IsAbstract && !type.IsGenericParameter)
            {
                global::MessageBase message = (global::MessageBase)Activator.CreateInstance(type, true);
                message.__na389bba635cf807a0275be8a(new BinaryReader(new MemoryStream(bytes)), bytes.Length);
                return message;
            }
            if (bytes != null) return bytes;
            if (type == typeof(bool)) return (int)raw != 0;
            if (type.IsEnum) return Enum.ToObject(type, (int)raw);
            return raw;
        }

        /// <summary>A value as the log prints it: lists in brackets, messages as {member=value ...}, bytes by count.</summary>
        public static string Describe(object value)
        {
            if (value == null) return "null";
            if (value is string) return (string)value;
            if (value is byte[]) return "<" + ((byte[])value).Length + " bytes>";
            if (value is IEnumerable) return "[" + string.Join(", ", ((IEnumerable)value).Cast<object>().Select(Describe)) + "]";
            if (value is global::MessageBase)
            {
                List<string> members = new List<string>();
                for (Type t = value.GetType(); t != null && t != typeof(global::MessageBase); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.Name.IndexOf("size", StringComparison.OrdinalIgnoreCase) < 0 && !(f.FieldType == typeof(bool) && f.Name.StartsWith("has", StringComparison.OrdinalIgnoreCase)))
                            members.Add(f.Name + "=" + Describe(f.GetValue(value)));
                return "{" + string.Join(" ", members) + "}";
            }
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The body of a server packet of this type: an instance of the class that GameMessage.xlb decodes the type
        /// into, its members set from the YAML mapping. Null for a type without a body (30, 72, 210).
        /// </summary>
        public static object Build(int type, IDictionary fields, Func<string, object> echo)
        {
            GameMessage empty = GameMessage.xlb((GameMessage.PacketTypeS2C)type, new byte[0], 0, 0);
            if (empty == null) throw new InvalidDataException("no server packet type " + type);
            if (empty.xkx != null && fields != null) Fill(empty.xkx, fields, echo);
            return empty.xkx;
        }

        /// <summary>
        /// A battle record that LocalLogic downloads: an instance of the Game assembly's class of this full name (the
        /// one its loader decodes, such as App.Bindings3.Binding), its members set from the YAML mapping.
        /// </summary>
        public static object BuildRecord(string className, IDictionary fields)
        {
            Type type = typeof(GameMessage).Assembly.GetType(className);
            if (type == null) throw new InvalidDataException("no class " + className);
            object record = Activator.CreateInstance(type, true);
            if (fields != null) Fill(record, fields, name => null);
            return record;
        }

        /// <summary>The message's bytes, as its own writer writes them; none for no message.</summary>
        public static byte[] Write(object body)
        {
            MemoryStream stream = new MemoryStream();
            if (body != null)
            {
                BinaryWriter writer = new BinaryWriter(stream);
                Writer(body.GetType()).Invoke(body, new object[] { writer });
                writer.Flush();
            }
            return stream.ToArray();
        }

        /// <summary>[length][type][user data][flags][sequence][body]: the frame that SocketClient.ReceiveLoop reads.</summary>
        public static byte[] Frame(int type, int userdata, int sequence, object body)
        {
            byte[] content = Write(body);
            int length = content.Length + 7;
            if (length > ushort.MaxValue) throw new InvalidDataException("packet #" + type + " is too long for its frame");
            byte[] frame = new byte[length + 2];
            frame[0] = (byte)length;
            frame[1] = (byte)(length >> 8);
            frame[2] = (byte)type;
            frame[3] = (byte)userdata;
            frame[4] = 0; // neither compressed nor ciphered
            BitConverter.GetBytes(sequence).CopyTo(frame, 5);
            content.CopyTo(frame, 9);
            return frame;
        }

        // The message's own writer: its public void (BinaryWriter) method, as GameMessage.EncodeBody finds it.
        static MethodInfo Writer(Type type)
        {
            foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public))
            {
                ParameterInfo[] ps = method.GetParameters();
                if (ps.Length == 1 && ps[0].ParameterType == typeof(BinaryWriter) && method.ReturnType == typeof(void)) return method;
            }
            throw new InvalidDataException(type.FullName + " has no (BinaryWriter) writer");
        }

        static void Fill(object target, IDictionary fields, Func<string, object> echo)
        {
            foreach (DictionaryEntry entry in fields)
            {
                string name = entry.Key.ToString();
                Type type;
                Action<object, object> set = Member(target.GetType(), name, out type);
                if (set == null) throw new InvalidDataException(target.GetType().FullName + " has no member " + name);
                set(target, Value(entry.Value, type, echo));
            }
        }

        /// <summary>
        /// A member by name, case-insensitive: a writable property, else a Set&lt;Name&gt; method, else a field (and
        /// then its has&lt;Name&gt; flag, for the classes that write a field only once set).
        /// </summary>
        static Action<object, object> Member(Type owner, string name, out Type type)
        {
            PropertyInfo property = owner.GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase);
            if (property != null && property.CanWrite && property.GetIndexParameters().Length == 0)
            {
                type = property.PropertyType;
                return (o, v) => property.SetValue(o, v);
            }
            foreach (MethodInfo method in owner.GetMethods(BindingFlags.Instance | BindingFlags.Public))
                if (string.Equals(method.Name, "Set" + name, StringComparison.OrdinalIgnoreCase) && method.GetParameters().Length == 1)
                {
                    type = method.GetParameters()[0].ParameterType;
                    return (o, v) => method.Invoke(o, new[] { v });
                }
            for (Type t = owner; t != null; t = t.BaseType)
            {
                const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly | BindingFlags.IgnoreCase;
                FieldInfo field = t.GetField(name, all);
                if (field == null) continue;
                FieldInfo has = t.GetField("has" + name, all);
                type = field.FieldType;
                return (o, v) =>
                {
                    field.SetValue(o, v);
                    if (has != null && has.FieldType == typeof(bool)) has.SetValue(o, true);
                };
            }
            type = null;
            return null;
        }

        /// <summary>A YAML value as the member's type; "$name" echoes a request field or an account value.</summary>
        static object Value(object yaml, Type type, Func<string, object> echo)
        {
            string text = yaml as string;
            if (text != null && text.Length > 1 && text[0] == '$')
            {
                yaml = echo(text.Substring(1));
                if (yaml == null) throw new InvalidDataException("nothing to echo for " + text);
                text = yaml as string;
            }
            if (yaml == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            Type item = ListItem(type);
            if (item != null && yaml is IList)
            {
                IList source = (IList)yaml;
                if (type.IsArray)
                {
                    Array array = Array.CreateInstance(item, source.Count);
                    for (int i = 0; i < source.Count; i++) array.SetValue(Value(source[i], item, echo), i);
                    return array;
                }
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object element in source) list.Add(Value(element, item, echo));
                return list;
            }
            if (yaml is IDictionary)
            {
                object nested = Activator.CreateInstance(type, true);
                Fill(nested, (IDictionary)yaml, echo);
                return nested;
            }
            if (type.IsInstanceOfType(yaml) && !(yaml is string && type == typeof(object))) return yaml;
            text = Convert.ToString(yaml, CultureInfo.InvariantCulture);
            if (type == typeof(string) || type == typeof(object)) return text;
            if (type.IsEnum) return Enum.Parse(type, text, true);
            if (type == typeof(bool)) return text == "1" || string.Equals(text, "true", StringComparison.OrdinalIgnoreCase);
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }
}
