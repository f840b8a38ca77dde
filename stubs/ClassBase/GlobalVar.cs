// Stands in for GlobalVar of the host vision program's SDK (ClassBase). Its T and glo_T turn the
// plug-in's hidden (encoded) strings into text. They are not decoded here, by the project
// owner's rule: every call hands back an empty string, and HALCON rejects the empty value where
// it wanted a name, which the calling routine then records as its error.
namespace ClassBase
{
    public static class GlobalVar
    {
        public static string T(string hidden) => string.Empty;

        public static string glo_T(string hidden) => string.Empty;
    }
}
