// Stand-in for the maker's common library (Pro.Common): reads an enum member's display label.
using System;
using System.Linq;
using System.Reflection;

namespace Pro.Common
{
    public static class EnumExtensions
    {
        /// <summary>The label of the member with this value, or "" where it has none.</summary>
        public static string GetAttachBinderData(this Enum value)
        {
            return value.GetType().GetFields(BindingFlags.Public | BindingFlags.Static)
                .Where(f => Equals(f.GetValue(null), value))
                .Select(f => f.GetCustomAttribute<AttachBinderDataAttribute>()?.AttachBinderData)
                .FirstOrDefault(s => s != null) ?? "";
        }
    }
}
