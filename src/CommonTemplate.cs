/*
 * Holds a fixed table of per-channel settings (store links, share and feedback text, rating
 * targets, package names) and hands entries out by channel key. The table lives in one static
 * dictionary that Dic fills on its first call. Lis and Tem both call Dic before reading, so any of
 * the three may be called first and no separate setup step is needed. Tem looks up one entry by an
 * exact key built by joining its arguments with colons. Lis returns every entry whose key matches
 * a colon-terminated prefix. Every caller gets the same shared CommonTemplate instances, so a
 * change made through one reference is seen by all later lookups.
 */
using System.Collections.Generic;
using System.Text;

//模板渠道对应表.
public class CommonTemplate
{
    /// <summary>
    /// Channel key under which Dic stores this entry in msData, and the value Tem and Lis match
    /// against. No entry's key contains a colon, so each key is a single segment in the
    /// colon-joined lookups.
    /// </summary>
    public string key;
    public string URL_LIKE_US;
    public string URL_FOR_PARENTS;
    public string FACEBOOK_APPID;
    public string FACEBOOK_SHARE;
    public string SAVETO_ALBUM_FOLDER;
    /// <summary>
    /// Read by the store links built after it in Dic. Most entries append it to THIS_APP_STORE_URL,
    /// and some also to THIS_APP_STORE_URL_LONG, so it has to be assigned before those fields in
    /// each block.
    /// </summary>
    public string PACKAGE_NAME;
    /// <summary>
    /// Display name spliced into EMAIL_FEEDBACK and EMAIL_SHARE by every entry, so it must be set
    /// before those two fields are built.
    /// </summary>
    public string DESCRIPTION_NAME;
    /// <summary>
    /// Store-side id. The APP_STORE entry formats it into THIS_APP_STORE_URL_LONG and puts it at
    /// the front of RATE_URL. Most later entries append it to THIS_APP_STORE_URL_LONG.
    /// </summary>
    public string THIS_APP_ID;
    /// <summary>
    /// Short store link. The APP_STORE entry uses it inside EMAIL_SHARE, and the VIVO entry uses it
    /// as RATE_URL. Every entry except APP_STORE builds it from PACKAGE_NAME.
    /// </summary>
    public string THIS_APP_STORE_URL;
    /// <summary>
    /// Longer link form. Every entry except APP_STORE and VIVO uses it as RATE_URL, and every entry
    /// except APP_STORE puts it inside the EMAIL_SHARE body.
    /// </summary>
    public string THIS_APP_STORE_URL_LONG;
    /// <summary>
    /// Two parts joined by '|': a fixed address, then a subject that contains DESCRIPTION_NAME and
    /// ends in " V".
    /// </summary>
    public string EMAIL_FEEDBACK;
    /// <summary>
    /// Starts and ends with '|', so splitting on '|' yields four parts: an empty first part, a
    /// subject of DESCRIPTION_NAME plus '!', the body, and an empty last part. No body contains a
    /// '|' of its own. The APP_STORE body is HTML; the others are plain text with newline pairs.
    /// </summary>
    public string EMAIL_SHARE;
    /// <summary>
    /// Empty in every entry.
    /// </summary>
    public string RATE_TITLE;
    public string RATE_MESSAGE;
    /// <summary>
    /// Format differs by channel. In APP_STORE it is THIS_APP_ID and THIS_APP_STORE_URL_LONG joined
    /// by '|'. Every other entry stores a single link with no separator.
    /// </summary>
    public string RATE_URL;
    /// <summary>
    /// False in every entry.
    /// </summary>
    public bool RATE_NEW_VERSION_RATE_AGAIN;
    /// <summary>
    /// Empty only in APP_STORE; every other entry sets a link here.
    /// </summary>
    public string URL_MOREGAME_DEF;

    /// <summary>
    /// Returns every entry whose key matches the prefix formed from the arguments, each argument
    /// followed by ':'. With no arguments, all entries are returned.
    /// </summary>
    public static List<CommonTemplate> Lis(params object[] keys)
    {
        // Makes sure msData is filled before it is scanned. Without this, a first call to Lis
        // would see an empty table and return an empty list.
        Dic();
        // Stays empty when no arguments are passed. An empty prefix matches every key, so Lis()
        // returns the whole table.
        string prefix = "";
        foreach (object o in keys)
        {
            // Each argument is turned into text and followed by ':', so Lis("HUAWEI") builds
            // "HUAWEI:". A null argument makes ToString throw NullReferenceException.
            prefix += o.ToString() + ":";
        }

        // A new list on every call, but it holds the shared instances from msData, not copies of
        // them.
        List<CommonTemplate> ret = new List<CommonTemplate>();

        // Results come back in the dictionary's enumeration order, not sorted by key.
        foreach (KeyValuePair<string, CommonTemplate> kv in msData)
        {
            // Adding ':' to the key before the prefix test stops partial-word matches. For
            // Lis("HUAWEI"), "HUAWEI:" starts with "HUAWEI:" but "HUAWEI_GAME:" does not, so one
            // entry is returned. With two or more arguments the prefix has a second segment that
            // no colon-free key can reach, so the list is empty. Lis("") gives the prefix ":" and
            // also matches nothing.
            if ((kv.Key.ToString() + ":").StartsWith(prefix))
            {
                ret.Add(kv.Value);
            }
        }

        // Never null; an empty list means no key matched.
        return ret;
    }

    /// <summary>
    /// Single shared table for all channels, keyed by each entry's key field. It is static, so
    /// every caller and any subclass see the same contents, and Dic hands out this very object.
    /// </summary>
    protected static Dictionary<string, CommonTemplate> msData = new Dictionary<string, CommonTemplate>();
    /// <summary>
    /// Guards Dic so the entries are added only once. Without it, a second call would Add an
    /// existing key, and Dictionary.Add throws ArgumentException on a duplicate.
    /// </summary>
    protected static bool msIsInit = false;
    /// <summary>
    /// Builds the table on the first call and returns it on every call. Lis and Tem depend on it
    /// for their data.
    /// </summary>
    public static Dictionary<string, CommonTemplate> Dic()
    {
        if (!msIsInit)
        {
            // The flag is raised before any entry is added. If an Add throws part-way through,
            // later calls skip filling and return only the entries added so far.
            msIsInit = true;
            // One variable is reused for every block. Each block assigns a fresh instance before
            // setting fields, so no two keys share an object.
            CommonTemplate ct;

            //默认苹果设置Default.
            ct = new CommonTemplate();
            // Derived fields read earlier fields through ct, so in each block the source fields
            // (PACKAGE_NAME, DESCRIPTION_NAME, THIS_APP_ID, the short and long links) must be
            // assigned first. C# concatenation treats a still-null string as empty, so moving a
            // source line below its use would silently drop that part instead of failing.
            ct.key = "APP_STORE";
            ct.URL_LIKE_US = "http://www.facebook.com/ExampleKidsStudio";
            ct.URL_FOR_PARENTS = "http://studio.example/for_parents.html";
            ct.FACEBOOK_APPID = "YOUR_FACEBOOK_APP_ID";
            ct.FACEBOOK_SHARE = "";
            ct.SAVETO_ALBUM_FOLDER = "Kpopsies";
            ct.PACKAGE_NAME = "com.torvilor.kpopsies";
            ct.DESCRIPTION_NAME = "Kpopsies";
            ct.THIS_APP_ID = "YOUR_APP_STORE_ID";
            ct.THIS_APP_STORE_URL = "http://studio.example/t+RoyalPonyCN_Ios";
            // string.Format puts THIS_APP_ID at {0}, so the link ends with "id", that value, and
            // then the write-review query.
            ct.THIS_APP_STORE_URL_LONG = string.Format("itms-apps://itunes.apple.com/app/id{0}?action=write-review",ct.THIS_APP_ID);
            ct.EMAIL_FEEDBACK = "contact@studio.example|Feedback about " + ct.DESCRIPTION_NAME + "! V";
            // HTML body that uses THIS_APP_STORE_URL three times: twice as a link target and once
            // as visible text. The image tag's source keeps a literal '%@' token inside this
            // string.
            ct.EMAIL_SHARE = "|" + ct.DESCRIPTION_NAME + "!|<html><body>Look the best App for you!<br><br>Here is a link in the App Store:<a href='" + ct.THIS_APP_STORE_URL + "'>" + ct.THIS_APP_STORE_URL + "</a><br><br><a href='" + ct.THIS_APP_STORE_URL + "'><img src='data:image/png;base64,%@'/></a></body></html>|";
            ct.RATE_TITLE = "";
            // The only entry whose RATE_MESSAGE is empty.
            ct.RATE_MESSAGE = "";
            // Worked shape: with THIS_APP_ID = X, this becomes X, then '|', then the formatted
            // long link that also ends in X, so the id appears twice.
            ct.RATE_URL = ct.THIS_APP_ID + "|" + ct.THIS_APP_STORE_URL_LONG;
            ct.RATE_NEW_VERSION_RATE_AGAIN = false;
            ct.URL_MOREGAME_DEF = "";
            // Uses Add rather than the indexer, so a repeated key throws instead of quietly
            // replacing an earlier entry.
            msData.Add(ct.key, ct);

            //Google Play 谷歌权威商城
            ct = new CommonTemplate();
            // Both links come from PACKAGE_NAME: a market-scheme short link and a web long link.
            // The long one is used for RATE_URL and inside the share body.
            ct.key = "GOOGLE_PLAY";
            ct.URL_LIKE_US = "http://www.facebook.com/ExampleKidsStudio";
            ct.URL_FOR_PARENTS = "http://studio.example/for_parents.html";
            ct.FACEBOOK_APPID = "YOUR_FACEBOOK_APP_ID";
            ct.FACEBOOK_SHARE = "";
            ct.SAVETO_ALBUM_FOLDER = "Kpopsies";
            ct.PACKAGE_NAME = "com.torvilor.kpopsies";
            ct.DESCRIPTION_NAME = "Kpopsies";
            ct.THIS_APP_ID = "YOUR_ANDROID_APP_ID";
            ct.THIS_APP_STORE_URL = "market://details?id=" + ct.PACKAGE_NAME;
            ct.THIS_APP_STORE_URL_LONG = "https://play.google.com/store/apps/details?id=" + ct.PACKAGE_NAME;
            // Adds a platform tag in parentheses before " V", which the APP_STORE subject does not
            // have.
            ct.EMAIL_FEEDBACK = "contact@studio.example|Feedback about " + ct.DESCRIPTION_NAME + "!(Android) V";
            ct.EMAIL_SHARE = "|" + ct.DESCRIPTION_NAME + "!|Look at the best app for you!\n\nIt's the funnest Kids game.\n\nHere is a link to " + ct.DESCRIPTION_NAME + " in the App Store: " + ct.THIS_APP_STORE_URL_LONG + "|";
            ct.RATE_TITLE = "";
            ct.RATE_MESSAGE = "If you like this game please rate it to keep free updates coming. Thanks!";
            ct.RATE_URL = ct.THIS_APP_STORE_URL_LONG;
            ct.RATE_NEW_VERSION_RATE_AGAIN = false;
            ct.URL_MOREGAME_DEF = "market://search?q=libiitech&c=apps";
            msData.Add(ct.key, ct);

            //Amazon 亚马逊
            ct = new CommonTemplate();
            // Both links are built from PACKAGE_NAME. The long one has an extra showAll query
            // parameter after the package.
            ct.key = "AMAZON";
            ct.URL_LIKE_US = "http://www.facebook.com/ExampleKidsStudio";
            ct.URL_FOR_PARENTS = "http://studio.example/for_parents.html";
            ct.FACEBOOK_APPID = "YOUR_FACEBOOK_APP_ID";
            ct.FACEBOOK_SHARE = "";
            ct.SAVETO_ALBUM_FOLDER = "Kpopsies";
            ct.PACKAGE_NAME = "com.torvilor.kpopsies";
            ct.DESCRIPTION_NAME = "Kpopsies";
            ct.THIS_APP_ID = "YOUR_ANDROID_APP_ID";
            ct.THIS_APP_STORE_URL = "amzn://apps/android?p=" + ct.PACKAGE_NAME;
            ct.THIS_APP_STORE_URL_LONG = "http://www.amazon.com/gp/mas/dl/android?p=" + ct.PACKAGE_NAME + "&showAll=0";
            // Same shape as the other subjects, with its own edition tag before " V".
            ct.EMAIL_FEEDBACK = "contact@studio.example|Feedback about " + ct.DESCRIPTION_NAME + "!(Kindle Fire Edition) V";
            ct.EMAIL_SHARE = "|" + ct.DESCRIPTION_NAME + "!|Look at the best app for you!\n\nIt's the funnest Kids game.\n\nHere is a link to " + ct.DESCRIPTION_NAME + " in the App Store: " + ct.THIS_APP_STORE_URL_LONG + "|";
            ct.RATE_TITLE = "";
            ct.RATE_MESSAGE = "If you like this game please rate it to keep free updates coming. Thanks!";
            ct.RATE_URL = ct.THIS_APP_STORE_URL_LONG;
            ct.RATE_NEW_VERSION_RATE_AGAIN = false;
            ct.URL_MOREGAME_DEF = "http://amzn.to/EXAMPLE";
            msData.Add(ct.key, ct);

            //Huawei 华为
            ct = new CommonTemplate();
            // First entry with a package suffix of its own and a Chinese DESCRIPTION_NAME. From
            // here on, every entry except BAIDU builds THIS_APP_STORE_URL_LONG by appending
            // THIS_APP_ID after a 'C' in the path, so the id, not the package, names the app in
            // that link.
            ct.key = "HUAWEI";
            ct.URL_LIKE_US = "https://v.douyin.com/EXAMPLE/";
            ct.URL_FOR_PARENTS = "https://www.studio.example/for_parents_android_zh.html";
            ct.FACEBOOK_APPID = "YOUR_FACEBOOK_APP_ID";
            ct.FACEBOOK_SHARE = "";
            ct.SAVETO_ALBUM_FOLDER = "Kpopsies";
            ct.PACKAGE_NAME = "com.torvilor.kpopsies.huawei";
            ct.DESCRIPTION_NAME = "梦幻宠物世界";
            ct.THIS_APP_ID = "YOUR_HUAWEI_APP_ID";
            ct.THIS_APP_STORE_URL = "market://details?id=" + ct.PACKAGE_NAME;
            ct.THIS_APP_STORE_URL_LONG = "http://appstore.huawei.com/app/C" + ct.THIS_APP_ID;
            ct.EMAIL_FEEDBACK = "contact@studio.example|关于" + ct.DESCRIPTION_NAME + "!(安卓)的反馈 V";
            ct.EMAIL_SHARE = "|" + ct.DESCRIPTION_NAME + "!|找到一个很好玩的儿童游戏，赶快下载下来玩玩吧!\n\n 这是下载地址: " + ct.THIS_APP_STORE_URL_LONG + "|";
            ct.RATE_TITLE = "";
            ct.RATE_MESSAGE = "If you like this game please rate it to keep free updates coming. Thanks!";
            ct.RATE_URL = ct.THIS_APP_STORE_URL_LONG;
            ct.RATE_NEW_VERSION_RATE_AGAIN = false;
            ct.URL_MOREGAME_DEF = "market://search?q=libiitech&c=apps";
            msData.Add(ct.key, ct);

            //Baidu 百度
            ct = new CommonTemplate();
            // Builds both links from PACKAGE_NAME the same way GOOGLE_PLAY does, not from
            // THIS_APP_ID, while its texts use the Chinese name.
            ct.key = "BAIDU";
            ct.URL_LIKE_US = "http://studio.example/t+wxhp";
            ct.URL_FOR_PARENTS = "http://studio.example/for_parents.html";
            ct.FACEBOOK_APPID = "YOUR_FACEBOOK_APP_ID";
            ct.FACEBOOK_SHARE = "";
            ct.SAVETO_ALBUM_FOLDER = "Kpopsies";
            ct.PACKAGE_NAME = "com.torvilor.kpopsies";
            ct.DESCRIPTION_NAME = "梦幻宠物世界";
            ct.THIS_APP_ID = "YOUR_ANDROID_APP_ID";
            ct.THIS_APP_STORE_URL = "market://details?id=" + ct.PACKAGE_NAME;
            ct.THIS_APP_STORE_URL_LONG = "https://play.google.com/store/apps/details?id=" + ct.PACKAGE_NAME;
            // Wording and spacing of this subject differ from the Chinese subjects in the other
            // entries, though it is joined with the same '|' and ends in " V".
            ct.EMAIL_FEEDBACK = "contact@studio.example|关于 " + ct.DESCRIPTION_NAME + " 的反馈!(Android) V";
            ct.EMAIL_SHARE = "|" + ct.DESCRIPTION_NAME + "!|找到一个很好玩的儿童游戏，赶快下载下来玩玩吧!\n\n 这是下载地址: " + ct.THIS_APP_STORE_URL_LONG + "|";
            ct.RATE_TITLE = "";
            ct.RATE_MESSAGE = "If you like this game please rate it to keep free updates coming. Thanks!";
            ct.RATE_URL = ct.THIS_APP_STORE_URL_LONG;
            ct.RATE_NEW_VERSION_RATE_AGAIN = false;
            ct.URL_MOREGAME_DEF = "market://search?q=libiitech&c=apps";
            msData.Add(ct.key, ct);

            //OPPO
            ct = new CommonTemplate();
            // Its own PACKAGE_NAME changes only THIS_APP_STORE_URL. The long link, RATE_URL and
            // share body all come from THIS_APP_ID.
            ct.key = "OPPO";
            ct.URL_LIKE_US = "https://v.douyin.com/EXAMPLE/";
            ct.URL_FOR_PARENTS = "https://www.studio.example/for_parents_android_zh.html";
            ct.FACEBOOK_APPID = "YOUR_FACEBOOK_APP_ID";
            ct.FACEBOOK_SHARE = "";
            ct.SAVETO_ALBUM_FOLDER = "Kpopsies";
            ct.PACKAGE_NAME = "com.torvilor.kpopsies.nearme.gamecenter";
            ct.DESCRIPTION_NAME = "梦幻宠物世界";
            ct.THIS_APP_ID = "YOUR_CHANNEL_APP_KEY";
            ct.THIS_APP_STORE_URL = "market://details?id=" + ct.PACKAGE_NAME;
            ct.THIS_APP_STORE_URL_LONG = "http://appstore.huawei.com/app/C" + ct.THIS_APP_ID;
            ct.EMAIL_FEEDBACK = "contact@studio.example|关于" + ct.DESCRIPTION_NAME + "!(安卓)的反馈 V";
            ct.EMAIL_SHARE = "|" + ct.DESCRIPTION_NAME + "!|找到一个很好玩的儿童游戏，赶快下载下来玩玩吧!\n\n 这是下载地址: " + ct.THIS_APP_STORE_URL_LONG + "|";
            ct.RATE_TITLE = "";
            ct.RATE_MESSAGE = "If you like this game please rate it to keep free updates coming. Thanks!";
            ct.RATE_URL = ct.THIS_APP_STORE_URL_LONG;
            ct.RATE_NEW_VERSION_RATE_AGAIN = false;
            ct.URL_MOREGAME_DEF = "market://search?q=libiitech&c=apps";
            msData.Add(ct.key, ct);
            //VIVO 维沃
            ct = new CommonTemplate();
            // Own package suffix, with the same THIS_APP_ID as OPPO, so both have the same long
            // link.
            ct.key = "VIVO";
            ct.URL_LIKE_US = "https://v.douyin.com/EXAMPLE/";
            ct.URL_FOR_PARENTS = "https://www.studio.example/for_parents_android_zh.html";
            ct.FACEBOOK_APPID = "YOUR_FACEBOOK_APP_ID";
            ct.FACEBOOK_SHARE = "";
            ct.SAVETO_ALBUM_FOLDER = "Kpopsies";
            ct.PACKAGE_NAME = "com.torvilor.kpopsies.vivo";
            ct.DESCRIPTION_NAME = "梦幻宠物世界";
            ct.THIS_APP_ID = "YOUR_CHANNEL_APP_KEY";
            ct.THIS_APP_STORE_URL = "market://details?id=" + ct.PACKAGE_NAME;
            ct.THIS_APP_STORE_URL_LONG = "http://appstore.huawei.com/app/C" + ct.THIS_APP_ID;
            ct.EMAIL_FEEDBACK = "contact@studio.example|关于" + ct.DESCRIPTION_NAME + "!(安卓)的反馈 V";
            ct.EMAIL_SHARE = "|" + ct.DESCRIPTION_NAME + "!|找到一个很好玩的儿童游戏，赶快下载下来玩玩吧!\n\n 这是下载地址: " + ct.THIS_APP_STORE_URL_LONG + "|";
            ct.RATE_TITLE = "";
            ct.RATE_MESSAGE = "If you like this game please rate it to keep free updates coming. Thanks!";
            // Unlike the entries around it, RATE_URL here is the short market link built from
            // PACKAGE_NAME, not THIS_APP_STORE_URL_LONG.
            ct.RATE_URL = ct.THIS_APP_STORE_URL;
            ct.RATE_NEW_VERSION_RATE_AGAIN = false;
            ct.URL_MOREGAME_DEF = "market://search?q=libiitech&c=apps";
            msData.Add(ct.key, ct);

            //AUDIT
            ct = new CommonTemplate();
            // AUDIT, AIYOUXI, YOUTOU, MIGU, YUNOS and M360 have the same field values apart from
            // key. They are still separate instances, so changing one at run time leaves the
            // others unchanged.
            ct.key = "AUDIT";
            ct.URL_LIKE_US = "https://v.douyin.com/EXAMPLE/";
            ct.URL_FOR_PARENTS = "https://www.studio.example/for_parents_android_zh.html";
            ct.FACEBOOK_APPID = "YOUR_FACEBOOK_APP_ID";
            ct.FACEBOOK_SHARE = "";
            ct.SAVETO_ALBUM_FOLDER = "Kpopsies";
            ct.PACKAGE_NAME = "com.torvilor.kpopsies";
            ct.DESCRIPTION_NAME = "梦幻宠物世界";
            ct.THIS_APP_ID = "YOUR_HUAWEI_APP_ID";
            ct.THIS_APP_STORE_URL = "market://details?id=" + ct.PACKAGE_NAME;
            ct.THIS_APP_STORE_URL_LONG = "http://appstore.huawei.com/app/C" + ct.THIS_APP_ID;
            ct.EMAIL_FEEDBACK = "contact@studio.example|关于" + ct.DESCRIPTION_NAME + "!(安卓)的反馈 V";
            ct.EMAIL_SHARE = "|" + ct.DESCRIPTION_NAME + "!|找到一个很好玩的儿童游戏，赶快下载下来玩玩吧!\n\n 这是下载地址: " + ct.THIS_APP_STORE_URL_LONG + "|";
            ct.RATE_TITLE = "";
            ct.RATE_MESSAGE = "If you like this game please rate it to keep free updates coming. Thanks!";
            ct.RATE_URL = ct.THIS_APP_STORE_URL_LONG;
            ct.RATE_NEW_VERSION_RATE_AGAIN = false;
            ct.URL_MOREGAME_DEF = "market://search?q=libiitech&c=apps";
            msData.Add(ct.key, ct);

            //爱游戏
            ct = new CommonTemplate();
            // Same values as AUDIT apart from key, so Tem("AIYOUXI") and Tem("AUDIT") return
            // different objects with equal fields.
            ct.key = "AIYOUXI";
            ct.URL_LIKE_US = "https://v.douyin.com/EXAMPLE/";
            ct.URL_FOR_PARENTS = "https://www.studio.example/for_parents_android_zh.html";
            ct.FACEBOOK_APPID = "YOUR_FACEBOOK_APP_ID";
            ct.FACEBOOK_SHARE = "";
            ct.SAVETO_ALBUM_FOLDER = "Kpopsies";
            ct.PACKAGE_NAME = "com.torvilor.kpopsies";
            ct.DESCRIPTION_NAME = "梦幻宠物世界";
            ct.THIS_APP_ID = "YOUR_HUAWEI_APP_ID";
            ct.THIS_APP_STORE_URL = "market://details?id=" + ct.PACKAGE_NAME;
            ct.THIS_APP_STORE_URL_LONG = "http://appstore.huawei.com/app/C" + ct.THIS_APP_ID;
            ct.EMAIL_FEEDBACK = "contact@studio.example|关于" + ct.DESCRIPTION_NAME + "!(安卓)的反馈 V";
            ct.EMAIL_SHARE = "|" + ct.DESCRIPTION_NAME + "!|找到一个很好玩的儿童游戏，赶快下载下来玩玩吧!\n\n 这是下载地址: " + ct.THIS_APP_STORE_URL_LONG + "|";
            ct.RATE_TITLE = "";
            ct.RATE_MESSAGE = "If you like this game please rate it to keep free updates coming. Thanks!";
            ct.RATE_URL = ct.THIS_APP_STORE_URL_LONG;
            ct.RATE_NEW_VERSION_RATE_AGAIN = false;
            ct.URL_MOREGAME_DEF = "market://search?q=libiitech&c=apps";
            msData.Add(ct.key, ct);

            //YOUTOU
            ct = new CommonTemplate();
            // Same values as AUDIT apart from key.
            ct.key = "YOUTOU";
            ct.URL_LIKE_US = "https://v.douyin.com/EXAMPLE/";
            ct.URL_FOR_PARENTS = "https://www.studio.example/for_parents_android_zh.html";
            ct.FACEBOOK_APPID = "YOUR_FACEBOOK_APP_ID";
            ct.FACEBOOK_SHARE = "";
            ct.SAVETO_ALBUM_FOLDER = "Kpopsies";
            ct.PACKAGE_NAME = "com.torvilor.kpopsies";
            ct.DESCRIPTION_NAME = "梦幻宠物世界";
            ct.THIS_APP_ID = "YOUR_HUAWEI_APP_ID";
            ct.THIS_APP_STORE_URL = "market://details?id=" + ct.PACKAGE_NAME;
            ct.THIS_APP_STORE_URL_LONG = "http://appstore.huawei.com/app/C" + ct.THIS_APP_ID;
            ct.EMAIL_FEEDBACK = "contact@studio.example|关于" + ct.DESCRIPTION_NAME + "!(安卓)的反馈 V";
            ct.EMAIL_SHARE = "|" + ct.DESCRIPTION_NAME + "!|找到一个很好玩的儿童游戏，赶快下载下来玩玩吧!\n\n 这是下载地址: " + ct.THIS_APP_STORE_URL_LONG + "|";
            ct.RATE_TITLE = "";
            ct.RATE_MESSAGE = "If you like this game please rate it to keep free updates coming. Thanks!";
            ct.RATE_URL = ct.THIS_APP_STORE_URL_LONG;
            ct.RATE_NEW_VERSION_RATE_AGAIN = false;
            ct.URL_MOREGAME_DEF = "market://search?q=libiitech&c=apps";
            msData.Add(ct.key, ct);
            //XIAOMI
            ct = new CommonTemplate();
            // Own package suffix; as with OPPO, this changes only THIS_APP_STORE_URL and leaves
            // the id-based fields as in AUDIT.
            ct.key = "XIAOMI";
            ct.URL_LIKE_US = "https://v.douyin.com/EXAMPLE/";
            ct.URL_FOR_PARENTS = "https://www.studio.example/for_parents_android_zh.html";
            ct.FACEBOOK_APPID = "YOUR_FACEBOOK_APP_ID";
            ct.FACEBOOK_SHARE = "";
            ct.SAVETO_ALBUM_FOLDER = "Kpopsies";
            ct.PACKAGE_NAME = "com.torvilor.kpopsies.mi";
            ct.DESCRIPTION_NAME = "梦幻宠物世界";
            ct.THIS_APP_ID = "YOUR_HUAWEI_APP_ID";
            ct.THIS_APP_STORE_URL = "market://details?id=" + ct.PACKAGE_NAME;
            ct.THIS_APP_STORE_URL_LONG = "http://appstore.huawei.com/app/C" + ct.THIS_APP_ID;
            ct.EMAIL_FEEDBACK = "contact@studio.example|关于" + ct.DESCRIPTION_NAME + "!(安卓)的反馈 V";
            ct.EMAIL_SHARE = "|" + ct.DESCRIPTION_NAME + "!|找到一个很好玩的儿童游戏，赶快下载下来玩玩吧!\n\n 这是下载地址: " + ct.THIS_APP_STORE_URL_LONG + "|";
            ct.RATE_TITLE = "";
            ct.RATE_MESSAGE = "If you like this game please rate it to keep free updates coming. Thanks!";
            ct.RATE_URL = ct.THIS_APP_STORE_URL_LONG;
            ct.RATE_NEW_VERSION_RATE_AGAIN = false;
            ct.URL_MOREGAME_DEF = "market://search?q=libiitech&c=apps";
            msData.Add(ct.key, ct);

            //MIGU
            ct = new CommonTemplate();
            // Same values as AUDIT apart from key.
            ct.key = "MIGU";
            ct.URL_LIKE_US = "https://v.douyin.com/EXAMPLE/";
            ct.URL_FOR_PARENTS = "https://www.studio.example/for_parents_android_zh.html";
            ct.FACEBOOK_APPID = "YOUR_FACEBOOK_APP_ID";
            ct.FACEBOOK_SHARE = "";
            ct.SAVETO_ALBUM_FOLDER = "Kpopsies";
            ct.PACKAGE_NAME = "com.torvilor.kpopsies";
            ct.DESCRIPTION_NAME = "梦幻宠物世界";
            ct.THIS_APP_ID = "YOUR_HUAWEI_APP_ID";
            ct.THIS_APP_STORE_URL = "market://details?id=" + ct.PACKAGE_NAME;
            ct.THIS_APP_STORE_URL_LONG = "http://appstore.huawei.com/app/C" + ct.THIS_APP_ID;
            ct.EMAIL_FEEDBACK = "contact@studio.example|关于" + ct.DESCRIPTION_NAME + "!(安卓)的反馈 V";
            ct.EMAIL_SHARE = "|" + ct.DESCRIPTION_NAME + "!|找到一个很好玩的儿童游戏，赶快下载下来玩玩吧!\n\n 这是下载地址: " + ct.THIS_APP_STORE_URL_LONG + "|";
            ct.RATE_TITLE = "";
            ct.RATE_MESSAGE = "If you like this game please rate it to keep free updates coming. Thanks!";
            ct.RATE_URL = ct.THIS_APP_STORE_URL_LONG;
            ct.RATE_NEW_VERSION_RATE_AGAIN = false;
            ct.URL_MOREGAME_DEF = "market://search?q=libiitech&c=apps";
            msData.Add(ct.key, ct);

            //YUNOS
            ct = new CommonTemplate();
            // Same values as AUDIT apart from key.
            ct.key = "YUNOS";
            ct.URL_LIKE_US = "https://v.douyin.com/EXAMPLE/";
            ct.URL_FOR_PARENTS = "https://www.studio.example/for_parents_android_zh.html";
            ct.FACEBOOK_APPID = "YOUR_FACEBOOK_APP_ID";
            ct.FACEBOOK_SHARE = "";
            ct.SAVETO_ALBUM_FOLDER = "Kpopsies";
            ct.PACKAGE_NAME = "com.torvilor.kpopsies";
            ct.DESCRIPTION_NAME = "梦幻宠物世界";
            ct.THIS_APP_ID = "YOUR_HUAWEI_APP_ID";
            ct.THIS_APP_STORE_URL = "market://details?id=" + ct.PACKAGE_NAME;
            ct.THIS_APP_STORE_URL_LONG = "http://appstore.huawei.com/app/C" + ct.THIS_APP_ID;
            ct.EMAIL_FEEDBACK = "contact@studio.example|关于" + ct.DESCRIPTION_NAME + "!(安卓)的反馈 V";
            ct.EMAIL_SHARE = "|" + ct.DESCRIPTION_NAME + "!|找到一个很好玩的儿童游戏，赶快下载下来玩玩吧!\n\n 这是下载地址: " + ct.THIS_APP_STORE_URL_LONG + "|";
            ct.RATE_TITLE = "";
            ct.RATE_MESSAGE = "If you like this game please rate it to keep free updates coming. Thanks!";
            ct.RATE_URL = ct.THIS_APP_STORE_URL_LONG;
            ct.RATE_NEW_VERSION_RATE_AGAIN = false;
            ct.URL_MOREGAME_DEF = "market://search?q=libiitech&c=apps";
            msData.Add(ct.key, ct);
            //M360
            ct = new CommonTemplate();
            // Same values as AUDIT apart from key. The key starts with a letter followed by
            // digits, and Tem and Lis compare it as plain text.
            ct.key = "M360";
            ct.URL_LIKE_US = "https://v.douyin.com/EXAMPLE/";
            ct.URL_FOR_PARENTS = "https://www.studio.example/for_parents_android_zh.html";
            ct.FACEBOOK_APPID = "YOUR_FACEBOOK_APP_ID";
            ct.FACEBOOK_SHARE = "";
            ct.SAVETO_ALBUM_FOLDER = "Kpopsies";
            ct.PACKAGE_NAME = "com.torvilor.kpopsies";
            ct.DESCRIPTION_NAME = "梦幻宠物世界";
            ct.THIS_APP_ID = "YOUR_HUAWEI_APP_ID";
            ct.THIS_APP_STORE_URL = "market://details?id=" + ct.PACKAGE_NAME;
            ct.THIS_APP_STORE_URL_LONG = "http://appstore.huawei.com/app/C" + ct.THIS_APP_ID;
            ct.EMAIL_FEEDBACK = "contact@studio.example|关于" + ct.DESCRIPTION_NAME + "!(安卓)的反馈 V";
            ct.EMAIL_SHARE = "|" + ct.DESCRIPTION_NAME + "!|找到一个很好玩的儿童游戏，赶快下载下来玩玩吧!\n\n 这是下载地址: " + ct.THIS_APP_STORE_URL_LONG + "|";
            ct.RATE_TITLE = "";
            ct.RATE_MESSAGE = "If you like this game please rate it to keep free updates coming. Thanks!";
            ct.RATE_URL = ct.THIS_APP_STORE_URL_LONG;
            ct.RATE_NEW_VERSION_RATE_AGAIN = false;
            ct.URL_MOREGAME_DEF = "market://search?q=libiitech&c=apps";
            msData.Add(ct.key, ct);

            //ALI
            ct = new CommonTemplate();
            // Own package suffix feeds only THIS_APP_STORE_URL; everything built from THIS_APP_ID
            // matches AUDIT.
            ct.key = "ALI";
            ct.URL_LIKE_US = "https://v.douyin.com/EXAMPLE/";
            ct.URL_FOR_PARENTS = "https://www.studio.example/for_parents_android_zh.html";
            ct.FACEBOOK_APPID = "YOUR_FACEBOOK_APP_ID";
            ct.FACEBOOK_SHARE = "";
            ct.SAVETO_ALBUM_FOLDER = "Kpopsies";
            ct.PACKAGE_NAME = "com.torvilor.kpopsies.uc";
            ct.DESCRIPTION_NAME = "梦幻宠物世界";
            ct.THIS_APP_ID = "YOUR_HUAWEI_APP_ID";
            ct.THIS_APP_STORE_URL = "market://details?id=" + ct.PACKAGE_NAME;
            ct.THIS_APP_STORE_URL_LONG = "http://appstore.huawei.com/app/C" + ct.THIS_APP_ID;
            ct.EMAIL_FEEDBACK = "contact@studio.example|关于" + ct.DESCRIPTION_NAME + "!(安卓)的反馈 V";
            ct.EMAIL_SHARE = "|" + ct.DESCRIPTION_NAME + "!|找到一个很好玩的儿童游戏，赶快下载下来玩玩吧!\n\n 这是下载地址: " + ct.THIS_APP_STORE_URL_LONG + "|";
            ct.RATE_TITLE = "";
            ct.RATE_MESSAGE = "If you like this game please rate it to keep free updates coming. Thanks!";
            ct.RATE_URL = ct.THIS_APP_STORE_URL_LONG;
            ct.RATE_NEW_VERSION_RATE_AGAIN = false;
            ct.URL_MOREGAME_DEF = "market://search?q=libiitech&c=apps";
            msData.Add(ct.key, ct);
            //WANDOUJIA
            ct = new CommonTemplate();
            // Own package suffix, used only in THIS_APP_STORE_URL.
            ct.key = "WANDOUJIA";
            ct.URL_LIKE_US = "https://v.douyin.com/EXAMPLE/";
            ct.URL_FOR_PARENTS = "https://www.studio.example/for_parents_android_zh.html";
            ct.FACEBOOK_APPID = "YOUR_FACEBOOK_APP_ID";
            ct.FACEBOOK_SHARE = "";
            ct.SAVETO_ALBUM_FOLDER = "Kpopsies";
            ct.PACKAGE_NAME = "com.torvilor.kpopsies.wdj";
            ct.DESCRIPTION_NAME = "梦幻宠物世界";
            ct.THIS_APP_ID = "YOUR_HUAWEI_APP_ID";
            ct.THIS_APP_STORE_URL = "market://details?id=" + ct.PACKAGE_NAME;
            ct.THIS_APP_STORE_URL_LONG = "http://appstore.huawei.com/app/C" + ct.THIS_APP_ID;
            ct.EMAIL_FEEDBACK = "contact@studio.example|关于" + ct.DESCRIPTION_NAME + "!(安卓)的反馈 V";
            ct.EMAIL_SHARE = "|" + ct.DESCRIPTION_NAME + "!|找到一个很好玩的儿童游戏，赶快下载下来玩玩吧!\n\n 这是下载地址: " + ct.THIS_APP_STORE_URL_LONG + "|";
            ct.RATE_TITLE = "";
            ct.RATE_MESSAGE = "If you like this game please rate it to keep free updates coming. Thanks!";
            ct.RATE_URL = ct.THIS_APP_STORE_URL_LONG;
            ct.RATE_NEW_VERSION_RATE_AGAIN = false;
            ct.URL_MOREGAME_DEF = "market://search?q=libiitech&c=apps";
            msData.Add(ct.key, ct);
            //TOUTIAO
            ct = new CommonTemplate();
            // PACKAGE_NAME here has a different base before its suffix, not just an added suffix.
            // As elsewhere, only THIS_APP_STORE_URL reads it.
            ct.key = "TOUTIAO";
            ct.URL_LIKE_US = "https://v.douyin.com/EXAMPLE/";
            ct.URL_FOR_PARENTS = "https://www.studio.example/for_parents_android_zh.html";
            ct.FACEBOOK_APPID = "YOUR_FACEBOOK_APP_ID";
            ct.FACEBOOK_SHARE = "";
            ct.SAVETO_ALBUM_FOLDER = "Kpopsies";
            ct.PACKAGE_NAME = "com.torvilor.kpopsiesml.toutiao";
            ct.DESCRIPTION_NAME = "梦幻宠物世界";
            ct.THIS_APP_ID = "YOUR_HUAWEI_APP_ID";
            ct.THIS_APP_STORE_URL = "market://details?id=" + ct.PACKAGE_NAME;
            ct.THIS_APP_STORE_URL_LONG = "http://appstore.huawei.com/app/C" + ct.THIS_APP_ID;
            ct.EMAIL_FEEDBACK = "contact@studio.example|关于" + ct.DESCRIPTION_NAME + "!(安卓)的反馈 V";
            ct.EMAIL_SHARE = "|" + ct.DESCRIPTION_NAME + "!|找到一个很好玩的儿童游戏，赶快下载下来玩玩吧!\n\n 这是下载地址: " + ct.THIS_APP_STORE_URL_LONG + "|";
            ct.RATE_TITLE = "";
            ct.RATE_MESSAGE = "If you like this game please rate it to keep free updates coming. Thanks!";
            ct.RATE_URL = ct.THIS_APP_STORE_URL_LONG;
            ct.RATE_NEW_VERSION_RATE_AGAIN = false;
            ct.URL_MOREGAME_DEF = "market://search?q=libiitech&c=apps";
            msData.Add(ct.key, ct);
            //XYX233
            ct = new CommonTemplate();
            // Own package suffix, used only in THIS_APP_STORE_URL.
            ct.key = "XYX233";
            ct.URL_LIKE_US = "https://v.douyin.com/EXAMPLE/";
            ct.URL_FOR_PARENTS = "https://www.studio.example/for_parents_android_zh.html";
            ct.FACEBOOK_APPID = "YOUR_FACEBOOK_APP_ID";
            ct.FACEBOOK_SHARE = "";
            ct.SAVETO_ALBUM_FOLDER = "Kpopsies";
            ct.PACKAGE_NAME = "com.torvilor.kpopsies.xyx233";
            ct.DESCRIPTION_NAME = "梦幻宠物世界";
            ct.THIS_APP_ID = "YOUR_HUAWEI_APP_ID";
            ct.THIS_APP_STORE_URL = "market://details?id=" + ct.PACKAGE_NAME;
            ct.THIS_APP_STORE_URL_LONG = "http://appstore.huawei.com/app/C" + ct.THIS_APP_ID;
            ct.EMAIL_FEEDBACK = "contact@studio.example|关于" + ct.DESCRIPTION_NAME + "!(安卓)的反馈 V";
            ct.EMAIL_SHARE = "|" + ct.DESCRIPTION_NAME + "!|找到一个很好玩的儿童游戏，赶快下载下来玩玩吧!\n\n 这是下载地址: " + ct.THIS_APP_STORE_URL_LONG + "|";
            ct.RATE_TITLE = "";
            ct.RATE_MESSAGE = "If you like this game please rate it to keep free updates coming. Thanks!";
            ct.RATE_URL = ct.THIS_APP_STORE_URL_LONG;
            ct.RATE_NEW_VERSION_RATE_AGAIN = false;
            ct.URL_MOREGAME_DEF = "market://search?q=libiitech&c=apps";
            msData.Add(ct.key, ct);
            //MEITU
            ct = new CommonTemplate();
            // Own package suffix, used only in THIS_APP_STORE_URL.
            ct.key = "MEITU";
            ct.URL_LIKE_US = "https://v.douyin.com/EXAMPLE/";
            ct.URL_FOR_PARENTS = "https://www.studio.example/for_parents_android_zh.html";
            ct.FACEBOOK_APPID = "YOUR_FACEBOOK_APP_ID";
            ct.FACEBOOK_SHARE = "";
            ct.SAVETO_ALBUM_FOLDER = "Kpopsies";
            ct.PACKAGE_NAME = "com.torvilor.kpopsies.meitu";
            ct.DESCRIPTION_NAME = "梦幻宠物世界";
            ct.THIS_APP_ID = "YOUR_HUAWEI_APP_ID";
            ct.THIS_APP_STORE_URL = "market://details?id=" + ct.PACKAGE_NAME;
            ct.THIS_APP_STORE_URL_LONG = "http://appstore.huawei.com/app/C" + ct.THIS_APP_ID;
            ct.EMAIL_FEEDBACK = "contact@studio.example|关于" + ct.DESCRIPTION_NAME + "!(安卓)的反馈 V";
            ct.EMAIL_SHARE = "|" + ct.DESCRIPTION_NAME + "!|找到一个很好玩的儿童游戏，赶快下载下来玩玩吧!\n\n 这是下载地址: " + ct.THIS_APP_STORE_URL_LONG + "|";
            ct.RATE_TITLE = "";
            ct.RATE_MESSAGE = "If you like this game please rate it to keep free updates coming. Thanks!";
            ct.RATE_URL = ct.THIS_APP_STORE_URL_LONG;
            ct.RATE_NEW_VERSION_RATE_AGAIN = false;
            ct.URL_MOREGAME_DEF = "market://search?q=libiitech&c=apps";
            msData.Add(ct.key, ct);
            //MEIZU
            ct = new CommonTemplate();
            // Own package suffix, used only in THIS_APP_STORE_URL.
            ct.key = "MEIZU";
            ct.URL_LIKE_US = "https://v.douyin.com/EXAMPLE/";
            ct.URL_FOR_PARENTS = "https://www.studio.example/for_parents_android_zh.html";
            ct.FACEBOOK_APPID = "YOUR_FACEBOOK_APP_ID";
            ct.FACEBOOK_SHARE = "";
            ct.SAVETO_ALBUM_FOLDER = "Kpopsies";
            ct.PACKAGE_NAME = "com.torvilor.kpopsies.mz";
            ct.DESCRIPTION_NAME = "梦幻宠物世界";
            ct.THIS_APP_ID = "YOUR_HUAWEI_APP_ID";
            ct.THIS_APP_STORE_URL = "market://details?id=" + ct.PACKAGE_NAME;
            ct.THIS_APP_STORE_URL_LONG = "http://appstore.huawei.com/app/C" + ct.THIS_APP_ID;
            ct.EMAIL_FEEDBACK = "contact@studio.example|关于" + ct.DESCRIPTION_NAME + "!(安卓)的反馈 V";
            ct.EMAIL_SHARE = "|" + ct.DESCRIPTION_NAME + "!|找到一个很好玩的儿童游戏，赶快下载下来玩玩吧!\n\n 这是下载地址: " + ct.THIS_APP_STORE_URL_LONG + "|";
            ct.RATE_TITLE = "";
            ct.RATE_MESSAGE = "If you like this game please rate it to keep free updates coming. Thanks!";
            ct.RATE_URL = ct.THIS_APP_STORE_URL_LONG;
            ct.RATE_NEW_VERSION_RATE_AGAIN = false;
            ct.URL_MOREGAME_DEF = "market://search?q=libiitech&c=apps";
            msData.Add(ct.key, ct);
            //HUAWEI_GAME
            ct = new CommonTemplate();
            // Shares the "HUAWEI" text at the start of its key, but Lis("HUAWEI") does not return
            // it, because the ':' added in Lis stops the match at the underscore.
            ct.key = "HUAWEI_GAME";
            ct.URL_LIKE_US = "https://v.douyin.com/EXAMPLE/";
            ct.URL_FOR_PARENTS = "https://www.studio.example/for_parents_android_zh.html";
            ct.FACEBOOK_APPID = "YOUR_FACEBOOK_APP_ID";
            ct.FACEBOOK_SHARE = "";
            ct.SAVETO_ALBUM_FOLDER = "Kpopsies";
            ct.PACKAGE_NAME = "com.torvilor.kpopsies.game.huawei";
            // The only entry with this DESCRIPTION_NAME, so its feedback subject and share subject
            // differ from the other Chinese entries, though they are built by the same
            // expressions.
            ct.DESCRIPTION_NAME = "公主小马冲冲冲";
            ct.THIS_APP_ID = "YOUR_HUAWEI_APP_ID";
            ct.THIS_APP_STORE_URL = "market://details?id=" + ct.PACKAGE_NAME;
            ct.THIS_APP_STORE_URL_LONG = "http://appstore.huawei.com/app/C" + ct.THIS_APP_ID;
            ct.EMAIL_FEEDBACK = "contact@studio.example|关于" + ct.DESCRIPTION_NAME + "!(安卓)的反馈 V";
            ct.EMAIL_SHARE = "|" + ct.DESCRIPTION_NAME + "!|找到一个很好玩的儿童游戏，赶快下载下来玩玩吧!\n\n 这是下载地址: " + ct.THIS_APP_STORE_URL_LONG + "|";
            ct.RATE_TITLE = "";
            ct.RATE_MESSAGE = "If you like this game please rate it to keep free updates coming. Thanks!";
            ct.RATE_URL = ct.THIS_APP_STORE_URL_LONG;
            ct.RATE_NEW_VERSION_RATE_AGAIN = false;
            ct.URL_MOREGAME_DEF = "market://search?q=libiitech&c=apps";
            msData.Add(ct.key, ct);
            //ZS2345
            ct = new CommonTemplate();
            // Own package suffix, used only in THIS_APP_STORE_URL.
            ct.key = "ZS2345";
            ct.URL_LIKE_US = "https://v.douyin.com/EXAMPLE/";
            ct.URL_FOR_PARENTS = "https://www.studio.example/for_parents_android_zh.html";
            ct.FACEBOOK_APPID = "YOUR_FACEBOOK_APP_ID";
            ct.FACEBOOK_SHARE = "";
            ct.SAVETO_ALBUM_FOLDER = "Kpopsies";
            ct.PACKAGE_NAME = "com.torvilor.kpopsies.zs2345";
            ct.DESCRIPTION_NAME = "梦幻宠物世界";
            ct.THIS_APP_ID = "YOUR_HUAWEI_APP_ID";
            ct.THIS_APP_STORE_URL = "market://details?id=" + ct.PACKAGE_NAME;
            ct.THIS_APP_STORE_URL_LONG = "http://appstore.huawei.com/app/C" + ct.THIS_APP_ID;
            ct.EMAIL_FEEDBACK = "contact@studio.example|关于" + ct.DESCRIPTION_NAME + "!(安卓)的反馈 V";
            ct.EMAIL_SHARE = "|" + ct.DESCRIPTION_NAME + "!|找到一个很好玩的儿童游戏，赶快下载下来玩玩吧!\n\n 这是下载地址: " + ct.THIS_APP_STORE_URL_LONG + "|";
            ct.RATE_TITLE = "";
            ct.RATE_MESSAGE = "If you like this game please rate it to keep free updates coming. Thanks!";
            ct.RATE_URL = ct.THIS_APP_STORE_URL_LONG;
            ct.RATE_NEW_VERSION_RATE_AGAIN = false;
            ct.URL_MOREGAME_DEF = "market://search?q=libiitech&c=apps";
            msData.Add(ct.key, ct);
            //ZHUOYI
            ct = new CommonTemplate();
            // Own package suffix, used only in THIS_APP_STORE_URL.
            ct.key = "ZHUOYI";
            ct.URL_LIKE_US = "https://v.douyin.com/EXAMPLE/";
            ct.URL_FOR_PARENTS = "https://www.studio.example/for_parents_android_zh.html";
            ct.FACEBOOK_APPID = "YOUR_FACEBOOK_APP_ID";
            ct.FACEBOOK_SHARE = "";
            ct.SAVETO_ALBUM_FOLDER = "Kpopsies";
            ct.PACKAGE_NAME = "com.torvilor.kpopsies.zy";
            ct.DESCRIPTION_NAME = "梦幻宠物世界";
            ct.THIS_APP_ID = "YOUR_HUAWEI_APP_ID";
            ct.THIS_APP_STORE_URL = "market://details?id=" + ct.PACKAGE_NAME;
            ct.THIS_APP_STORE_URL_LONG = "http://appstore.huawei.com/app/C" + ct.THIS_APP_ID;
            ct.EMAIL_FEEDBACK = "contact@studio.example|关于" + ct.DESCRIPTION_NAME + "!(安卓)的反馈 V";
            ct.EMAIL_SHARE = "|" + ct.DESCRIPTION_NAME + "!|找到一个很好玩的儿童游戏，赶快下载下来玩玩吧!\n\n 这是下载地址: " + ct.THIS_APP_STORE_URL_LONG + "|";
            ct.RATE_TITLE = "";
            ct.RATE_MESSAGE = "If you like this game please rate it to keep free updates coming. Thanks!";
            ct.RATE_URL = ct.THIS_APP_STORE_URL_LONG;
            ct.RATE_NEW_VERSION_RATE_AGAIN = false;
            ct.URL_MOREGAME_DEF = "market://search?q=libiitech&c=apps";
            msData.Add(ct.key, ct);
            //TAPTAP
            ct = new CommonTemplate();
            // Last entry added. Its package suffix feeds only THIS_APP_STORE_URL, like the other
            // suffixed Chinese entries.
            ct.key = "TAPTAP";
            ct.URL_LIKE_US = "https://v.douyin.com/EXAMPLE/";
            ct.URL_FOR_PARENTS = "https://www.studio.example/for_parents_android_zh.html";
            ct.FACEBOOK_APPID = "YOUR_FACEBOOK_APP_ID";
            ct.FACEBOOK_SHARE = "";
            ct.SAVETO_ALBUM_FOLDER = "Kpopsies";
            ct.PACKAGE_NAME = "com.torvilor.kpopsies.cn";
            ct.DESCRIPTION_NAME = "梦幻宠物世界";
            ct.THIS_APP_ID = "YOUR_HUAWEI_APP_ID";
            ct.THIS_APP_STORE_URL = "market://details?id=" + ct.PACKAGE_NAME;
            ct.THIS_APP_STORE_URL_LONG = "http://appstore.huawei.com/app/C" + ct.THIS_APP_ID;
            ct.EMAIL_FEEDBACK = "contact@studio.example|关于" + ct.DESCRIPTION_NAME + "!(安卓)的反馈 V";
            ct.EMAIL_SHARE = "|" + ct.DESCRIPTION_NAME + "!|找到一个很好玩的儿童游戏，赶快下载下来玩玩吧!\n\n 这是下载地址: " + ct.THIS_APP_STORE_URL_LONG + "|";
            ct.RATE_TITLE = "";
            ct.RATE_MESSAGE = "If you like this game please rate it to keep free updates coming. Thanks!";
            ct.RATE_URL = ct.THIS_APP_STORE_URL_LONG;
            ct.RATE_NEW_VERSION_RATE_AGAIN = false;
            ct.URL_MOREGAME_DEF = "market://search?q=libiitech&c=apps";
            msData.Add(ct.key, ct);

        }
        // Returns the live table, not a copy. Adding, removing or editing through it changes what
        // Lis and Tem return afterwards.
        return msData;
    }

    /// <summary>
    /// Looks up exactly one entry by joining the arguments with ':' and returns it, or null if no
    /// key equals the joined text.
    /// </summary>
    public static CommonTemplate Tem(params object[] keys)
    {
        // Fills msData on first use, as in Lis, so Tem works even when it is the first call.
        Dic();
        // keys[0] is read with no length check, so Tem() with no arguments throws
        // IndexOutOfRangeException. A null first argument throws NullReferenceException.
        StringBuilder key = new StringBuilder(keys[0].ToString());
        if (keys.Length > 1)
        {
            for (int i = 1; i < keys.Length; i++)
            {
                // Later arguments are appended after ':' with no trailing colon, so Tem("A", "B")
                // looks up "A:B". Unlike Lis, this must equal a key exactly. No stored key
                // contains ':', so any call with more than one argument finds nothing.
                key.Append(":").Append(keys[i].ToString());
            }
        }

        // The dictionary uses the default string comparer, which is ordinal and case-sensitive, so
        // Tem("GOOGLE_PLAY") finds an entry but Tem("google_play") returns null.
        if (msData.TryGetValue(key.ToString(), out CommonTemplate result))
        {
            return result;
        }

        // A missing key gives null rather than an exception, so callers must check the result
        // before reading its fields.
        return null;
    }
}
