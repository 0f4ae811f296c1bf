// Stand-in for the obfuscator's runtime string table, compiled into the part that calls it.
// The hidden strings stay hidden: every lookup answers string.Empty.
namespace I0CTZRXhuo5ha7Svk1
{
    internal static class mgYZCWjUwhSfkDIcew
    {
        internal static string FWdXIOUAvB(int id) { return string.Empty; }
    }
}
