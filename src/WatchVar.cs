/// <summary>
/// Named debug values that register with DebugConsole when constructed. Each subclass stores a
/// float, int or bool, and GetValue returns that value boxed as an object.
/// </summary>
public abstract class WatchVar  {
	private string _name = "Default WatchVar";
	public WatchVar(string name){
		_name = name;
		// C# runs subclass field initializers before this constructor, so _value already holds its
		// default here.
		DebugConsole.RegisterWatchVar(_name, this);
	}

	public string Name{
		get { return _name; } 
		set { _name = value; } }
	public abstract object GetValue();
}

public class WatchFloat : WatchVar {
	private float _value = 0;
	public WatchFloat(string name):base(name){}
	public float Value{ get { return _value; } set { _value = value; } }
	public override object GetValue(){ return _value; }
}

public class WatchInt : WatchVar {
	private int _value = 0;
	public WatchInt(string name):base(name){}
	public int Value{ get { return _value; } set { _value = value; } }
	public override object GetValue(){ return _value; }
}

public class WatchBool : WatchVar {
	private bool _value = false;
	public WatchBool(string name):base(name){}
	public bool Value{ get { return _value; } set { _value = value; } }
	public override object GetValue(){ return _value; }
}
