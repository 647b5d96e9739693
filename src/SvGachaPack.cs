/*
 * One gacha pack: banner, two pull states, counts and messages, display, release and ticket
 * settings, priority, type and tab ids, group ids, lineup, explanation and probability texts, and
 * optional box gacha data. state_1 and state_2 use the same SvGachaState shape, so each carries
 * its own point type, count, point and discounted point.
 */
using System;

[Serializable]
public class SvGachaPack
{
	public int id;
	public string name;
	public SvGachaBanner banner;
	public SvGachaState state_1;
	public SvGachaState state_2;
	public int num;
	public string message;
	public string term_message;
    public int disp_status;
	public int release_area;
    public int ticket_num;
	public int is_ticket_only;
	public int has_matome;
    public int priority;
    public int gacha_type; 	
    public int tab_type;
    public int direction_type;
    public int group_gacha_id;
    public int group_enable_id;
	public SvGachaLineup[] lineup_list;
    public string explanation; // 解説文章
	public string probability; // 確立文章
	public int is_prob_btn_visible; // 確立ボタン表示フラグ

	// 箱
	public SvGachaBox box_gacha; 

	// 宣伝文
	public string appeal_str; // 宣伝文
}
