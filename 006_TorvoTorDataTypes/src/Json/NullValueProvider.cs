/*
 * Reports null whenever Json.NET reads the member, and on deserialization assigns null to the
 * wrapped property, ignoring the incoming JSON value.
 */
using System.Reflection;
using Newtonsoft.Json.Serialization;

namespace TorvoTor.DataTypes.Json
{
    public class NullValueProvider : IValueProvider
    {
        private readonly PropertyInfo _targetProperty;

        public NullValueProvider(PropertyInfo targetProperty)
        {
            this._targetProperty = targetProperty;
        }

        /// <summary>
        /// Needs a property; the resolver passes a null PropertyInfo for fields and marks them
        /// non-writable so this is never reached for them.
        /// </summary>
        public void SetValue(object target, object value)
        {
            this._targetProperty.SetValue(target, null);
        }

        public object GetValue(object target)
        {
            return null;
        }
    }
}
