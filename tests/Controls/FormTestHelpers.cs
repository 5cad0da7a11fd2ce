using System.Reflection;

namespace Tests.Controls
{
    /// <summary>Reaches the designer fields of the program's forms.</summary>
    internal static class FormTestHelpers
    {
        public static T Field<T>(this object form, string name) =>
            (T)form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(form);
    }
}
