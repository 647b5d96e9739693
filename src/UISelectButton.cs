/*
 * Makes buttons that share a group value behave as a radio set, so selecting one clears the others
 * in its group. Every button adds itself to the static s_list in Awake and removes itself in
 * OnDestroy, and GetSelectButton and ApplySelectionByGroup search that list. Setting IsSelected
 * plays select or deselect clips, clears the rest of the group, stores the state and, on selection
 * only, raises the static eventSelectionChanged. Awake registers the AnimClipDef clips under their
 * AnimType names, and NGUI's click and press messages drive OnClick and OnPress.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

//----------------------------------------------------------
/// <summary>
/// 排他選択ボタン
/// </summary>
public class UISelectButton : MonoBehaviour
{
	//----------------------------------------------------------
	#region プロパティ

	/// <summary>
	/// 選択グループ
	/// 同じ値を持ったいずれかが isSelected == true なら他は全部 false
	/// </summary>
	public object group;

	/// <summary>
	/// 条件に応じて再生するアニメーションの定義(クリップとの紐付け)
	/// </summary>
	public AnimClipDef[] animStates;
	public UIWidget 	sprite ;    //アニメーションに使用するスプライト
	public UISprite		sprActive;	//Active表示
	public UISprite		sprDeactive;//Deactive表示
	public Animation 	anim;		//アニメーション

	/// <summary>
	/// Applied in Awake after the clips are registered.
	/// </summary>
	public bool 		selectedOnAwake = false;

	/// <summary>
	/// 選択中か？
	/// </summary>
	public bool 	IsSelected
	{
		get{ return isSelected; }
		set
		{
			if( isSelected != value )
			{
				// アニメーションを実施するかを選択し、初期化処理を行う
				this.PlaySelectedAnimation( value );

				//同じgroupのを一緒にやる
				ApplySelectionByGroup( this );

				// The state is stored after the group pass. While the pass runs, each cleared
				// button calls ApplySelectionByGroup for itself and sets this button to false,
				// which is a no-op because this button still holds false, so the recursion stops
				// there.
				isSelected = value;

				if( value == true && eventSelectionChanged != null )
				{
					eventSelectionChanged( this );
				}
			}
		}
	}
	protected bool isSelected = false;

	/// <summary>
	/// ボタンとして動作しているか？
	/// </summary>
	public bool		isActive 	= true;
	/// <summary>
	/// The sprites are switched before the field is stored.
	/// </summary>
	public bool		IsActive
	{
		get{ return isActive; }
		set
		{
			SetActive(value);
			isActive = value;
		}

	}

	#endregion

	//----------------------------------------------------------
	#region static

	//アニメーション全般を再生する際にクリップの登録する際に使用する定義
	static Dictionary< AnimType, int > s_animLayer = new Dictionary<AnimType, int> { 
		{AnimType.Blink,  	2}, // ループ
		{AnimType.Tap,		0},
		{AnimType.Select,	0},
		{AnimType.Deselect,	0}
	};

	/// <summary>
	/// Shared by all buttons in all groups; it holds every button from Awake until OnDestroy.
	/// </summary>
	static List< UISelectButton > s_list = new List<UISelectButton>();
	public static event System.Action<UISelectButton> eventSelectionChanged;

	/// <summary>
	/// 指定グループで選択中のボタンを取得する
	/// isSelected == true が1つもなければ null で返す
	/// </summary>
	public static UISelectButton GetSelectButton( object group )
	{
		// Groups are matched with Equals, so boxed values such as an int 3 match by value. When
		// several buttons in a group are selected, the first one in s_list wins.
		if( group == null ) return null;

		UISelectButton result = s_list.FirstOrDefault( i => i.IsSelected && group.Equals( i.group ) );
		return result;
	}

	protected static void ApplySelectionByGroup( UISelectButton selectedBtn )
	{
		// Buttons with a null group are never cleared by other buttons.
		if( selectedBtn.group == null ) { return; }		// null は除外

		var list = s_list
			.Where( i => (i!= null) && selectedBtn.group.Equals( i.group ) );
		
		foreach( var item in list )
		{
			if( item == null ){ continue; }
			// Instance IDs are compared so the button that was just selected is skipped.
			if( selectedBtn.GetInstanceID() == item.GetInstanceID() ) continue;
			item.IsSelected = false;
		}
	}
	#endregion

	//----------------------------------------------------------
	#region MonoBehaviour

	protected virtual void Awake()
	{
		//Colliderが無い場合はWidgetColliderを使用
		if( gameObject.GetComponent< Collider >() == null )
		{
			// The NGUI widget collider lets the button receive click and press messages.
			NGUITools.AddWidgetCollider( this.gameObject );
		}
		
		IsActive = isActive;		//アクティブを行って選択通知の前にisActiveを更新

		if( anim == null )
		{
			anim = this.gameObject.GetComponent< Animation >();
		}

		// アニメーション要素が見つかった
		// 自身にクリップ登録を行う
		if( anim != null && animStates != null )
		{
			// アニメーションを作成
			foreach( AnimClipDef stAnimDef in animStates )
			{
				// 設定が無ければスキップ
				if( stAnimDef == null )
				{
					continue;
				}

				// アニメーションのタイプをキー文字列として扱う
				string strAnimName =  stAnimDef.type.ToString( );

				// アニメーターにクリップを登録
				anim.AddClip( stAnimDef.clip, strAnimName );

				// アニメーションタイプに対応したレイヤーを登録
				anim[strAnimName].layer = s_animLayer[ stAnimDef.type ];
			}
		}

		// Selection on Awake comes after the clips are registered, so its select and blink
		// animations play, and before this button is added to s_list, so it cannot be found by
		// group until then.
		IsSelected = selectedOnAwake;

		s_list.Add( this );
	}

	protected virtual void OnDestroy()
	{
		s_list.Remove( this );
		// When the last button is destroyed, all subscribers of the static event are dropped.
		if( s_list.Count == 0 ) eventSelectionChanged = null;
	}

	/// <summary>
	/// sprActive is shown when the button is active and sprDeactive when it is not; either sprite
	/// may be left null.
	/// </summary>
	protected virtual void SetActive( bool sw )
	{
		if( sprActive != null )
		{
			sprActive.enabled = sw;
		}
		if( sprDeactive != null )
		{
			sprDeactive.enabled = !sw;
		}
	}

	#endregion

	//---------------------------------------------------------------
	#region アニメーション

	/// <summary>
	/// 選択状態と視認アニメーション要素に 選択状態・非選択アニメーションを行う
	/// </summary>
	/// <param name="isSelected">If set to <c>true</c> is selected.</param>
	protected virtual void PlaySelectedAnimation( bool isSelected )
	{
		// 視認アニメーション要素がなければ何もしない
		if( anim == null ){ return; }

		if ( isSelected == true )
		{
			// 選択アニメーション
			PlayAnimation( AnimType.Select.ToString() );

			// 点滅アニメ
			if ( anim.GetClip( AnimType.Blink.ToString() ) != null )
			{
				// CompleteOthers holds the blink until the other playing clips, such as Select,
				// have finished.
				anim.CrossFadeQueued( AnimType.Blink.ToString(), 0.01f, QueueMode.CompleteOthers );
				anim[ AnimType.Blink.ToString() ].weight = 1;
			}
		}
		else	// 非選択状態
		{
			// 点滅アニメーション停止
			if ( anim.GetClip( AnimType.Blink.ToString() ) != null )
			{
				// Blink is stopped first so the deselect clip is not overlaid by the looping
				// blink.
				anim.Stop( AnimType.Blink.ToString() );
			}

			// 選択解除アニメーション
			PlayAnimation( AnimType.Deselect.ToString() );
		}
	}

	/// <summary>
	/// プレイが終わった後に再生するアニメーション
	/// </summary>
	IEnumerator PlayQueued( string animWaitFor, string animQueue )
	{
		// Coroutine that waits frame by frame until animWaitFor stops, then plays animQueue.
		while( anim.IsPlaying( animWaitFor ) ) {  yield return null; }
		anim.Play( animQueue );
	}

	/// <summary>
	/// アニメーション開始
	/// </summary>
	/// <param name="clipName">アニメーションクリップ</param>
	protected virtual void PlayAnimation( string clipName )
	{
		// クリップが登録されていたらアニメーションを再生する
		if( anim.GetClip( clipName ) != null )
		{
			anim.Play( clipName );
		}
	}


	protected virtual void OnClick()
	{
		if( base.enabled == false ) return;
		// Clicking a button that is already selected changes nothing and raises no event, because
		// the setter acts only on a change.
		IsSelected = true;
	}

	//なんかUISelectButtonを使いつつもトグルをしたいので作った（が、用途や用法は不明）
	//他のボタンに紐づいているのでそちらのisSelectedに変更が加えられたが、『クリックしただけなのでそちらのisSelectedは変えない』というのをやりたかった
	//そちらのisSelectedはActiveやDeactiveのサインに利用できたりできるのだが、それが目的ではなく
	//変更点の発表の場にしたかっただけ
	protected virtual void OnClickNoToggle()
	{
		if ( base.enabled == false ) return;
		// Raises the selection event without changing any button's selection state.
		if( eventSelectionChanged != null )
		{
			eventSelectionChanged( this );
		}
	}

	//押されているあいだやる
	protected virtual void OnPress(bool pressed) 
	{
		if( base.enabled == false ) return;
		// No tap animation plays while the button is selected or inactive.
		if ( isSelected || !isActive ) return;

		// アニメーションクリップの取得
		string animName = AnimType.Tap.ToString();

		if ( anim != null && anim.GetClip( animName ) )
		{
			// アニメーションを登録
			anim[ animName ].speed = pressed ? 1: -10;
			anim.Play( animName );
		}
	}

	#endregion

	//----------------------------------------------------------
	#region Type

	/// <summary>
	/// アニメスロット固定なのでコレクションではなく固定クラスで実装
	/// </summary>
	[System.Serializable]
	public class AnimClipDef
	{
		//アニメーション種類
		public AnimType type = AnimType.Tap;	//基本はアニメType.Tapを使用
		public AnimationClip clip = null;
	}
	
	/// <summary>
	/// Enum names are used as the clip keys in Awake, so renaming a member changes the key of its
	/// clip.
	/// </summary>
	public enum AnimType
	{
		Tap	 	= 0,
		Select  = 1,
		Deselect= 2,
		Blink	= 3 // ループ
	}
	
	#endregion
}
