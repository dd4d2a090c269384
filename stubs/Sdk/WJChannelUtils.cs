// Stand-in for the vendor SDK's TORVILOR.WJChannelUtils: the language of the channel the stand-in is set to.
using UnityEngine;

namespace TORVILOR
{
    public static class WJChannelUtils
    {
        public static SystemLanguage GetLanguageByChannel()
        {
            switch (global::WJUtils.GetChannelName())
            {
                case "APP_STORE":
                case "GOOGLE_PLAY":
                case "AMAZON":
                    return SystemLanguage.English;
                default:
                    return SystemLanguage.Chinese;
            }
        }
    }
}
