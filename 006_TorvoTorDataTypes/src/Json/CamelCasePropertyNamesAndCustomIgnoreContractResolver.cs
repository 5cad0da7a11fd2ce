/*
 * Extends Json.NET's camel-case resolver so that chosen members of chosen types are left out of
 * the output. IgnoreProperty records names per type, and CreateProperty checks that table as
 * Json.NET builds each member's contract. Names must be registered before the resolver is first
 * used, because the resolver caches contracts once they are built.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace TorvoTor.DataTypes.Json
{
    public class CamelCasePropertyNamesAndCustomIgnoreContractResolver : CamelCasePropertyNamesContractResolver
    {
        private readonly Dictionary<Type, HashSet<string>> _ignores;

        public CamelCasePropertyNamesAndCustomIgnoreContractResolver() : base()
        {
            _ignores = new Dictionary<Type, HashSet<string>>();
        }

        /// <summary>
        /// Names are compared after camel-casing, so pass "userName", not "UserName". Registering a
        /// name twice has no further effect.
        /// </summary>
        public void IgnoreProperty(Type type, params string[] jsonPropertyNames)
        {
            if (!_ignores.ContainsKey(type))
                _ignores[type] = new HashSet<string>();

            foreach (var prop in jsonPropertyNames)
                _ignores[type].Add(prop);
        }

        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            var property = base.CreateProperty(member, memberSerialization);

            // Matching uses DeclaringType, so a name registered on a derived class does not hide a
            // member that class inherits from its base.
            if (IsIgnored(property.DeclaringType, property.PropertyName))
            {
                // Only writing is suppressed; the member can still be read in during
                // deserialization.
                property.ShouldSerialize = _ => false;
            }

            return property;
        }

        private bool IsIgnored(Type type, string jsonPropertyName)
        {
            return _ignores.ContainsKey(type) && _ignores[type].Contains(jsonPropertyName);
        }
    }
}
