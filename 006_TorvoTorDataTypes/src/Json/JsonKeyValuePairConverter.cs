using System.Collections.Generic;
using Newtonsoft.Json;

namespace TorvoTor.DataTypes.Json
{
    /// <summary>
    /// Serializes T as the KeyValuePair held in its Value member.
    /// </summary>
    public class JsonKeyValuePairConverter <T, TKey, TValue> : JsonNewTypeConverter<T, KeyValuePair<TKey, TValue>>
    {
    }
}
