/*
 * Holds tutorial debug selections for three tutorial kinds and draws their pickers with IMGUI.
 * Each PhaseList keeps an on/off flag and a position in its enum's names. The Number properties
 * turn that position into a tutorial value, and SavePlayerPrefs turns the value back into a
 * position, so the two must stay in step. Awake builds the lists and restores the last choices
 * from PlayerPrefs.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BitEnumExtension;

public class DebugTutorial : SingletonBase<DebugTutorial>
{
	/// <summary>
	/// One picker: items are enum member names, selected_index is a position in items, and do_debug
	/// chooses between the picked entry and the server's progress.
	/// </summary>
	public class PhaseList
	{
		public PhaseList(TutorialType type)
		{
			this.type = type;
		}
		
		public TutorialType	type;
		
		public int selected_index = 0;
		public Vector2 scroll_pos = new Vector2();
		public string[] items;
		
	    public long	server_progress = 0;
		public bool do_debug;

		public void DrawList()
		{
			GUILayout.BeginVertical();
			// label
			GUILayout.Label(type.ToString());
			// label-debug flag
			var debug_label = "DEBUG "+ type.ToString().ToUpper();
			do_debug = GUILayout.Toggle(do_debug,debug_label);
			// list
			if(do_debug)
			{
				// Clamping keeps a stored position inside the list after the enum shrinks; items
				// must hold at least one name.
				selected_index = Mathf.Clamp(selected_index, 0, items.Length-1);
				var state_string = items[selected_index];
				GUILayout.Label(state_string);

				GUI.skin.verticalScrollbar.fixedWidth = (Screen.width / 25);
				GUI.skin.verticalScrollbarThumb.fixedWidth = (Screen.width / 25);
				
				scroll_pos = GUILayout.BeginScrollView(scroll_pos);
				// One column at 50 pixels per row makes the grid as tall as all its items, and the
				// scroll view handles the overflow.
				var idx = GUILayout.SelectionGrid(selected_index, items, 1, GUILayout.Height(items.Length*50));
				if(idx != selected_index)
				{
					selected_index = idx;
				}
				GUILayout.EndScrollView();
			}
			else
			{
				GUILayout.Label("Play on server progress.");
			}
			GUILayout.EndVertical();
		}
	}

	public PhaseList ingame;
	public PhaseList ingame2;
	public PhaseList intro;
	
	public bool IsValid
    {
		get
		{
			return intro.do_debug || ingame.do_debug;
		}
	}

    public int IntroNumber
    {
        get
        {
            if(intro.do_debug)
            {
                return intro.selected_index;
            }
            else
            {
                // With debugging off, the result is 16, the same value LoadPlayerPrefs uses when
                // intro_index is unset.
                return 16;
            }
        }
    }
    public int IngameNumber
    {
        get
        {
            if(ingame.do_debug)
            {
                // Maps the position to the enum value through the member's name: with names [A=0,
                // B=1, C=4], position 2 yields 4, not 2.
                var names = System.Enum.GetNames(typeof(TutorialIngameDef));
                // over range correct.
                if(names.Length <= ingame.selected_index)
                {
                    ingame.selected_index = 0;
                }
                
                var state = (TutorialIngameDef)System.Enum.Parse(typeof(TutorialIngameDef), names[ingame.selected_index]);
                return (int)state;
            }
            else
            {
                return 0;
            }
        }
    }
    
    public int Ingame2Number
    {
        get
        {
            if(ingame2.do_debug)
            {
                var names = System.Enum.GetNames(typeof(TutorialIngame2Def));
                // over range correct.
                if(names.Length <= ingame2.selected_index)
                {
                    // A position past the last name is set to 99; if the enum has 99 or fewer
                    // names, that still lies past the end and 0 is returned.
                    ingame2.selected_index = 99;
                }

                if(names.Length <= ingame2.selected_index)
                {
                    return 0;
                }

                var state = (TutorialIngame2Def)System.Enum.Parse(typeof(TutorialIngame2Def), names[ingame2.selected_index]);
                return (int)state;
            }
            else
            {
                return 0;
            }
        }
    }

	protected override void OnSingletonAwake()
	{
		base.OnSingletonAwake();

		ingame = new PhaseList( TutorialType.Ingame);
		intro = new PhaseList( TutorialType.Intro);
		ingame2 = new PhaseList( TutorialType.Ingame2);

		var item_list = new List<string>();
		item_list.AddRange(System.Enum.GetNames(typeof(TutorialIntroDef)));
		// tutorialのうち、ProgressID==0だと再生されないものが存在するのでそれをExceptする
		item_list.Remove("None");
		intro.items = item_list.ToArray();
		
		item_list.Clear();
		item_list.AddRange(System.Enum.GetNames(typeof(TutorialIngameDef)));
		ingame.items  = item_list.ToArray();
		
		item_list.Clear();
		item_list.AddRange(System.Enum.GetNames(typeof(TutorialIngame2Def)));
		ingame2.items  = item_list.ToArray();
		
		LoadPlayerPrefs();
	}

	public void LoadPlayerPrefs()
	{
		// Flags are stored as text; bool.Parse accepts only true or false in any case and throws
		// on anything else, which the values SavePlayerPrefs writes satisfy.
		intro.selected_index	= PlayerPrefs.GetInt("intro_index", 16);
        // String to Bool Parse.
		intro.do_debug			= bool.Parse(PlayerPrefs.GetString("debug_intro", "false"));
		

		ingame.selected_index	= PlayerPrefs.GetInt("ingame_index", 60);
        // String to Bool Parse.
		ingame.do_debug			= bool.Parse(PlayerPrefs.GetString("debug_ingame", "false"));
		
		ingame2.selected_index	= PlayerPrefs.GetInt("ingame2_index", 5);
        // String to Bool Parse.
		ingame2.do_debug		= bool.Parse(PlayerPrefs.GetString("debug_ingame2", "false"));
	}
	public void SavePlayerPrefs()
	{
        // Bool to String Parse.
		PlayerPrefs.SetString("debug_intro", (intro.do_debug) ?"true" : "false");
		PlayerPrefs.SetInt("intro_index",IntroNumber);


        // Bool to String Parse.
		PlayerPrefs.SetString("debug_ingame", (ingame.do_debug) ?"true" : "false");
		// Finds the current in-game value's position among the enum values, which follow the
		// GetNames order, so IngameNumber maps it back after reload; an unmatched value stores 0.
		var ary = System.Enum.GetValues(typeof(TutorialIngameDef));
		var ingame_index = 0;
		var ingame_number = IngameNumber;
		for(var i = 0; i < ary.Length; ++i)
		{
			var flag = (int)ary.GetValue(i);
			if(flag == ingame_number)
			{
				ingame_index = i;
				break;
			}
		}
		PlayerPrefs.SetInt("ingame_index",ingame_index);

        // Bool to String Parse.
		PlayerPrefs.SetString("debug_ingame2", (ingame2.do_debug) ?"true" : "false");
		var ary2 = System.Enum.GetValues(typeof(TutorialIngame2Def));
		var ingame2_index = 0;
		var ingame2_number = Ingame2Number;
		for(var i = 0; i < ary2.Length; ++i)
		{
			var flag = (int)ary2.GetValue(i);
			if(flag == ingame2_number)
			{
				ingame2_index = i;
				break;
			}
		}
		PlayerPrefs.SetInt("ingame2_index",ingame2_index);
	}
	
	public string SelectingTutorial()
	{
		string message = "\n";
		// Each block appends a line only while its flag is on; the in-game blocks also need a
		// positive value, so a value of 0 adds no line.
		if(intro.do_debug && 0 <= IntroNumber)
		{
			message += "\nIntro: ";
			message += ((TutorialIntroDef)IntroNumber).ToString();
			
			if(!intro.do_debug)
			{
				message = string.Empty;
			}
		}
		if(ingame.do_debug && 0 < IngameNumber)
		{
			message += "\nIngame: ";
			message += ((TutorialIngameDef)IngameNumber).ToString();
			
			if(!ingame.do_debug)
			{
				message = string.Empty;
			}
		}
		if(ingame2.do_debug && 0 < Ingame2Number)
		{
			message += "\nIngame2: ";
			message += ((TutorialIngame2Def)Ingame2Number).ToString();
			
			if(!ingame2.do_debug)
			{
				message = string.Empty;
			}
		}
		return message;
	}
	
	public void DrawGUI_BootStrap()
	{
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.BeginVertical("box",GUILayout.MaxWidth( Screen.width * 0.8f));
		GUILayout.Label("Select", "box");
		GUILayout.BeginHorizontal();
			intro.DrawList();
			ingame.DrawList();
			ingame2.DrawList();
		GUILayout.EndHorizontal();
		GUILayout.EndVertical();
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
	}
	
	public void DrawGUI_Ingame()
	{
		GUILayout.BeginHorizontal();
		GUILayout.Space(Screen.width * 0.3f);
		GUILayout.BeginHorizontal("box", GUILayout.Width(300));
			// The server progress is cast to the in-game enum and shown through BitEnum's flag
			// string, followed by that string's length.
			var do_tuto_string = BitEnum.GetEnumFlagString<TutorialIngameDef>(((TutorialIngameDef)ingame.server_progress) );
			GUILayout.BeginVertical();
			GUILayout.Label("saved state:" + do_tuto_string + " length:" + do_tuto_string.Length);
			ingame.DrawList();
			GUILayout.EndVertical();
		GUILayout.EndHorizontal();
		GUILayout.EndHorizontal();
	}
}
