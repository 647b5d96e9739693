/*
 * Defines one item-box row and the base tab that fills such rows. ItemBoxCell holds a row's item,
 * icon, name, count label, and either one action button or a left/right pair. It switches its
 * background and button between enabled, disabled and tutorial-locked looks. ItemBoxTab builds the
 * common part of a row in CreateCellOne and leaves loading, list creation and click handling to
 * subclasses through virtual methods.
 */
using System;

using System.Collections.Generic;
using UnityEngine;

public class ItemBoxCell : MonoBehaviour
{
	public Transform		m_icon_node;
	public UISprite			m_bg;
	public UILabel			m_name;
	public UILabel			m_num;		//!< 数値(こっちは分数：999/999)
	public UIButton			m_button;
	public UILabel			m_button_text;
	
	public UIButtonLock_Tutorial	m_lock;

	public GameObject		m_button_2_root;
	public UIButton			m_button_2_l;
	public UICustomLabel	m_button_2_l_text;
	public UIButton			m_button_2_r;
	public UICustomLabel	m_button_2_r_text;

	private ItemIcon m_icon;
	private SvItemData m_item;

	private string default_bg_name;
	
	//-----------------------------------------------

    
	void Awake()
	{
		// The background sprite from the prefab is remembered so that Init and SetDefaultBG can
		// restore it.
		default_bg_name = m_bg.spriteName;
 
		m_button.gameObject.SetActive(true);
		m_button_2_root.SetActive(false);
	}

	public void Init()
	{
		m_bg.spriteName = default_bg_name;
		
		m_button.gameObject.SetActive(true);
		m_button_2_root.SetActive(false);
	}

	public void SetItem(SvItemData item)
	{
		m_item = item;
	}

	public SvItemData GetItem()
	{
		return m_item;
	}

	public void SetName(string name)
	{
		m_name.text = name;
	}

	/// <summary>
	/// 分数形式の数値を設定.
	/// </summary>
	public void SetNumFractional(int num, int max)
	{
		// Example: num 3 and max 10 gives the localized prefix followed by "3/10".
		m_num.text = Localization.Get("ITEM_BOX_BUTTON_NUM") + num + "/" + max;
	}

	/// <summary>
	/// 数値のみの設定.
	/// </summary>
	public void SetNumMultiply(int num)
	{
		m_num.text = Localization.Get("ITEM_BOX_BUTTON_NUM") + num;

		if (m_icon != null)
		{
			m_icon.UpdateNum();
		}
	}

	public void SetButtonText(string text)
	{
		m_button_text.text = text;
	}

	/// <summary>
	/// ボタンを有効化.
	/// </summary>
	public void EnableButton()
	{
		// 無効化状態でなければ何もしない.
		if (m_button.isEnabled)
		{
			return;
		}

		// Tweens are reset to their start so the re-enabled button does not keep a half-played
		// disabled effect.
		UITweener[] tweens = m_button.GetComponents<UITweener>();

		foreach (UITweener tween in tweens)
		{
			tween.ResetToBeginning();
		}
		
		// A disabled color is replaced with white, which undoes the gray set by SetLock.
		foreach (UIButton btn in m_button.GetComponents<UIButton>())
		{
			btn.disabledColor = Color.white;
		}

		m_button.isEnabled = true;
		if(m_lock)
		{
			m_lock.enabled = true;
        }
        m_button_text.color     = Color.white;
        
        m_button.defaultColor   = Color.white;
        m_button.disabledColor  = Color.white;
        m_button.SetState( UIButtonColor.State.Normal , true );
    }


	public void DisableButton()
	{
		// 既に無効化されていたら何もしない.
		if (!m_button.isEnabled)
		{
			return;
		}

		m_button.disabledSprite = "common_frame_56";
		
		m_button.isEnabled = false;
		// The tutorial lock component follows the button state, so a disabled button is not driven
		// by its unlock trigger.
		if(m_lock)
		{
			m_lock.enabled = false;
        }
	}

	public void SetDefaultBG()
	{
		m_bg.spriteName = default_bg_name;
	}

	public void SetCompleteBG()
	{
		m_bg.spriteName = "item_box_bg";
	}

	public void SetIcon(ItemIcon icon)
	{
		// 現在表示しているアイコンがあれば削除.
		if (m_icon != null)
		{
			// The previous icon object is destroyed, not reused. The new one is reparented at the
			// node's origin with unit scale.
			Destroy(m_icon.gameObject);
		}
		Transform t = icon.transform;
		t.parent = m_icon_node;
		t.localPosition = Vector3.zero;
		t.localScale = Vector3.one;
		
		m_icon = icon;
	}

	/// <summary>
	/// AddButtonDelegate adds a handler to the existing ones, while SetButtonDelegate below
	/// replaces all of them, so a reused row does not pile up handlers.
	/// </summary>
	public void AddButtonDelegate(UIEventListener.VoidDelegate action)
	{
		UIEventListener.Get(m_button.gameObject).onClick += action;
	}

	public void SetButtonDelegate(UIEventListener.VoidDelegate action)
	{
		UIEventListener.Get(m_button.gameObject).onClick = action;
	}
	public void SetLock(TutorialIngameDef trigger)
	{
		// Every UIButton on the button object gets a gray disabled color. The lock is then armed
		// with the tutorial trigger that unlocks it.
		foreach (UIButton btn in m_button.GetComponents<UIButton>())
		{
			btn.disabledColor = Color.gray;
		}
		if(m_lock)
		{
			m_lock.unlockTrigger = trigger;
			m_lock.enabled = true;
		}
	}

	public void SetButtonTwo(
		string text_l, UIEventListener.VoidDelegate action_l,
		string text_r, UIEventListener.VoidDelegate action_r)
	{
		m_button.gameObject.SetActive(false);
		m_button_2_root.SetActive(true);

		// Each side is shown only when it has an action; its click handler is replaced, not added.
		m_button_2_l.gameObject.SetActive(action_l != null);
		UIEventListener.Get(m_button_2_l.gameObject).onClick = action_l;
		m_button_2_l_text.SetTagText(text_l);

		m_button_2_r.gameObject.SetActive(action_r != null);
		UIEventListener.Get(m_button_2_r.gameObject).onClick = action_r;
		m_button_2_r_text.SetTagText(text_r);
	}
}

/// <summary>
/// ジャンプ機能を持たせたいタブで継承.
/// </summary>
public class ItemBoxTab
{
	public Action	m_refesh_callback;
	public Action	m_close_callback;

	protected List<SvItemData> m_items;
	private UnityEngine.Object m_prefab;

	public virtual void LoadItemData()
	{}

	/// <summary>
	/// セルを生成
	/// </summary>
	/// <returns>生成する項目が1つでもあれば true</returns>
	public virtual bool CreateCell(UnityEngine.Object prefab, Transform parent)
	{
		// The base returns true so that subclasses can call it as a precondition and add their own
		// checks.
		return true;
	}
            
	/// <summary>
	/// セルを(1つだけ)生成
	/// </summary>
	public virtual ItemBoxCell CreateCellOne(ItemBoxCell cell, SvItemData item)
	{
		// Fills only the shared parts (item, icon, name). The count, background and button are
		// left to the caller.
		cell.SetItem(item);

		ItemIcon icon = IconBase.Create<ItemIcon>(IconType.Item);
		icon.SetItem(item);
		icon.SetButtonStyle(false);
		icon.Extend_TouchInfoFrame();
		cell.SetIcon(icon);
		
		cell.SetName(ItemUtil.GetItemName(item.category, item.id));
		
		return cell;
	}
	

	/// <summary>
	/// TIPSなどからタブを外部から開けるようにするときはoverrideしてください
	/// </summary>
	public virtual void DisableTab()
	{
		
	}
	
	/// <summary>
	/// ボタンを押した時に呼ばれるデリゲート
	/// </summary>
	public virtual void OnClickButtonDelegate(GameObject go)
	{
		SeManager.PlaySelect();
	}
	
}
