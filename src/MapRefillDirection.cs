/*
 * Plays the map's hub reward sequence through a single shared instance. StartDirection launches a
 * skip watcher and the sequence on MapMain, then yields until the sequence clears is_playing. A
 * tap sets is_skip, which shortens later delays, and the flag stays set until FoldSkipFlag clears
 * it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MapRefillDirection {

	private bool is_playing = false;
	private bool is_skip = false;

	private MapRefillDirection() {
		
	}

	private	static MapRefillDirection s_instance = new MapRefillDirection ();

	public	static MapRefillDirection	Instance {
		get {
			return	s_instance;
		}
	}

	public void FoldSkipFlag() {
		is_skip = false;
	}

	/// <summary>
	/// Each delay is read when its wait starts, so a tap in mid-sequence shortens only the waits
	/// that follow.
	/// </summary>
	private float HubDelay {
		get { return is_skip ? 0.02f : 0.07f; }
	}
	private float CamMoveDuration  {
		get { return is_skip ? 0.08f : 0.2f; }
	}
	private float BossDelay {
		get { return is_skip ? 0.04f : 0.2f; }
	}

	public IEnumerator StartDirection(MapArea area, int[] clear_ids) {
		if(SingletonBase<MapMain>.Instance == null) {
			yield break;
		}

		is_playing = true;

		SingletonBase<MapMain>.Instance.StartCoroutine (ProcessSkip ());
		SingletonBase<MapMain>.Instance.StartCoroutine (ProcessDirection (area, clear_ids));

		while (is_playing) {
			yield return null;
		}
	}

	/// <summary>
	/// Stops watching after the first tap or when the sequence ends.
	/// </summary>
	private IEnumerator ProcessSkip() {
		while(is_playing) {
			if(is_skip == false) {
				if(Input.GetMouseButtonUp(0)) {
					is_skip = true;
					break;
				}
			} else {
				break;
			}
			yield return null;
		}
	}

	private IEnumerator ProcessDirection(MapArea area, int[] clear_ids) {

		GameObject object_root = SingletonBase<MapMain>.Instance.m_map_func.m_map_object_root[0];

		Vector3 cam_position = Vector3.zero;
		int hub_num = 0;

		// clear_ids is read up to its first negative entry. The camera moves to the average
		// position of those hubs, so hubs at x=2 and x=6 give x=4.
		for(int i = 0; i < clear_ids.Length; i++) {
			if(clear_ids[i] < 0) {
				break;
			}
			MapHub hub = area.GetHubFromID(clear_ids[i]);
			cam_position += hub.m_gameobject_3d.transform.position;
			hub_num++;
		}

		cam_position /= (float)hub_num;

		SingletonBase<MapMain>.Instance.m_map_camera.MoveHorizontal(cam_position, SingletonBase<MapMain>.Instance.m_map_camera.transform.rotation, SingletonBase<MapMain>.Instance.m_map_camera.m_camera.orthographicSize, CamMoveDuration, UITweener.Method.EaseOut);

		yield return new WaitForSeconds(CamMoveDuration);
		
		for(int i = 0; i < clear_ids.Length; i++) {
			if(clear_ids[i] < 0) {
				break;
			}
			MapHub hub = area.GetHubFromID(clear_ids[i]);
			// Treasure hubs open their treasure icon, and other hubs play the reward animation on
			// their 2D glory component. Each hub is followed by a sound and the hub delay.
			if(MapHub.IsTreasure(hub.GetHubType())) {
				hub.TresureIconOpen();
			} else {
				hub.m_gameobject_2d.GetComponent<MapHubGlory>().PlayRewardGetAnimation();
			}
			SeManager.PlaySE("BTL_29");
			
			yield return new WaitForSeconds(HubDelay);
		}

		yield return new WaitForSeconds(BossDelay);

		is_playing = false;
	}
}
