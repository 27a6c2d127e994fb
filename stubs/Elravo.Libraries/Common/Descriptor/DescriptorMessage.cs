// Stand-in for the message and builder base of the maker's descriptor messages (generated with the
// old protobuf port): immutable messages whose fields are read by name, and builders that set,
// add to and clear them. Fields that were never set read as the protobuf defaults (0, false, "",
// an empty message, an empty list).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Google.Protobuf;

namespace Elravo.Common.Descriptor
{
    public abstract class DescriptorMessage<TMessage, TBuilder>
        where TMessage : DescriptorMessage<TMessage, TBuilder>, new()
        where TBuilder : DescriptorMessage<TMessage, TBuilder>.BuilderBase, new()
    {
        private Dictionary<string, object> fields = new Dictionary<string, object>();

        /// <summary>
        /// Each read gives a new empty message, while the port shares one static instance, so a
        /// reference check against DefaultInstance never matches here; Equals still treats two
        /// empty messages as equal.
        /// </summary>
        public static TMessage DefaultInstance => new TMessage();

        public static TBuilder CreateBuilder() => new TBuilder();

        public static TBuilder CreateBuilder(TMessage prototype) => new TBuilder().MergeFrom(prototype);

        /// <summary>Reads a message written by ToByteArray; unknown fields are skipped.</summary>
        public static TMessage ParseFrom(byte[] data) => new TMessage { fields = WireFormatting.Read(typeof(TMessage), data) };

        public static TMessage ParseFrom(Google.ProtocolBuffers.ByteString data) => ParseFrom(data.ToByteArray());

        /// <summary>The protobuf wire form: each field numbered by its place among the message's properties.</summary>
        public byte[] ToByteArray() => WireFormatting.Write(typeof(TMessage), fields);

        /// <summary>Writes the message in protobuf wire form.</summary>
        public void WriteTo(System.IO.Stream output)
        {
            var bytes = ToByteArray();
            output.Write(bytes, 0, bytes.Length);
        }

        public Google.ProtocolBuffers.ByteString ToByteString() => Google.ProtocolBuffers.ByteString.CopyFrom(ToByteArray());

        public TBuilder ToBuilder() => CreateBuilder((TMessage)this);

        /// <summary>Whether the field was set.</summary>
        public bool Has(string field) => fields.ContainsKey(field);

        protected T Get<T>([CallerMemberName] string name = null) => Read<T>(fields, name);

        /// <summary>A repeated field, read through its "...List" property.</summary>
        protected IList<T> GetList<T>([CallerMemberName] string name = null) => ReadList<T>(fields, name.Substring(0, name.Length - "List".Length)).AsReadOnly();

        public override bool Equals(object obj)
        {
            return obj is TMessage other && fields.Count == other.fields.Count
                && fields.All(f => other.fields.TryGetValue(f.Key, out var value) && FieldEquals(f.Value, value));
        }

        /// <summary>
        /// Only the names of the set fields go into this hash, so messages that differ only in
        /// their values hash alike; the port's generated GetHashCode also mixes in each set field's
        /// value.
        /// </summary>
        public override int GetHashCode() => fields.Keys.Aggregate(0, (hash, key) => hash ^ key.GetHashCode());

        public override string ToString() => typeof(TMessage).Name + " { " + string.Join(", ", fields.Select(f => f.Key + " = " + Show(f.Value))) + " }";

        private static string Show(object value) => value is IList list ? "[" + string.Join(", ", list.Cast<object>()) + "]" : value?.ToString();

        private static bool FieldEquals(object a, object b)
        {
            if (a is IList listA && b is IList listB)
            {
                return listA.Cast<object>().SequenceEqual(listB.Cast<object>());
            }
            return Equals(a, b);
        }

        private static T Read<T>(Dictionary<string, object> fields, string name)
        {
            if (fields.TryGetValue(name, out var value))
            {
                return (T)value;
            }
            if (typeof(T) == typeof(string))
            {
                return (T)(object)"";
            }
            if (!typeof(T).IsValueType && typeof(T).GetConstructor(Type.EmptyTypes) != null)
            {
                // An unset message field reads as the empty message.
                return Activator.CreateInstance<T>();
            }
            return default(T);
        }

        private static List<T> ReadList<T>(Dictionary<string, object> fields, string name)
        {
            return fields.TryGetValue(name, out var value) ? (List<T>)value : new List<T>();
        }

        private static Dictionary<string, object> Copy(Dictionary<string, object> source)
        {
            // Lists are copied so that a built message never changes with its builder.
            return source.ToDictionary(f => f.Key, f => f.Value is IList list ? Activator.CreateInstance(list.GetType(), list) : f.Value);
        }

        public abstract class BuilderBase
        {
            private Dictionary<string, object> fields = new Dictionary<string, object>();

            protected T Get<T>([CallerMemberName] string name = null) => Read<T>(fields, name);

            /// <summary>A repeated field, read through its "...List" property: the builder's own list, so adding to it adds to the field.</summary>
            protected IList<T> GetList<T>([CallerMemberName] string name = null)
            {
                var field = name.Substring(0, name.Length - "List".Length);
                var list = ReadList<T>(fields, field);
                fields[field] = list;
                return list;
            }

            /// <summary>Sets the field named after the calling "Set..." method.</summary>
            protected TBuilder Set<T>(T value, [CallerMemberName] string name = null)
            {
                if (value == null)
                {
                    throw new ArgumentNullException(name);
                }
                fields[name.Substring("Set".Length)] = value;
                return (TBuilder)this;
            }

            /// <summary>Adds to the repeated field named after the calling "Add..." method.</summary>
            protected TBuilder Add<T>(T value, [CallerMemberName] string name = null)
            {
                return AddItems(name.Substring("Add".Length), new[] { value });
            }

            /// <summary>Adds to the repeated field named after the calling "AddRange..." method.</summary>
            protected TBuilder AddRange<T>(IEnumerable<T> values, [CallerMemberName] string name = null)
            {
                return AddItems(name.Substring("AddRange".Length), values);
            }

            /// <summary>Replaces one item of the repeated field named after the calling "Set..." method.</summary>
            protected TBuilder SetAt<T>(int index, T value, [CallerMemberName] string name = null)
            {
                var field = name.Substring("Set".Length);
                var list = ReadList<T>(fields, field);
                list[index] = value;
                fields[field] = list;
                return (TBuilder)this;
            }

            /// <summary>Clears the field named after the calling "Clear..." method.</summary>
            protected TBuilder Clear([CallerMemberName] string name = null)
            {
                fields.Remove(name.Substring("Clear".Length));
                return (TBuilder)this;
            }

            private TBuilder AddItems<T>(string field, IEnumerable<T> values)
            {
                var list = ReadList<T>(fields, field);
                list.AddRange(values);
                fields[field] = list;
                return (TBuilder)this;
            }

            public TBuilder MergeFrom(TMessage other)
            {
                if (other != null)
                {
                    foreach (var field in Copy(other.fields))
                    {
                        // A field set in other replaces this builder's value whole, lists and
                        // nested messages included; protobuf's MergeFrom instead appends repeated
                        // items and merges nested messages field by field.
                        fields[field.Key] = field.Value;
                    }
                }
                return (TBuilder)this;
            }

            /// <summary>Merges the fields of a serialized message.</summary>
            public TBuilder MergeFrom(byte[] data) => MergeFrom(ParseFrom(data));

            /// <summary>A repeated field left empty is not set.</summary>
            public TMessage Build() => new TMessage { fields = Copy(fields.Where(f => !(f.Value is IList list && !(f.Value is byte[]) && list.Count == 0)).ToDictionary(f => f.Key, f => f.Value)) };

            /// <summary>
            /// Neither Build nor BuildPartial checks for missing required fields here; in the port
            /// only BuildPartial skips that check, and Build throws UninitializedMessageException.
            /// </summary>
            public TMessage BuildPartial() => Build();
        }
    }

    /// <summary>
    /// Writes and reads descriptor messages in the protobuf wire form. A message's fields are the
    /// properties it declares, numbered from 1 in declaration order (a repeated field is its
    /// "...List" property); messages, strings and byte strings are length-delimited, the rest varints
    /// or fixed-width numbers.
    /// </summary>
    internal static class WireFormatting
    {
        private static readonly Dictionary<Type, PropertyInfo[]> fieldsOf = new Dictionary<Type, PropertyInfo[]>();

        private static PropertyInfo[] FieldsOf(Type type)
        {
            lock (fieldsOf)
            {
                if (!fieldsOf.TryGetValue(type, out var properties))
                {
                    // Field numbers come from declaration order here, while the port's generated
                    // code writes each field under the number given in its .proto definition, so
                    // these bytes need not match what the real messages write.
                    properties = type.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                        .Where(p => p.GetMethod != null && p.GetIndexParameters().Length == 0)
                        .OrderBy(p => p.MetadataToken).ToArray();
                    fieldsOf[type] = properties;
                }
                return properties;
            }
        }

        private static string FieldName(PropertyInfo property)
        {
            var isList = property.PropertyType.IsGenericType && property.PropertyType.GetGenericTypeDefinition() == typeof(IList<>);
            return isList ? property.Name.Substring(0, property.Name.Length - "List".Length) : property.Name;
        }

        private static Type ElementType(PropertyInfo property)
        {
            var type = property.PropertyType;
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IList<>) ? type.GetGenericArguments()[0] : type;
        }

        public static byte[] Write(Type messageType, Dictionary<string, object> values)
        {
            var stream = new System.IO.MemoryStream();
            var output = new CodedOutputStream(stream, true);
            var properties = FieldsOf(messageType);
            for (var i = 0; i < properties.Length; i++)
            {
                if (!values.TryGetValue(FieldName(properties[i]), out var value))
                {
                    continue;
                }
                var items = value is IList list && !(value is byte[]) ? list.Cast<object>() : new[] { value };
                foreach (var item in items)
                {
                    WriteValue(output, i + 1, ElementType(properties[i]), item);
                }
            }
            output.Flush();
            return stream.ToArray();
        }

        private static void WriteValue(CodedOutputStream output, int number, Type type, object value)
        {
            if (type == typeof(string))
            {
                output.WriteTag(number, WireFormat.WireType.LengthDelimited);
                output.WriteString((string)value);
            }
            else if (type == typeof(Google.ProtocolBuffers.ByteString))
            {
                output.WriteTag(number, WireFormat.WireType.LengthDelimited);
                output.WriteBytes(ByteString.CopyFrom(((Google.ProtocolBuffers.ByteString)value).ToByteArray()));
            }
            else if (type == typeof(float))
            {
                output.WriteTag(number, WireFormat.WireType.Fixed32);
                output.WriteFloat((float)value);
            }
            else if (type == typeof(double))
            {
                output.WriteTag(number, WireFormat.WireType.Fixed64);
                output.WriteDouble((double)value);
            }
            else if (type == typeof(bool) || type == typeof(int) || type == typeof(uint) || type == typeof(long) || type == typeof(ulong) || type.IsEnum)
            {
                output.WriteTag(number, WireFormat.WireType.Varint);
                // A ulong above long.MaxValue makes Convert.ToInt64 throw OverflowException here,
                // while protobuf writes any uint64 value as a varint.
                output.WriteInt64(Convert.ToInt64(value));
            }
            else
            {
                // A nested message: its own fields, length-delimited.
                var method = type.GetMethod("ToByteArray", Type.EmptyTypes);
                output.WriteTag(number, WireFormat.WireType.LengthDelimited);
                output.WriteBytes(ByteString.CopyFrom((byte[])method.Invoke(value, null)));
            }
        }

        public static Dictionary<string, object> Read(Type messageType, byte[] data)
        {
            var values = new Dictionary<string, object>();
            var input = new CodedInputStream(data);
            var properties = FieldsOf(messageType);
            uint tag;
            while ((tag = input.ReadTag()) != 0)
            {
                var number = WireFormat.GetTagFieldNumber(tag);
                if (number < 1 || number > properties.Length)
                {
                    input.SkipLastField();
                    continue;
                }
                var property = properties[number - 1];
                var type = ElementType(property);
                var value = ReadValue(input, type);
                var name = FieldName(property);
                if (type != property.PropertyType)
                {
                    if (!values.TryGetValue(name, out var list))
                    {
                        list = Activator.CreateInstance(typeof(List<>).MakeGenericType(type));
                        values[name] = list;
                    }
                    ((IList)list).Add(value);
                }
                else
                {
                    values[name] = value;
                }
            }
            return values;
        }

        private static object ReadValue(CodedInputStream input, Type type)
        {
            if (type == typeof(string)) return input.ReadString();
            if (type == typeof(Google.ProtocolBuffers.ByteString)) return Google.ProtocolBuffers.ByteString.CopyFrom(input.ReadBytes().ToByteArray());
            if (type == typeof(float)) return input.ReadFloat();
            if (type == typeof(double)) return input.ReadDouble();
            if (type == typeof(bool)) return input.ReadInt64() != 0;
            if (type == typeof(int)) return (int)input.ReadInt64();
            if (type == typeof(uint)) return (uint)input.ReadInt64();
            if (type == typeof(long)) return input.ReadInt64();
            if (type == typeof(ulong)) return (ulong)input.ReadInt64();
            if (type.IsEnum) return Enum.ToObject(type, input.ReadInt64());
            var parse = type.GetMethod("ParseFrom", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy, null, new[] { typeof(byte[]) }, null);
            return parse.Invoke(null, new object[] { input.ReadBytes().ToByteArray() });
        }
    }
}
