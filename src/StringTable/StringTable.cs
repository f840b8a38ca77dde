// Stand-in for the project's string table. Get hands out the project's hidden (encoded) strings by
// number. They are not decoded, by the project owner's rule: every id gives an empty string, and no
// plain text takes their place. HALCON rejects the empty value where it wanted a name, which the
// calling routine then records as its error.
namespace StringTable
{
    public static class StringTable
    {
        public static string Get(int id) => "";
    }
}
