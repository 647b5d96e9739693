/*
 * Stores one ship's settings for a given level, keyed by id and level together: model, collision
 * and texture names, collision size and offset, camera and placement values, wake effect ids, and
 * two int id lists. TextWrite emits the scalar fields after the base key and then writes each list
 * as a count followed by its elements. TextRead consumes the same sequence and allocates each
 * array from the count it reads. Both lists must be non-null before writing, because their Length
 * is read.
 */
using UnityEngine;
using System.IO;

// 船
[System.Serializable]
public class ClShipLevelData : LevelRecord {
	// 衝撃判定用のmdlファイル名

	public string base_mdl;				// 基本形状のメッシュ名
	public string col_mdl;				// コリジョンのメッシュ名
	public int grid_id;					// 索敵などで使われている位置のID
	public string texture_name;			// 使われているテクスチャ名

	public float coll_size_x;           // コリジョンのサイズx
	public float coll_size_y;           // コリジョンのサイズy
	public float coll_size_z;           // コリジョンのサイズz
	public float hit_coll_offset_x;		// Ship のオフセットサイズ x
	public float hit_coll_offset_y;		// Ship のオフセットサイズ y
	public float hit_coll_offset_z;		// Ship のオフセットサイズ z

	public float camera_size;           // カメラのサイズ
	public float offset_x;              // 船の配置するオフセット x 叫び&バズソー用
	public float offset_y;              // 船の配置するオフセット y 叫び&バズソー用

	public int  eff_move_wake;          // 航跡波エフェクトID  進んでいる時
	public int   eff_stop_wake;         // 航跡波エフェクトID  停止中

	/// <summary>
	/// Written as a count followed by its elements, so an empty array survives a round trip as an
	/// empty array rather than null.
	/// </summary>
	public int   []base_obj;		// Baseに乗っているObjectのIDリスト。レベルによって異なる
	public int   []cannon;		// Baseに乗っているCannonのIDリスト。レベルによって異なる

	public ClShipLevelData ()
		: base(null) {

	}

	/// <summary>
	/// Unlike the id-only records, the key combines _id and _level, so one ship can hold a separate
	/// record per level.
	/// </summary>
	public ClShipLevelData (int _id, int _level, 
					    	string _base_mdl, string _col_mdl, int _grid_id, string _texture_name,
					    	float _coll_size_x, float _coll_size_y, float _coll_size_z, 
					    	float _coll_offset_x, float _coll_offset_y, float _coll_offset_z, 
					    	float _camera_size, float _offset_x, float _offset_y,
					    	int _eff_move_wake, int _eff_stop_wake,
							int[] _base_obj, int [] _cannon)
		: base( new LevelKey(_id, _level) ) {

		base_mdl	= _base_mdl;
		col_mdl	   	= _col_mdl;
		grid_id 	= _grid_id;
		texture_name= _texture_name;
		coll_size_x = _coll_size_x;                                          
    	coll_size_y = _coll_size_y;                                          
    	coll_size_z = _coll_size_z; 
		// The _coll_offset parameters feed the hit_coll_offset fields; the names differ but the x,
		// y, z order is the same.
		hit_coll_offset_x = _coll_offset_x;
		hit_coll_offset_y = _coll_offset_y;
		hit_coll_offset_z = _coll_offset_z;
		camera_size = _camera_size; 							
		offset_x = _offset_x;                                                                           
		offset_y = _offset_y;
		eff_move_wake = _eff_move_wake;
		eff_stop_wake = _eff_stop_wake;
		base_obj	= _base_obj;
		cannon		= _cannon;
	}

	public override void TextWrite(TextWriter tw) {
		base.TextWrite(tw);
		tw.WriteString(base_mdl);
		tw.WriteString(col_mdl);
		tw.WriteInt32(grid_id);
		tw.WriteString(texture_name);
		tw.WriteFloat(coll_size_x);
		tw.WriteFloat(coll_size_y);                                
		tw.WriteFloat(coll_size_z);
		tw.WriteFloat(hit_coll_offset_x);
		tw.WriteFloat(hit_coll_offset_y);
		tw.WriteFloat(hit_coll_offset_z);
		tw.WriteFloat(camera_size);							
		tw.WriteFloat(offset_x);                                                     
		tw.WriteFloat(offset_y);
		tw.WriteInt32(eff_move_wake);
		tw.WriteInt32(eff_stop_wake);


		// Example: base_obj {3, 5} is written as 2, 3, 5, and the cannon list follows straight
		// after.
		tw.WriteInt32(base_obj.Length);
		for(int i=0; i < base_obj.Length; ++i) {
			tw.WriteInt32(base_obj[i]);
		}
		tw.WriteInt32(cannon.Length);
		for(int i=0; i < cannon.Length; ++i) {
			tw.WriteInt32(cannon[i]);
		}
	}

	public override void TextRead(TextReader tr) {
		base.TextRead(tr);
		base_mdl	      = tr.ReadString();
		col_mdl	   	      = tr.ReadString();
		grid_id 		  = tr.ReadInt32();
		texture_name	  = tr.ReadString();
		coll_size_x = tr.ReadFloat();                                          
    	coll_size_y = tr.ReadFloat();                                          
    	coll_size_z = tr.ReadFloat(); 
		hit_coll_offset_x = tr.ReadFloat();
		hit_coll_offset_y = tr.ReadFloat();
		hit_coll_offset_z = tr.ReadFloat();
		camera_size = tr.ReadFloat();								
		offset_x = tr.ReadFloat();                                          
		offset_y = tr.ReadFloat();
		eff_move_wake = tr.ReadInt32();
		eff_stop_wake = tr.ReadInt32();


		// The count read here sizes the new array, so it must be the length written earlier; the
		// same variable is reused for cannon.
		int size = 0;
		size = tr.ReadInt32();
		base_obj = new int[size];
		for(int i=0; i < size; ++i) {
			base_obj[i] = tr.ReadInt32();
		}

		size = tr.ReadInt32();
		cannon = new int[size];
		for(int i=0; i < size; ++i) {
			cannon[i] = tr.ReadInt32();
		}
	}
}
