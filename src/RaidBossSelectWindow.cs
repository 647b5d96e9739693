/*
 * A dialog that lists bosses as selectable cells. Create loads the prefab, fills it through Setup
 * and opens it. Clicking a cell opens the level-select window for that boss, and when that window
 * raises eventDecided this window closes. Closing destroys the window through OnClosed.
 */
using UnityEngine;

public class RaidBossSelectWindow : WindowContentBase
{
    [SerializeField] private GameObject m_cell_prefab;
    [SerializeField] private UIGrid m_grid;
    /// <summary>
    /// Kept so that the index reported by a cell maps back to its boss; cell indices are array
    /// positions.
    /// </summary>
    private SvRaidBoss[] m_enemies;

    public static RaidBossSelectWindow Create(SvRaidBoss[] enemies)
    {
        RaidBossSelectWindow window =
            WindowBase.Create<RaidBossSelectWindow>("Assets/Resources/Prefabs/Interfaces/Raid/raid_boss_select_window.prefab",
                                                    PANEL_TYPE.UI_DIALOG,
                                                    UIAnchor.Side.Center,
                                                    null);

        window.Setup(enemies);
        window.Open();
        return window;
    }

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void OnClosed()
    {
        base.OnClosed();
        DestroyWindow();
    }

    /// <summary>
    /// セットアップする
    /// </summary>
    public void Setup(SvRaidBoss[] enemies)
    {
        SetTitle(Localization.Get("RAID_BOSS_SELECT_TITLE"));

        m_enemies = enemies;

        CreateCells(m_enemies);
    }
    private void CreateCells(SvRaidBoss[] enemies)
    {
        for(int i = 0; i < enemies.Length; i++)
        {
            RaidBossSelectCell cell = CreateCellOne(i, enemies[i]);
            m_grid.AddChild(cell.transform);
            // Resets the local transform after parenting so the grid alone decides where each cell
            // sits.
            cell.transform.localPosition = Vector3.zero;
            cell.transform.localScale = Vector3.one;
            cell.transform.localRotation = Quaternion.identity;
        }

        // Asks the grid to lay out the newly added cells.
        m_grid.repositionNow = true;
    }
    private RaidBossSelectCell CreateCellOne(int index, SvRaidBoss boss)
    {
        GameObject instance = Instantiate(m_cell_prefab);
        RaidBossSelectCell cell = instance.GetComponent<RaidBossSelectCell>();
        cell.Setup(index, boss);
        cell.eventClicked += OnClickedCell;
        return cell;
    }
    private void OnClickedCell(int index)
    {
        RaidLvSelectWindow lv_select = RaidLvSelectWindow.Create(m_enemies[index]);
        // Deciding a level in the child window closes this selection window.
        lv_select.eventDecided += this.Close;
    }
}
