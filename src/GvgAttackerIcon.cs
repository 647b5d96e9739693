/*
 * Shows one attacker from a GvG attack log. BuildIcon fills the name, hero image, frame and guild
 * role mark from a GvgAttackLogWork and stores the attacker's user id. Attack and Jump play their
 * tweens forward, and Stop rewinds and disables every tweener on both tween targets. MoveTo is a
 * coroutine that ends when a half-second move finishes.
 */
using UnityEngine;
using System.Collections;

public class GvgAttackerIcon : MonoBehaviour
{
    private const int TW_GROUP_ATTACK = 1;
    private const int TW_GROUP_JUMP = 2;

    public UITexture hero_texture;
    public UISprite hero_type;
    public UISprite guild_leader;
    public UILabel name;
    public UIPlayTween attack;
    public UIPlayTween jump;

    int user_id;
    public int UserId {get{ return user_id; }}


    public void BuildIcon(GvgAttackLogWork data)
    {
        this.user_id = data.attacker_user_id;

        name.text = data.attacker_name;
        // Only an awakening value of exactly 2 selects the evolved icon frame. The texture path is
        // given the raw value cast to HeroAwakeningTypeDef.
        bool isEvolved = data.attacker_hero_aw == 2;

        SvHeroData hero_data;
        hero_data = BaseDataManager.GetBaseData().heroList[data.attacker_hero_id];
        string texPath = HeroUtil.GetTexturePath(hero_data.chara_id, CharacterData.CHARA_TEX_SIZE.S_SIZE, (HeroAwakeningTypeDef)data.attacker_hero_aw);
        Texture2D tex = ResourceLoader.Load(texPath) as Texture2D;
        hero_texture.mainTexture = tex;

		hero_type.spriteName = HeroUtil.GetHeroIconFrameName( data.attacker_hero_id, isEvolved );
        HeroIcon.SetGuildLeaderIcon(guild_leader, data.attacker_roll);
    }

    public void Attack()
    {
        attack.Play(true);
    }

    public void Jump()
    {
        jump.Play(true);
    }

    public void Stop()
    {
        // Resets each tweener to the beginning before disabling it, so a later Play starts from
        // the first frame.
        var tweens = attack.tweenTarget.GetComponents<UITweener>();
        foreach (var t in tweens)
        {
            t.ResetToBeginning();
            t.enabled = false;
        }
        tweens = jump.tweenTarget.GetComponents<UITweener>();
        foreach (var t in tweens)
        {
            t.ResetToBeginning();
            t.enabled = false;
        }
    }

    public IEnumerator MoveTo(Vector3 target_position)
    {
        TweenPosition tp = TweenPosition.Begin(gameObject, 0.5f, target_position);
        tp.worldSpace = true;
        // The tween starts from the icon's current position, read after worldSpace is set, so both
        // ends are world positions. It eases out over 0.5 seconds.
        tp.SetStartToCurrentValue();
        tp.method = UITweener.Method.EaseOut;
        bool is_finish = false;
        tp.SetOnFinished(() => { is_finish = true; });
        while (!is_finish)
        {
            yield return null;
        }
    }
}
