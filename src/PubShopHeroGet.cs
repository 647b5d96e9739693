/*
 * Holds the hero given by a shop purchase and later shows the matching feedback.
 * ReserveInformation must run first: it records the hero id, and at call time it works out whether
 * the hero is new and whether the hero box is full. StartInformation then plays the full
 * direction, opens the present box dialog or shows a short message.
 */
using System.Collections;
using UnityEngine;

public class PubShopHeroGet : SingletonBase<PubShopHeroGet>
{
	HeroGetDirection direction;

	int hero_id;
	bool is_new;
	bool hero_max; //豪傑BOXがオーバーするか

	private void Init()
	{
		this.hero_id = 0;
		this.is_new = false;
		this.hero_max = false;
	}

	// ------------------------------------------------------------
	// SingletonBase virtual functions
	protected override void OnSingletonAwake()
	{
		this.direction = HeroGetDirection.Create(UIAnchor.Side.Center);
		base.OnSingletonAwake();
	}

	/**
	 * 豪傑情報をセットする。
	 */
	public void ReserveInformation(int hero_id){
		this.hero_id = hero_id;
		
		// UnlockDataの情報で新規の豪傑を獲得したか調べる
		if(hero_id == 0){
			this.is_new = false;
		}
		else{
			this.is_new = (UserDataManager.GetUnlockData(6, hero_id) == null); // listにあったらFALSE
		}
		
		// True once the count has reached the limit, for example a limit of 100 with 100 heroes.
		this.hero_max = UserDataManager.Param.hero_max <= UserDataManager.Heroes.Count;
	}
	
	/**
	 * 豪傑ゲットの情報
	 */
	public void StartInformation(){
		// An id of 0 means no hero was reserved, so no feedback is shown.
		if(this.hero_id != 0){
			// New and legend heroes get the full direction, which opens the present box dialog
			// itself when the box is full.
			if(this.is_new || HeroUtil.IsLegendByHeroId(this.hero_id)){
				StartCoroutine(this.StartDirection(this.hero_id, this.hero_max, this.is_new));
			}
			else if(this.hero_max){
				CommonUtil.OpenDialog_SentPresentBox();
			}
			else if(SingletonBase<UIInstantMessage>.Instance != null){
				string msg = Localization.Get("SCOUT_PURCHASED_HUMAN");
				
				SingletonBase<UIInstantMessage>.Instance.Add(msg, ColorType.InstMessage_Accept);
			}
		}
	}

	/**
	 * 豪傑演出
	 */
	private IEnumerator StartDirection(int hero_id, bool is_hero_max, bool is_new)
	{
		// 演出管理UI起動
		UIManager.LockTouch(); // タッチをロック。
		
		this.direction.Load(hero_id);
		while (this.direction.IsLoading)
			yield return null;
		
		UIManager.UnlockTouch(); // タッチをアンロック。
		
		SvHeroData sv = BaseDataManager.GetBaseData().heroList[hero_id];
		
		this.direction.Begin(hero_id, sv.init_rarity, is_new);
		
		if(HeroUtil.IsLegendByHeroId(hero_id)){
			SeManager.PlayJingle("ME_06"); // jin 伝説演出
		}
		else{
			SeManager.PlayJingle("ME_01"); // ME チャレンジ成功
		}
		
		bool waiting = true;
		this.direction.eventEnd = ()=>{
			waiting = false;
		};
		
		while (waiting)
			yield return null;
		
		// The used direction is destroyed and a fresh one created, so the next call starts with an
		// unused object.
		UIManager.DestroyUIObject(direction.gameObject);
		this.direction = HeroGetDirection.Create(UIAnchor.Side.Center);

		if(is_hero_max){ //豪傑ボックス溢れる
			CommonUtil.OpenDialog_SentPresentBox();
		}
		
		this.Init(); // 変数初期化
	}
}
