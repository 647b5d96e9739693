/*
 * A list cell that plays story dramas. SetDrama gives it one drama name, and SetQuestData gives a
 * quest whose start and end dramas are used instead. A click queues them on a new DramaQuePlayer
 * run as a coroutine on this cell.
 */
using UnityEngine;

public class DramaCell : OpenAjustCell
{
	public UILabel title;
	public UILabel sub_title;
	public UIEventListener play_button;
	private SvQuestData quest_data = null;
	string drama_name;

	public override void Awake( )
	{
		base.Awake( );
		play_button.onClick = OnClicked_Play;
	}

	public override void Start( )
	{
		base.Start( );
	}

	public override void OnDestroy( )
	{
		base.OnDestroy( );
	}

	public void SetDrama(string drama_name,string title, string description)
	{
		this.title.text = title;
		this.sub_title.text = description;
		this.drama_name = drama_name;
	}

	public void SetQuestData( SvQuestAllData user_data, SvQuestData quest_data ){
		this.title.text = quest_data.title_text;
		this.sub_title.text = quest_data.detail_text;
		this.quest_data = quest_data;
		// Empty or "NONE" means no drama; a quest with neither a start nor an end drama loses its
		// play button.
		if( string.IsNullOrEmpty( this.quest_data.start_drama_name ) == true || this.quest_data.start_drama_name == "NONE" ){
			if( string.IsNullOrEmpty( this.quest_data.end_drama_name ) == true || this.quest_data.end_drama_name == "NONE"  ){
				Destroy( play_button.gameObject );
			}
		}
	}

	void OnClicked_Play(GameObject go)
	{
		// Clicks are ignored while DramaDataManager is loading.
		if( DramaDataManager.IsLoading )
		{
			return;
		}

		DramaQuePlayer player = new DramaQuePlayer();
		// Quest data, once set, takes precedence over drama_name, and its start drama is queued
		// before its end drama.
		if (quest_data != null)
		{
			// enqueue order
			if( string.IsNullOrEmpty( quest_data.start_drama_name ) == false && quest_data.start_drama_name!="NONE" ){
				player.RequestQueue(quest_data.start_drama_name);
			}
			if( string.IsNullOrEmpty( quest_data.end_drama_name ) == false && quest_data.end_drama_name!="NONE" ){
				player.RequestQueue(quest_data.end_drama_name);
			}
		}
		else
		{
			player.RequestQueue(drama_name);
		}
		StartCoroutine(player.Play());
	}

	public override void Close( )
	{
		base.Close( );
	}

	public override void Open( )
	{
		base.Open( );
	}
}
