/*
 * Writes values into gauge widgets under a given parent: fill goes to the "gauge" child's UISprite
 * and text to the "txt" child's UILabel. Each call finds the child again and overwrites the field,
 * so one component can drive several gauges.
 */
using UnityEngine;

public class FleetGauge : MonoBehaviour
{
	private UISprite gauge_foreground;
	private UILabel amount_text;

    public void SetAmountGauge(GameObject gauge_parent, float amount_for)
    {
        gauge_foreground = gauge_parent.transform.Find("gauge").GetComponent<UISprite>();
        // This is NGUI's fill fraction, where 0 is empty and 1 is full.
        gauge_foreground.fillAmount = amount_for;
    }

	public void SetAmount(GameObject gauge_parent, int amount)
	{
		amount_text = gauge_parent.transform.Find("txt").GetComponent<UILabel>();
		amount_text.text = SimFunc.GetResourcesStr(amount);
	}
	public void SetAmount(GameObject gauge_parent, int amount, int total)
	{
		amount_text = gauge_parent.transform.Find("txt").GetComponent<UILabel>();
		// Both numbers go through SimFunc.GetResourcesStr and are shown as "amount/total".
		amount_text.text = SimFunc.GetResourcesStr(amount) + "/" + SimFunc.GetResourcesStr(total);
	}
}
