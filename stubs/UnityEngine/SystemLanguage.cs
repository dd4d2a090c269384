// Stand-in for UnityEngine.SystemLanguage: the languages the scripts name.
namespace UnityEngine
{
    public enum SystemLanguage
    {
        Chinese = 6,
        English = 10
    }
}
