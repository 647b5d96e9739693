/*
 * Replays a batch of guild-battle attack logs on the map as an animation, then leaves each
 * location showing its current state. SetUpdateDatas stores the logs and must run before
 * Initialize. Initialize groups the logs by defended location, wraps each location in a
 * GvgLocationUpdateWork and rolls its displayed treasure and ship counts back to before those
 * attacks. StartPlay then runs a coroutine that visits each location with logs in list order,
 * moves an attacker icon to each target and steps the counts forward again as attacks land.
 * StopPlay, or the end of the coroutine, restores the camera and destroys the spawned effects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class GvgMapUpdatePlayer : SingletonBase<GvgMapUpdatePlayer> {


    /// <summary>
    /// Per-location replay state: it holds the location's logs and its own copy of the treasure and
    /// ship counts, which Revert rewinds and the Add methods move forward during the replay,
    /// pushing each change to the location's symbol.
    /// </summary>
    private class GvgLocationUpdateWork {

        private GvGLocationWork work;
        private GvgAttackLogWork[] diff_log;

        /// <summary>
        /// Display counts owned by this object; they are only valid after Revert has copied them
        /// from the location data.
        /// </summary>
        private int location_point_max;
        private int location_point_robbed;
        private int ship_num;

        /// <summary>
        /// Logs are sorted by attack_id so Revert and the replay both walk them in ascending attack
        /// order; OrderBy builds a new array and leaves the caller's array in its order.
        /// </summary>
        public GvgLocationUpdateWork(GvGLocationWork after , GvgAttackLogWork[] revert_logs) {
            work = after;
            diff_log = revert_logs.OrderBy(i => i.attack_id).ToArray();
        }

        public Vector3 LocationPosition { get { return work.Symbol.transform.position; } }
        public Transform LocationTransform { get { return work.Symbol.transform; } }
        public int ShipMaxNum { get { return work.LocationData.ship_max; } }
        public GvgAttackLogWork[] DiffLogs { get { return diff_log; } }

        /// <summary>
        /// Rewinds the symbol to its state before the logs by starting from the location's current
        /// data and undoing each log. Example: point_robbed 3 with logs taking 1 and 2 points gives
        /// 0 robbed; ShipLeftNum 1 with one successful log against defender 7 gives 2 ships, and
        /// that round's icon is set alive again.
        /// </summary>
        public void Revert() {

            location_point_max = work.LocationData.point_max;
            location_point_robbed = work.LocationData.point_robbed;
            ship_num = work.ShipLeftNum;

            foreach (var log in diff_log) {

                // Every log gives back the points it took, whether it hit the treasure or a ship.
                location_point_robbed -= log.get_point;

                // Logs without a positive defender id, such as treasure attacks marked with
                // GVG_TREASURE_USER_ID, add no ship back.
                if (log.defense_user_id <= 0) {
                    continue;
                }

                // is_succeeded is used as a count here, so a successful log (1) restores one ship
                // and a failed one (0) restores none.
                ship_num += log.is_succeeded;

                if (log.is_succeeded == 1) {
                    GvGShipIcon icon = GetShipIcon(log.round_id);
                    if (icon != null) {
                        icon.SetAlive();
                    }
                }
            }

            // Clamps to zero so a negative sum never reaches the ship display.
            ship_num = Mathf.Max(0, ship_num);

            // Passes false, the opposite of the true that DestroyLocation passes once the location
            // falls during the replay.
            work.Symbol.SetLocationTexture(false);
            work.Symbol.Tresures.SetIcons(location_point_max, location_point_robbed);
            work.Symbol.SetShipNum(ship_num);
        }

        /// <summary>
        /// Maps a 1-based round_id onto the ship icons sorted by Order: with three icons, round 1
        /// is the lowest Order and round 3 the highest, while 0, negatives or 4 return null, which
        /// callers must handle.
        /// </summary>
        public GvGShipIcon GetShipIcon(int round_id) {
            if (work.ShipIcon.Count < round_id || round_id <= 0) {
                return null;
            }

            return work.ShipIcon.OrderBy(i => i.Order).ElementAt(round_id - 1);
        }


        /// <summary>
        /// The running count always moves, but the treasure row is redrawn only while points are
        /// shown.
        /// </summary>
        public void AddPointRobbed(int add) {
            location_point_robbed += add;
            if ( !work.Symbol.Tresures.IsHide ) {
                work.Symbol.Tresures.SetIcons(location_point_max, location_point_robbed);
            }
        }

        /// <summary>
        /// Refuses a change that would go below zero and leaves count and display as they were;
        /// with 0 ships, AddShipNum(-1) does nothing.
        /// </summary>
        public void AddShipNum(int num) {
            if (ship_num + num < 0) {
                return;
            }

            ship_num += num;
            work.Symbol.SetShipNum(ship_num);
        }

        /// <summary>
        /// Called from _LocationAttack after a successful treasure attack.
        /// </summary>
        public void DestroyLocation() {
            work.Symbol.SetLocationTexture(true);
        }
    }

    /// <summary>
    /// defense_user_id value that marks a log as an attack on the location's treasure rather than
    /// on a defending ship; _StartPlay routes such logs to _LocationAttack.
    /// </summary>
    const int GVG_TREASURE_USER_ID = -100;

    GvgAttackLogWork[] update_logs;

    GvGMapCamera camera;

    /// <summary>
    /// Filled by Initialize in the order of the locations list, which is the order the replay
    /// visits them; when empty, StartPlay does nothing.
    /// </summary>
    List<GvgLocationUpdateWork> location_update_work = new List<GvgLocationUpdateWork>();

    /// <summary>
    /// The attacker stops 0.25 units left of its target so it does not cover the icon it strikes.
    /// </summary>
    private readonly Vector3 icon_offset = Vector3.left * 0.25f;

    // prefabs
    Object eff_prefab_destroy;
    Object eff_prefab_attacking;
    Object eff_prefab_death;
    Object attacker_prefab;
    Object treasure_prefab;

    /// <summary>
    /// Effects spawned during a replay are collected here so the end of _StartPlay and StopPlay can
    /// destroy them together.
    /// </summary>
    List<GameObject> effects = new List<GameObject>();

    // playing.
    bool is_playing;
    public bool IsPlaying {
        get {
            return is_playing;
        }
    }


    /// <summary>
    /// Caches the main camera's GvGMapCamera, used for every camera move and for the attacker's
    /// spawn point, and loads the prefabs once so the replay only instantiates them.
    /// </summary>
    protected override void OnSingletonAwake() {

        camera = Camera.main.gameObject.GetComponent<GvGMapCamera>();
        camera.m_camera_distanse = 0f;

        attacker_prefab = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/GvG/gvg_replay_attacker.prefab");
        treasure_prefab = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/GvG/gvg_replay_treasure.prefab");
        eff_prefab_destroy = ResourceLoader.Load("Assets/Download/Prefabs/Effects/eff_gvg_destroy.prefab");
        eff_prefab_attacking = ResourceLoader.Load("Assets/Download/Prefabs/Effects/eff_gvg_attacking.prefab");
        eff_prefab_death = ResourceLoader.Load("Assets/Download/Prefabs/Effects/eff_gvg_death.prefab");

        base.OnSingletonAwake();
    }

    protected override void OnSingletonDestroy() {
        base.OnSingletonDestroy();
    }


    public void SetUpdateDatas(GvgAttackLogWork[] updates) {
        update_logs = updates;
    }

    /// <summary>
    /// Clears earlier work first, so a second call rebuilds the state. Locations without logs still
    /// get an entry with an empty DiffLogs, which the replay skips; with no stored logs the list
    /// stays empty.
    /// </summary>
    public void Initialize(List<GvGLocationWork> locations) {

        location_update_work.Clear();

        if (update_logs != null && update_logs.Length > 0) {
            foreach (var location in locations) {

                // A log belongs to the location whose id matches its defense_location_id; logs
                // that match no location are never replayed.
                GvgAttackLogWork[] revert_logs = update_logs.Where(i => i.defense_location_id == location.LocationId).ToArray();
                GvgLocationUpdateWork udpate_work = new GvgLocationUpdateWork(location, revert_logs);

                udpate_work.Revert();

                location_update_work.Add(udpate_work);
            }
        }

    }

    Vector3 camera_default_pos;
    float camera_default_orth;
    /// <summary>
    /// The camera pose is saved before the coroutine starts so StopPlay can return to it even if it
    /// is called during the opening animation.
    /// </summary>
    public void StartPlay () {
		if (0 < location_update_work.Count) {

			camera_default_pos = camera.transform.position;
			camera_default_orth = camera.m_camera.orthographicSize;

			StartCoroutine(_StartPlay());
		}
	}

    GvgAttackerIcon attacker;
    GameObject replay_begin = null;
    /// <summary>
    /// is_playing stays true from the first frame until the cleanup at the end or StopPlay, so
    /// callers can poll IsPlaying.
    /// </summary>
    IEnumerator _StartPlay () {

        SeManager.PlayJingle("DRM_05", false);

        is_playing = true;

        replay_begin = UIManager.Create("Assets/Resources/Prefabs/Interfaces/GvG/gvg_replay_begin.prefab",
                                        PANEL_TYPE.UI_MAIN,
                                        UIAnchor.Side.Center,
                                        null);
        Animation anim = replay_begin.GetComponent<Animation>();
        anim.Play();
        SeManager.PlaySE("BTL_26");

        while (anim.isPlaying) {
            yield return null;
        }

        UIManager.DestroyUIObject(replay_begin);
        replay_begin = null;

        camera_default_pos = camera.transform.position;
        camera_default_orth = camera.m_camera.orthographicSize;

        foreach (var location_wk in location_update_work) {

            if ( !is_playing ) {
                break;
            }

            if (location_wk.DiffLogs.Length == 0) {
                continue;
            }

            // The coroutine waits the same 0.5 seconds as the camera move, so the attacks start
            // only after the camera has arrived.
            const float move_sec = 0.5f;
            camera.MoveHorizontal(location_wk.LocationPosition, 1f, move_sec);
            yield return new WaitForSeconds(move_sec);

            
            foreach (var log in location_wk.DiffLogs) {

                // One attacker icon is reused across consecutive logs by the same user; a
                // different user replaces it, and InstantiateAttacker builds the new icon from
                // that log.
                if (attacker != null && attacker.UserId != log.attacker_user_id) {
                    Destroy(attacker.gameObject);
                    attacker = null;
                }

                if (attacker == null) {
                    attacker = InstantiateAttacker(log);
                }
                
                // Treasure logs play the location attack, which also shows the points taken; all
                // other logs target the ship icon for the log's round.
                if ( log.defense_user_id == GVG_TREASURE_USER_ID ) {
                    yield return StartCoroutine(_LocationAttack(location_wk, log, attacker, log.is_succeeded == 1));
                } else {
                    // May be null if round_id has no icon; then the ship attack is not animated.
                    GvGShipIcon target_ship = location_wk.GetShipIcon(log.round_id);
					if (target_ship != null) {
						yield return StartCoroutine(_ShipAttack(location_wk, target_ship, attacker, log.is_succeeded == 1));
					} else if (log.is_succeeded == 1 && log.defense_user_id > 0) {
						location_wk.AddShipNum(-1);
					}
                }

                // A failed attack ends with the attacker's death: the effect is placed at the
                // attacker, and the icon is destroyed and cleared so the next log spawns a new
                // one.
                if (log.is_succeeded == 0) {
                    _DeathEffect(attacker.transform);
                    Destroy(attacker.gameObject);
                    attacker = null;
                    yield return new WaitForSeconds(0.1f);
                }
            }

            yield return new WaitForSeconds(0.8f);

            if (attacker != null) {
                Destroy(attacker.gameObject);
            }
        }

        // reset.
        camera.MoveHorizontal(camera_default_pos, camera.transform.rotation , camera_default_orth, 0.5f, UITweener.Method.EaseOut);
        // Every collected effect, including the stopped attack effects, is destroyed once the last
        // location is done.
        foreach (var eff in effects) {
            Destroy(eff.gameObject);
        }

        is_playing = false;
        SeManager.StopSE();
    }

    public void StopPlay() {

        // Stops _StartPlay and every nested coroutine started on this object, then does the same
        // cleanup as the end of _StartPlay, plus the attacker and the opening UI that a finished
        // replay has already removed.
        StopAllCoroutines();

        camera.MoveHorizontal(camera_default_pos, camera.transform.rotation , camera_default_orth, 0.5f, UITweener.Method.EaseOut);
        foreach (var eff in effects) {
            Destroy(eff.gameObject);
        }

        if (attacker != null) {
            Destroy(attacker.gameObject);
        }

        if (replay_begin != null) {
            UIManager.DestroyUIObject(replay_begin);
        }
        
        is_playing = false;
        SeManager.StopSE();
    }

    /// <summary>
    /// Creates the attacker as a child of this object at the world point the camera gives for the
    /// screen's left side, so each new attacker enters from the left edge.
    /// </summary>
    GvgAttackerIcon InstantiateAttacker(GvgAttackLogWork log) {

        Transform anchor = UIManager.GetAnchorTransform(PANEL_TYPE.UI_MAIN, UIAnchor.Side.Left);

        var atk = ((GameObject)Instantiate(attacker_prefab)).GetComponent<GvgAttackerIcon>();
        atk.transform.parent = transform;
        atk.transform.localScale = Vector3.one;
        atk.transform.position = camera.GetWorldPostion(UIAnchor.Side.Left);
        atk.BuildIcon(log);
        
        return atk;
    }

    /// <summary>
    /// Animates one attack on a ship: the attacker moves beside the icon and the attack effect
    /// plays for about 0.25 seconds; on success, a destroy effect and the defeated icon follow,
    /// with one ship taken off the count about 0.4 seconds later.
    /// </summary>
    IEnumerator _ShipAttack(GvgMapUpdatePlayer.GvgLocationUpdateWork location_wk, GvGShipIcon icon, GvgAttackerIcon attacker, bool is_success) {
        yield return StartCoroutine(attacker.MoveTo(icon.transform.position + icon_offset));

        attacker.Attack();

        yield return StartCoroutine(_AttackEffetct(icon.transform));

        attacker.Stop();

        if (is_success) {

            yield return new WaitForSeconds(0.1f);

            GameObject eff_destroy = (GameObject)Instantiate(eff_prefab_destroy);
            eff_destroy.transform.parent = icon.transform;
            eff_destroy.transform.localPosition = Vector3.zero;
            eff_destroy.transform.localScale = Vector3.one;

            effects.Add(eff_destroy);

            icon.SetDefeated();
            SeManager.PlaySE("BTL_15");
            yield return new WaitForSeconds(0.3f);
            
            location_wk.AddShipNum(-1);
        }
    }

    /// <summary>
    /// Animates an attack on the location itself. Taken points are shown first, even when the
    /// attack then fails; on success the destroy effect, DestroyLocation and the attacker's jump
    /// follow.
    /// </summary>
    IEnumerator _LocationAttack(GvgLocationUpdateWork location_wk, GvgAttackLogWork log, GvgAttackerIcon attacker, bool is_success) {

        yield return StartCoroutine(attacker.MoveTo(location_wk.LocationPosition + icon_offset));

        attacker.Attack();

        yield return StartCoroutine(_AttackEffetct(location_wk.LocationTransform));

        attacker.Stop();

        if (log.get_point > 0) {
            yield return StartCoroutine(_PointGet(location_wk, log));
        }

        if (is_success) {

            yield return new WaitForSeconds(0.5f);
            SeManager.PlaySE("BTL_16");

            GameObject eff_destroy = (GameObject)Instantiate(eff_prefab_destroy);
            eff_destroy.transform.parent = location_wk.LocationTransform;
            eff_destroy.transform.localPosition = Vector3.zero;
            eff_destroy.transform.localScale = Vector3.one;
			
            effects.Add(eff_destroy);
            
            location_wk.DestroyLocation();
			yield return new WaitForSeconds(0.3f);
			attacker.Jump();

        }
    }


    /// <summary>
    /// Spawns one treasure object under the location for each point, every 0.2 seconds, and moves
    /// the robbed count by one each time so the row dims icon by icon; 3 points take 0.6 seconds.
    /// </summary>
    IEnumerator _PointGet(GvgLocationUpdateWork location_wk, GvgAttackLogWork log) {
        int get_num = log.get_point;
        for (int i = 0; i < get_num; i++) {
            yield return new WaitForSeconds(0.2f);
            SeManager.PlaySE("BTL_29_a");

            GameObject go = (GameObject)Instantiate(treasure_prefab);
            go.transform.parent = location_wk.LocationTransform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.transform.localRotation = Quaternion.identity;
            
            location_wk.AddPointRobbed(1);
        }
    }

    /// <summary>
    /// The death effect is parented to this object, not to the attacker, so it survives the
    /// attacker being destroyed right afterwards; it only copies the attacker's world position.
    /// </summary>
    void _DeathEffect(Transform parent) {
        GameObject eff_death = (GameObject)Instantiate(eff_prefab_death);
        eff_death.transform.parent = transform;
        eff_death.transform.position = parent.transform.position;
        eff_death.transform.localScale = Vector3.one;

        effects.Add(eff_death);
    }

    /// <summary>
    /// Plays a hit on the target: an attacking effect parented to it, two attack sounds 0.05
    /// seconds apart, and after a further 0.2 seconds its particle systems stop emitting, while the
    /// object stays in effects until cleanup.
    /// </summary>
    IEnumerator _AttackEffetct(Transform parent) {

        GameObject eff_attacking = (GameObject)Instantiate(eff_prefab_attacking);
        eff_attacking.transform.parent = parent;
        eff_attacking.transform.localPosition = Vector3.zero;
        eff_attacking.transform.localScale = Vector3.one;
        effects.Add(eff_attacking);

        RandomPlay_AtkSe();
        yield return new WaitForSeconds(0.05f);
        RandomPlay_AtkSe();

        yield return new WaitForSeconds(0.2f);

        var particles = eff_attacking.GetComponentsInChildren<ParticleSystem>();
        foreach (var particle in particles) {
			particle.Stop();
		}
	}

	/// <summary>
	/// Random.Range with int bounds excludes the upper bound, so result is 0 or 1 and each sound
	/// has an even chance.
	/// </summary>
	void RandomPlay_AtkSe() {
		int result = UnityEngine.Random.Range(0, 2);
		if (result == 1) {
			SeManager.PlaySE("BTL_32");
		} else {
			SeManager.PlaySE("BTL_49");
		}
	}

}
