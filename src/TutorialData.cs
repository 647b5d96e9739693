/**
*	@brief	イントロダクション進行データ
*	イントロダクションの進行可能状態かを確認するユーザの状態データ
 */
using UnityEngine;

/// <summary>
/// Tutorial state read at login; BootMain branches on intro_progress and restores the two in-game
/// progress values.
/// </summary>
public class TutorialData
{
    public int  intro_progress;
    public long ingame_progress;
    public long ingame2_progress;
    public SvUserHeroData tutorial_gacha_hero_data;
    
}
