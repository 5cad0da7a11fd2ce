using Newtonsoft.Json;

namespace TorvoTor.DataTypes.Json
{
    /// <summary>
    /// Serializes T as the bare string held in its Value member.
    /// </summary>
    public class JsonStringConverter<T> : JsonNewTypeConverter<T, string>
    {
    }
}
