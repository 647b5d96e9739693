/*
 * Button shown only during an active parade campaign; a tap opens the parade window with the
 * current campaigns, and closing it re-runs Init to recheck visibility.
 */
using UnityEngine;

public class ParadeButton : MonoBehaviour
{
    [SerializeField] private UIButton m_button;
    [SerializeField] private UITexture texture;

	// Use this for initialization
	public void Awake()
    {
        // Clearing first leaves OnClickButton as the only handler.
        m_button.onClick.Clear();
        EventDelegate.Add(m_button.onClick, OnClickButton);
	}
	
    public void Init()
    {
        this.gameObject.SetActive(ParadeUtil.IsParadePeriod());
    }

    void OnClickButton()
    {
        var active_data = ParadeUtil.GetActiveData();
        ParadeWindow.CreateAndOpen(
            active_data,
            () =>
            {
                Init();
            });
    }

    public void SetTexture(Texture2D tex)
    {
        texture.mainTexture = tex;
    }
}
