public class SortListDojoMember {
	public enum DojoMemberSortCondition {
		DOJO_MEMBER_SORT_LEVEL = 0,      // レベル順
		DOJO_MEMBER_SORT_LOGIN,          // ログイン順
	};

	public DojoMemberSortCondition m_dojo_member_sort_condition;

    public SortListDojoMember() {
	}

	public void Sort(int condition) {
		m_dojo_member_sort_condition = (DojoMemberSortCondition)condition;
	}
	
    //ソート関数  
	public int CompareFunc(int a, int b) {
		// Both conditions currently fall through to the id comparison, so the order stays consistent.
		switch(m_dojo_member_sort_condition) {
		case DojoMemberSortCondition.DOJO_MEMBER_SORT_LEVEL:
			break;

		case DojoMemberSortCondition.DOJO_MEMBER_SORT_LOGIN:
			break;
		}
		
		// user_id 順をデフォルトソート
		return (a - b);
	}
}
