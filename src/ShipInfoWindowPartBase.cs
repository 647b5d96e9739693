/*
 * Base for the window's ship and hero panels: Setup wires the close button to the given callback
 * when both exist, stores the owning window, then calls the overridable SetData with the id.
 */
using UnityEngine;

public class ShipInfoWindowPartBase : MonoBehaviour
{
	public enum ShipInfoType
	{
		SHIP,
		HERO,
	}


    [SerializeField]
    private UIEventListener m_close_button;

    protected ShipInfoWindow m_window;

	public virtual void Setup(long id,System.Action<GameObject> close,ShipInfoWindow window,bool is_button = true)
    {
        if ((close != null)&&(m_close_button != null))
        {
            m_close_button.onClick = (GameObject go)=>{close(go);};
        }

		m_window = window;

		SetData(id,is_button);
    }

    public virtual void SetData(long id, bool is_button)
    {

    }

	public virtual void SetActive(bool active)
	{
		gameObject.SetActive(active);
	}
}
