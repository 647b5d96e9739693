/*
 * Maps each Scene value to the settings for changing to it: the scene name, a SceneManager.Type,
 * and flags for user data, stacking, a loading screen and fades. GetSceneChangeParam builds a new
 * ChangeSceneParam on each call and returns null for any Scene value without a case.
 */
using System;
using System.Collections.Generic;

// for ScenePool
public class ChangeSceneParam
{
	/// <summary>
	/// Name of the target scene. It can differ from the Scene enum member; for example,
	/// second_hard_map maps to "hard_second_map".
	/// </summary>
	public string scene;
	public SceneManager.Type type;

	public bool user_data;
	public bool stack;
	public bool use_loading;
	public bool fadein;
	public bool fadeout;

	/// <summary>
	/// Extra key/value arguments. Because the constructor takes them as params, a call that passes
	/// none stores an empty array, not null.
	/// </summary>
	public KeyValuePair<string, object>[] args;

	/// <summary>
	/// fadein and fadeout default to true, and every case in SceneUtil passes true for both.
	/// </summary>
	public ChangeSceneParam(string scene, SceneManager.Type type, bool user_data, bool stack, bool use_loading, bool fadein = true, bool fadeout = true, params KeyValuePair<string, object>[] args)
	{
		this.scene = scene;
		this.type = type;
		this.user_data = user_data;
		this.stack = stack;
		this.use_loading = use_loading;
		this.fadein = fadein;
		this.fadeout = fadeout;
		this.args = args;
	}
}

public class SceneUtil
{
	public static ChangeSceneParam GetSceneChangeParam(Scene scene)
	{
		// Every case uses SceneManager.Type.Object. stack is false only for opening. use_loading
		// is true only for map, hard_map and the two conquest battle scenes. user_data is true for
		// map, the second, third and hard variants, sim, travel_map, chest_map, vortex_map and the
		// conquest scenes, and false for the rest, including expedition_map, event_map and
		// glory_map.
		switch (scene)
		{
			case Scene.compose:
				// Only compose passes scene arguments: the paths from ComposeAssets.GetPaths().
				return new ChangeSceneParam("compose", SceneManager.Type.Object, false, true, false, true, true, ComposeAssets.GetPaths());
			case Scene.expedition_map:
				return new ChangeSceneParam("expedition_map", SceneManager.Type.Object, false, true, false, true, true);
			case Scene.event_map:
				return new ChangeSceneParam("event_map", SceneManager.Type.Object, false, true, false, true, true);
			case Scene.gacha:
				return new ChangeSceneParam("gacha", SceneManager.Type.Object, false, true, false, true, true);
			case Scene.map:
				return new ChangeSceneParam("map", SceneManager.Type.Object, true, true, true, true, true);
			case Scene.second_map:
				return new ChangeSceneParam("second_map", SceneManager.Type.Object, true, true, false, true, true);
			case Scene.second_hard_map:
				// The enum and scene names differ here and for third_hard_map, because the scene
				// string puts "hard" first.
				return new ChangeSceneParam("hard_second_map", SceneManager.Type.Object, true, true, false, true, true);
			case Scene.hard_map:
				return new ChangeSceneParam("hard_map", SceneManager.Type.Object, true, true, true, true, true);
			case Scene.scout:
				return new ChangeSceneParam("scout", SceneManager.Type.Object, false, true, false, true, true);
			case Scene.sim:
				return new ChangeSceneParam("sim", SceneManager.Type.Object, true, true, false, true, true);
			case Scene.opening:
				return new ChangeSceneParam("opening", SceneManager.Type.Object, false, false, false, true, true);
			case Scene.travel_map:
				return new ChangeSceneParam("travel_map", SceneManager.Type.Object, true, true, false, true, true);
			case Scene.chest_map:
				return new ChangeSceneParam("chest_map", SceneManager.Type.Object, true, true, false, true, true);
			case Scene.guild:
				return new ChangeSceneParam("guild", SceneManager.Type.Object, false, true, false, true, true);
			case Scene.vortex_map:
				return new ChangeSceneParam("vortex_map", SceneManager.Type.Object, true, true, false, true, true);
			case Scene.dockyard:
				return new ChangeSceneParam("dockyard", SceneManager.Type.Object, false, true, false, true, true);
			case Scene.glory_map:
				return new ChangeSceneParam("glory_map", SceneManager.Type.Object, false, true, false, true, true);
			case Scene.raid:
				return new ChangeSceneParam("raid", SceneManager.Type.Object, false, true, false, true, true);
			case Scene.dojo:
				return new ChangeSceneParam("dojo", SceneManager.Type.Object, false, true, false, true, true);
			case Scene.tower:
				return new ChangeSceneParam("tower", SceneManager.Type.Object, false, true, false, true, true);
			case Scene.exchange_store:
				return new ChangeSceneParam("exchange_store", SceneManager.Type.Object, false, true, false, true, true);
			case Scene.sell_heroes:
				return new ChangeSceneParam("sell_heroes", SceneManager.Type.Object, false, true, false, true, true);
			case Scene.third_map:
				return new ChangeSceneParam("third_map", SceneManager.Type.Object, true, true, false, true, true);
			case Scene.third_hard_map:
				return new ChangeSceneParam("hard_third_map", SceneManager.Type.Object, true, true, false, true, true);
			case Scene.conquest_battles_attack:
				// The conquest scene names add a "_map" suffix that the enum names lack.
				return new ChangeSceneParam("conquest_battles_attack_map", SceneManager.Type.Object, true, true, true, true, true);
			case Scene.conquest_battles_defense:
				return new ChangeSceneParam("conquest_battles_defense_map", SceneManager.Type.Object, true, true, true, true, true);
			case Scene.shipyard:
				return new ChangeSceneParam("shipyard", SceneManager.Type.Object, false, true, false, true, true);
			case Scene.ship_exchange_store:
				return new ChangeSceneParam("ship_exchange_store", SceneManager.Type.Object, false, true, false, true, true);
		}
		// Reached for any Scene value not listed above, so callers get null rather than a default
		// setting.
		return null;
	}
}
