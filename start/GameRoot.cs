// The host's part: what the first Unity scene holds. It creates the root objects with the game's own
// components, sets the values the scene file would set on them, and puts in the boot scene's root
// (BootMain), which SceneManager would load from a prefab that is not here.
using System.Reflection;
using UnityEngine;

public static class GameRoot
{
	/// <summary>Creates the first scene's root objects.</summary>
	public static void Create()
	{
		GameObject root = new GameObject("root");

		// The scene manager: its boot scene and the parent of additive scenes are set in the scene file.
		GameObject additive = new GameObject("additive_scene");
		additive.transform.parent = root.transform;
		GameObject scene_manager = Add<SceneManager>(root);
		Set(scene_manager.GetComponent<SceneManager>(), "m_BootScene", new SceneManager.Scene("boot", SceneManager.Type.Object, false));
		Set(scene_manager.GetComponent<SceneManager>(), "m_AdditiveSceneObject", additive);

		// The network: ServerWebAccessInitializer makes the request facade and one access manager per server type.
		Add<ServerWebAccessInitializer>(root);

		// The persistent managers the game's code uses without creating them.
		Add<StaticManager>(root);
		Add<GameWork>(root);
		Add<SystemRoot>(root);
		Add<AssetBundleData>(root);
		Add<AssetBundleDownload>(root);
		Add<AssetBundleLoad>(root);
		Add<AssetBundleManager>(root);
		Add<UIManager>(root);
		// Fade draws with the sprite and blocks taps with the collider on its own object; Loading's
		// background, collider and widgets are scene values.
		GameObject fade = new GameObject("Fade");
		fade.transform.parent = root.transform;
		fade.AddComponent<UISprite>();
		fade.AddComponent<BoxCollider>();
		fade.AddComponent<Fade>();
		GameObject loading = new GameObject("Loading");
		loading.transform.parent = root.transform;
		UITexture loading_bg = loading.AddComponent<UITexture>();
		Loading loading_component = loading.AddComponent<Loading>();
		loading_component.m_bg = loading_bg;
		loading_component.m_Collider = loading.AddComponent<BoxCollider>();
		loading_component.m_widgets = new UIWidget[0];
		Add<TutorialManager>(root);
		Add<DramaDataManager>(root);
		Add<DialogInsertionManager>(root);
		Add<ChatManager>(root);
		Add<ChatViewController>(root);
		Add<InAppPurchaseControlJack>(root);
		Add<NoahHandler>(root);
		Add<GooglePlayGameServiceUtil>(root);
		Add<AtomManagerJack>(root);
		GameObject debug = Add<DebugManager>(root);
		debug.AddComponent<DebugLogView>();
		debug.AddComponent<DebugTutorial>();
	}

	/// <summary>
	/// The boot scene's root object, as SceneManager.Load would place it from the scene prefab
	/// "Prefabs/Scenes/boot" (not here): BootMain under the scene manager.
	/// </summary>
	public static void Boot()
	{
		GameObject boot = new GameObject("boot");
		boot.transform.parent = SingletonBase<SceneManager>.Instance.transform;
		boot.AddComponent<BootMain>();
	}

	static GameObject Add<T>(GameObject root) where T : Component
	{
		GameObject go = new GameObject(typeof(T).Name);
		go.transform.parent = root.transform;
		go.AddComponent<T>();
		return go;
	}

	static void Set(object target, string field, object value)
	{
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
	}
}
