/*
 * Fills a gacha preview cell for one hero. It sets the star width scaled by rarity, the status
 * panel at the highest rarity, the active skill text, a passive list that also carries any
 * available SP skills, the job change skill or a hidden label, the unit type icon and the face
 * texture.
 */
using System;
using UnityEngine;

public class GachaItemPreviewCell : MonoBehaviour {
	public UITexture	charaTex;
	public HeroStatus	heroStatus;
	public UISprite		rarity;
	public UILabel		name;
	public UISprite		unit_type_icon;
	public UILabel		active_skill;
	public UILabel		passive_skill;
	public UILabel		job_change_skill;

	void Awake(){
		// Labels start blank until SetItem fills them.
		name.text = string.Empty;
		active_skill.text = string.Empty;
		passive_skill.text = string.Empty;
		job_change_skill.text = string.Empty;
	}

	public void SetItem(SvGachaHero item)
	{
		passive_skill.color = Color.white;
		//ヒーローマスタデータを取得
		SvHeroData hero	= BaseDataManager.GetBaseData().heroList[item.hero_id];
		
		//レアリティの星の幅を指定したレアリティによって調整する
		if (rarity != null) {
			// The star sprite width is scaled by rarity, so a width of 20 at rarity 5 gives 100.
			rarity.width = (rarity.width * item.rarity);
		}
		
		//ヒーローステータス
		if (heroStatus != null) {
			// Status is always shown at RARITY_6 with that rarity's levelcap, and it is passed the
			// gap from the hero's initial rarity: 6 − 3 = 3.
			int max_rarity = GameDef.RARITY_6;
			SvHeroRarityData rarityData = BaseDataManager.GetBaseData().heroRarityList[max_rarity];
			heroStatus.SetHero(hero.id, max_rarity, rarityData.levelcap, (max_rarity - hero.init_rarity), 0, HeroUtil.IsAwoken(hero.id),
			                   HeroUtil.GetEventEffectValue_ItemDrop(hero.id),
			                   HeroUtil.GetEventEffectValue_Exp(hero.id),
			                   0,
			                   0
			                   );
		}

		string skillLabel = string.Empty;
		var skillList = HeroUtil.GetHeroSkillList(item.hero_id, true);
		foreach (ClHeroSkillData skillData in skillList) {
			var skill = BaseDataManager.GetBaseData().heroSkillList[skillData.key.id];
			//アクティブスキルの場合
			if (CharaSkillController.IsActiveSkill(skillData.skill_type)) {
				// スキル名装飾
				string activeSkillLabel = "[ " + skill.name + " ]";
				// Each active skill replaces the label, so the last active skill in the list wins;
				// its name is colored, the explanation is appended, and the whole string is
				// colored again.
				ColorCode.ApplyColor_String(ref activeSkillLabel, ColorType.SkillName);

				activeSkillLabel += "\n";
				activeSkillLabel += skill.explanation;
				ColorCode.ApplyColor_String(ref activeSkillLabel, ColorType.JackBlack);
				active_skill.text = activeSkillLabel;
			}
			else {
				// Every other skill adds its name on its own line.
				skillLabel += skill.name;
				skillLabel += "\n";
			}
		}
		
		//SPスキル表示
		int job_level = 0;
		// Fixed inputs shared by every SP skill check.
		int crew_slot = 10;
		HeroInfoSkillData sp_data = null;
		
		// Builds a HeroInfoSkillData for the given type and appends its colored name only when it
		// reports special availability; the five calls below run in a fixed order.
		Action<HeroInfoSkillType> sp_create = (type) => {
			sp_data = new HeroInfoSkillData(type, item.hero_id, item.level, job_level, null, crew_slot);
			
			if (sp_data.IsSpecialAvailability) {
				var skillName = string.Format("{0}", sp_data.SkillName);
				ColorCode.ApplyColor_String(ref skillName, ColorType.EventSpSkill);
				skillLabel = skillLabel + skillName + "\n";
			}
		};
		
		sp_create(HeroInfoSkillType.SpItemNum);
		sp_create(HeroInfoSkillType.SpItemRate);
		sp_create(HeroInfoSkillType.SpExp);
		sp_create(HeroInfoSkillType.SpLegendNum);
		sp_create(HeroInfoSkillType.SpLegendRate);

		ColorCode.ApplyColor_String(ref skillLabel, ColorType.JackBlack);

		passive_skill.text = skillLabel;

		//ジョブチェンジ後のスキル
		var skillSetWork = new SkillSetWork(hero.id, 1, 1);
		// A skill_id of 0 means no job change skill, so the label is hidden.
		if (skillSetWork.JCSkill.skill_id != 0) {
			SvHeroSkillData changeJobSkill = BaseDataManager.GetBaseData().heroSkillList[skillSetWork.JCSkill.skill_id];
			var jcName = string.Format("{0}\n{1}", Localization.Get("PICKUP_JOB_CHANGE_SKILL"), changeJobSkill.name);
			ColorCode.ApplyColor_String(ref jcName, ColorType.JobChange);
			job_change_skill.text = jcName;
		}
		else {
			job_change_skill.gameObject.SetActive(false);
		}
		
		//ユニットタイプ
		unit_type_icon.spriteName = HeroUtil.GetHeroTypeIconName(item.hero_id, HeroUtil.IsAwoken(item.hero_id));

		//顔
		var path = HeroUtil.GetTexturePath(hero.id, CharacterData.CHARA_TEX_SIZE.M_SIZE);
		// Loads the M-size face texture and shows it on charaTex.
		var resource = (Texture2D)ResourceLoader.Load(path);
		charaTex.mainTexture = resource;
	}
}
