/*
 * Each frame, the main camera's orthographic size is mapped to an alpha offset. When that offset
 * changes, it is written to the "_AlphaOffset" shader float on this object's material and on every
 * parent material, and both renderers are toggled.
 */
using UnityEngine;

public class Sail : MonoBehaviour {

	MeshRenderer parentMeshRenderer;
	MeshRenderer meshRenderer;

	public float m_max_alpha_offset = 2.0f;
	public float m_min_alpha_offset = -1.0f;
	/// <summary>
	/// Camera sizes bounding the fade; start is above end, and their difference divides the
	/// interpolation.
	/// </summary>
	public float m_transparent_start = 55.0f;
	public float m_transparent_end = 35.0f;

	float alpha_offset_old;

	void Start () {
		meshRenderer = this.gameObject.GetComponent<MeshRenderer> ();

		parentMeshRenderer = transform.parent.gameObject.GetComponent<MeshRenderer> ();

		alpha_offset_old = 0.0f;
	}

	void Update(){
		SetAlphaOffset (CaleAlphaOffset ());
	}

	float CaleAlphaOffset(){

		float nowCameraSize = Camera.main.orthographicSize;

		if (nowCameraSize > m_transparent_start) {
			return m_max_alpha_offset;
		} else if (nowCameraSize < m_transparent_end) {
			return m_min_alpha_offset;
		} else {
			// With the defaults, a size of 45 gives (45-35)/20 = 0.5, so Lerp(-1, 2, 0.5) = 0.5.
			float tmp = nowCameraSize - m_transparent_end;
			return Mathf.Lerp (m_min_alpha_offset, m_max_alpha_offset, tmp / (m_transparent_start - m_transparent_end)); 
		}

	}

	void SetAlphaOffset(float alpha_offset){
		// The material and renderer updates run only when the offset differs from the last one
		// applied.
		if (alpha_offset_old != alpha_offset) {

			if (this.GetComponent<Renderer>().material) {
				this.GetComponent<Renderer>().material.SetFloat ("_AlphaOffset", alpha_offset);
			}

			foreach (Material item in parentMeshRenderer.materials) {
				item.SetFloat ("_AlphaOffset", alpha_offset);
			}

			if (alpha_offset < -1.0f) {
				meshRenderer.enabled = false;

				parentMeshRenderer.enabled = false;
			} else {
				meshRenderer.enabled = true;

				parentMeshRenderer.enabled = true;
			}

			alpha_offset_old = alpha_offset;
		}
	}
}
