/*
 * Removes the fog over a map object, either at once or by enabling its tweens.
 */
using System;
using UnityEngine;

public class MapSavageEffect : MapObjectEffectBase {
	public Transform m_fog_root;

	public override void EnableObject (bool instant,Action callback){
		if(instant) {
			m_fog_root.gameObject.SetActive(false);
			if(callback != null) {
				callback();
			}
		} else {
			bool bFirst = true;
			// Only the first tweener gets the finish handler, so the callback and the treasure
			// switch run once. With no tweeners, neither runs.
			foreach (UITweener tween in m_fog_root.GetComponentsInChildren<UITweener>()) {
				tween.enabled = true;
				if(bFirst) {
					tween.onFinished.Add (new EventDelegate(delegate  {
						if(callback != null) {
							callback();
						}
						SingletonBase<MapMain>.Instance.m_map_func.SetTreasure(true);
					}));
					bFirst = false;
				}
			}
		}

	}
	/// <summary>
	/// Treasure is turned off whenever this object is disabled.
	/// </summary>
	void OnDisable() {
		SingletonBase<MapMain>.Instance.m_map_func.SetTreasure(false);
	}
}
