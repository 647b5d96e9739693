/*
 * Fetches, after login, the story scene tied to the pending login-drama ID, plays it, and may then
 * offer a follow-up chosen by the server's action code. The follow-up is either a jump to a quest
 * or a change to another scene. Check reports whether an ID is pending. GetDramaName is a
 * coroutine that runs the whole sequence: request, wait, play through DramaDataManager, wait for
 * it to finish, then show an optional confirmation dialog and wait for its answer. A successful
 * response resets the pending ID to 0, so the same drama is not fetched again.
 */
using UnityEngine;
using System.Collections;

public class LoginDrama
{
	/// <summary>
	/// Stays empty until a successful response fills it. PlayDrama does nothing while it is empty.
	/// </summary>
	private string drama_name = string.Empty;

	public void PlayDrama()
	{
		if (!string.IsNullOrEmpty(this.drama_name))
		{
			SingletonBase<DramaDataManager>.Instance.Load(this.drama_name, true);
		}
	}

	public static bool Check()
	{
		// Any nonzero value means a drama is still pending for this user.
		return UserDataManager.LoginDrama != 0;
	}

	public IEnumerator GetDramaName()
	{
		ConnectBase conn = new ConnectBase();
		int action = 0;
		int arg = 0;
		// These locals are captured by the response and dialog callbacks. The coroutine polls them
		// to learn when each step has finished.
		bool request_done = false;

		conn.Request(GameGetLoginDramaRequest.Create(UserDataManager.LoginDrama), delegate(bool success, ServerWebResponse resp)
		{
			request_done = true;
			if (success)
			{
				GameGetLoginDramaResponse response = (GameGetLoginDramaResponse)resp;
				this.drama_name = response.drama_name;
				action = response.action;
				arg = response.action_arg;
				// The pending ID is cleared only on success, so after a failed request Check still
				// returns true.
				UserDataManager.LoginDrama = 0;
			}
		});

		// This waits until the request completes. If the request fails or returns an empty
		// name, the coroutine ends without playing anything.
		while (!request_done)
		{
			yield return null;
		}
		if (string.IsNullOrEmpty(drama_name))
		{
			yield break;
		}
		
		PlayDrama();
		// The follow-up dialog waits until the drama has fully played.
		while (!DramaDataManager.IsFinished)
		{
			yield return null;
		}

		bool dialog_done = false;

		// Action 0 means no follow-up. Action 1 offers a quest jump, with arg as the quest ID.
		// Action 2 offers a scene change, with arg selecting the place. Any other action ends the
		// coroutine immediately.
		switch (action)
		{
		case 0:
			dialog_done = true;
			break;
		case 1:
			// If the quest is not in the user's list, no dialog opens and the coroutine returns.
			if (QuestUtil.GetUserQuestByID(arg) != null)
			{
				var context = Localization.Get("LOGIN_DRAMA_JUMP_QUEST");
				var dialog = new UIDialogData(string.Empty,
				                              string.Format(context, QuestUtil.GetBaseQuestByID(arg).title_text),
				                              DialogBase.Type.NoYes,
				                              Localization.Get("LOGIN_DRAMA_QUEST_OK"),
				                              Localization.Get("LOGIN_DRAMA_QUEST_NO"));
				
				// dialog_done is set for every reply, so the coroutine ends whether the player
				// accepts or declines. The quest jump happens only on YES.
				DialogMessage.Open(dialog, null, delegate(WindowResponse.Reply rep)
				{
					if (rep == WindowResponse.Reply.YES)
					{
						QuestUtil.JumpQuestMap(arg);
					}

					dialog_done = true;
				});
			}
			else
			{
				dialog_done = true;
			}
			break;
		case 2:
			ChangeSceneParam param = null;
			string place = string.Empty;

			// Each place code pairs a target scene with its localized place name for the prompt.
			// Example: arg 3 selects Scene.second_map and the "2ND_NORMAL" map label.
			switch (arg)
			{
			case 1:
				param = SceneUtil.GetSceneChangeParam(Scene.sim);
				place = Localization.Get("LOGIN_DRAMA_PLACE_AGITO");
				break;
			case 2:
				param = SceneUtil.GetSceneChangeParam(Scene.map);
				place = Localization.Get("LOGIN_DRAMA_PLACE_MAP_1ST_NORMAL");
				break;
			case 3:
				param = SceneUtil.GetSceneChangeParam(Scene.second_map);
				place = Localization.Get("LOGIN_DRAMA_PLACE_MAP_2ND_NORMAL");
				break;
			case 4:
				param = SceneUtil.GetSceneChangeParam(Scene.hard_map);
				place = Localization.Get("LOGIN_DRAMA_PLACE_MAP_1ST_HARD");
				break;
			case 5:
				param = SceneUtil.GetSceneChangeParam(Scene.second_hard_map);
				place = Localization.Get("LOGIN_DRAMA_PLACE_MAP_2ND_HARD");
				break;
			case 6:
				param = SceneUtil.GetSceneChangeParam(Scene.event_map);
				place = Localization.Get("LOGIN_DRAMA_PLACE_MAP_TREASURE");
				break;
			case 7:
				param = SceneUtil.GetSceneChangeParam(Scene.expedition_map);
				place = Localization.Get("LOGIN_DRAMA_PLACE_MAP_BLOOD_LINE");
				break;
			case 8:
				param = SceneUtil.GetSceneChangeParam(Scene.vortex_map);
				place = Localization.Get("LOGIN_DRAMA_PLACE_MAP_VORTEX");
				break;
			case 9:
				param = SceneUtil.GetSceneChangeParam(Scene.gacha);
				place = Localization.Get("LOGIN_DRAMA_PLACE_GACHA");
				break;
			case 10:
				param = SceneUtil.GetSceneChangeParam(Scene.compose);
				place = Localization.Get("LOGIN_DRAMA_PLACE_COMPOSE");
				break;
			case 11:
				param = SceneUtil.GetSceneChangeParam(Scene.scout);
				place = Localization.Get("LOGIN_DRAMA_PLACE_SCOUT");
				break;
			case 12:
				param = SceneUtil.GetSceneChangeParam(Scene.guild);
				place = Localization.Get("LOGIN_DRAMA_PLACE_GUILD");
				break;
			case 13:
				param = SceneUtil.GetSceneChangeParam(Scene.dockyard);
				place = Localization.Get("LOGIN_DRAMA_PLACE_DOGYARD");
				break;
			}

			// For an arg outside 1 to 13, param stays null, no dialog opens, and the coroutine
			// returns.
			if (param != null)
			{
				var context = Localization.Get("LOGIN_DRAMA_CHANGE_SCENE");
				var dialog = new UIDialogData(string.Empty,
				                              string.Format(context, place),
				                              DialogBase.Type.NoYes,
				                              Localization.Get("LOGIN_DRAMA_QUEST_OK"),
				                              Localization.Get("LOGIN_DRAMA_QUEST_NO"));
				
				// The scene changes only on YES. param is captured by the callback, so it must
				// stay non-null here, which the enclosing check ensures.
				DialogMessage.Open(dialog, null, delegate(WindowResponse.Reply rep)
				{
					if (rep == WindowResponse.Reply.YES)
					{
						SceneManager.ChangeScene(param);
					}

					dialog_done = true;
				});
			}
			else
			{
				dialog_done = true;
			}
			break;
		default:
			dialog_done = true;
			break;
		}

		// The coroutine completes only after any open dialog has been answered, so callers that
		// wait on it also wait for the player.
		while (!dialog_done)
		{
			yield return null;
		}
	}
}
