/*
 * Debug list of gacha packs. SetItems instantiates one button per pack into the grid. A click
 * turns the button's name back into the pack id and passes it to the callback set by SetCallback.
 */
using System;
using UnityEngine;

public class DebugGachaList : MonoBehaviour
{
	public void SetItems(SvGachaPack[] gachas)
	{
		// Without a prefab the array is still sized, but no buttons are created.
		this.m_btns = new DebugGachaList.DbgGachaButton[gachas.Length];
		if (this.gacha_btn_prefab != null)
		{
			for (int i = 0; i < gachas.Length; i++)
			{
				GameObject button_object = UnityEngine.Object.Instantiate<GameObject>(this.gacha_btn_prefab);
				this.m_btns[i] = new DebugGachaList.DbgGachaButton();
				this.m_btns[i].Set(button_object, gachas[i]);
				this.m_btns[i].listner.onClick = new UIEventListener.VoidDelegate(this.OnClicked_Btn);
				this.m_grid.AddChild(button_object.transform);
				button_object.transform.localScale = Vector3.one;
			}
		}
	}

	public void SetCallback(Action<int> callback)
	{
		this.eventDoGacha = callback;
	}

	private void OnClicked_Btn(GameObject go)
	{
		// Relies on Set having named the button after the pack id.
		int id = int.Parse(go.name);
		this.eventDoGacha(id);
	}

	private SvGachaPack[] gachas;

	public GameObject gacha_btn_prefab;

	public UIGrid m_grid;

	private DebugGachaList.DbgGachaButton[] m_btns;

	private Action<int> eventDoGacha;

	private class DbgGachaButton
	{
		public void Set(GameObject go, SvGachaPack gacha)
		{
			this.label = go.GetComponentInChildren<UILabel>();
			// Appends the id and discounted point to whatever text the prefab's label already
			// holds.
			this.label.text = this.label.text + "\nガチャID:" + gacha.id.ToString() + "\nCp:" + gacha.state_1.discounted_point.ToString();
			this.listner = go.GetComponentInChildren<UIEventListener>();
			go.name = gacha.id.ToString();
			this.gacha = gacha;
		}

		public SvGachaPack gacha;

		public UILabel label;

		public UIEventListener listner;
	}
}
