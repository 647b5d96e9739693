using System.Collections.Generic;
using UnityEngine;

namespace Gacha
{

/// <summary>
/// Assets and models of the premium draw's cut-in. A hero's rarity (1 to 6) is shown at one of
/// three direction levels, two rarities to a level, as GachaDirection_Premium pairs its reveal
/// jingles. The single and the multi draw differ only in their basic models.
/// </summary>
public abstract class PremiumDirectionBase
{
	protected const string PATH = "Assets/Download/Prefabs/Effects/Gacha/";

	/// <summary>
	/// The direction level of each drawn hero, in draw order; e.g. rarities {2, 5, 6} give {1, 3, 3}.
	/// </summary>
	public static int[] ConvertToWeightedRarity(SvUserHeroData[] hero_data)
	{
		int[] ret = new int[hero_data.Length];
		for (int i = 0; i < hero_data.Length; ++i)
		{
			ret[i] = (hero_data[i].rarity + 1) / 2;
		}
		return ret;
	}

	/// <summary>
	/// The effects around one hero of the given rarity.
	/// </summary>
	public string[] GetRarityEffectAssetPaths(int rarity)
	{
		return new string[] { PATH + "_gacha_effect_hero_" + ((rarity + 1) / 2) + "_.prefab" };
	}

	/// <summary>
	/// The backdrop of the draw's highest level.
	/// </summary>
	public string[] GetEnvironmentAssetPaths(int max_rare)
	{
		return new string[] { PATH + "_gacha_effect_env_" + max_rare + "_.prefab" };
	}

	/// <summary>
	/// The main timeline (its first Animation) and what it shows for the levels drawn.
	/// </summary>
	public abstract string[] GetBasicAssetPaths(int[] rarities);

	public void InstantiateBasicModels(int[] rarities, Transform parent)
	{
		foreach (string path in GetBasicAssetPaths(rarities))
		{
			GameObject go = (GameObject)Object.Instantiate(ResourceLoader.Load(path));
			go.transform.parent = parent;
			go.transform.localPosition = Vector3.zero;
		}
	}
}

public class PremiumDirectionSingle : PremiumDirectionBase
{
	public override string[] GetBasicAssetPaths(int[] rarities)
	{
		return new string[] { PATH + "_gacha_single_" + rarities[0] + "_.prefab" };
	}
}

public class PremiumDirectionMulti : PremiumDirectionBase
{
	/// <summary>
	/// The multi timeline, then one card per hero at its level.
	/// </summary>
	public override string[] GetBasicAssetPaths(int[] rarities)
	{
		List<string> ret = new List<string>();
		ret.Add(PATH + "_gacha_multi_.prefab");
		foreach (int rarity in rarities)
		{
			ret.Add(PATH + "_gacha_multi_card_" + rarity + "_.prefab");
		}
		return ret.ToArray();
	}
}

/// <summary>
/// One drawn hero of the cut-in: its model under its own animation root, its rarity effects, and
/// the unlock record that marks a pickup.
/// </summary>
public class DirectionPerHero
{
	public GameObject m_model;
	public GameObject m_anim_root;
	public CharaMaterialSwitcher m_mat;
	public List<GameObject> m_effect = new List<GameObject>();
	public SvUserHeroData m_hero_data;
	public SvUnlockData m_unlock_data;

	public void Activate(bool enable)
	{
		m_anim_root.SetActive(enable);
		foreach (GameObject e in m_effect)
		{
			e.SetActive(enable);
		}
	}

	public void AddSkipAnimation(ref AnimationFrameSkipper skipper)
	{
		// The effects sit under the rarity node, whose animations the player adds itself.
		skipper.AddAnimation(m_anim_root.GetComponentsInChildren<Animation>(true));
	}

	public void Destroy()
	{
		Object.Destroy(m_anim_root);
		foreach (GameObject e in m_effect)
		{
			Object.Destroy(e);
		}
	}
}

} // end of Gacha
