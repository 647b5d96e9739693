/*
 * A map icon for one defender ship. It loads the ship texture, labels it with the member's name
 * and flips it for the enemy side, and it bobs via a TweenPosition with a staggered start.
 * SetDefeated swaps in the sink texture, stops the bobbing and attaches a smoke effect. SetAlive
 * removes the smoke, restarts the bobbing and reloads the ship texture. BuildShipIcon must run
 * first, since the other two rely on the texture names it stores.
 */
using UnityEngine;

/// <summary>
/// The ship icon for use in map.
/// </summary>
public class GvGShipIcon : MonoBehaviour
{
    [SerializeField]
    private UITexture texture;
    [SerializeField]
    private UILabel name_label;
    [SerializeField]
    private GameObject indexRoot;
    [SerializeField]
    private UILabel index;

    /// <summary>
    /// Folder prefix for ship textures; texture names from the server are joined to it with ".png".
    /// </summary>
    public const string SHIP_ICON_PATH = "Assets/Download/Textures/GvG/Map/";

    public const string SHIP_SINK = "map_gvg_shipsink_01.png";

    private GameObject eff_smoke;
    private int user_id;
    private int order;
    /// <summary>
    /// Holds the complete path, while sink_icon_name holds only the bare name; SetDefeated adds the
    /// folder and extension itself.
    /// </summary>
    private string ship_icon_name = string.Empty;
    private string sink_icon_name = string.Empty;
    private bool is_alive = true;

    /// <summary>
    /// Height of the icon.
    /// </summary>
    public int Height { get { return texture.height; } }

    /// <summary>
    /// Width of the icon.
    /// </summary>
    public int Width { get { return texture.width; } }

    /// <summary>
    /// ICON居た場所のユーザID.
    /// </summary>
    /// <value The user identifier.</value>
    public int UserId { get { return user_id; } }

    /// <summary>
    /// ICON居た場所.
    /// The order.
    /// </summary>
    public int Order { get { return order; } }

    public bool IsAlive { get { return false; } }

    /// <summary>
    /// 各ギルド側で正しい向きを表示するために、ICONを反対向きに動かすためのメソッド.
    /// </summary>
    /// <param name="flip">反転させるフラグ.</param>
    private void SetFlip(UITexture.Flip flip)
    {
        this.texture.flip = flip;
    }
    
    public void SetName(string name)
    {
        this.name_label.text = name;
    }

    private void Awake()
    {
        var tp = this.GetComponent<TweenPosition>();
        // A random delay of 0 to 0.5 seconds keeps icons on the same map from bobbing in step.
        tp.delay = UnityEngine.Random.Range(0.0f, 0.5f);
        // The index badge stays hidden until SetIndexForMapIcon is called.
        this.indexRoot.SetActive(false);
    }

    /// <summary>
    /// ユーザが落とされると呼ばれる.
    /// </summary>
    public void SetDefeated()
    {
        var sink_tex = ResourceLoader.Load(SHIP_ICON_PATH + this.sink_icon_name + ".png") as Texture2D;
        this.texture.mainTexture = sink_tex;
        var tp = this.GetComponent<TweenPosition>();
        tp.enabled = false;
        var g = ResourceLoader.Load("Assets/Download/Prefabs/Effects/eff_gvg_smoke_001.prefab");
        var eff = Instantiate(g) as GameObject;
        eff.transform.parent = this.gameObject.transform;
        eff.transform.localPosition = Vector3.zero;
        eff.transform.localScale = Vector3.one;
        // The effect is kept so SetAlive can destroy it.
        this.eff_smoke = eff;
        this.is_alive = false;
    }

    /// <summary>
    /// 最後の一人になった時に呼ばれる.
    /// </summary>
    public void SetAlive()
    {
        if (this.eff_smoke != null) Destroy(this.eff_smoke);
        var tp = this.GetComponent<TweenPosition>();
        tp.enabled = true;
        this.texture.mainTexture = ResourceLoader.Load(this.ship_icon_name) as Texture2D;
        this.is_alive = true;
    }

    /// <summary>
    /// 初期化処理のメソッド.
    /// </summary>
    /// <param name="piece">Piece.</param>
    public void BuildShipIcon(SvGvGDefender piece, bool is_my_guild_side)
    {
        // Stores the identifiers used by the UserId and Order properties and the texture names
        // used by the later state changes.
        this.user_id = piece.user_id;
        this.sink_icon_name = piece.sink_tex;
        this.order = piece.order;

        this.ship_icon_name = SHIP_ICON_PATH + piece.ship_tex + ".png";

        var image = ResourceLoader.Load(this.ship_icon_name) as Texture2D;
        this.texture.mainTexture = image;
		
        // This fixed placeholder remains when no GvG data is loaded. Otherwise the name is looked
        // up on the matching side, and an unknown user gives an empty name.
        string name = "１２３４５６７８９０";
        var flip = UITexture.Flip.Nothing;

        if (GvGMain.GvgData != null)
        {
            if (is_my_guild_side)
            {
                name = GvGMain.GvgData.MySide.GetUserName(piece.user_id);
                // The logged-in player's own ship gets a yellow name.
                if(piece.user_id == UserDataManager.UserID)
                {
                    name_label.color = Color.yellow;
                }
            }
            else
            {
                // Enemy ships are mirrored so that each side faces the other.
                flip = UITexture.Flip.Horizontally;
                name = GvGMain.GvgData.EnemySide.GetUserName(piece.user_id);
            }
        }

        this.SetName(name);
        this.SetFlip(flip);
    }

    /// <summary>
    /// Sets the index for map icon.
    /// </summary>
    /// <param name="num">Number.</param>
    public void SetIndexForMapIcon(int num)
    {
        this.indexRoot.SetActive(true);
        this.index.text = num.ToString();
    }
}
