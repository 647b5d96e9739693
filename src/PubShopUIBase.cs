/*
 * Base class for the point shop screens. Subclasses load the background, then run this Start to
 * create the hero, item and crew info windows and attach the hero-get singleton. After that they
 * build cells with CreateCell and AddToGrid and size the board with CalcBoardSize. Clicks on every
 * cell go to the subclass's OnClicked_Cell.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Scout;

public abstract class PubShopUIBase : MonoBehaviour
{

	[SerializeField]
    protected Object m_cell_prefab;

    [SerializeField]
    protected UIGrid m_grid;

    [SerializeField]
    protected UISprite m_board_bg;

    protected List<ScoutCell> m_cells;
    protected DataContainerWindowBase m_current_opening_window;
    protected SimpleCrewInfoWindow m_crew_window;     //クルー
    protected SimpleHeroInfoWindow m_hero_window;     //豪傑
    protected ItemInfoWindow m_item_window;        //リソース等

	[SerializeField]
	private UITexture m_bg;
    
    protected virtual string BG_NAME { get { return "bg_41.png"; } }

    protected abstract void OnClicked_Cell(ScoutCell cell);

    protected virtual IEnumerator Start()
    {
        m_hero_window = SimpleHeroInfoWindow.Create(0, 1, 1, false, false);
        m_item_window = ItemInfoWindow.Create(null, false, true);
        m_crew_window = SimpleCrewInfoWindow.Create(null, false);

        this.gameObject.AddComponent<PubShopHeroGet>();
		yield break;
    }

	protected IEnumerator LoadBg()
    {
        // Waits until the asset bundle wait finishes, then loads the texture from the same path.
        var bg_path = "Assets/Download/Textures/Drama/Bg/" + this.BG_NAME;
        var itr = AssetBundleManager.WaitForLoad(bg_path, false);
        while (itr.MoveNext())
        {
            yield return null;
        }
        m_bg.mainTexture = (Texture)ResourceLoader.Load(bg_path);
    }

    protected void AddToGrid( GameObject go )
    {
        m_grid.AddChild(go.transform);
        go.transform.localScale = Vector3.one;
        NGUITools.SetChildLayer( go.transform, base.gameObject.layer );
    }

    protected void CalcBoardSize( int poster_num )
    {
        var grid_pos_x = m_grid.transform.localPosition.x;
        // The width counts half the cells, rounded up: 7 cells give 4 cell widths.
        var num = Mathf.CeilToInt( poster_num * 0.5f );
        var w = m_grid.cellWidth * num;
        var min = m_grid.cellWidth * 4f;
        // The board is at least four cell widths wide. With a cell width of 200, 3 cells give 400,
        // which is raised to 800, while 9 cells give 1000. Half of the grid's x offset is then
        // added.
        var width = Mathf.Clamp( w, min, w );
        width += grid_pos_x * 0.5f;
        m_board_bg.width = (int)width;
        var col = m_board_bg.gameObject.GetComponent<BoxCollider>();
        col.size = new Vector3( width, col.size.y, 0 );
    }

    protected void SetRefreshTime(UILabel label, long refresh_unix_time)
    {
        // The value is treated as milliseconds from TimeUtil.UNIX_EPOCH and shown in local time as
        // month/day hour:minute.
        System.DateTime u = TimeUtil.UNIX_EPOCH.AddMilliseconds( refresh_unix_time );
        System.DateTime t = u.ToLocalTime();
        var str = Localization.Get("SCOUT_TIME_REFRESH");
        label.text = string.Format( str, t.ToString("MM/dd H:mm") );
    }

    protected ScoutCell CreateCell()
    {
        GameObject go = (GameObject)Instantiate(m_cell_prefab);
        var com = go.GetComponent<ScoutCell>();
        // Every cell reports clicks to the subclass handler, and m_cells must already exist for
        // the Add.
        com.eventClicked += OnClicked_Cell;
        this.m_cells.Add(com);
        return com;
    }

    protected void SetHeroInfoWindow(SvHeroData sv)
    {
        m_hero_window.SetHero(sv.id, sv.init_rarity, 1, 0, 0, HeroUtil.IsAwoken(sv.id), HeroUtil.GetEventEffectValue_ItemDrop(sv.id), HeroUtil.GetEventEffectValue_Exp(sv.id), 0, 0);
        string name = HeroUtil.GetName(sv.id);
        string format = Localization.Get("SCOUT_INFO_WINDOW_TITLE_HERO");
        string type = HeroUtil.GetUnitTypeName(sv.id);
        format = string.Format(format, type, name);
        m_hero_window.m_window.TitleText = format;
    }
}
