using System;
using System.Collections.Generic;
using System.Linq;
using LanguageExt;
using TorvoTor.Licensing.DataTypes;

namespace TorvoTor.PerfectIt.DataTypes.Styles
{
    /// <summary>
    /// The settings of a style that hold for every check: which parts of a document to ignore,
    /// which quote marks to leave alone, the header styles, branding, and the licence locks the
    /// style needs. Stored as key/value text; keys compare ignoring case.
    /// </summary>
    public sealed class StyleGlobalSettings
    {
        private StyleGlobalSettings(Map<string, string> values, StyleLocks locks)
        {
            Values = values;
            Locks = locks;
        }

        /// <summary>The settings as key/value text (keys in lower case).</summary>
        public Map<string, string> Values { get; }

        /// <summary>The licence locks a user needs to use this style; None for a style anyone may use.</summary>
        public StyleLocks Locks { get; }

        public static StyleGlobalSettings Empty { get; } = new StyleGlobalSettings(Map<string, string>.Empty, StyleLocks.None);

        public static StyleGlobalSettings New(IEnumerable<(string Key, string Value)> values, StyleLocks locks = StyleLocks.None) =>
            new StyleGlobalSettings(values.Aggregate(Map<string, string>.Empty, (m, kv) => m.AddOrUpdate(kv.Key.ToLowerInvariant(), kv.Value ?? string.Empty)), locks);

        /// <summary>The value of a setting, if the style has it.</summary>
        public Option<string> Get(string key) => Values.Find(key.ToLowerInvariant());

        /// <summary>A copy with the setting added or changed.</summary>
        public StyleGlobalSettings Set(string key, string value) => new StyleGlobalSettings(Values.AddOrUpdate(key.ToLowerInvariant(), value ?? string.Empty), Locks);

        /// <summary>A copy without the setting.</summary>
        public StyleGlobalSettings Remove(string key) => new StyleGlobalSettings(Values.Remove(key.ToLowerInvariant()), Locks);

        /// <summary>A switch setting: true when its value is "true", "yes", "on" or "1".</summary>
        public bool GetBool(string key) =>
            Get(key).Map(v => v.Trim().ToLowerInvariant()).Map(v => v == "true" || v == "yes" || v == "on" || v == "1").IfNone(false);
    }
}
