using System;
using System.Collections.Generic;
using System.Globalization;

namespace TorvoTor.PerfectIt.Core;

/// <summary>
/// Named values that are kept (for example the user's preferences, written to and read from a
/// file). A value read back as text or another number type is converted to the type asked for.
/// </summary>
public class Tracker
{
    private readonly Dictionary<string, object> items = new Dictionary<string, object>();

    /// <summary>Gets every value with its name.</summary>
    public IEnumerable<KeyValuePair<string, object>> Items => items;

    /// <summary>
    /// Sets a value, replacing any value of the same name.
    /// </summary>
    public void Set(string name, object value) => items[name] = value;

    /// <summary>
    /// Gets a value as the type asked for; a missing value gives the type's default.
    /// </summary>
    public T Get<T>(string name)
    {
        if (!items.TryGetValue(name, out var value) || value == null)
        {
            return default(T);
        }

        return value is T typed ? typed : (T)Convert.ChangeType(value, typeof(T), CultureInfo.CurrentCulture);
    }
}
