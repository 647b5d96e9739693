/*
 * Per event and hero, item drop settings plus float coefficients for exp, attack, hp, cannon skill
 * and cannon interval.
 */
using System;
using LitJson;

[Serializable]
public class SvEventHeroEffectData
{
    public int event_id;
    public int hero_id;
    public int effect_type;
    public int item_type;
    public int item_id;
    public float item_drop_val;
    public float exp_coef;
    public float atk_coef;
    public float hp_coef;
    public float cnn_skill_coef;
    public float cnn_interval_coef;
}
