/*
 * Flattens a single-value wrapper T to its inner TValue in JSON, then rebuilds it through a
 * constructor that takes that value. CanConvert accepts exactly T and only when T has a public
 * Value field or property of type TValue.
 */
using System;
using Newtonsoft.Json;

namespace TorvoTor.DataTypes.Json
{
    public class JsonNewTypeConverter<T, TValue> : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // The field is tried first. If it holds null or is absent, the property is tried, and
            // if neither gives a value, JSON null is written.
            var v = typeof(T).GetField("Value")?.GetValue(value);
            if (v == null)
            {
                v = typeof(T).GetProperty("Value")?.GetValue(value);
            }
            serializer.Serialize(writer, v);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue,
            JsonSerializer serializer)
        {
            var v = serializer.Deserialize<TValue>(reader);
            // Activator needs a public constructor that accepts a TValue. A null inner value, such
            // as JSON null for a string wrapper, yields default(T) instead of a wrapper.
            return (v != null) ? Activator.CreateInstance(typeof(T), v) : default(T);
        }

        public override bool CanConvert(Type objectType)
        {
            var fi = objectType.GetField("Value");
            var pi = objectType.GetProperty("Value");
            return objectType == typeof(T) && ((fi != null && fi.FieldType == typeof(TValue)) || (pi != null && pi.PropertyType == typeof(TValue)));
        }
    }
}
