// Stand-in for the obfuscator's runtime string table, compiled into the part that calls it.
// The hidden strings stay hidden: every lookup answers string.Empty.
namespace IQXLVP0g3PBE3hL6ig
{
    internal static class qR0OZXPDX1oDWrQP8t
    {
        internal static string SChdJmI5mw(int id) { return string.Empty; }
    }
}
