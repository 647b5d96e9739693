/*
 * Puts icons carrying an ItemIcon before hero icons, ordering items by category and then id, both
 * ascending. When neither icon has an ItemIcon, the SortWorkHero ordering applies, including its
 * unselectable and color rules.
 */
using UnityEngine;

public class SortWorkHeroCompose : SortWorkHero {
    public SortWorkHeroCompose(UIGrid grid) : base(grid) {
    }

    protected override int CompareFunc(Transform a, Transform b) {
        ItemIcon ia = a.GetComponent<ItemIcon>();
        ItemIcon ib = b.GetComponent<ItemIcon>();
        if (ia && ib) {
            if (ia.SvData.category == ib.SvData.category) {
                 return (ia.SvData.id - ib.SvData.id);
            } else {
                return (ia.SvData.category - ib.SvData.category); // 千片<万片
            }
        } else {
            if (ia && !ib) {
                return -1;
            } else if (!ia && ib) {
                return 1;
            }
        }
        return base.CompareFunc(a, b);
    }
}
