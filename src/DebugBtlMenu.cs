/*
 * Debug page for battle options, reached from the top page. Outside a battle, its OnGUI draws a
 * grid of toggle buttons that flip static BtlDef test flags and step the nested Ocean settings. It
 * also draws three text fields whose contents are kept in static strings and converted to ids on
 * every frame. Ocean holds a cycling index into a list of ocean type codes plus a hard flag, and
 * DebugMdl builds a model name from the two.
 */
using System;
using UnityEngine;

public class DebugBtlMenu : AbstractDebugMenu
{
	public override void OnGUI()
	{
		// The menu draws nothing while a BtlMain exists, so these options can only be changed here
		// before or between battles.
		BtlMain btlMain = BtlMain.GetBtlMain();
		if (btlMain)
		{
			return;
		}
		// Buttons sit 140 apart in a row and rows 100 apart; the column is reset for each row.
		int width = 120;
		int height = 60;
		int column = 0;
		int row = 0;
		GUIScaler instance = GUIScaler.Instance;
		// The first button, at column 0 and row 0, lands at x 50, y 50; the second button of row 1
		// lands at x 190, y 150.
		if (GUI.Button(instance.GetRect(50f + (float)(column++ * 140), 50f + 100f * (float)row, (float)width, (float)height), "REPLAY : " + BtlDef.TEST_REPLAY))
		{
			BtlDef.TEST_REPLAY = !BtlDef.TEST_REPLAY;
		}
		column = 0;
		row++;
		// The ocean buttons show the current code and hard flag, and pressing them changes the
		// static state that DebugMdl reads.
		if (GUI.Button(instance.GetRect(50f + (float)(column++ * 140), 50f + 100f * (float)row, (float)width, (float)height), "OCEAN_NO : " + DebugBtlMenu.Ocean.Type))
		{
			DebugBtlMenu.Ocean.ChangeType();
		}
		if (GUI.Button(instance.GetRect(50f + (float)(column++ * 140), 50f + 100f * (float)row, (float)width, (float)height), "OCEAN_HARD : " + DebugBtlMenu.Ocean.IsHard))
		{
			DebugBtlMenu.Ocean.ChangeHard();
		}
		column = 0;
		row++;
		if (GUI.Button(instance.GetRect(50f + (float)(column++ * 140), 50f + 100f * (float)row, (float)width, (float)height), "ITEMGET:" + BtlDef.TEST_FORCE_ITEMGET))
		{
			BtlDef.TEST_FORCE_ITEMGET = !BtlDef.TEST_FORCE_ITEMGET;
		}
		if (GUI.Button(instance.GetRect(50f + (float)(column++ * 140), 50f + 100f * (float)row, (float)width, (float)height), "RESULT_TEST : " + BtlDef.TEST_RESULT))
		{
			BtlDef.TEST_RESULT = !BtlDef.TEST_RESULT;
		}
		if (GUI.Button(instance.GetRect(50f + (float)(column++ * 140), 50f + 100f * (float)row, (float)width, (float)height), "DBG BTL LOG : " + BtlDef.TEST_DEBUG_BTL_LOG))
		{
			BtlDef.TEST_DEBUG_BTL_LOG = !BtlDef.TEST_DEBUG_BTL_LOG;
		}
		if (GUI.Button(instance.GetRect(50f + (float)(column++ * 140), 50f + 100f * (float)row, (float)width, (float)height), "FRIEND_LEADER : " + BtlDef.TEST_FRIEND_LEADER))
		{
			BtlDef.TEST_FRIEND_LEADER = !BtlDef.TEST_FRIEND_LEADER;
		}
		column = 0;
		row++;
		if (GUI.Button(instance.GetRect(50f + (float)(column++ * 140), 50f + 100f * (float)row, (float)width, (float)height), "SP_SHIP:" + BtlDef.TEST_FORCE_SPSHIP))
		{
			BtlDef.TEST_FORCE_SPSHIP = !BtlDef.TEST_FORCE_SPSHIP;
		}
		if (GUI.Button(instance.GetRect(50f + (float)(column++ * 140), 50f + 100f * (float)row, (float)width, (float)height), "RAID_RESULT" + BtlDef.TEST_DEBUG_RAID_RESULT))
		{
			BtlDef.TEST_DEBUG_RAID_RESULT = !BtlDef.TEST_DEBUG_RAID_RESULT;
		}
		column = 0;
		row++;
		if (GUI.Button(instance.GetRect(50f + (float)(column++ * 140), 50f + 100f * (float)row, (float)width, (float)height), "英雄カットイン:" + BtlDef.TEST_DEBUG_SKILL_CUTIN_LEGEND))
		{
			BtlDef.TEST_DEBUG_SKILL_CUTIN_LEGEND = !BtlDef.TEST_DEBUG_SKILL_CUTIN_LEGEND;
		}
		// The id fields sit in a 200 by 200 area centered on the raw screen size, not in GUIScaler
		// space like the buttons.
		GUILayout.BeginArea(new Rect((float)Screen.width / 2f - 100f, (float)Screen.height / 2f - 100f, 200f, 200f));
		GUILayout.Label("PVP USER ID", new GUILayoutOption[0]);
		GUILayout.BeginHorizontal(new GUILayoutOption[]
		{
			GUILayout.Width((float)(Screen.width / 8))
		});
		DebugBtlMenu.s_debug_pvp_user_str = GUILayout.TextField(DebugBtlMenu.s_debug_pvp_user_str, new GUILayoutOption[0]);
		// Converted on every OnGUI pass, with -1 as the ToInt argument, the same value the id
		// fields start with.
		DebugBtlMenu.s_debug_pvp_user_id = DebugBtlMenu.s_debug_pvp_user_str.ToInt(-1);
		GUILayout.EndHorizontal();
		GUILayout.Label("QUEST RTS ID", new GUILayoutOption[0]);
		GUILayout.BeginHorizontal(new GUILayoutOption[]
		{
			GUILayout.Width((float)(Screen.width / 8))
		});
		DebugBtlMenu.s_debug_quest_rts_str = GUILayout.TextField(DebugBtlMenu.s_debug_quest_rts_str, new GUILayoutOption[0]);
		DebugBtlMenu.s_debug_quest_rts_id = DebugBtlMenu.s_debug_quest_rts_str.ToInt(-1);
		GUILayout.EndHorizontal();
		GUILayout.Label("QUEST RTS CHAIN ID", new GUILayoutOption[0]);
		GUILayout.BeginHorizontal(new GUILayoutOption[]
		{
			GUILayout.Width((float)(Screen.width / 8))
		});
		DebugBtlMenu.s_debug_quest_rts_chain_str = GUILayout.TextField(DebugBtlMenu.s_debug_quest_rts_chain_str, new GUILayoutOption[0]);
		DebugBtlMenu.s_debug_quest_rts_chain_id = DebugBtlMenu.s_debug_quest_rts_chain_str.ToInt(-1);
		GUILayout.EndHorizontal();
		GUILayout.EndArea();
	}

	public override string GetMenuName()
	{
		return "Battle";
	}

	public override DebugState ThisState()
	{
		return DebugState.Battle;
	}

	public override DebugState PrevState()
	{
		return DebugState.Top;
	}

	/// <summary>
	/// These ids and their backing strings are static, so entered values persist between openings
	/// of the menu.
	/// </summary>
	public static int s_debug_pvp_user_id = -1;

	public static string s_debug_pvp_user_str = string.Empty;

	public static int s_debug_quest_rts_id = -1;

	public static string s_debug_quest_rts_str = string.Empty;

	public static int s_debug_quest_rts_chain_id = -1;

	public static string s_debug_quest_rts_chain_str = string.Empty;

	public class Ocean
	{
		/// <summary>
		/// The {0} slot takes the selected ocean type code.
		/// </summary>
		private const string MDL_FORMAT_NORMAL = "_other_rtsarea_ocean_{0}_01_";

		private const string MDL_HARD_SUFFIX = "h_";

		private static bool s_hard;

		/// <summary>
		/// Index into s_ocean_type. Index 0 selects the None entry, which UseDebugMdl treats as
		/// meaning no debug model.
		/// </summary>
		private static int s_ocean_id;

		private static string[] s_ocean_type = new string[]
		{
			"None",
			"01",
			"02",
			"03",
			"04",
			"05",
			"06",
			"07",
			"10",
			"11",
			"12",
			"13",
			"14",
			"15",
			"16",
			"101",
			"302",
			"401"
		};

		public static string Type
		{
			get
			{
				return DebugBtlMenu.Ocean.s_ocean_type[DebugBtlMenu.Ocean.s_ocean_id];
			}
		}

		public static bool IsHard
		{
			get
			{
				return DebugBtlMenu.Ocean.s_hard;
			}
		}

		public static bool UseDebugMdl
		{
			get
			{
				return DebugBtlMenu.Ocean.s_ocean_id != 0;
			}
		}

		/// <summary>
		/// Example: index 2 selects 02 and gives _other_rtsarea_ocean_02_01_; with hard on, the h_
		/// suffix is appended to give _other_rtsarea_ocean_02_01_h_.
		/// </summary>
		public static string DebugMdl
		{
			get
			{
				string text = string.Format(DebugBtlMenu.Ocean.MDL_FORMAT_NORMAL, DebugBtlMenu.Ocean.s_ocean_type[DebugBtlMenu.Ocean.s_ocean_id]);
				if (DebugBtlMenu.Ocean.s_hard)
				{
					text += DebugBtlMenu.Ocean.MDL_HARD_SUFFIX;
				}
				return text;
			}
		}

		/// <summary>
		/// Steps through the 18 codes and wraps from the last one back to 0, so one press past 401
		/// returns to None.
		/// </summary>
		public static void ChangeType()
		{
			DebugBtlMenu.Ocean.s_ocean_id++;
			if (DebugBtlMenu.Ocean.s_ocean_id >= DebugBtlMenu.Ocean.s_ocean_type.Length)
			{
				DebugBtlMenu.Ocean.s_ocean_id = 0;
			}
		}

		public static void ChangeHard()
		{
			DebugBtlMenu.Ocean.s_hard = !DebugBtlMenu.Ocean.s_hard;
		}
	}
}
