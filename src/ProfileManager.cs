/*
 * Loads the "gameConfig" XML resource in init and indexes its levels by tier id as LevelInfo
 * arrays. init must run before tier_data or getLevelData is used, because the dictionary is
 * created there.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;

public static class ProfileManager{
	private static XmlDocument _profile;
	private static bool _is_profile_loaded;
	private static string _data_path;
	private static Dictionary<string, LevelInfo[]> _tier_data;

	public static bool is_profile_loaded{
		get{return _is_profile_loaded; }
	}

	public static Dictionary<string, LevelInfo[]> tier_data{
		get { return _tier_data; }
	}

	public static void init(){
		_tier_data = new Dictionary<string, LevelInfo[]> ();
		_profile = new XmlDocument();
		TextAsset txt = Resources.Load("gameConfig") as TextAsset;
		Debug.Log ("xml:"+txt.text);
		_profile.LoadXml (txt.text);	

		generateTierData ();
		_is_profile_loaded = true;
	}

	private static void generateTierData(){
	
		XmlNodeList tiers = _profile.GetElementsByTagName("tier");
		
		foreach(XmlNode tier in tiers){
			string tier_id = tier.Attributes["id"].Value;			
			
			// The array size is the tier's child count, and each level goes to index id minus 1,
			// so a tier whose levels have ids 1, 2 and 3 fills indices 0 to 2.
			LevelInfo[] levels = new LevelInfo[tier.ChildNodes.Count];		
			foreach (XmlNode child in tier.ChildNodes) {
				
				string level_id = child.Attributes["id"].Value;
				string cleared = child.Attributes["cleared"].Value;
				string locked = child.Attributes["locked"].Value;
				string bestscore = child.Attributes["bestscore"].Value;
				// Tier "2" and level "3" give "t2_l3".
				string level_file = "t" + tier_id + "_l" + level_id;
				string thumbnail = child.Attributes["thumbnail"].Value;

				levels.SetValue(new LevelInfo(level_id, locked, cleared, bestscore, level_file, thumbnail), int.Parse(level_id)-1);
			}
			// Add throws if two tiers share an id.
			_tier_data.Add (tier_id, levels);
		}
	}

	public static LevelInfo getLevelData(string tier_id, string level_id){
		if (_tier_data.ContainsKey (tier_id)) {
			LevelInfo[] tier_info = _tier_data [tier_id];
			int level = int.Parse (level_id) - 1;			
			// Returns null for an unknown tier or for a level past the end of the array.
			if(level < tier_info.Length)
				return tier_info [level];
		}
		return null;
	}

}
