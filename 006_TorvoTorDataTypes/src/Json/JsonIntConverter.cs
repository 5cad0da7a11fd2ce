using Newtonsoft.Json;

namespace TorvoTor.DataTypes.Json
{
    /// <summary>
    /// Serializes T as the bare int held in its Value member.
    /// </summary>
    public class JsonIntConverter<T> : JsonNewTypeConverter<T, int>
    {
    }
}
