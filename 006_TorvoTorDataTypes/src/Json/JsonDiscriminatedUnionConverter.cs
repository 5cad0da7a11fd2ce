/*
 * Writes a union case as {"discriminator": caseTypeName, "value": {fields}} and rebuilds it by
 * calling a method whose name matches the discriminator. Both directions need a type in the case's
 * assembly named T's name plus "Base". Written field names are matched to that method's parameter
 * names when reading, so fields and parameters must line up after the first letter is lowered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TorvoTor.DataTypes.Json
{
    public class JsonDiscriminatedUnionConverter<T> : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // The runtime case type's simple name becomes the discriminator; a case class Circle
            // writes "discriminator": "Circle".
            var type = value.GetType();
            
            writer.WriteStartObject();
            writer.WritePropertyName("discriminator");
            writer.WriteValue(type.Name);
            writer.WritePropertyName("value");
            
            writer.WriteStartObject();
            // Only public instance fields are written, so properties such as Discriminator do not
            // appear in "value".
            var fields = type.GetFields(BindingFlags.Public | BindingFlags.Instance);
            
            foreach (var fieldInfo in fields)
            {
                
                // Lowers only the first character, so "RadiusCm" becomes "radiusCm", whatever
                // naming settings the serializer has.
                var name = fieldInfo.Name.First().ToString().ToLower() + fieldInfo.Name.Substring(1);
                writer.WritePropertyName(name);
                serializer.Serialize(writer, fieldInfo.GetValue(value));
            }
            writer.WriteEndObject();
            writer.WriteEndObject();
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue,
            JsonSerializer serializer)
        {
            
            string discriminator = null;
            
            JObject jObject = null;

            if (reader.TokenType != JsonToken.StartObject)
            {
                throw new FormatException();
            }
            
            // An unrecognised property is not skipped, so its value token fails the PropertyName
            // check on the next pass and throws FormatException.
            while (reader.Read() && reader.TokenType != JsonToken.EndObject)
            {
                
                if (reader.TokenType != JsonToken.PropertyName)
                {
                    throw new FormatException();
                }

                if ((string) reader.Value == "discriminator")
                {
                    if(!reader.Read()) throw new FormatException();
                    // A repeated discriminator is rejected, and so is a repeated value object.
                    if(discriminator != null) throw new FormatException();
                    if(reader.TokenType != JsonToken.String) throw new FormatException();
                    discriminator = (string)reader.Value;
                }
                else if ((string) reader.Value == "value")
                {
                    if(jObject != null) throw new FormatException();
                    if(!reader.Read()) throw new FormatException();
                    if(reader.TokenType != JsonToken.StartObject) throw new FormatException();
                    // JObject.Load consumes the whole nested object and leaves the reader on its
                    // closing brace, so the next Read moves on to the following property.
                    jObject = JObject.Load(reader);
                }
            }

            // Looks up the "Base" type by simple name in objectType's assembly and finds the
            // method named by the discriminator. Single throws if either lookup finds no match or
            // more than one, which includes overloaded methods and a discriminator that was never
            // read.
            var co = objectType.Assembly.GetTypes().Single(f => f.Name == typeof(T).Name + "Base").GetMethods().Single(f => f.Name == discriminator);
            var parameters = co.GetParameters();

            var constructorParameters = new List<object>();
            foreach (var parameter in parameters)
            {
                // Keys are matched by exact parameter name, so a parameter radius reads "radius".
                // A missing key or a missing value object yields null, which reflection turns into
                // the default for value-type parameters.
                var tok = jObject?[parameter.Name];
                constructorParameters.Add(tok?.ToObject(parameter.ParameterType));
            }

            // The method is invoked with no target, as for a static method.
            return co.Invoke(null, constructorParameters.ToArray());
        }

        public override bool CanConvert(Type objectType)
        {
            // All checks must pass. For T = Shape and a case Circle : Shape, Circle needs a
            // Discriminator property and its assembly needs ShapeBase with a method named Circle.
            if (typeof(T).IsAssignableFrom(objectType))
            {
                var properties = objectType.GetRuntimeProperties();
                if (properties.Any(f => f.Name == "Discriminator"))
                {
                    var tas = objectType.Assembly.DefinedTypes;
                    if (tas.Any(f => f.Name == typeof(T).Name + "Base"))
                    {
                        var tps = objectType.Assembly.GetTypes().Single(f => f.Name == typeof(T).Name + "Base").GetMethods();
                        return tps.Any(f => f.Name == objectType.Name);
                    }
                }
            }
            return false;
        }
    }
}
