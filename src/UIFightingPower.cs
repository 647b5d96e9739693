/*
 * Shows one side's fighting power in a label once, at Init. The value is formatted into a
 * localized template through its {0} slot, and the label is not refreshed later.
 */
using UnityEngine;

public class UIFightingPower : BtlUIComponent {
	//どちらの戦力を表示するか
	[SerializeField]
	private PLAYER_TYPE m_player_type = PLAYER_TYPE.PLAYER;
    [SerializeField]
	private UILabel m_fighting_power;

	public override void Init() {
		// m_player_type, set in the inspector, selects which side's power is shown.
		BtlPlayer player = BtlMain.GetBtlMain().GetBtlPlayer(m_player_type);
		int fighting_power = player.GetFightingPower();
		m_fighting_power.text = string.Format(Localization.Get("BTL_LBL_FIGHTING_POWER"),fighting_power);
    }
    
    public override void Exec() {
 
    }

    public void SetActive(bool is_active) {
        gameObject.SetActive(is_active);
    }
}
