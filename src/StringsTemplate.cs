/*
 * Static lookup of UI display strings keyed by name, holding Chinese text for sharing, contact,
 * daily-reward, store and tip labels. Lis, Dic and Tem each call Dic first, so the table is filled
 * on the first call to any of them and never again. The dictionary and its flag are static, so
 * every caller shares one table. Dic returns that same object, so any change made through it is
 * seen by all later lookups.
 */
using System.Collections.Generic;
using System;
using System.Text;
//机器自动生成*********************************************

public class StringsTemplate
{
	/// <summary>
	/// key is the lookup name and must be unique in the table; text is the string shown to the
	/// player.
	/// </summary>
	public string key;
	public string text;

	// -------------------------------------------------------------------------
	public static List<StringsTemplate> Lis(params object[] keys)
	{
		// The prefix is each argument followed by ":", and each key is tested with ":" appended,
		// so matching is by whole segments. Lis("Share") returns only the Share entry, while
		// Lis("Store") returns nothing, because Store_getall and its neighbours use "_" rather
		// than ":". With no arguments the prefix is empty and every entry comes back, in
		// Dictionary enumeration order, which that type does not promise to keep.
		Dic();
		string prefix = "";
		foreach (object k in keys)
		{
			prefix += k.ToString() + ":";
		}
		List<StringsTemplate> matches = new List<StringsTemplate>();
		foreach(KeyValuePair<string,StringsTemplate> _p in msData)
		{
			if((_p.Key.ToString()+":").StartsWith(prefix))
			{
				matches.Add(_p.Value);
			}
		}
		return matches;
	}

	
	// -------------------------------------------------------------------------
	public static Dictionary<string,StringsTemplate> Dic()
	{
		// The flag is set before the entries are added. Dictionary.Add throws on a repeated key,
		// so each key below must be new. Text values may repeat, as Getfree and Store_getfree do.
		if(!msIsInit)
		{
			msIsInit = true;
			StringsTemplate _doc;
			_doc = new StringsTemplate();
			_doc.key = "Share";
			_doc.text = ("分享");
			msData.Add(_doc.key,_doc);
			_doc = new StringsTemplate();
			_doc.key = "Email";
			_doc.text = ("邮件");
			msData.Add(_doc.key,_doc);
			_doc = new StringsTemplate();
			_doc.key = "Photos";
			_doc.text = ("相册");
			msData.Add(_doc.key,_doc);
			_doc = new StringsTemplate();
			_doc.key = "Info";
			_doc.text = ("信息");
			msData.Add(_doc.key,_doc);
			_doc = new StringsTemplate();
			_doc.key = "contactUs";
			_doc.text = ("联系我们");
			msData.Add(_doc.key,_doc);
			_doc = new StringsTemplate();
			_doc.key = "likeUs";
			_doc.text = ("关注我们");
			msData.Add(_doc.key,_doc);
			_doc = new StringsTemplate();
			_doc.key = "rateUs";
			_doc.text = ("为我们点赞");
			msData.Add(_doc.key,_doc);
			_doc = new StringsTemplate();
			_doc.key = "Next";
			_doc.text = ("继续");
			msData.Add(_doc.key,_doc);
			_doc = new StringsTemplate();
			_doc.key = "Getfree";
			_doc.text = ("免费获得");
			msData.Add(_doc.key,_doc);
			_doc = new StringsTemplate();
			_doc.key = "P040_collect";
			_doc.text = ("领取奖励");
			msData.Add(_doc.key,_doc);
			_doc = new StringsTemplate();
			_doc.key = "P040_day1";
			_doc.text = ("第1天");
			msData.Add(_doc.key,_doc);
			_doc = new StringsTemplate();
			_doc.key = "P040_day2";
			_doc.text = ("第2天");
			msData.Add(_doc.key,_doc);
			_doc = new StringsTemplate();
			_doc.key = "P040_day3";
			_doc.text = ("第3天");
			msData.Add(_doc.key,_doc);
			_doc = new StringsTemplate();
			_doc.key = "P040_day4";
			_doc.text = ("第4天");
			msData.Add(_doc.key,_doc);
			_doc = new StringsTemplate();
			_doc.key = "P040_day5";
			_doc.text = ("第5天");
			msData.Add(_doc.key,_doc);
			_doc = new StringsTemplate();
			_doc.key = "P040_day6";
			_doc.text = ("第6天");
			msData.Add(_doc.key,_doc);
			_doc = new StringsTemplate();
			_doc.key = "P040_day7";
			_doc.text = ("第7天");
			msData.Add(_doc.key,_doc);
			_doc = new StringsTemplate();
			_doc.key = "P052_LevelUp";
			_doc.text = ("领取奖励");
			msData.Add(_doc.key,_doc);
			_doc = new StringsTemplate();
			_doc.key = "Tips_1";
			_doc.text = ("广告还未准备就绪，请稍后再试。");
			msData.Add(_doc.key,_doc);
			_doc = new StringsTemplate();
			_doc.key = "Tips_2";
			_doc.text = ("无法连接网络，请稍后再试。");
			msData.Add(_doc.key,_doc);
			_doc = new StringsTemplate();
			_doc.key = "Store_getall";
			_doc.text = ("解锁全部游戏内容,并移除广告");
			msData.Add(_doc.key,_doc);
			_doc = new StringsTemplate();
			_doc.key = "Store_noads";
			_doc.text = ("移除广告");
			msData.Add(_doc.key,_doc);
			_doc = new StringsTemplate();
			_doc.key = "Store_items";
			_doc.text = ("解锁道具");
			msData.Add(_doc.key,_doc);
			_doc = new StringsTemplate();
			_doc.key = "Store_restore";
			_doc.text = ("恢复购买");
			msData.Add(_doc.key,_doc);
			_doc = new StringsTemplate();
			_doc.key = "Store_buy";
			_doc.text = ("解锁");
			msData.Add(_doc.key,_doc);
			_doc = new StringsTemplate();
			_doc.key = "Store_getfree";
			_doc.text = ("免费获得");
			msData.Add(_doc.key,_doc);
			_doc = new StringsTemplate();
			_doc.key = "Store_p003_nail_kiki";
			_doc.text = ("琪琪美甲");
			msData.Add(_doc.key,_doc);
			_doc = new StringsTemplate();
			_doc.key = "Store_p001_hair1_kiki";
			_doc.text = ("琪琪发型 1");
			msData.Add(_doc.key,_doc);
			_doc = new StringsTemplate();
			_doc.key = "Store_p002_hair2_kiki";
			_doc.text = ("琪琪发型 2");
			msData.Add(_doc.key,_doc);
			_doc = new StringsTemplate();
			_doc.key = "Store_p004_face_fifi";
			_doc.text = ("菲菲脸画");
			msData.Add(_doc.key,_doc);
			_doc = new StringsTemplate();
			_doc.key = "Store_p001_hair1_fifi";
			_doc.text = ("菲菲发型 1");
			msData.Add(_doc.key,_doc);
			_doc = new StringsTemplate();
			_doc.key = "Showstore_getall";
			_doc.text = ("解锁全部游戏内容,并移除广告");
			msData.Add(_doc.key,_doc);
			_doc = new StringsTemplate();
			_doc.key = "Showstore_buy";
			_doc.text = ("解锁此游戏");
			msData.Add(_doc.key,_doc);
			_doc = new StringsTemplate();
			// The leading space is part of the stored text.
			_doc.key = "Showstore_watchads";
			_doc.text = (" 观看视频解锁");
			msData.Add(_doc.key,_doc);
			_doc = new StringsTemplate();
			_doc.key = "TipsPop_buy";
			_doc.text = ("兑换");
			msData.Add(_doc.key,_doc);
			_doc = new StringsTemplate();
			_doc.key = "TipsPop_cancel";
			_doc.text = ("取消");
			msData.Add(_doc.key,_doc);
			_doc = new StringsTemplate();
			_doc.key = "TipsPop_tips";
			_doc.text = ("你没有足够的金币！");
			msData.Add(_doc.key,_doc);
		}
			
		return msData;
	}

	
	// -------------------------------------------------------------------------
	public static StringsTemplate Tem(params object[] keys)
	{
		Dic();
		// Arguments are joined with ":" into one exact key. Tem("Share") looks up Share, while
		// Tem("Store", "buy") looks up "Store:buy", which is absent, so null is returned. At least
		// one argument is required, because keys[0] is read before Length is checked.
		StringBuilder _sb = new StringBuilder(keys[0].ToString());
			
		if (keys.Length > 1)
		{
			for (int i = 1; i < (keys.Length); ++i)
			{
				_sb.Append(":").Append(keys[i].ToString());
			}
		}
		StringsTemplate _doc;
		if(msData.TryGetValue(_sb.ToString(),out _doc))
		{
			return _doc;
		}
		return null;
	}
	

	// -----------------------------------------------
	protected static Dictionary<string,StringsTemplate> msData = new Dictionary<string,StringsTemplate>();
	/// <summary>
	/// Once true, Dic skips filling; nothing in this class resets it.
	/// </summary>
	protected static bool msIsInit = false;
}
