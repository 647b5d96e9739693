/*
 * Top dojo panel. It supplies a fixed background and the large normal texture of hero 20080, and
 * on Open it fills the member list from Dojo.DojoData.dojo_member. TestData and GetTestName build
 * random members from the two name lists.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class DojoUI_Top : DojoUIContentBase
{
	[SerializeField] DojoMemberList m_member_list;

	List<string> myouji = new List<string>{
		"佐藤","鈴木","高橋","田中","伊藤","渡辺","山本","中村","小林","加藤",
		"吉田","山田","佐々木","山口","松本","井上","木村","林","斎藤","清水"
	};

	List<string> middle = new List<string>{
		"ファンタズム", "エターナル", "インフェルノ", "ジャッジメント", "ザ・ワールド", "ギャラクシー", "ルナティック", "クレイジー", "トワイライト", "デスティニー",
		"メントスガイザー", "ランドルト", "クーゲルシュライバー", "シュヴァイン", "ベイカーパラドクス", "ハイドロプレーニング", "デュエルキング", "ジャーキング", "バッグ・クロージャー", "シバリング"
	};

	/// <summary>背景画像名
	/// </summary>
	protected override string BGName		{ get{ return "bg_42.png"; } }
	
	/// <summary>キャラテクスチャ名
	/// </summary>
	protected override string CharaTexName	{ get{ return HeroUtil.GetTexturePath( 20080, CharacterData.CHARA_TEX_SIZE.L_SIZE, HeroAwakeningTypeDef.Normal ); } }

	public override void Open()
	{
		base.Open();

		SetMemberList();
	}

	void SetMemberList()
	{
		var member = Dojo.DojoData.dojo_member;
		m_member_list.SetMemberList( member );
	}

	SvDojoMember[] TestData()
	{
		// Integer Random.Range excludes the maximum, giving 3 to 9 members. Both lists hold 20
		// entries, so indexing each shuffled list by i stays in range. Sorting by new Guids
		// shuffles the lists.
		int count = UnityEngine.Random.Range( 3,10 );
		var ret = new SvDojoMember[count];

		var list_middle = middle.OrderBy( (i) =>
			{
				return System.Guid.NewGuid();
			}
		).ToArray();

		var list_myouji = myouji.OrderBy( (i) =>
			{
				return System.Guid.NewGuid();
			}
		).ToArray();

		for( int i = 0; i < count; i++ )
		{
			var member = new SvDojoMember();
			member.user_name = GetTestName( list_middle[i], list_myouji[i] );
			member.user_level = UnityEngine.Random.Range( 1,50 );
			ret[i] = member;
		}

		return ret;
	}

	string GetTestName( string m, string n )
	{
		// Range(0,10) yields 0 to 9, so only 9 puts the surname first, 1 time in 10.
		if( UnityEngine.Random.Range( 0,10 ) > 8 )
		{
			return n + m;
		}

		return m + n;
	}
}
