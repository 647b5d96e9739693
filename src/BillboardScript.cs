using UnityEngine;

/// <summary>
/// Keeps the object facing the main camera.
/// </summary>
public class BillboardScript : MonoBehaviour
{
	void LateUpdate()
	{
		transform.rotation = Camera.main.transform.rotation;
	}
}
