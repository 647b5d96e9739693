/*
 * A hero detail pane for the rest base that loads its own prefab and reads heroes from soldier
 * records instead of the owned-hero table. In the REST state, Setup replaces the temporary soldier
 * team held in m_object and registers the new one in the user data. RemoveTempObject and
 * SetTempObject let callers take that team out of the user data and put it back while m_object
 * still holds it.
 */
using UnityEngine;

/// <summary>
/// 休憩基地用のヒーロ詳細ウィンドウ
/// </summary>
public class HeroInfoContentRest : HeroInfoContent
{
	#region メンバ変数
	/// <summary> 現在の休憩基地状態 </summary>
	private HeroListWindowNewRest.RestState m_type;
	public SvSoldierTeamObj m_object;
	#endregion
	
	#region 外部から呼ばれる関数
	/// <summary>
	/// 作成
	/// </summary>
	/// <param name="parent">基準にするパネルを選択してください</param>
	public static HeroInfoContentRest Create(Transform parent)
	{
		GameObject source = (GameObject)ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Sim/sim_hero_info_new_rest.prefab");
		GameObject result = UnityEngine.Object.Instantiate(source);
		HeroInfoContentRest content = result.GetComponent<HeroInfoContentRest>();
		
		content.SetPanelDepth(parent);

		result.transform.parent = parent;
		result.transform.localScale = Vector3.one;
		content.Init();
		return content;
	}


	/// <summary>
	/// 基地用
	/// </summary>
	public void Setup(
		HeroListWindowNewRest.RestState type,
		long user_hero_id, bool button_active = true,
		bool left_part_active = false,
		bool right_part_animation = false, System.Action<long> crew_slot_closed = null)
	{
		m_selected_user_hero_id = user_hero_id;
		m_type = type;

		SvUserHeroData hd;

		// DORMITORY reads the hero from the soldier entry, REST fetches a soldier team object, and
		// any other state throws InvalidOperationException.
		if (m_type == HeroListWindowNewRest.RestState.DORMITORY)
		{
			hd = UserDataManager.Soldiers[user_hero_id].hero;
		}
		else if (m_type == HeroListWindowNewRest.RestState.REST)
		{
			// The previous team is removed first, so only the newly fetched team is registered in
			// the user data.
			RemoveObject();
			m_object = RestHeroManager.Get_SoldierTeam(user_hero_id);
			hd = m_object.hero;
			UserDataManager.SetUserSoldiers_Team(m_object);
		}
		else
		{
			throw new System.InvalidOperationException("m_typeが" + m_type + "の時にこの関数は使えません。");
		}
		
		m_param_part.Setup(hd, true);

		//delegateの中身がから出ない時、新規にデリゲートを作りたいとき
		if (crew_slot_closed != null)
		{
			mCrewSlotClosedDelegate = crew_slot_closed;
		}

		m_attach_part.Setup(hd, mCrewSlotClosedDelegate);

		if (m_type == HeroListWindowNewRest.RestState.REST)
		{
			// Must come after m_attach_part.Setup, because that call resets IsRest to false.
			m_attach_part.IsRest = true;
		}
		
		m_main_part.gameObject.SetActive(left_part_active);
		{
			m_main_part.Setup(hd.hero_id, hd.rarity, hd.job_level, button_active);
		}
		
		m_param_part.m_chara_tex_button.gameObject.SetActive(!left_part_active);
		// Here the button only activates the left part, without the tween used in the base Setup.
		m_param_part.CharaTexButtonDelegate = ( ) => {
			m_main_part.gameObject.SetActive(true);
		};

		SetLock(user_hero_id);

		PictureBookButton.SetData(hd.hero_id);
	}

	// 戻ボタだけ見れなくなる現象の対処
	public void RemoveObject()
	{
		if(m_object != null){
			RestHeroManager.UpdateSolder(UserDataManager.Soldiers[m_object.hero.user_hero_id]);
			UserDataManager.DeleteTeam(m_object);
		}
		// Unlike RemoveTempObject, the reference is dropped as well, so a later SetTempObject does
		// nothing.
		m_object = null;
	}

	public void RemoveTempObject()
	{
		// m_object is kept, so SetTempObject can register the same team again.
		if(m_object != null){
			RestHeroManager.UpdateSolder(UserDataManager.Soldiers[m_object.hero.user_hero_id]);
			UserDataManager.DeleteTeam(m_object);
		}
	}

	public void SetTempObject()
	{
		if(m_object != null){
			UserDataManager.SetUserSoldiers_Team(m_object);
		}
	}

	#endregion
}
