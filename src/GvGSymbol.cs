/*
 * Shows one GvG map landmark. Set fills the name, box count, remaining ship count, sweep rewards
 * and bonus colour from an SvGvGLocation, and shows either the location's own texture or the
 * broken one. Awake clears the labels, makes the click listener carry this symbol as its
 * parameter, and caches the main camera's GvGMapCamera, which OnDrag later feeds. Start moves the
 * whole hierarchy onto the UI_3D layer.
 */
using UnityEngine;

// [集約]ランドマーク
public class GvGSymbol : MonoBehaviour
{
    public const string LANDMARK_PATH = "Assets/Download/Textures/GvG/Map/";	//	Textures/GvG/Map/_map_gvg_landmark_intv_08.png
    public const string LANDMARK_DEFEAT_TEXTURE = "_map_gvg_landmark_broken_";	//	崩壊後のテクスチャ

    [SerializeField]
    UIEventListener button;
    [SerializeField]
    UILabel location_label;
    [SerializeField]
    UICustomLabel left_num_label;
    [SerializeField]
    UICustomLabel ship_num_label;
    [SerializeField]
    GvgTresureIconLineUp tresure_icon;
    [SerializeField]
    UITexture landmark_texture;
    [SerializeField]
    UISprite enColorBg;
    [SerializeField]
    UICustomLabel enColorLabel;

    private SvGvGDefender[] defenders;
    public SvGvGLocation LocationData { get { return m_location_data; } }
    private SvGvGLocation m_location_data;
    public GvgTresureIconLineUp Tresures { get { return tresure_icon; } }
    private GvGMapCamera m_camera;

    private string texture_name = string.Empty;

    void Awake()
    {
        if (null != location_label)
        {
            location_label.text = string.Empty;
        }
        if (null != left_num_label)
        {
            left_num_label.SetTagText(string.Empty);
        }
        if (null != button)
        {
            // Handlers that receive this listener's events can read the symbol from the parameter,
            // and through it LocationData.
            button.parameter = this;
        }

        enColorLabel.SetTagText( string.Empty );
        // Looked up once. If the main camera has no GvGMapCamera, this stays null and OnDrag does
        // nothing.
        m_camera = Camera.main.gameObject.GetComponent<GvGMapCamera>();
    }

    void Start()
    {
        NGUITools.SetLayer(gameObject, LayersDefine.UI_3D);
    }

    //	初期設定
    public void Set(SvGvGLocation location_data)
    {
        // Must be stored before SetLocationTexture, which builds the intact texture path from it.
        texture_name = location_data.texture;	//ランドマークテクスチャの差し替え
        SetLocationTexture( location_data.is_crush == 1 );

        left_num_label.SetTagText("<icon=font_gvg_box_icon_32>x" + location_data.point_robbed);	//	残り防衛数＆獲得数
        location_label.text = location_data.name;				//	名前
        tresure_icon.Setup( location_data );				        //	掃討報酬
        // Remaining ships is max minus cleared rounds, floored at zero: ship_max 5 with
        // clear_round 7 gives -2, which is shown as x0.
        int num = location_data.ship_max - location_data.clear_round;
        num = Mathf.Max( 0, num );
        SetShipNum( num );

        //	偶数ラウンドボーナス
        ColorTypeDef color = ( ColorTypeDef )location_data.bonus_color;	//加護適正のスタイルがあてることに内部変換した
        if( color != ColorTypeDef.NONE )
        {
            string str = IconTagDef.GetHeroColor_24( color ) + Localization.Get( "GVG_LOCATION_COLOR_BONUS" );
            enColorLabel.SetTagText( str );
            // Red, green and blue each tint the background at 180 of 255 on their own channel.
            // WHITE keeps whatever colour the sprite already had.
            switch( color )
            {
                case ColorTypeDef.RED:      enColorBg.color = new Color( (float)( 180.0f / 255.0f ), (float)( 0.0f / 255.0f ), (float)( 0.0f / 255.0f ) );     break;
                case ColorTypeDef.GREEN:    enColorBg.color = new Color( (float)( 0.0f / 255.0f ), (float)( 180.0f / 255.0f ), (float)( 0.0f / 255.0f ) );     break;
                case ColorTypeDef.BLUE:     enColorBg.color = new Color( (float)( 0.0f / 255.0f ), (float)( 0.0f / 255.0f ), (float)( 180.0f / 255.0f ) );     break;
                case ColorTypeDef.WHITE:    break;
            }
        }
        else
        {
            // These are only disabled here. A later Set that has a bonus colour does not enable
            // them again.
            enColorBg.enabled		= false;
            enColorLabel.enabled	= false;
        }

        // Assigned last, so LocationData returns the previous location, or null, until Set
        // finishes.
        m_location_data = location_data;
    }

    //ラウンド数の変更
    public void SetShipNum(int count )
    {
        ship_num_label.SetTagText("<icon=font_ship_icon_24>x" + count.ToString());
    }

    // event handler 取得
    // Deck中のみ処理に使用
    public UIEventListener GetClickEventHandler()
    {
        return button;
    }

    public void SetLocationTexture(bool is_crush)
    {
        if (is_crush)
        {
            // Every crushed landmark uses the same texture, built from LANDMARK_PATH, the broken
            // name and ".png".
            landmark_texture.mainTexture = ResourceLoader.Load(LANDMARK_PATH + LANDMARK_DEFEAT_TEXTURE + ".png") as Texture2D;

        }
        else
        {
            // Uses texture_name from the latest Set. Before any Set it is empty, so the path is
            // just LANDMARK_PATH plus ".png".
            landmark_texture.mainTexture = ResourceLoader.Load(LANDMARK_PATH + texture_name + ".png") as Texture2D;
        }
    }

   /// <summary>
   /// Passes drag deltas that this object receives on to the cached map camera.
   /// </summary>
   void OnDrag( Vector2 delta )
    {
        if( m_camera != null )
        {
            m_camera.OnDrag( delta );
        }
    }
}
