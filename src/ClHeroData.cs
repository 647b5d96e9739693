/*
 * Holds one hero row in an ID-keyed table, keyed by an IdKey built from the numeric id. Rows are
 * built from constructor arguments or restored with TextRead, and TextWrite emits the same fields.
 * The key and fields are read back in exactly the order they were written, so the two methods must
 * change together.
 */
using System;
using System.IO;

//ヒーローデータテーブルに格納する各データ
[Serializable]
public class ClHeroData : IdRecord
{
    public int		unit_type_id;
    public string	mdl_name;
    public float	scale;
    public bool		awaken_mdl_flag;
    public string	buki_r_mdl_id;
    public string	buki_l_mdl_id;
    public string	ui_btl_icon;
    
    public int		uid_hero_levelup_shout;

    public int character_id;

    public float fighting;

    public int poster_get_method1;
    public int poster_get_method2;

    public string poster_get_method_change_date;


    //デフォルトコンストラクタ
    public ClHeroData() : base((IdKey)null)
    {
    }

    //引数付きコンストラクタ
    public ClHeroData(int _id, int _unit_type,
                       string _mdl_name, float _scale, int _awaken_mdl_flag,
                       string _buki_r_mdl_id, string _buki_l_mdl_id, string _ui_btl_icon, int _uid_hero_levelup_shout, int _character_id, float _fighting, int _poster_get_method1, int _poster_get_method2, string _poster_get_method_change_date)
        : base(new IdKey(_id))
    {
        unit_type_id		= _unit_type;

		mdl_name			= _mdl_name;
		scale				= _scale;
		// Any positive value gives true, and zero or a negative value gives false, so 2 becomes
		// true and -1 becomes false.
		awaken_mdl_flag		= 0 < _awaken_mdl_flag;

		buki_r_mdl_id		= _buki_r_mdl_id;
		buki_l_mdl_id		= _buki_l_mdl_id;
        ui_btl_icon         = _ui_btl_icon;

        uid_hero_levelup_shout = _uid_hero_levelup_shout;

        character_id = _character_id;

        fighting = _fighting;
        poster_get_method1 = _poster_get_method1;
        poster_get_method2 = _poster_get_method2;

        poster_get_method_change_date = _poster_get_method_change_date;
    }

	//--------------------------
	// テキスト出力
	//--------------------------
	public override void TextWrite(TextWriter tw)
	{
		// The base record writes its key first, and every field then follows in the order TextRead
		// expects.
		base.TextWrite(tw);
		tw.WriteInt32(unit_type_id);
		
		tw.WriteString(mdl_name);
		tw.WriteFloat(scale);
		// The flag is stored as an integer, 1 for true and 0 for false.
		tw.WriteInt32(Convert.ToInt32(awaken_mdl_flag));
		
		tw.WriteString(buki_r_mdl_id);
		tw.WriteString(buki_l_mdl_id);
		tw.WriteString(ui_btl_icon);

        tw.WriteInt32(uid_hero_levelup_shout);
        
        tw.WriteInt32(character_id);

        tw.WriteFloat(fighting);

        tw.WriteInt32(poster_get_method1);
        tw.WriteInt32(poster_get_method2);

        tw.WriteString(poster_get_method_change_date);
    }

	//--------------------------
	// テキスト入力
	//--------------------------
	public override void TextRead(TextReader tr)
	{
		// The reads mirror TextWrite step for step. Moving or adding a field on only one side
		// shifts every later value.
		base.TextRead(tr);
		unit_type_id		= tr.ReadInt32();

		mdl_name			= tr.ReadString();
		scale				= tr.ReadFloat();
		// Any nonzero integer reads back as true, so -1 here gives true, unlike the constructor's
		// positive-only test.
		awaken_mdl_flag		= Convert.ToBoolean(tr.ReadInt32());

		buki_r_mdl_id		= tr.ReadString();
		buki_l_mdl_id		= tr.ReadString();
		ui_btl_icon			= tr.ReadString();

        uid_hero_levelup_shout = tr.ReadInt32();

        character_id = tr.ReadInt32();

        fighting = tr.ReadFloat();

        poster_get_method1 = tr.ReadInt32();
        poster_get_method2 = tr.ReadInt32();

        // This is the last field read, matching the last write in TextWrite.
        poster_get_method_change_date = tr.ReadString();
    }

}
