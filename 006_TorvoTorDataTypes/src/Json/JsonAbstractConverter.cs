/*
 * Lets Json.NET deserialize a value declared as TAbstract by reading it as the concrete TReal. It
 * applies only when the declared type is exactly TAbstract, and writing passes the value back to
 * the serializer unchanged.
 */
using System;
using Newtonsoft.Json;

namespace TorvoTor.DataTypes.Json
{
    public class JsonAbstractConverter<TReal, TAbstract> : JsonConverter where TReal : TAbstract
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(TAbstract);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue,
            JsonSerializer serializer)
        {
            return serializer.Deserialize<TReal>(reader);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value);
        }
    }
}
