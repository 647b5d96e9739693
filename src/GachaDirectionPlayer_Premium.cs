/*
 * Runs the premium gacha reveal. Start loads and instantiates the direction prefab and hooks the
 * skip button. Play locks the back key and starts a coroutine that fades to black, swaps the gacha
 * screens for the direction node and plays the heroes. The coroutine fades back once loading ends
 * and waits for playback to finish. It then restores the screens, unlocks the back key and calls
 * the end callback after half a second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GachaDirectionPlayer_Premium : MonoBehaviour, IGachaDirectionPlayer, IGachaDirectionPlayer_Premium
{
	private event System.Action eventDirectionEnd;

	[SerializeField]
	private Transform m_content_root_node;

	[SerializeField]
	private Transform m_gacha_top;

	public GameObject m_direction_skip_button;
	public Transform m_direction_node;

	private GachaDirection_Premium m_direction;
	private bool is_playing;

	/// <summary>
	/// Reads m_direction, so it needs Start to have run; loading alone keeps it true.
	/// </summary>
	public bool IsPlaying{get{ return (m_direction.IsLoading == true || is_playing == true);}}

	void Start()
	{
		InstantiateDirection();
	}

	protected void InstantiateDirection()
	{
		var asset = ResourceLoader.Load("Assets/Resources/Prefabs/gacha_premium_direction.prefab");
		GameObject inst = (GameObject)SceneManager.Instantiate(asset);
		
		m_direction = inst.GetComponent<GachaDirection_Premium>();
		m_direction.SetSkipButton(m_direction_skip_button);
		UIEventListener.Get(m_direction_skip_button).onClick = this.OnClick_Skip;
}

	private void OnClick_Skip(GameObject go)
	{
		m_direction.OnClick_Skip(go);
		m_direction.SendMessage("OnEnd");

		// Reads the direction's m_2d_direction value through TestUtil.GetValue and ends it, after
		// the skip and OnEnd message have been sent to the direction.
		HeroGetDirection dir = (HeroGetDirection)TestUtil.GetValue<GachaDirection_Premium>(m_direction, "m_2d_direction");
		dir.End();

		OnEnd();
	}

	public void Play(GameGachaExecResponse resp, GachaDirectionDef dir_type)
	{
		// Unlock flags come from the first user data pool, or stay null when there is none.
		var user_pools = UserDataManager.GetUserDataPool();
		SvUnlockData[] flags = null;
		if (user_pools != null && user_pools.Count > 0) {
			flags = user_pools[0].unlocks;
		}

		this.Play(resp.heroes, flags);
	}

	public void Play(SvUserHeroData[] heroes, SvUnlockData[] new_flags)
	{
		is_playing = true;		
		StaticManager.LockBackKey();
		StartCoroutine(WaitDirection(heroes, new_flags));
	}
	
	private void SwitchDirectionUIVisible(bool show_direction)
	{
		m_direction_node.gameObject.SetActive(show_direction);
		m_gacha_top.gameObject.SetActive(!show_direction);
		m_content_root_node.gameObject.SetActive(!show_direction);
	}

	public void SetEndEvent(System.Action callback)
	{
		eventDirectionEnd = callback;
	}

	private IEnumerator WaitDirection(SvUserHeroData[] heroes, SvUnlockData[] new_flags)
	{
		Fade.SetDoneDelegate(null);
		Fade.SetColor(Color.clear);
		// Starts from a clear overlay and fades toward opaque black, polling once per frame until
		// Fade reports done.
		Fade.Start(new Color(0.0f, 0.0f, 0.0f, 1.0f), 0.3f, 0.0f);
		while (Fade.IsDone == false) {
			yield return null;
		}
		
		m_direction.gameObject.SetActive(true);
		SwitchDirectionUIVisible(true);

		m_direction.Play(heroes, new_flags);

		while (m_direction.IsLoading == true) {
			yield return null;
		}
		
		// The fade back to clear starts once loading ends, so it runs while the direction plays.
		Fade.Start(Color.clear, 0.3f, 0f);
		
		while (m_direction.IsPlaying == true) {
			yield return null;
		}
		
		SwitchDirectionUIVisible(false);
		
		StaticManager.UnlockBackKey();
		
		// The screens are restored and the back key unlocked half a second before the end callback
		// fires.
		yield return new WaitForSeconds(0.5f);
		OnEnd();
	}

	private void OnEnd()
	{
		is_playing = false;

		if (eventDirectionEnd != null)
			eventDirectionEnd();
	}
}
