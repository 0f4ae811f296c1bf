// Stand-in for the maker's common library (Pro.Common): build switches.
namespace Pro.Common
{
    public static class MyMacro
    {
        /// <summary>Set in the central-console build; this program is not that build.</summary>
        public static bool IsWCenter;
    }
}
