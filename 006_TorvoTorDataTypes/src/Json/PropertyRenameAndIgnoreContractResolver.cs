using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace TorvoTor.DataTypes.Json
{
    /// <summary>
    /// Contract resolver for JSON serialization that
    /// allows us to rename and ignore properties based on
    /// the types they declare on.
    /// </summary>
    public class PropertyRenameAndIgnoreContractResolver : DefaultContractResolver
    {
        private readonly Dictionary<Type, HashSet<string>> _ignores;
        private readonly Dictionary<Type, Dictionary<string, string>> _renames;


        public PropertyRenameAndIgnoreContractResolver()
        {
            _ignores = new Dictionary<Type, HashSet<string>>();
            _renames = new Dictionary<Type, Dictionary<string, string>>();
        }

        /// <summary>
        /// Explicitly ignore the given JSON property name for the given type.
        /// </summary>
        /// <param name="type">Type which has the property.</param>
        /// <param name="jsonPropertyNames">JSON property names.</param>
        public void IgnoreProperty(Type type, params string[] jsonPropertyNames)
        {
            // Repeated calls for the same type add to the existing set; duplicate names collapse
            // in the HashSet.
            if (!_ignores.ContainsKey(type)) _ignores[type] = new HashSet<string>();

            foreach (var prop in jsonPropertyNames) _ignores[type].Add(prop);
        }

        /// <summary>
        /// Explicitly rename a property on any given type.
        /// </summary>
        /// <param name="type">Type for which to rename.</param>
        /// <param name="propertyName">Name of the existing property.</param>
        /// <param name="newJsonPropertyName">Name that it should be renamed to.</param>
        public void RenameProperty(Type type, string propertyName, string newJsonPropertyName)
        {
            if (!_renames.ContainsKey(type)) _renames[type] = new Dictionary<string, string>();

            // A later call for the same property overwrites the earlier new name.
            _renames[type][propertyName] = newJsonPropertyName;
        }

        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            var property = base.CreateProperty(member, memberSerialization);

            // Ignores are matched against the name the base resolver produced, before any rename,
            // so IgnoreProperty must be given the original JSON name, not the renamed one.
            if (IsIgnored(property.DeclaringType, property.PropertyName))
            {
                // Setting both flags keeps the property out of output; Ignored alone also stops it
                // being read back on deserialisation.
                property.ShouldSerialize = x => false;
                property.Ignored = true;
            }

            // Lookup uses the declaring type, so a rename registered on a derived type does not
            // apply to a property declared on its base class.
            if (IsRenamed(property.DeclaringType, property.PropertyName, out var newJsonPropertyName))
                property.PropertyName = newJsonPropertyName;

            return property;
        }

        bool IsIgnored(Type type, string jsonPropertyName)
        {
            if (!_ignores.ContainsKey(type)) return false;
            return _ignores[type].Contains(jsonPropertyName);
        }

        bool IsRenamed(Type type, string jsonPropertyName, out string newJsonPropertyName)
        {
            // Both misses leave newJsonPropertyName null, so callers must check the return value
            // first.
            if (!_renames.TryGetValue(type, out var renames) || !renames.TryGetValue(jsonPropertyName, out newJsonPropertyName))
            {
                newJsonPropertyName = null;
                return false;
            }

            return true;
        }
    }
}
