// Stand-in for the message and builder base of the maker's descriptor messages (generated with the
// old protobuf port): immutable messages whose fields are read by name, and builders that set,
// add to and clear them. Fields that were never set read as the protobuf defaults (0, false, "",
// an empty message, an empty list).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Elravo.Common.Descriptor
{
    public abstract class DescriptorMessage<TMessage, TBuilder>
        where TMessage : DescriptorMessage<TMessage, TBuilder>, new()
        where TBuilder : DescriptorMessage<TMessage, TBuilder>.BuilderBase, new()
    {
        private Dictionary<string, object> fields = new Dictionary<string, object>();

        public static TMessage DefaultInstance => new TMessage();

        public static TBuilder CreateBuilder() => new TBuilder();

        public static TBuilder CreateBuilder(TMessage prototype) => new TBuilder().MergeFrom(prototype);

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

            protected IList<T> GetList<T>([CallerMemberName] string name = null) => ReadList<T>(fields, name.Substring(0, name.Length - "List".Length)).AsReadOnly();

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
                        fields[field.Key] = field.Value;
                    }
                }
                return (TBuilder)this;
            }

            public TMessage Build() => new TMessage { fields = Copy(fields) };

            public TMessage BuildPartial() => Build();
        }
    }
}
