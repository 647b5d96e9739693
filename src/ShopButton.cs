/*
 * Opens the shop from a button unless a tutorial is running.
 */
using UnityEngine;

public class ShopButton : MonoBehaviour
{
    [SerializeField]
    UIEventListener m_button;

    void Awake()
    {
        if (m_button != null)
        {
            m_button.onClick = (go) =>
                {
                    if (TutorialManager.IsTutorial)
                    {
                        return;
                    }
                    ShopWindow.Open(null, null);
                };
        }

        // Disabling the component leaves the click handler in place; it lives on the listener.
        enabled = false;
    }
}
