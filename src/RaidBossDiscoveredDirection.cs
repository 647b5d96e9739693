/*
 * A dialog that plays the boss-discovered presentation. Open creates the dialog inside a named UI
 * group and starts Play. Play sets the boss texture and name, starts the animation and two timed
 * sound effects, then waits each frame until a button handler clears is_open. The raid button
 * notifies eventChangedScene subscribers and changes scene. The close and replay buttons act only
 * after the animation has finished; they clear the whole group and reset the map state with true
 * or false respectively.
 */
using System.Collections;
using UnityEngine;

public class RaidBossDiscoveredDirection : WindowSystem
{
    /// <summary>
    /// The same name brackets creation in Create and is passed to ClearGroup by the close and
    /// replay handlers, so these must stay equal.
    /// </summary>
    private const string UI_GROUP_NAME = "raid_boss_discoverd_direction";
    [SerializeField] private AsyncTexture m_boss_texture;
    [SerializeField] private UILabel m_boss_name;
    [SerializeField] private UIButton m_button_raid;
    [SerializeField] private UIButton m_button_close;
    [SerializeField] private UIButton m_button_replay;
    [SerializeField] private Animation m_animation;
    /// <summary>
    /// Keeps Play's loop alive; each button handler sets it to false.
    /// </summary>
    private bool is_open;
    SvRaidBoss m_boss;
    public event System.Action eventChangedScene; 
    public static RaidBossDiscoveredDirection Create()
    {
        // Begin/EndGroup bracket the creation so the prefab instance belongs to the group that
        // ClearGroup later destroys.
        UIManager.BeginGroup(UI_GROUP_NAME);
        GameObject gobj = UIManager.Create("Assets/Resources/Prefabs/Interfaces/Raid/raid_boss_discovered_direction.prefab", PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center, null);
        RaidBossDiscoveredDirection inst = gobj.GetComponent<RaidBossDiscoveredDirection>();
        UIManager.EndGroup();
        return inst;
    }

    /// <summary>
    /// 生成して再生を始める (閉じるとグループごと破棄される)
    /// </summary>
    public static RaidBossDiscoveredDirection Open(SvRaidBoss boss)
    {
        RaidBossDiscoveredDirection inst = Create();
        // The coroutine runs on the new instance, so it stops if that instance is destroyed.
        inst.StartCoroutine(inst.Play(boss));
        return inst;
    }

    protected override void Awake()
    {
        base.Awake();

        m_boss_name.text = string.Empty;
        m_button_raid.onClick.Clear();
        m_button_close.onClick.Clear();


        EventDelegate.Add(m_button_raid.onClick, OnClickedRaid);
        EventDelegate.Add(m_button_close.onClick, OnClose);

        // Without replay, the replay button is hidden and the raid and close buttons each move 150
        // units left to take up the space.
        if(QuestUtil.IsReplayable())
        {
            m_button_replay.isEnabled = true;
            EventDelegate.Add(m_button_replay.onClick, OnClickReplay);
        }
        else
        {
            {
                var reposition = m_button_raid.transform.localPosition;
                m_button_raid.transform.localPosition = new Vector3(
                    reposition.x - 150f,
                    reposition.y,
                    reposition.z
                );
            }
            {
                var reposition = m_button_close.transform.localPosition;
                m_button_close.transform.localPosition = new Vector3(
                    reposition.x - 150f,
                    reposition.y,
                    reposition.z
                );
            }

            m_button_replay.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 再生
    /// </summary>
    public IEnumerator Play(SvRaidBoss boss)
    {
        is_open = true;
        m_boss = boss;
        m_boss_texture.SetTexture(Raid.Util.GetBossTexturePath(boss.eid));
        m_boss_name.text = string.Format(Localization.Get("RAID_DISCOVER_BOSS_NAME"), Raid.Util.GetBossName(boss.eid));
        m_animation.Play();
        StartCoroutine(PlaySE());
        // Yields one frame at a time until a handler sets is_open to false.
        while (is_open) {
            yield return null;
        }
    }
    private IEnumerator PlaySE()
    {
        //出現時のSE再生
        SeManager.PlaySE( "BTL_26");
        // The second sound starts 0.27 seconds after the first.
        yield return new WaitForSeconds(0.27f);
        SeManager.PlaySE( "BTL_34");
    }
    private void OnClickedRaid()
    {
        // Subscribers are notified before the scene change begins.
        if(eventChangedScene != null)
            eventChangedScene();
        is_open = false;

        Raid.ChangeSceneRaidMap();
    }

    private void OnClickReplay()
    {
        // Clicks are ignored while the presentation animation is still playing.
        if (!m_animation.isPlaying)
        {
            SeManager.PlaySelect();
            MapBase.OpenQuest();
            is_open = false;
            UIManager.ClearGroup(UI_GROUP_NAME);
            SingletonBase<MapMain>.Instance.m_map_func.SetNomalState(false);
        }
    }

    private void OnClose()
    {
        if (!m_animation.isPlaying)
        {
            SeManager.PlayCancel();
            is_open = false;
            UIManager.ClearGroup(UI_GROUP_NAME);
            SingletonBase<MapMain>.Instance.m_map_func.SetNomalState(true);
        }
    }
}
