using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays the parser's commands in order: Awake wires the handlers, Start loads assets, Initialize
/// fades the panel in, and Begin starts the ProceedScene coroutine.
/// </summary>
public class DramaPlayer : MonoBehaviour
{
	private const float PANEL_FADE_SEC = 0.5f;

	public bool auto_click;
	public bool auto_select;

	public static bool s_force_main_chara_unawaken = false;

	/// <summary>
	/// Shared by all instances. Instantiate, Awake, Initialize and ProceedScene set it to false;
	/// End sets it to true.
	/// </summary>
	private static bool s_is_finished = false;

	[SerializeField]
	private DramaLogViewer m_logviewer;

	public bool letter_box_visible = true;

	public bool do_panel_fade = true;

	public static bool s_do_typing = true;

	public DramaFade m_fade;

	[SerializeField]
	private Transform m_scaling_node;

	[SerializeField]
	private Transform m_transform_node;

	[SerializeField]
	private Transform m_top_node;

	[SerializeField]
	private Transform m_center_node;

	[SerializeField]
	private Transform m_bottom_node;

	[SerializeField]
	private Transform m_left_node;

	[SerializeField]
	private Transform m_right_node;

	[SerializeField]
	private TalkerCharacter m_left;

	[SerializeField]
	private TalkerCharacter m_right;

	[SerializeField]
	private TalkerNarration m_narration;

	[SerializeField]
	private TalkerTextBox m_text_box;

	[SerializeField]
	private TalkerBalloon m_outside;

	[SerializeField]
	private UIPlayTween m_buttons_tween;

	[SerializeField]
	private UIEventListener m_skip_btn;

	[SerializeField]
	private UIEventListener m_log_btn;

	[SerializeField]
	private Drama.BgHandler m_hdl_bg;

	[SerializeField]
	private Drama.PutObjHandler m_hdl_put_obj;

	[SerializeField]
	private Drama.SelectionHandler m_hdl_selection;

	[SerializeField]
	private Drama.TweenHandler m_hdl_tween;

	[SerializeField]
	private BoxCollider m_tap_collider;

	[SerializeField]
	private UIEventListener m_tap_detector;

	public event Action eventFadeIn;
	public event Action eventFadeOut;
	public event Action eventBegins;
	public event Action eventFinished;

	private Drama.EffectHandler m_hdl_effect = new Drama.EffectHandler();
	private Drama.InitHandler m_hdl_init = new Drama.InitHandler();
	private Drama.EndHandler m_hdl_end = new Drama.EndHandler();
	private Drama.FadeHandler m_hdl_fade = new Drama.FadeHandler();
	private Drama.NarrationHandler m_hdl_narration = new Drama.NarrationHandler();
	private Drama.PutCharaHandler m_hdl_put_chara = new Drama.PutCharaHandler();
	private Drama.SeHandler m_hdl_se = new Drama.SeHandler();
	private Drama.CharaBranchSetHandler m_hdl_chara_branch_set = new Drama.CharaBranchSetHandler();
	private Drama.SelectionSetHandler m_hdl_selection_set = new Drama.SelectionSetHandler();
	private Drama.TalkHandler m_hdl_talk = new Drama.TalkHandler();
	private Drama.BgmHandler m_hdl_bgm = new Drama.BgmHandler();
	private Drama.WaitHandler m_hdl_wait = new Drama.WaitHandler();
	private Drama.AwakeningHandler m_hdl_awaken = new Drama.AwakeningHandler();
	private Drama.TutorialHandler m_hdl_tutorial = new Drama.TutorialHandler();
	private Drama.TalkSysHandler m_hdl_talk_sys = new Drama.TalkSysHandler();
	private Drama.TalkOutsideHandler m_hdl_talk_out = new Drama.TalkOutsideHandler();
	private Drama.ExplanationHandler m_hdl_explanation = new Drama.ExplanationHandler();
	private Drama.SceneChangeHandler m_hdl_scene_change = new Drama.SceneChangeHandler();
	private Drama.HeroJoinInHandler m_hdl_join_in = new Drama.HeroJoinInHandler();
	private Drama.ClearHandler m_hdl_clear = new Drama.ClearHandler();
	private Drama.StopSkipHandler m_hdl_stop_skip = new Drama.StopSkipHandler();
	private Drama.LogClearHandler m_hdl_log_clear = new Drama.LogClearHandler();
	private Drama.ExtCommandHandler m_hdl_ext_cmd = new Drama.ExtCommandHandler();
	private Drama.SkipButtonHandler m_hdl_skip_button = new Drama.SkipButtonHandler();
	private Drama.FrameVisibleHandler m_hdl_frame_visible = new Drama.FrameVisibleHandler();

	private Drama.DramaProperty m_prop = new Drama.DramaProperty();
	private Dictionary<Drama.COMMAND, Drama.CommandHandler> m_cmd_handlers;

	public Drama.CommandParser m_parser;

	private bool m_wait_for_tap = false;
	private int m_crnt_cmd_index;

	private IEnumerator m_procceding_scene = null;

	private UIComponentFader m_panel_fader;

	// ==============================+==============================+==========

	private void Awake()
	{
		StaticManager.Push(this.gameObject);

		s_is_finished = false;

		m_prop.position                 = m_scaling_node;
		m_prop.textures                 = new Dictionary<string, Texture2D>();
		m_prop.texts                    = new Dictionary<string, Drama.DramaTextData>();
		m_prop.effects                  = new Dictionary<string, UnityEngine.Object>();
		m_prop.alignment_nodes          = new Dictionary<Drama.ALIGNMENT, Transform>();
		m_prop.alignment_nodes.Add(Drama.ALIGNMENT.BOTTOM, m_bottom_node);
		m_prop.alignment_nodes.Add(Drama.ALIGNMENT.CENTER, m_center_node);
		m_prop.alignment_nodes.Add(Drama.ALIGNMENT.TOP, m_top_node);
		m_prop.alignment_nodes.Add(Drama.ALIGNMENT.LEFT, m_left_node);
		m_prop.alignment_nodes.Add(Drama.ALIGNMENT.RIGHT, m_right_node);
		m_prop.characters               = new Dictionary<Drama.CHARA_POS, TalkerCharacter>();
		m_prop.characters.Add(Drama.CHARA_POS.LEFT, m_left);
		m_prop.characters.Add(Drama.CHARA_POS.RIGHT, m_right);
		m_prop.tex_obj                  = m_hdl_put_obj.m_center_small;
		m_prop.fade                     = m_fade;
		m_prop.buttons                  = m_buttons_tween.gameObject;
		m_prop.talkers                  = new Dictionary<Drama.TALKER, Drama.IDramaTalker>();
		m_prop.talkers.Add(Drama.TALKER.LEFT, m_left);
		m_prop.talkers.Add(Drama.TALKER.RIGHT, m_right);
		m_prop.talkers.Add(Drama.TALKER.NARRATION, m_narration);
		m_prop.talkers.Add(Drama.TALKER.TEXT_BOX, m_text_box);
		m_prop.talkers.Add(Drama.TALKER.OUTSIDE, m_outside);
		m_prop.selected_tags            = new List<string>();
		m_prop.sel_set_pool             = new List<Drama.SelectionSetCommand>();
		m_prop.chara_branch_tags        = new List<string>();

		m_prop.log = new Drama.LogRecord();

		// Every command type the parser can return needs an entry here. ProceedScene and the skip
		// paths index this map directly, so a missing type throws KeyNotFoundException.
		m_cmd_handlers                  = new Dictionary<Drama.COMMAND, Drama.CommandHandler>
		{
			{Drama.COMMAND.BG, m_hdl_bg} ,
			{Drama.COMMAND.BGM, m_hdl_bgm} ,
			{Drama.COMMAND.EFFECT, m_hdl_effect} ,
			{Drama.COMMAND.TUTORIAL, m_hdl_tutorial} ,
			{Drama.COMMAND.AWAKENING, m_hdl_awaken} ,
			{Drama.COMMAND.END, m_hdl_end} ,
			{Drama.COMMAND.FADE, m_hdl_fade} ,
			{Drama.COMMAND.INIT, m_hdl_init} ,
			{Drama.COMMAND.NARRATION, m_hdl_narration} ,
			{Drama.COMMAND.PUT_CHARA, m_hdl_put_chara} ,
			{Drama.COMMAND.PUT_OBJ, m_hdl_put_obj} ,
			{Drama.COMMAND.SE, m_hdl_se} ,
			{Drama.COMMAND.SELECTION, m_hdl_selection},
			{Drama.COMMAND.SELECTION_SET, m_hdl_selection_set},
			{Drama.COMMAND.TALK, m_hdl_talk} ,
			{Drama.COMMAND.TALK_OUT, m_hdl_talk_out} ,
			{Drama.COMMAND.TWEEN_SCREEN, m_hdl_tween} ,
			{Drama.COMMAND.WAIT, m_hdl_wait} ,
			{Drama.COMMAND.TALK_SYS, m_hdl_talk_sys },
			{Drama.COMMAND.CLEAR, m_hdl_clear},
			{Drama.COMMAND.EXPLANATION, m_hdl_explanation},
			{Drama.COMMAND.SCENE_CHANGE, m_hdl_scene_change},
			{Drama.COMMAND.JOIN_IN, m_hdl_join_in},	
			{Drama.COMMAND.CHARA_BRANCH_SET, m_hdl_chara_branch_set},
			{Drama.COMMAND.STOP_SKIP, m_hdl_stop_skip},
			{Drama.COMMAND.LOG_CLEAR, m_hdl_log_clear},
			{Drama.COMMAND.RENTAL, m_hdl_ext_cmd},
			{Drama.COMMAND.SKIP_BUTTON, m_hdl_skip_button},
			{Drama.COMMAND.FRAME_VISIBLE, m_hdl_frame_visible}
		};

		// All handlers share this one DramaProperty, so state one handler writes is seen by the
		// others.
		foreach(var item in m_cmd_handlers)
		{
			item.Value.m_prop = m_prop;
		}

		m_hdl_end.eventFinishFade = this.OnEndCommandExecuted;

		m_hdl_talk.m_hdl_put_chara = m_hdl_put_chara;
		m_hdl_narration.m_hld_talk = m_hdl_talk;

		m_hdl_tutorial.eventEnableDramaTouch  = this.EnableTouch;
		m_hdl_explanation.eventEnableDramaTouch = this.EnableTouch;

		m_hdl_skip_button.dramaplayer = this;
		m_hdl_frame_visible.dramaplayer = this;

		// Starts invisible until Initialize fades the panel in or sets alpha to 1.
		gameObject.GetComponent<UIPanel>().alpha = 0.0f;
		m_panel_fader                            = gameObject.AddComponent<UIComponentFader>();
		m_panel_fader.eventFadeEnd += this.OnPanelFadeDone;

		m_tap_detector.onClick = this.OnClick_TapCollider;

		m_logviewer.SetActive(false);
	}

	// ======================================================================

	private void Start()
	{
		if(letter_box_visible == false)
		{
			m_buttons_tween.gameObject.SetActive(false);
			m_scaling_node.GetComponent<UILetterBox>().SetVisible(false);

			// レターボックスを出さない場合は画面下部に寄せる。
			UIAnchor anchor = m_transform_node.gameObject.AddComponent<UIAnchor>();
			anchor.side = UIAnchor.Side.Bottom;
		}

		// 画面全体でタップを受けられるようにコライダーの大きさを合わせる。
		if(this.GetComponent<Collider>() != null)
		{
			// Assumes a BoxCollider; any other collider type throws InvalidCastException. Width
			// follows the aspect ratio, e.g. activeHeight 720 at 1920x1080 gives 1280.
			var collider = (BoxCollider)GetComponent<Collider>();
			var root = NGUITools.FindInParents<UIRoot>(gameObject);
			float root_height = root.activeHeight;
			float root_width = ((float)Screen.width/(float)Screen.height)*root_height;
			collider.size = new Vector3(root_width, root_height, 0.0f);
		}

		this.EnableTouch(true);

		if( SingletonBase<FingerGestureHandler>.Instance != null )
		{
			// The global tap-point gesture stays off while the drama runs; End turns it back on.
			FingerGestureHandler.Events[(int)FingerGestureHandler.Event.Type.TapPoint].Enabled = false;
		}

		if(m_skip_btn != null)
		{
			m_skip_btn.onClick = OnSkipClicked;
		}

		if(m_log_btn != null)
		{
			m_log_btn.onClick = OnLogClicked;
		}

		// Runs once per Start, so a replay through Initialize reuses the loaded assets. m_parser
		// must be set before Start.
		m_prop.Load(m_parser.GetLoadAssets());

		m_hdl_selection.SetAutoSelect(auto_select);

		this.Initialize();
	}

	private void EnableTouch(bool enable)
	{
		m_tap_collider.enabled = enable;
	}

	// ======================================================================

	private void OnDestroy()
	{
		StaticManager.Pop(this.gameObject);
		if(false == s_is_finished)
		{
			// 終了処理を経ずに破棄された場合は、通知せずに終了処理を行う。
			this.eventFinished = null;
			// Listeners are cleared first, so a destroy without End does not notify them.
			this.End();
		}
	}

	// ======================================================================

	private void Begin()
	{
		if( this.eventBegins != null )
		{
			this.eventBegins();
		}

		if(false != letter_box_visible)
		{
			m_buttons_tween.Play(true);
		}

		// Commands before BeginCommand run in skip mode; BeginCommand itself then runs normally in
		// the coroutine.
		if(m_parser.BeginCommand != null)
		{
			this.SkipToAnyCmd(m_parser.BeginCommand);
		}

		// Stored so StopCoroutine can stop this exact coroutine on skip or replay.
		m_procceding_scene = ProceedScene(ProceedCommand());
		StartCoroutine(m_procceding_scene);
	}

	private void Initialize()
	{
		s_is_finished                  = false;
		this.m_wait_for_tap            = true;
		this.m_crnt_cmd_index          = 0;
		// On replay only selected_tags is cleared; chara_branch_tags keeps its contents.
		this.m_prop.selected_tags.Clear();

		foreach(var talker in m_prop.talkers.Values)
		{
			talker.Init();
		}

		foreach(var item in this.m_cmd_handlers)
		{
			item.Value.Init();
		}

		if(this.eventFadeIn != null)
		{
			this.eventFadeIn();
		}

		// Both paths reach Begin: after the fade through OnPanelFadeDone(IN), or right away.
		if(do_panel_fade)
		{
			m_panel_fader.StartFade(UIComponentFader.DIRECTION.IN, PANEL_FADE_SEC);
		}
		else
		{
			m_panel_fader.SetAlpha(1.0f);
			this.Begin();
		}
	}

	public void End()
	{
		this.Unload();
		if(null != SingletonBase<FingerGestureHandler>.Instance)
		{
			FingerGestureHandler.Events[(int)FingerGestureHandler.Event.Type.TapPoint].Enabled = true;
		}

		if(this.eventFinished != null)
		{
			this.eventFinished();
			// Cleared so listeners fire at most once.
			this.eventFinished = null;
		}

		// OnDestroyで終了処理が二重に走らないようにする。
		s_is_finished = true;

		// Looked up by object name; Instantiate makes that name unique with the parser's hash.
		var ui_obj = UIManager.GetUIObject(this.gameObject.name);

		// UIManagerの管理外で動いている場合は直接Destroyする
		if(ui_obj == null)
		{
			Destroy(this.gameObject);
		}
		// UIManagerの管理下にある場合はそちらで破棄する。
		else
		{
			UIManager.DestroyUIObject(ui_obj);
		}
	}

	private void OnEndCommandExecuted()
	{
		if(this.eventFadeOut != null)
		{
			this.eventFadeOut();
		}
		SeManager.StopSE();

		// Without the panel fade, OnPanelFadeDone(OUT) never fires, so End is not reached from
		// here.
		if(do_panel_fade)
		{
			m_panel_fader.StartFade(UIComponentFader.DIRECTION.OUT, PANEL_FADE_SEC);
		}
	}

	private void OnPanelFadeDone(UIComponentFader.DIRECTION dir)
	{
		switch(dir)
		{
		case UIComponentFader.DIRECTION.IN:
			this.Begin();
			break;
		case UIComponentFader.DIRECTION.OUT:
			// Scene管理下の場合は終了し、それ以外は最初から再生し直す
			if( SingletonBase<SceneManager>.Instance != null )
				End();
			else
			{
				// Stopped before Initialize so that two coroutines never advance the same command
				// index.
				if(m_procceding_scene != null)
				{
					StopCoroutine(m_procceding_scene);
					m_procceding_scene = null;
				}
				
				m_fade.SetDoneDelegate(
					() =>
					{
					    // Cleared first so the delegate runs only once, then the replay starts.
					    m_fade.SetDoneDelegate(null);
						this.Initialize();
					}
				);
				m_fade.Begin(Color.clear, 1.0f, 0.0f);
			}
			break;
		}
	}

	private void Unload()
	{
		m_prop.Unload();
		if(m_parser != null)
		{
			this.m_parser.Dispose();
			m_parser = null;
		}

		if(null != SingletonBase<DramaDataManager>.Instance)
		{
			SingletonBase<DramaDataManager>.Instance.UnloadCurrent();
		}
	}


	private bool IsExcutableCommand(Drama.ICommand cmd)
	{
		// 分岐タグなし、既定分岐（全分岐共通）は常に実行する
		if(cmd.Branch == string.Empty || cmd.Branch == Drama.ICommand.kDefaultBranchTag)
		{
			return true;
		}

		// 選択された分岐タグがあれば実行する
		foreach(var it in m_prop.selected_tags)
		{
			if(cmd.Branch == it)
			{
				return true;
			}
		}
		
		// キャラ分岐タグがあれば実行する
		foreach(var it in m_prop.chara_branch_tags)
		{
			if(cmd.Branch == it)
			{
				return true;
			}
		}

		// どれにも該当しなければ実行しない
		return false;
	}

	/// <summary>
	/// Returns the next command whose branch applies and moves the index past any skipped ones. END
	/// is returned even if its branch does not match. Returns null at the end of the list or once
	/// Unload has dropped the parser.
	/// </summary>
	private Drama.ICommand ProceedCommand()
	{
		Drama.ICommand cmd = null;
		do
		{
			if(m_parser == null)
			{
				return null;
			}

			cmd = m_parser.GetCommand(m_crnt_cmd_index);
			if(cmd == null)
			{
				return null;
			}
			// The index moves before filtering, so the returned command sits at m_crnt_cmd_index -
			// 1; SkipToAnyCmd relies on this to step back.
			m_crnt_cmd_index++;

			if(this.IsExcutableCommand(cmd))
			{
				break;
			}
		}
		while(cmd.CmdType != Drama.COMMAND.END);

		return cmd;
	}

	public IEnumerator ProceedScene(Drama.ICommand from)
	{
		var cmd = from;
		while(cmd != null)
		{
			// Reset for each command so IsTapEnable does not block taps while the scene runs.
			s_is_finished = false;

			var handler = this.m_cmd_handlers[cmd.CmdType];
			IEnumerator itr = handler.Execute(cmd);
			// Runs the handler's Execute to its end, one step per frame.
			while(itr.MoveNext())
			{
				yield return null;
			}

			if(handler.NeedTapToFinishCommand)
			{
				// Set right before waiting, so a tap made while Execute ran does not count as the
				// finishing tap.
				this.m_wait_for_tap = true;

				while(this.m_wait_for_tap)
				{
					yield return null;
				}

				handler.OnFinishTapInputed();
				this.m_wait_for_tap = true;
			}
			cmd = this.ProceedCommand();
		}
	}

	private void Update()
	{
		this.m_hdl_put_obj.Update();

		// クリックせず自動で進める
		if(auto_click)
		{
			// Calls the tap handler every frame; IsTapEnable still gates it.
			this.OnClick_TapCollider(null);
		}
	}

	/// <summary>
	/// Taps are ignored after the drama finishes and while any fade or loading is in progress.
	/// </summary>
	private bool IsTapEnable()
	{
		if(s_is_finished)
		{
			return false;
		}
		if(false == Fade.IsDone)
		{
			return false;
		}

		if(false == Loading.IsDone)
		{
			return false;
		}

		if(false == m_fade.IsDone)
		{
			return false;
		}

		return true;
	}

	private void OnLogClicked(GameObject btn)
	{
		SeManager.PlaySelect();
		m_logviewer.SetActive(true);
		m_logviewer.Set(m_prop.log);
	}

	// スキップボタンを押したとき
	private void OnSkipClicked(GameObject go)
	{
		SeManager.PlaySelect();
		m_fade.SetDoneDelegate(this.OnSkipFadeDone);
		// Fades from transparent black to black over 0.5 seconds, then OnSkipFadeDone skips.
		m_fade.SetColor(new Color(0.0f, 0.0f, 0.0f, 0.0f));
		m_fade.Begin(Color.black, 0.5f, 0.0f);
	}
	private void OnSkipFadeDone()
	{
		StopCoroutine(m_procceding_scene);
		m_procceding_scene = null;

		m_fade.SetDoneDelegate(null);

		Drama.ICommand cmd;
		var reloop = true;
		do
		{
			// Each command runs through ExecuteSkip until one returns false. That command is then
			// given to ProceedScene and runs again with Execute.
			cmd = this.ProceedCommand();
			if(cmd == null)
			{
				// At the end of the list no coroutine is restarted.
				return;
			}
			reloop = this.m_cmd_handlers[cmd.CmdType].ExecuteSkip(cmd);
		}
		while(reloop);

		this.m_hdl_bgm.PostProcessSkip();

		if(cmd.CmdType != Drama.COMMAND.END)
		{
			m_procceding_scene = ProceedScene(cmd);
			StartCoroutine(m_procceding_scene);
		}
		else
		{
			// END reached by skipping is not executed; only the content node is hidden.
			m_scaling_node.gameObject.SetActive(false);
		}
	}

	private void OnClick_TapCollider(GameObject go)
	{
		if(false == IsTapEnable())
		{
			return;
		}

		// Every accepted tap goes to the talk handler before it releases the wait.
		this.m_hdl_talk.DisplaySerif();
		this.m_wait_for_tap = false;
	}
	

	// 渡されたコマンドに到達するまでスキップ実行する（渡されたコマンドは実行しない）。
	private void SkipToAnyCmd(Drama.ICommand tgt_cmd)
	{
		Drama.ICommand cmd;
		var reloop = true;
		do
		{
			cmd = this.ProceedCommand();
			if(cmd == null)
			{
				return;
			}

			// Compares the command by reference.
			if(cmd == tgt_cmd || cmd.CmdType == Drama.COMMAND.END)
			{
				// 目的のコマンドか終了コマンドに到達したら抜ける。
				m_crnt_cmd_index--;
				reloop = false;
				break;
			}

			// Unlike OnSkipFadeDone, this ignores the ExecuteSkip result and goes on to the next
			// command.
			this.m_cmd_handlers[cmd.CmdType].ExecuteSkip(cmd);
		}
		while(reloop);

		this.m_hdl_bgm.PostProcessSkip();
	}

	public void SetTutorialCallback(Action<string> eventExecTutorial, Func<bool> isFinished)
	{
		m_hdl_tutorial.eventExecTutorial = eventExecTutorial;
		m_hdl_tutorial.isFinished = isFinished;
	}

	public static bool IsFinished() { return s_is_finished; }

	public static DramaPlayer Instantiate(Drama.CommandParser parser)
	{
		s_is_finished          = false;
		const string RES_PATH   = "Assets/Resources/Prefabs/Interfaces/drama.prefab";
		// The parser hash makes the name unique, which End needs for UIManager.GetUIObject.
		GameObject ui_obj      = UIManager.Create(RES_PATH, PANEL_TYPE.UI_DRAMA, UIAnchor.Side.Center, "" + "drama" + parser.GetHashCode().ToString());

		DramaPlayer player     = ui_obj.GetComponent<DramaPlayer>();
		player.m_parser        = parser;

		ui_obj.SetActive(true);

		ui_obj.transform.localPosition = Vector3.zero;

		// ドラマはセーフエリアに収めずに画面全体に描画する。
		SafeArea.DisableSafeArea(ui_obj);
		
		return player;
	}

	private void SendMessageBack()
	{
		// Here the back message opens the quit dialog instead of closing the drama.
		ApplicationQuitConfirmDialog.Open();
	}

	public void SetSkipButton(bool ison)
	{
		if(m_skip_btn != null)
		{
			m_skip_btn.gameObject.SetActive(ison);
		}
	}

	/// <summary>
	/// Fades the letterbox over 0.1 seconds; does nothing when there is no scaling node.
	/// </summary>
	public void SetFrameVisible(bool ison)
	{
		if(m_scaling_node != null)
		{
			if(ison)
			{
				m_scaling_node.GetComponent<UILetterBox>().FadeIn(0.1f);
			}
			else
			{
				m_scaling_node.GetComponent<UILetterBox>().FadeOut(0.1f);
			}
		}
	}
}
