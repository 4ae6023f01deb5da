using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace SelreFen.JSON
{
    /// <summary>
    /// JSON reading over Newtonsoft.Json.
    /// </summary>
    public static class Converter
    {
        /// <summary>
        /// Reads one T from a JSON stream (UTF-8). The object's fields whose names start with
        /// fieldPrefix are bound to the JSON keys without that prefix ("_ShowResult" to
        /// "ShowResult"); keys matching no such field are ignored and fields without a key keep
        /// the values T's constructor gave them.
        /// </summary>
        public static T Deserialize<T>(Stream stream, string fieldPrefix)
        {
            JsonSerializer serializer = new JsonSerializer();
            serializer.ContractResolver = new PrefixedFieldResolver(fieldPrefix);
            using (StreamReader reader = new StreamReader(stream))
            using (JsonTextReader json = new JsonTextReader(reader))
            {
                return serializer.Deserialize<T>(json);
            }
        }

        private class PrefixedFieldResolver : DefaultContractResolver
        {
            private readonly string prefix;

            public PrefixedFieldResolver(string prefix)
            {
                this.prefix = prefix ?? string.Empty;
            }

            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                return objectType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(f => f.Name.StartsWith(prefix, StringComparison.Ordinal) && f.Name.Length > prefix.Length)
                    .Cast<MemberInfo>().ToList();
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.PropertyName = member.Name.Substring(prefix.Length);
                property.Readable = true;
                property.Writable = true;
                return property;
            }
        }
    }
}
