/*
 * Owns the pool of damage labels. Init instantiates LAVEL_MAX of them, OnDamaged and OnCount bind
 * a free one to a BtlObject or a GameObject and start it, and Update and LateUpdate tick only the
 * active ones. A label returns to the pool by deactivating itself when its timer ends.
 */
using UnityEngine;


public class BtlDamageLabelManager : MonoBehaviour {


	/// <summary>
	/// When all of these labels are active, further OnDamaged and OnCount calls are dropped without
	/// any message.
	/// </summary>
	public static int	LAVEL_MAX = 30;
	public GameObject	m_label_prefab;

	private BetterList<BtlDamageLabel>	m_labels = new BetterList<BtlDamageLabel>();

	private int m_dmg_lbl_cnt;


	public void Load()
	{

	}

	public void Init(){
		this.m_dmg_lbl_cnt = 0;
		for( int i = 0; i < BtlDamageLabelManager.LAVEL_MAX; i++ ){
			this.CreateDamageLabel(i);
		}
	}

	private void CreateDamageLabel( int idx )
	{
		GameObject label_object = GameObject.Instantiate( this.m_label_prefab );
		// Setting transform.parent keeps the world scale, so the prefab's local scale is saved
		// here and put back after reparenting.
		Vector3 local_scale = label_object.transform.localScale;
		
		label_object.transform.parent = this.transform;
		label_object.transform.localScale = local_scale;
		BtlDamageLabel lavel = label_object.GetComponent<BtlDamageLabel>();
		lavel.m_index = idx;
		// Each label takes two depth slots. Index 0 uses 7 for its text and 6 for its background,
		// and index 1 uses 9 and 8, so each background sits just under its own text and above
		// every lower-index label.
		lavel.m_widget.depth = BtlDamageLabel.BASE_DEPTH + idx * 2;
		lavel.m_widget_bg.depth = BtlDamageLabel.BASE_DEPTH - 1 + idx * 2;
		
		this.m_labels.Add( lavel );
	}


	private int FindLavel(){

		int idx = -1;

		// The loop never stops early, so it returns the highest-index free label, or -1 when none
		// is free.
		for( int i = 0; i < this.m_labels.size; i++ ){
			if( this.m_labels[i].gameObject.activeSelf == false ){
				idx = i;
			}
		}

		return idx;
	}












	void Update () {
		for( int i = 0; i < this.m_labels.size; i++ ){
			if( this.m_labels[i].gameObject.activeSelf == true ){
				this.m_labels[i].Exec();
			}
		}
	}


	/// <summary>
	/// LateUpdate.
	/// </summary>
    void LateUpdate()
    {
        for (int i = 0; i < this.m_labels.size; i++) {
            if (this.m_labels[i].gameObject.activeSelf) {
                this.m_labels[i].LateExec();
            }
        }
    }

    public void OnDamaged( BtlObject btl_obj, float damage, DAMAGE_LABEL_TYPE label_type,
						   float off_y )
	{
		int idx = this.FindLavel();

		if( idx != -1 ){
			BtlDamageLabel label = this.m_labels[idx];
			label.SetOwner( btl_obj );
			label.OnDamaged( damage, label_type, off_y );
		}

	}

	public void OnCount( GameObject obj, float value, DAMAGE_LABEL_TYPE label_type,
						 float off_y )
	{
		int idx = this.FindLavel();
		
		if( idx != -1 ){
			BtlDamageLabel label = this.m_labels[idx];
			label.SetObject( obj );
			label.OnDamaged( value, label_type, off_y );
		}
	}

	public int IncreaseDmgLblCnt()
	{
		// Pre-increment means the first caller gets 1. BtlDamageLabel uses the value to stagger
		// label offsets.
		return ++this.m_dmg_lbl_cnt;
	}

}
