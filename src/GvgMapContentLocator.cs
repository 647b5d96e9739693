/*
 * Lays out a GvG map in edit mode and at runtime. It lists prefab names from the GvG model folder
 * and can place location symbols, ship icons and a UI root over the map. Location nodes are
 * mapRoot children named point_ followed by a number; symbols and ships go under new roots
 * attached to gvg_map, and each created object is recorded with the node it mirrors. Update copies
 * each recorded node's world position onto its object every frame, so objects follow moved nodes
 * while keeping their own rotation and scale.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.IO;

[ExecuteInEditMode]
public class GvgMapContentLocator : MonoBehaviour
{
	public Transform gvg_map;
	public Transform ui_root;

	[HideInInspector]public string[] map_names;
	[HideInInspector]public GameObject ship_root;
	[HideInInspector]public GameObject location_root;
	[HideInInspector]public GameObject ui_gvg_map;
	[HideInInspector]public Transform mapRoot;

	/// <summary>
	/// Pairs a created icon (child) with the scene node whose position it follows; the two are not
	/// parented to each other.
	/// </summary>
	class Hierarchy{
		public Transform parent;
		public Transform child;
	}

	System.Collections.Generic.List<Hierarchy> hierarchy_ship = new System.Collections.Generic.List<Hierarchy>();
	System.Collections.Generic.List<Hierarchy> hierarchy_location = new System.Collections.Generic.List<Hierarchy>();

	// Use this for initialization
	void Awake ()
	{
		UpdateList();
	}

	void UpdateList(){
		// The path is relative, so it resolves against the process working directory; only the
		// text after the last slash is kept.
		this.map_names = Directory.GetFiles("Assets/Download/Prefabs/Models/GvG/","*.prefab",SearchOption.TopDirectoryOnly);
		this.map_names = this.map_names
			.Select(i=>{ var t = i.Split('/'); return t[t.Length-1]; })
				.ToArray()
				;
	}
	
	#region GvgMap管理

	void PutLocation(){
		// 資源ロード.
		var so = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/GvG/gvg_symbol.prefab");
		this.location_root = new GameObject("location_root");
		this.location_root.transform.parent = this.gvg_map;
		this.location_root.transform.localScale = Vector3.one;

		foreach( var location_node in GetLocationNode() ){
			var icon_obj = (GameObject)UnityEngine.Object.Instantiate(so,Vector3.zero,Quaternion.identity);
			icon_obj.name = location_node.name;
			icon_obj.transform.parent = this.location_root.transform;
			icon_obj.transform.localScale = location_node.localScale;
			icon_obj.transform.position = location_node.position;
			icon_obj.transform.rotation = Quaternion.Euler(90f,0f,0f);

			var symbol = icon_obj.GetComponent<GvGSymbol>();
			var location = new SvGvGLocation();
			location.texture = "_map_gvg_landmark_02_";
			symbol.Set(location);
			
			this.hierarchy_location.Add( new Hierarchy(){
				child = icon_obj.transform,
				parent = location_node,
			});
		}
	}

	System.Collections.Generic.IEnumerable<Transform> GetLocationNode(){
		foreach( var child in this.mapRoot ){
			var t = child as Transform;
			// A name passes when it starts with point and its second underscore part parses as an
			// int: point_12 and point_3_a qualify, but point and point_a do not.
			if( t.name.StartsWith("point") ){
				var location_id = 0;
				var name_parts = t.name.Split('_');
				if( name_parts.Length < 2 || int.TryParse( name_parts[1], out location_id ) == false ){
					continue;
				}


				yield return t;
			}
		}
	}
	
	void PutShips(){
		// 資源ロード.
		var so = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/GvG/gvg_ship_icon.prefab");
		this.ship_root = new GameObject("ship_root");
		this.ship_root.transform.parent = this.gvg_map;
		this.ship_root.transform.localScale = Vector3.one;

		// Ship indices run on across locations: two ships under the first point and one under the
		// second get 1, 2 and 3.
		var index = 1;
		foreach( var location_node in GetLocationNode() ){
			foreach( Transform ship_node in location_node ){
				PutShips(ship_node,so,index);
				++index;
			}
		}
	}

	void PutShips(Transform location_node, UnityEngine.Object ship_icon_prefab, int index){
		SvGvGDefender def = new SvGvGDefender();
		def.ship_tex = "map_gvg_shipicon_03";//不動艦帯状

		var def_list = new SvGvgMember();
		def_list.name = location_node.name;
		var ship_go = ((GameObject)UnityEngine.Object.Instantiate(ship_icon_prefab));
		ship_go.name = location_node.name;
		var ship = ship_go.GetComponent<GvGShipIcon>();
		ship.SetName( "sample_ship" );
		ship.BuildShipIcon(def, true);
		ship.SetIndexForMapIcon(index);

		ship.transform.parent = this.ship_root.transform;
		ship.transform.localScale = location_node.localScale;
		ship.transform.rotation = Quaternion.Euler(90f,0f,0f);
		ship.transform.position = location_node.position;

		this.hierarchy_ship.Add( new Hierarchy(){ child = ship_go.transform, parent = location_node } );
	}

	void PutUI(){
		var so = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/GvG/GvgMapUIRoot.prefab");
		var ui = (GameObject)UnityEngine.Object.Instantiate(so);
		ui.transform.parent = this.ui_root.transform;
		ui.transform.localScale = Vector3.one;
		ui.transform.localPosition = Vector3.zero;
		this.ui_gvg_map = ui;
	}

	#endregion

	#region 毎フレーム更新.
	void Update(){
		foreach( var h in this.hierarchy_location ){
			h.child.position = h.parent.position;
		}
		foreach( var h in this.hierarchy_ship ){
			h.child.position = h.parent.position;
		}
	}
	#endregion
}
