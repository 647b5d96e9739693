/*
 * Draws a bar on a fixed absolute scale. The background is shortened to the share of the global
 * maximum that the screen's largest value takes up, and the fill is the value's share of that same
 * maximum.
 */
using UnityEngine;

public class UIAbsoluteParamGauge : MonoBehaviour
{
    public UISprite gauge_bg;
    public UISprite gauge;

    private int init_max_gauge_width;
    private int max_gauge_value;
    
	void Awake () 
    {
        if (gauge_bg != null)
        {
            init_max_gauge_width = gauge_bg.width;
        }
	}

    private int MaxGaugeValue
    {
        get
        {
            // The maximum is taken from an explicit SetGaugeMax value, then from the define data
            // when it is positive, and otherwise from 40000.
            if (max_gauge_value > 0)
                return max_gauge_value;

            float hero_gauge = BaseDataManager.GetDefineData(DefineDataType.HERO_INFO_GAUGE_MAX);

            if (hero_gauge > 0)
                return (int)hero_gauge;

            return 40000;
        }
    }

    public void SetGaugeMax(int gauge_max)
    {
        max_gauge_value = gauge_max;
    }

	public void SetValue(int value, int value_max, int gauge_max)
	{
        // value: 表示する値
        // value_max: バーの最大値に相当する数値
        // gauge_max: 今の画面（ご機嫌のマックスが変われば別の画面）で表示される一番大きいゲージの数値

        // 最大値が10,000で、今の画面では4,000がバーの最大ということなら、今回表示するゲージのbg.width(970)は0.4倍で表示する
        float ratio = (float)gauge_max / (float)MaxGaugeValue;
        if (ratio > 1.0f)
            ratio = 1.0f;

        // With a maximum of 10000 and a gauge_max of 4000, the ratio is 0.4, so a background 970
        // wide becomes 388.
        gauge_bg.width = (int)(init_max_gauge_width * ratio);

        // ゲージ自体のtrans.widthは、bg.maskの範囲に入っているので
        // ゲージ自体のサイズはあまり意味なく、fillAmountで表示幅を決める
        float fill_amount = (float)value / (float)MaxGaugeValue;
        gauge.fillAmount = fill_amount;
	}
}
