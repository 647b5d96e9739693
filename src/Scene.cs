/// <summary>
/// Scene values numbered from 0 in declaration order, with None at 0 and ship_exchange_store at 29,
/// so inserting a value shifts every later number.
/// </summary>
public enum Scene
{
	None,
	compose,
	event_map,
	expedition_map,
	gacha,
	map,
	scout,
	sim,
	opening,
	hard_map,
	travel_map,
	chest_map,
	second_map,
	second_hard_map,
	guild,
	vortex_map,
	dockyard,
	glory_map,
	raid,
	dojo,
	tower,
	exchange_store,
	sell_heroes,
	third_map,
	third_hard_map,
	conquest_battles_attack,
	conquest_battles_defense,
	gvg,
	shipyard,
	ship_exchange_store
}
