/*
 * Answers which heroes and ships are already assigned in the player's GvG defense decks. Every
 * method walks UserDataManager.GvGDeckList, keyed by location id, where each entry holds decks
 * that have an index and slots, and null slots are skipped. The methods that take a location id
 * and index leave out the one deck matching both, so a deck being edited does not count against
 * itself. The ship lists leave out mother ships, and HashSet drops duplicate ids.
 */
using UnityEngine;
using System.Collections.Generic;

// Gvg util
public class GvGUtil
{
    // 指定location_id Gvg防衛艦にheroを設定しているか(自分防衛デッキのみ設定中の変更考慮)
    public static bool IsSetOtherGvgDeckHero(long hero_id, int location_id, int index)
    {
        // With no decks at all, no deck can hold the hero.
        if (UserDataManager.GvGDeckList.Count == 0)
        {
            return false;
        }

        foreach (var it in UserDataManager.GvGDeckList)
        {
            foreach (var dit in it.Value)
            {
                foreach (var sit in dit.Value.deck)
                {
                    // The check runs for each slot but depends only on the deck, so every slot of
                    // the matching deck is skipped. A deck with the same index at another location
                    // is still checked.
                    if (dit.Value.index == index && it.Key == location_id)
                    {
                        continue;
                    }

                    if (sit == null)
                    {
                        continue;
                    }

                    // Returns at the first slot holding the hero, so the result is true as soon as
                    // any other deck uses it.
                    if (sit.hero_id == hero_id)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    // GVG防衛艦にheroを設定しているか
    public static bool IsSetGvgDeckHero(long hero_id)
    {
        // Same walk as above with no deck excluded, so the deck being edited counts as well.
        if (UserDataManager.GvGDeckList.Count == 0)
        {
            return false;
        }

        foreach (var it in UserDataManager.GvGDeckList)
        {
            foreach (var dit in it.Value)
            {
                foreach (var sit in dit.Value.deck)
                {
                    if (sit == null)
                    {
                        continue;
                    }

                    if (sit.hero_id == hero_id)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    // 指定location_id Gvg防衛 母艦以下のship_idを地震のものじゃないlocation_idから取得する
    // 自分defense_deckを考慮する
    public static HashSet<long> OtherGvgDeckShipIdList(int location_id, int index)
    {
        HashSet<long> list = new HashSet<long>();
        if (UserDataManager.GvGDeckList.Count == 0)
        {
            return list;
        }

        foreach (var it in UserDataManager.GvGDeckList)
        {
            foreach (var dit in it.Value)
            {
                foreach (var sit in dit.Value.deck)
                {
                    if (dit.Value.index == index && it.Key == location_id)
                    {
                        continue;
                    }

                    if (sit == null)
                    {
                        continue;
                    }

                    // The slot's ship_id is a key into UserDataManager.Ships. IsMotherShip is
                    // asked about the ship_id stored on that record.
                    if (ShipUtil.IsMotherShip(UserDataManager.Ships[sit.ship_id].ship_id))
                    {
                        continue;
                    }

                    // Because this is a set, a ship placed in two decks is added once.
                    list.Add(sit.ship_id);
                }
            }
        }

        return list;
    }

    // 指定location_id Gvg防衛 母艦以下のhero_idを地震のものじゃないlocation_idから取得する
    // 自分defense_deckを考慮する
    public static HashSet<long> OtherGvgDeckHeroIdList(int location_id, int index)
    {
        HashSet<long> list = new HashSet<long>();
        if (UserDataManager.GvGDeckList.Count == 0)
        {
            return list;
        }

        foreach (var it in UserDataManager.GvGDeckList)
        {
            foreach (var dit in it.Value)
            {
                foreach (var sit in dit.Value.deck)
                {
                    if (dit.Value.index == index && it.Key == location_id)
                    {
                        continue;
                    }

                    if (sit == null)
                    {
                        continue;
                    }

                    // No mother-ship filter applies here: every hero id in a non-null slot of the
                    // other decks is added.
                    list.Add(sit.hero_id);
                }
            }
        }

        return list;
    }

    // GVG防衛 母艦以下のために使われているship_idを取得
    public static HashSet<long> GvgDeckShipIdList()
    {
        // When there are no decks, this returns a new empty set rather than null.
        HashSet<long> list = new HashSet<long>();
        if (UserDataManager.GvGDeckList.Count == 0)
        {
            return list;
        }

        foreach (var it in UserDataManager.GvGDeckList)
        {
            foreach (var dit in it.Value)
            {
                foreach (var sit in dit.Value.deck)
                {
                    if (sit == null)
                    {
                        continue;
                    }

                    if (ShipUtil.IsMotherShip(UserDataManager.Ships[sit.ship_id].ship_id))
                    {
                        continue;
                    }

                    list.Add(sit.ship_id);
                }
            }
        }

        return list;
    }

    // GVG防衛 母艦以下のために使われているhero_idを取得
    public static HashSet<long> GvgDeckHeroIdList()
    {
        HashSet<long> list = new HashSet<long>();
        if (UserDataManager.GvGDeckList.Count == 0)
        {
            return list;
        }

        foreach (var it in UserDataManager.GvGDeckList)
        {
            foreach (var dit in it.Value)
            {
                foreach (var sit in dit.Value.deck)
                {
                    if (sit == null)
                    {
                        continue;
                    }

                    list.Add(sit.hero_id);
                }
            }
        }

        return list;
    }
}
