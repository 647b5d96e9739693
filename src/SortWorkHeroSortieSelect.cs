/*
 * Sorts heroes for a chosen ship. SetShipColor stores the ship's base-data color, and heroes of
 * that same color then come first, unless the stored color is 4. For that color, and between
 * heroes that both match or both differ, SortWorkHero decides.
 */
using UnityEngine;

public class SortWorkHeroSortieSelect : SortWorkHero {
    public SortWorkHeroSortieSelect(UIGrid grid) : base(grid) {
    }

	private int m_ship_color;
	public void SetShipColor(SvShipAllData ship) {
		m_ship_color = BaseDataManager.GetBaseData().shipList[ship.ship_id].color;
	}

    protected override int CompareFunc(Transform a, Transform b) {
		if(m_ship_color != 4) {
			// 黒船以外は、艦の色と同じ色の乗組員がまずはソート対象
			SvUserHeroData ha = GetUserHeroData(a);
			SvUserHeroData hb = GetUserHeroData(b);

			int aCondition = (BaseDataManager.GetBaseData().heroList[ha.hero_id].color == m_ship_color) ? 1 : 0;
			int bCondition = (BaseDataManager.GetBaseData().heroList[hb.hero_id].color == m_ship_color) ? 1 : 0;

			if (aCondition != bCondition) {
				return bCondition - aCondition;
			}
		}
		return base.CompareFunc(a, b);
    }
}
