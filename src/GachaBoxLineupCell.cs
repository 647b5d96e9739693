/*
 * Builds the lineup section of a box gacha. GetGachaLineupPerSubBox groups a flat lineup into one
 * bucket per sub box, and Create instantiates the cell prefab and fills it through Set, which
 * shows one icon per hero or item entry sorted by uniq_id, grows the background for extra grid
 * lines and shows current over total counts. GachaLineupPerSubBox.Except lists a bucket's entries
 * that have no equal entry in another bucket.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// ラインナップ表示のレイアウト(どうぶつ売店とは別)
/// </summary>
public class GachaBoxLineupCell : MonoBehaviour
{
  private const int ADD_HEIGHT_PER_LINE = 124;

  public UILabel labelTitle = null;
  public UILabel labelLeft  = null;
  public UISprite bg        = null;
  public UIGrid grid        = null;
  public UIWidgetContainerBounds widgetBounds = null;

  /// <summary>
  /// The background original height.
  /// </summary>
  private int m_default_gb_height;

  private SvGachaLineup[] m_items = null;

  void Awake()
  {
    // Kept so every Set sizes the background from its original height instead of adding onto the
    // last one.
    m_default_gb_height = this.bg.height;
  }

  public void Set(SvGachaLineup[] items, string title)
  {
    // Icons from a previous Set are removed first.
    if (m_items != null) {
      foreach (var child in this.grid.GetChildList()) {
        Destroy(child.gameObject);
      }
    }
    m_items = items;

    var maxCell = this.grid.maxPerLine;
    // Extra lines beyond the first: with maxPerLine 5, five items give 0 and seven give 1, adding
    // 124 to the height; an empty array also gives 0.
    var lines   = (items.Length - 1) / maxCell;

    // 2段以上になった場合は高さを拡張
    this.bg.height = m_default_gb_height + ADD_HEIGHT_PER_LINE * lines;

    var sortLineup = m_items.OrderBy(item => item.uniq_id);
    var maxNum  = 0;
    var crntNum = 0;

    foreach (var l in sortLineup)
    {
      // Entries with neither hero nor item data get no icon and add nothing to the counts.
      if (l.hero_data != null || l.item_data != null)
      {
        maxNum  += l.num_max;
        crntNum += l.num_crnt;

        // Icons render one depth above the background.
        var icon = GachaBoxLineupIcon.Create(l, this.bg.depth + 1);
        this.grid.AddChild(icon.transform);
        icon.transform.localScale = Vector3.one;
      }
    }
    this.labelTitle.text = title;
    // Current and maximum totals summed over the shown entries.
    this.labelLeft.text = string.Format(Localization.Get("GACHA_BOX_LEFT"), crntNum, maxNum);
  }

  public void SetParent(Transform parent)
  {
    this.transform.parent        = parent;
    this.transform.localScale    = Vector3.one;
    this.transform.localPosition = Vector3.zero;
  }

  public void SetSpriteName(string sprite_name)
  {
    this.bg.spriteName = sprite_name;
  }

  public static GachaBoxLineupCell Create(SvGachaLineup[] items, string title)
  {
    string path                   = "Assets/Resources/Prefabs/Interfaces/Gacha/box_gacha_cell.prefab";
    UnityEngine.Object prefab     = ResourceLoader.Load(path);
    GameObject      cell_object   = (GameObject)Instantiate(prefab);
    GachaBoxLineupCell      cell  = cell_object.GetComponent<GachaBoxLineupCell>();
    cell.Set(items, title);
    return cell;
  }

  /// <summary>
  /// Gets the gacha lineup per sub box.
  /// </summary>
  /// <returns>The gacha lineup per sub box.</returns>
  /// <param name="gacha_box">Gacha box.</param>
  /// <param name="lineup_list">Lineup list.</param>
  public static GachaLineupPerSubBox[]
  GetGachaLineupPerSubBox(SvGachaBox gacha_box, SvGachaLineup[] lineup_list)
  {
    int box_size = gacha_box.sub_boxes.Length;
    GachaLineupPerSubBox[] gacha_lineup_per_sub_box = new GachaLineupPerSubBox[box_size];

    for ( int i = 0; i < box_size; i ++ ) {
      var svBoxSub  = gacha_box.sub_boxes[i];
      // Buckets are made in sub_boxes order, one per sub box, even when no lineup entry falls into
      // it.
      gacha_lineup_per_sub_box[i] = new GachaLineupPerSubBox(svBoxSub.name, svBoxSub.priority);
	  }
	  for ( int j = 0; j < lineup_list.Length; j ++ ) {
      SvGachaLineup gacha_lineup = lineup_list[j];
      int sub_box_index = gacha_lineup.sub_box_index;
      // An index past the last sub box is logged and the entry dropped.
      if (sub_box_index < box_size) {
		  	gacha_lineup_per_sub_box[sub_box_index].GachaLineup.Add(gacha_lineup);
      } else {
        Debug.LogWarning(string.Format("Boxガチャのsub_box_index設定に誤りがあります.sub_box_indes:{0} sub_box_names.length:{1}", sub_box_index, box_size));
      }
	  }
	  // Highest priority first; OrderByDescending is stable, so equal priorities keep sub_boxes
	  // order.
	  return gacha_lineup_per_sub_box.OrderByDescending(sub_box => sub_box.Priority).ToArray();
  }

  public class GachaLineupPerSubBox
  {
    public string Title { private set; get; }
    public int Priority { private set; get; }
    public List<SvGachaLineup> GachaLineup { private set; get; }

    public GachaLineupPerSubBox(string title, int priority)
    {
      Title = title;
      Priority = priority;
      GachaLineup = new List<SvGachaLineup>();
    }

    /// <summary>
    /// Except the specified target.
    /// </summary>
    /// <returns>The except.</returns>
    /// <param name="target">Target.</param>
    public SvGachaLineup[] Except(GachaLineupPerSubBox target)
    {
      // An empty target removes nothing, so every entry is returned.
      if (target.GachaLineup.Count < 1) {
        return GachaLineup.ToArray();
      }

      List<SvGachaLineup> result = new List<SvGachaLineup>();
      // Keeps each entry of this bucket for which no target entry compares equal under
      // IsSameGachaLineup.
      foreach (SvGachaLineup src in GachaLineup) {
        bool match = true;
        foreach (SvGachaLineup dst in target.GachaLineup) {
          if ( IsSameGachaLineup(src, dst) ) {
            match = false;
            break;
          }
          
        }
        if (match) result.Add(src);
      }
      return result.ToArray();
    }

    private bool IsSameGachaLineup(SvGachaLineup src, SvGachaLineup dst)
    {
      // Current and maximum counts must match first; then heroes compare id, level, rarity and
      // cannon values, and items compare id, category and amount.
      if ( src.num_crnt != dst.num_crnt ) return false;
      if ( src.num_max  != dst.num_max  ) return false;

      if ( src.hero_data != null ) {
        if ( dst.hero_data == null ) return false;
        return ( src.hero_data.hero_id == dst.hero_data.hero_id &&
                 src.hero_data.level == dst.hero_data.level &&
                 src.hero_data.rarity == dst.hero_data.rarity &&
                 src.hero_data.cannon_skill == dst.hero_data.cannon_skill &&
                 src.hero_data.cannon_interval == dst.hero_data.cannon_interval );
      } else if ( src.item_data != null ) {
        if ( dst.item_data == null ) return false;
        return ( src.item_data.id == dst.item_data.id &&
                 src.item_data.category == dst.item_data.category &&
                 src.item_data.num == dst.item_data.num );
      }
      // An entry with neither hero nor item data never equals anything, not even itself.
      return false;
    }
  }
}
