/*
 * Shows a shared busy indicator as a singleton that stays hidden from its own Awake until Activate
 * is called. Create instantiates the spinner prefab under the centre anchor of the system UI
 * panel. Activate sets the localized message and chooses between the downloading and connecting
 * visuals. A static copy of the last message lets ReActivate bring back the same state, and
 * enabling or disabling the object locks or unlocks the back key.
 */
using UnityEngine;

public class Spinner : SingletonBase<Spinner>
{
	public enum Msg
	{
		Connecting ,
		Downloading ,
        Loading,
	}

	public UILabel label;

	public GameObject downloading_node;
	public GameObject connecting_node;

	private static Msg m_msg;

	public Vector2 offset = new Vector2 (-35, -35);

	public static void Create(){
		string prefab_path = "Assets/Resources/Prefabs/Interfaces/Common/spinner_icon.prefab";
		// Positions the new instance with the offset of an existing Instance, when there is one.
		var panel_root = UIManager.GetAnchorTransform(PANEL_TYPE.UI_SYSTEM,UIAnchor.Side.Center);
		var prefab = ResourceLoader.Load(prefab_path);
		GameObject bg_sprite = (GameObject)Instantiate(prefab);
		bg_sprite.transform.parent = panel_root;
		bg_sprite.transform.localScale = Vector3.one;

		if (Instance != null) {
			bg_sprite.transform.localPosition = new Vector3 (Instance.offset.x,Instance.offset.y);
		}
	}

	protected override void OnSingletonAwake ()
	{
		base.OnSingletonAwake ();
		Deactivate();
	}

	protected override void OnSingletonDestroy ()
	{
		base.OnSingletonDestroy ();
	}

	/// <summary>
	/// The back key stays locked for as long as the spinner object is active.
	/// </summary>
	void OnEnable(){
		StaticManager.LockBackKey();
	}

	void OnDisable()
	{
		StaticManager.UnlockBackKey();
	}

	public void SetMessage(Msg msg)
	{
		if( label != null )
		{
			if( msg == Msg.Connecting )
			{
				label.text = Localization.Get("CONNECTING");
			}else if( msg == Msg.Downloading){
				label.text = Localization.Get("DOWNLOADING");
			}else if( msg == Msg.Loading){
                label.text = Localization.Get("LOADING");
            }
		}
		// Stored even when there is no label, so that ReActivate can restore the message later.
		m_msg = msg;
	}

	public void SetActive(bool sw,Msg msg)
	{
		Spinner.Instance.gameObject.SetActive(sw);
		if(sw)
		{
			// Only Downloading shows the download visual; Connecting and Loading both show the
			// connecting one.
			if(msg == Msg.Downloading)
			{
				Spinner.Instance.connecting_node.SetActive(false);
				Spinner.Instance.downloading_node.SetActive(true);
			}else{
				Spinner.Instance.connecting_node.SetActive(true);
				Spinner.Instance.downloading_node.SetActive(false);
			}
		}
	}

	public static void Activate(Msg msg)
	{
		Spinner.Instance.SetMessage(msg);
		Spinner.Instance.SetActive(true,msg);
	}
	public static void ReActivate()
	{
		Spinner.Instance.SetMessage(m_msg);
		Spinner.Instance.SetActive(true,m_msg);
	}

	public static void Deactivate()
	{
		// The message is ignored when hiding the spinner, so Connecting is only a placeholder
		// argument.
		Spinner.Instance.SetActive (false,Msg.Connecting);
	}
}
