/*
 * Static table of store products, each with a key, icon, in-app purchase ID and free-unlock
 * fields. Dic fills it on first use; Tem reads it by exact key and Lis by segment prefix.
 */
using System.Collections.Generic;
using System;
using System.Text;
//机器自动生成*********************************************

public class StoreTemplate
{
	public string key;
	public string Icon;
	public string IapId;
	public string GetFreeKey;
	public string GetFreeNewRule;

	// -------------------------------------------------------------------------
	public static List<StoreTemplate> Lis(params object[] keys)
	{
		// Both the prefix and each key end in ":" before comparing, so Lis("Get") misses GetAll
		// while Lis("GetAll") finds it. With no arguments, every entry is returned.
		Dic();
		string prefix = "";
		foreach (object k in keys)
		{
			prefix += k.ToString() + ":";
		}
		List<StoreTemplate> matches = new List<StoreTemplate>();
		foreach(KeyValuePair<string,StoreTemplate> _p in msData)
		{
			if((_p.Key.ToString()+":").StartsWith(prefix))
			{
				matches.Add(_p.Value);
			}
		}
		return matches;
	}

	
	// -------------------------------------------------------------------------
	public static Dictionary<string,StoreTemplate> Dic()
	{
		// The flag is set before filling, so entries are added only once; Dictionary.Add would
		// throw on a repeated key.
		if(!msIsInit)
		{
			msIsInit = true;
			StoreTemplate _doc;
			_doc = new StoreTemplate();
			_doc.key = "GetAll";
			_doc.Icon = ("");
			_doc.IapId = ("lb20200605plthgames");
			_doc.GetFreeKey = ("");
			_doc.GetFreeNewRule = ("");
			msData.Add(_doc.key,_doc);
			_doc = new StoreTemplate();
			_doc.key = "Eggs";
			_doc.Icon = ("");
			_doc.IapId = ("lb20201208keggs");
			_doc.GetFreeKey = ("");
			_doc.GetFreeNewRule = ("");
			msData.Add(_doc.key,_doc);
		}
			
		return msData;
	}

	
	// -------------------------------------------------------------------------
	public static StoreTemplate Tem(params object[] keys)
	{
		Dic();
		// Joins the arguments with ":" into one exact key; Store passes a single IapKey such as
		// "Eggs". An unknown key returns null, and reading keys[0] requires at least one argument.
		StringBuilder _sb = new StringBuilder(keys[0].ToString());
			
		if (keys.Length > 1)
		{
			for (int i = 1; i < (keys.Length); ++i)
			{
				_sb.Append(":").Append(keys[i].ToString());
			}
		}
		StoreTemplate _doc;
		if(msData.TryGetValue(_sb.ToString(),out _doc))
		{
			return _doc;
		}
		return null;
	}
	

	// -----------------------------------------------
	protected static Dictionary<string,StoreTemplate> msData = new Dictionary<string,StoreTemplate>();
	protected static bool msIsInit = false;
}
