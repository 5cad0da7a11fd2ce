using System;
using Newtonsoft.Json;

namespace TorvoTor.DataTypes.Json
{
    /// <summary>
    /// Serializes T as the bare Guid held in its Value member.
    /// </summary>
    public class JsonGuidConverter<T> : JsonNewTypeConverter<T, Guid>
    {
    }
}
