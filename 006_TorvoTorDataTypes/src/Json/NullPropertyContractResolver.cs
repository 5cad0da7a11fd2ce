/*
 * Makes chosen members of chosen types serialize as null, whatever their actual value.
 * NullProperty records JSON names per declaring type, and CreateProperty gives the matching
 * members a NullValueProvider as Json.NET builds their contracts. Names here are the resolved
 * names without camel-casing, and they must be registered before the first serialization, because
 * the resolver caches contracts once they are built.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json.Serialization;

namespace TorvoTor.DataTypes.Json
{
    public class NullPropertyContractResolver : DefaultContractResolver
    {
        private readonly Dictionary<Type, HashSet<string>> _nullProperties;

        public NullPropertyContractResolver() : base()
        {
            _nullProperties = new Dictionary<Type, HashSet<string>>();
        }

        /// <summary>
        /// Pass the JSON name the default resolver produces, which is the member name unless an
        /// attribute renames it. Registering a name twice has no further effect.
        /// </summary>
        public void NullProperty(Type type, params string[] jsonPropertyNames)
        {
            if (!_nullProperties.ContainsKey(type))
                _nullProperties[type] = new HashSet<string>();

            foreach (var prop in jsonPropertyNames)
                _nullProperties[type].Add(prop);
        }

        protected override JsonProperty CreateProperty(MemberInfo member, Newtonsoft.Json.MemberSerialization memberSerialization)
        {
            var property = base.CreateProperty(member, memberSerialization);
            
            // Matching is by declaring type, so a registration on a subclass does not reach
            // members it inherits.
            if (IsNullified(property.DeclaringType, property.PropertyName))
            {
                // For fields the cast gives null, so such members are made read-only and are not
                // set during deserialization.
                property.ValueProvider = new NullValueProvider(member as PropertyInfo);
                if (member is FieldInfo)
                    property.Writable = false;
            }

            return property;
        }

        private bool IsNullified(Type type, string jsonPropertyName)
        {
            if (!_nullProperties.ContainsKey(type))
                return false;

            return _nullProperties[type].Contains(jsonPropertyName);
        }
    }
}
