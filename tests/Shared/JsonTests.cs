using System;
using Newtonsoft.Json;
using TorvoTor.DataTypes;
using TorvoTor.DataTypes.Json;
using TorvoTor.DataTypes.Numbers;
using Xunit;

namespace Tests.Shared
{
    public class JsonCount
    {
        public int Value { get; }
        public JsonCount(int value) => Value = value;
    }

    public class JsonHolder
    {
        public NumberNumerals Number;
        public JsonCount Count;
        public IJsonShape Shape;
    }

    public interface IJsonShape { }

    public class JsonSquare : IJsonShape
    {
        public int Side;
    }

    public interface JsonUnion
    {
        string Discriminator { get; }
    }

    public class JsonCase : JsonUnion
    {
        public readonly double Radius;
        public readonly string Label;
        public JsonCase(double radius, string label) { Radius = radius; Label = label; }
        public string Discriminator => nameof(JsonCase);
    }

    public static class JsonUnionBase
    {
        public static JsonCase JsonCase(double radius, string label) => new JsonCase(radius, label);
    }

    public class JsonPerson
    {
        public string Name { get; set; }
        public string Secret { get; set; }
        public int AgeYears { get; set; }
    }

    public class JsonTests
    {
        private static readonly JsonPerson Person = new JsonPerson { Name = "n", Secret = "s", AgeYears = 3 };

        private static JsonSerializerSettings With(params JsonConverter[] converters) => new JsonSerializerSettings { Converters = converters };

        [Fact]
        public void NewTypesTravelAsTheirBareValueAndAbstractsAsTheRealType()
        {
            var settings = With(new JsonStringConverter<NumberNumerals>(), new JsonIntConverter<JsonCount>(),
                                new JsonAbstractConverter<JsonSquare, IJsonShape>());
            var holder = new JsonHolder { Number = NumberNumerals.New(42), Count = new JsonCount(3), Shape = new JsonSquare { Side = 4 } };

            var json = JsonConvert.SerializeObject(holder, settings);
            Assert.Equal("{\"Number\":\"42\",\"Count\":3,\"Shape\":{\"Side\":4}}", json);
            var back = JsonConvert.DeserializeObject<JsonHolder>(json, settings);
            Assert.Equal(holder.Number, back.Number);
            Assert.Equal(3, back.Count.Value);
            Assert.Equal(4, Assert.IsType<JsonSquare>(back.Shape).Side);
            Assert.Null(JsonConvert.DeserializeObject<JsonHolder>("{\"Number\":null}", settings).Number);
        }

        [Fact]
        public void UnionCasesTravelWithTheirDiscriminator()
        {
            var settings = With(new JsonDiscriminatedUnionConverter<JsonUnion>());
            var json = JsonConvert.SerializeObject(new JsonCase(2.5, "x"), settings);
            Assert.Equal("{\"discriminator\":\"JsonCase\",\"value\":{\"radius\":2.5,\"label\":\"x\"}}", json);

            var back = JsonConvert.DeserializeObject<JsonCase>(json, settings);
            Assert.Equal(2.5, back.Radius);
            Assert.Equal("x", back.Label);
            Assert.Null(JsonConvert.DeserializeObject<JsonCase>("{\"discriminator\":\"JsonCase\"}", settings).Label);
            Assert.Throws<FormatException>(() => JsonConvert.DeserializeObject<JsonCase>("{\"discriminator\":1}", settings));
        }

        [Fact]
        public void CamelCaseResolverLeavesIgnoredPropertiesOutOfOutputOnly()
        {
            var resolver = new CamelCasePropertyNamesAndCustomIgnoreContractResolver();
            resolver.IgnoreProperty(typeof(JsonPerson), "secret");
            var settings = new JsonSerializerSettings { ContractResolver = resolver };

            Assert.Equal("{\"name\":\"n\",\"ageYears\":3}", JsonConvert.SerializeObject(Person, settings));
            Assert.Equal("s", JsonConvert.DeserializeObject<JsonPerson>("{\"name\":\"n\",\"secret\":\"s\"}", settings).Secret);
        }

        [Fact]
        public void NullResolverWritesAndReadsNull()
        {
            var resolver = new NullPropertyContractResolver();
            resolver.NullProperty(typeof(JsonPerson), "Secret");
            var settings = new JsonSerializerSettings { ContractResolver = resolver };

            Assert.Equal("{\"Name\":\"n\",\"Secret\":null,\"AgeYears\":3}", JsonConvert.SerializeObject(Person, settings));
            var back = JsonConvert.DeserializeObject<JsonPerson>("{\"Name\":\"n\",\"Secret\":\"s\"}", settings);
            Assert.Equal("n", back.Name);
            Assert.Null(back.Secret);
        }

        [Fact]
        public void RenameResolverRenamesAndIgnoresBothWays()
        {
            var resolver = new PropertyRenameAndIgnoreContractResolver();
            resolver.IgnoreProperty(typeof(JsonPerson), "Secret");
            resolver.RenameProperty(typeof(JsonPerson), "Name", "first");
            resolver.RenameProperty(typeof(JsonPerson), "Name", "n");
            var settings = new JsonSerializerSettings { ContractResolver = resolver };

            Assert.Equal("{\"n\":\"n\",\"AgeYears\":3}", JsonConvert.SerializeObject(Person, settings));
            var back = JsonConvert.DeserializeObject<JsonPerson>("{\"n\":\"y\",\"Secret\":\"s\"}", settings);
            Assert.Equal("y", back.Name);
            Assert.Null(back.Secret);
        }

        [Fact]
        public void FailureRoundTripsThroughItsJsonConstructor()
        {
            var failure = Failure.New("m", FailureType.Warning);
            Assert.Equal(failure, JsonConvert.DeserializeObject<Failure>(JsonConvert.SerializeObject(failure)));
        }
    }
}
