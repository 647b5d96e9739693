/*
 * Builds one entry of a box gacha lineup. Create instantiates the prefab and calls Set, which adds
 * either a hero icon or an item icon, depending on which data field of the entry is non-null. Set
 * also writes a remaining-count text to leftLabel. The new icon is placed under iconNode at zero
 * offset and unit scale. An entry with neither hero nor item data destroys this object instead.
 */
using UnityEngine;

public class GachaBoxLineupIcon : MonoBehaviour {
	public Transform iconNode;
	public UILabel leftLabel;
	
	public void Set (SvGachaLineup item, int depth)
	{
		string left = string.Empty;
		GameObject gameObj = null;
		if (item.hero_data != null) {
			HeroIcon icon = HeroIcon.Create();
			SvGachaHero hero_data = item.hero_data;
			icon.SetHero(hero_data.hero_id, hero_data.level, 
			             HeroUtil.IsAwoken(hero_data.hero_id), HeroUtil.GetEventEffectValue_ItemDrop(hero_data.hero_id, false), 
			             HeroUtil.GetEventEffectValue_Exp(hero_data.hero_id, false), 0.0f, true);
			icon.SetActiveHeroLevel(false);
			icon.Extend_OpenPictureBook(false);
			icon.SetDepth(depth);
			gameObj = icon.gameObject;
			
			// A num_max of -1 marks an unlimited entry, so only the "infinite" text is shown;
			// otherwise num_crnt and num_max fill the format, e.g. 3 and 10.
			if (item.num_max == -1) {
				left = Localization.Get ("GACHA_BOX_INFINITE_HERO");
			} else {
				string format = "GACHA_BOX_LEFT_HERO";
				// A current count below 1 switches to the "zero" text and marks the icon as
				// unselectable for the GachaBoxLeftZero case.
				if (item.num_crnt < 1) {
					format = "GACHA_BOX_LEFT_HERO_ZERO";
					icon.Extend_UnableSelect(HeroIconExtend_UnableSelect.Situation.GachaBoxLeftZero);
				}
				left = string.Format (Localization.Get (format), item.num_crnt, item.num_max);
			}
			
		} else if (item.item_data != null) {
			ItemIcon icon = IconBase.Create<ItemIcon>(IconType.Item);
			icon.SetItem (item.item_data);
			icon.Extend_SimpleItemInfoNoButton(false, true);
			icon.SetDepth(depth);
			gameObj = icon.gameObject;
			
			if (item.num_max == -1) {
				left = Localization.Get ("GACHA_BOX_INFINITE_ITEM");
			} else {
				string format = "GACHA_BOX_LEFT_ITEM";
				if (item.num_crnt < 1) {
					format = "GACHA_BOX_LEFT_ITEM_ZERO";
					icon.Extend_UnableSelect(ItemIconExtend_UnableSelect.Situation.GachaBoxLeftZero);
				}
				left = string.Format (Localization.Get (format), item.num_crnt, item.num_max);
			}
		} else {
			// With no data, gameObj stays null, so the block below is skipped and the label is
			// left unset. Unity's Destroy is deferred to the end of the frame, so Create still
			// returns this component.
			Destroy (gameObject);
		}
		
		if (gameObj != null) {
			gameObj.transform.parent = iconNode;
			gameObj.transform.localPosition = Vector3.zero;
			gameObj.transform.localScale = Vector3.one;
			leftLabel.text = left;
		}
	}
	
	public static GachaBoxLineupIcon Create(SvGachaLineup item, int depth)
	{
		string path = "Assets/Resources/Prefabs/Interfaces/Gacha/box_gacha_lineup_icon.prefab";
		var prefab = ResourceLoader.Load (path);
		var go = (GameObject)Instantiate (prefab);
		var icon = go.GetComponent<GachaBoxLineupIcon> ();
		icon.Set (item, depth);
		return icon;
	}
}
