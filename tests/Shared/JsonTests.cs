/*
 * A Warning failure comes back from a JSON round trip equal in both message and type.
 */
using Newtonsoft.Json;
using TorvoTor.DataTypes;
using Xunit;

namespace Tests.Shared
{
    public class JsonTests
    {
        [Fact]
        public void FailureRoundTripsThroughItsJsonConstructor()
        {
            var failure = Failure.New("m", FailureType.Warning);
            Assert.Equal(failure, JsonConvert.DeserializeObject<Failure>(JsonConvert.SerializeObject(failure)));
        }
    }
}
