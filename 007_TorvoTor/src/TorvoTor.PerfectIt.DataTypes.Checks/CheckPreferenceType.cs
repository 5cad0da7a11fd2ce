using System.Collections.Generic;
using TorvoTor.PerfectIt.Core.DataTypes.Checks;

namespace TorvoTor.PerfectIt.DataTypes.Checks;

/// <summary>
/// One preference of a check option ("Off", "On", "All"…): its number (Value.Key) and its text
/// (Value.Value).
/// </summary>
public sealed class CheckPreferenceType
{
    public CheckPreferenceType(int key, string value)
    {
        Value = new KeyValuePair<CheckPreferenceTypeKey, string>(CheckPreferenceTypeKey.New(key), value ?? string.Empty);
    }

    public KeyValuePair<CheckPreferenceTypeKey, string> Value { get; }

    public override string ToString() => Value.Value;
}
