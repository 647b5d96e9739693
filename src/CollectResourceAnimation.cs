using UnityEngine;

/// <summary>
/// Destroys its own GameObject once the attached Animation stops playing.
/// </summary>
public class CollectResourceAnimation : MonoBehaviour
{
	/// <summary>
	/// 処理
	/// </summary>
	private Procedure m_proc = new Procedure();

	void Awake()
	{
		// The check runs through Procedure each frame until the object is destroyed.
		m_proc.Func = WaitPlayAnim;
	}

	// Update is called once per frame
	void Update()
	{
		m_proc.Execute();
	}

	void WaitPlayAnim()
	{
		var anim = GetComponent<Animation>();

		// This needs an Animation component on the same object; without one, anim is null here.
		if (anim.isPlaying)
			return;

		Destroy(gameObject);
		// The Func is cleared so Execute does nothing more in the frame before destruction
		// completes.
		m_proc.Func = null;
	}
}
