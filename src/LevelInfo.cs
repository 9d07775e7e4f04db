/*
 * Read-only record of one level, holding each value as a string; ProfileManager fills it from XML
 * attributes without parsing locked, cleared or best score.
 */
using UnityEngine;

public class LevelInfo  {
	private string _id;
	private string _locked;
	private string _cleared;
	private string _bestscore;
	private string _level_file;
	private string _thumbnail;

	public LevelInfo(string id, string locked, string cleared, string bestscore, string level_file, string thumbnail){
		_id = id;
		_locked = locked;
		_cleared = cleared;
		_bestscore = bestscore;
		_level_file = level_file;
		_thumbnail = thumbnail;
	}

	public string id{
		get{ return _id; }
	}
	
	public string locked{
		get{ return _locked; }
	}
	
	public string cleared{
		get{ return _cleared; }
	}

	public string bestscore{
		get{ return _bestscore; }
	}
	
	public string level_file{
		get{ return _level_file; }
	}
	
	public string thumbnail{
		get{ return _thumbnail; }
	}

	public override string ToString ()
	{
		// Single-line debug text; level file t1_l2 with thumbnail a prints as
		// "levelfile:t1_l2thumbnail:a".
		return "id:"+_id+" locked:"+_locked+" cleared:"+_cleared+" bestscore:"+_bestscore+" levelfile:"+_level_file+"thumbnail:"+_thumbnail;
	}

}
