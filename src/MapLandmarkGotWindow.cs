/*
 * Shows the window for a landmark gained on passing a gate. Open builds the window from its
 * prefab, sets the title, and fills in the landmark name and its level 1 preview texture. It then
 * registers the caller's callback and shows the window. The OK button and Close report Deny to the
 * callback and close the window, and closing destroys the window and drops the callback.
 */
using System;
using UnityEngine;

/// -------------------------------------------------
/// 関門通過時のウィンドウ
public class MapLandmarkGotWindow : WindowContentBase
{
    [SerializeField] protected UILabel m_name;
    [SerializeField] protected UIEventListener m_ok_button;
    [SerializeField] protected AsyncTexture m_texture;

    /// <summary>
    /// The callback receives the reply when the window is closed, and it is cleared in
    /// DestroyWindow so a destroyed window holds no reference to it.
    /// </summary>
    public event Action<WindowResponse.Reply> eventWindowResponce;

    protected override void Awake()
    {
        m_ok_button.onClick = OnClickOK;

        base.Awake();
    }

    protected override void OnOpend()
    {
        base.OnOpend();
    }

    protected override void OnClosed()
    {
        base.OnClosed();

        // Every close also destroys the window, so each Open call makes a new instance.
        DestroyWindow();
    }

    public override void DestroyWindow()
    {
        base.DestroyWindow();

        eventWindowResponce = null;
    }

    public static MapLandmarkGotWindow Open(int landmark_id, Action<WindowResponse.Reply> closed)
    {
        MapLandmarkGotWindow cs = WindowBase.Create<MapLandmarkGotWindow>("Assets/Resources/Prefabs/Interfaces/Map/questclear_landmark_window.prefab",
                                                                          PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center, null);
        cs.m_window.TitleText = Localization.Get("QUEST_GOT_LANDMARK_DETAIL_TITLE");
        cs.SetupInfo(landmark_id);

        if (closed != null)
        {
            // A null callback is not stored, so Close then reports nothing.
            cs.eventWindowResponce = closed;
        }
        cs.Open();

        return cs;
    }

    public override void Close()
    {
        if (eventWindowResponce != null)
        {
            // Deny is reported whether the window is closed with OK or in another way.
            eventWindowResponce(WindowResponse.Reply.Deny);
        }
        m_window.Close();
    }

    public void SetupInfo(int landmark_id)
    {
        //名前
        m_name.text = ItemUtil.GetItemName(ItemDef.LANDMARK, landmark_id);

        //画像
        ClLandmarkLevelData landmark_level = DataTableManager.GetLevelData<ClLandmarkLevelData>(landmark_id, 1);
        // The image comes from the landmark's level 1 data; the preview_texture name is used as a
        // file name under the downloaded sim textures.
        m_texture.SetTexture("Assets/Download/Textures/Sim/" + landmark_level.preview_texture + ".png");
    }

    private void OnClickOK(GameObject go)
    {
        SeManager.PlaySelect();
        Close();
    }
}
