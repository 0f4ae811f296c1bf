// Stand-in for the maker's common library (Pro.Common): the display label an enum member carries.
using System;

namespace Pro.Common
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class AttachBinderDataAttribute : Attribute
    {
        public AttachBinderDataAttribute(string data) { AttachBinderData = data; }

        public string AttachBinderData { get; }
    }
}
