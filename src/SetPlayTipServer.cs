/*
 * Finds a tip class by name in DispTipSpace through reflection, creates it and returns its text,
 * width or height. Any failure, such as an unknown name, returns a fixed fallback: a set text,
 * width 100 or height 50.
 */
using System;

public class SetPlayTipServer
{
	private static SetPlayTipServer _instance = null;
	public static SetPlayTipServer Instance{
		get{ 
			if(_instance == null) {
            	_instance = new SetPlayTipServer ();
			}
			return _instance;
		}
    }
	public string get_tip(string name){
		// A new tip object is created on each call, so a tip class needs a public parameterless
		// constructor.
		try{
			var class_name = "DispTipSpace."+name;
			Type type = Type.GetType( class_name );
			DispTipSpace.IDispTip test_tip = Activator.CreateInstance (type) as DispTipSpace.IDispTip;
			return test_tip.get_tip ();
		}catch{
			return "未定义";
		}
	}
	public int get_tip_width(string name){
		try{
			var class_name = "DispTipSpace."+name;
			Type type = Type.GetType( class_name );
			DispTipSpace.IDispTip test_tip = Activator.CreateInstance (type) as DispTipSpace.IDispTip;
			return test_tip.get_tip_width ();
		}catch{
			return 100;
		}
	}
	public int get_tip_height(string name){
		try{
			var class_name = "DispTipSpace."+name;
			Type type = Type.GetType( class_name );
			DispTipSpace.IDispTip test_tip = Activator.CreateInstance (type) as DispTipSpace.IDispTip;
			return test_tip.get_tip_height ();
		}catch{
			return 50;
		}
	}
}
