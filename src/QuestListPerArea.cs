using System.Collections.Generic;

/*
 * エリアクエストリスト
 */
public class QuestListPerArea {
	public int area_id;
	public List<SvQuestData>	m_quests = new List<SvQuestData>();
	public List<SvQuestData>	m_story_quests = new List<SvQuestData>();	// ストーリー色で表示するクエスト
	
	public QuestListPerArea(int area_id) {
		this.area_id = area_id;
	}
	
	/*
	 * クエストを追加
	 */
	public void AddQuest(SvQuestData dat) {
		m_quests.Add(dat);
		// Main quests also go into the story list, so they appear in both lists.
		if(dat.type == GameDef.QUEST_MAIN) {
			m_story_quests.Add(dat);
		}
	}
	
	/*
	 * ハードモード
	 */
	public bool IsHardModeArea {
		// Area ids above 1000000 are hard mode, so 1000001 is hard and 1000000 is not.
		get { return 1000000 < area_id; }
	}
}
