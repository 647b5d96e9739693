/*
 * Draws one flat band between two points with GL quads on each OnRenderObject call. Start builds
 * an additive material from m_line_color. Show stores the endpoints and width and enables the
 * component, while Hide only disables it. DrawQuad offsets both ends sideways in the XZ plane to
 * form the four corners.
 */
using UnityEngine;

//================================================================
/// <summary>カメラに向いた帯状のラインを描画する</summary>
//================================================================
public class DrawLine : MonoBehaviour
{
	//============================================
	// public members;
	//============================================
    public Vector3	m_start_pos;
	public Vector3	m_end_pos;
    public float	m_line_width = 0.5f;
	public Color	m_line_color;
	public Material m_mat;

	//==================
	// public methods;
	//==================
	//---------------------------------------------
	/// <summary>Line表示</summary>
	//---------------------------------------------
	public void Show( Vector3 start_pos, Vector3 end_pos, float line_width ) {
		m_start_pos = start_pos;
		m_end_pos = end_pos;
		m_line_width = line_width;
		this.enabled = true;
	}
	
	//---------------------------------------------
	/// <summary>Line非表示</summary>
	//---------------------------------------------
	public void Hide() {
		this.enabled = false;
	}
	
	/***************
	 * MonoBehaviour
	 ***************/
	/// <summary>初期化</summary>
	void Start() {
		// Uses the additive variant (Blend One One), so overlapping lines brighten; nothing is
		// drawn until this material exists.
		m_mat = CreateLineMaterialAdd(m_line_color);
		// HideAndDontSave keeps the runtime material and its shader out of the hierarchy and out
		// of saved scenes.
		m_mat.hideFlags = HideFlags.HideAndDontSave;
		m_mat.shader.hideFlags = HideFlags.HideAndDontSave;
	}

	public Material CreateLineMaterial(Color color) {
        // This is the alpha-blended variant with culling off; it bakes in the colour the same way
        // as the additive one.
        var mat = new Material
        (
            "Shader \"Lines/Background\" " +
            "{ Properties { _Color (\"Main Color\", Color) = (" + 
                color.r + "," + 
                color.g + "," + 
                color.b + "," + 
                color.a + 
            ") } " +
            "SubShader { Pass { " +
            "Cull off ZWrite on Blend SrcAlpha OneMinusSrcAlpha Colormask RGBA Lighting Off Offset 1, 1 Color[_Color] }}}" 
        );
        return mat;
	}

	public Material CreateLineMaterialAdd(Color color) {
        var mat = new Material
        (
            "Shader \"Lines/Background\" " +
            "{ Properties { _Color (\"Main Color\", Color) = (" + 
                color.r + "," + 
                color.g + "," + 
                color.b + "," + 
                color.a + 
            ") } " +
            "SubShader { Pass { " +
            "Cull off ZWrite on Blend One One Colormask RGBA Lighting Off Offset 1, 1 Color[_Color] }}}" 
        );
        return mat;
    }

    //********************************
    /// <summary>描画</summary>
    //********************************
    void OnRenderObject() {

		if (m_mat != null) {
			m_mat.SetPass(0);
			GL.PushMatrix();
			GL.Begin(GL.QUADS);
			GL.Color(m_line_color);
			DrawQuad(m_start_pos, m_end_pos, m_line_width);
			GL.End();
			GL.PopMatrix();
		}
		
    }

    //**********************************
    /// <summary>ラインを帯として描画</summary>
    /// <param name="v0">始点</param>
    /// <param name="v1">終点</param>
	/// <param name="lineWidth">描画するラインの幅</param>
    //**********************************
    void DrawQuad(Vector3 v0, Vector3 v1, float lineWidth) {

		var dir  = v1 - v0;
		// The side offset is the XZ perpendicular of the direction, scaled by m_line_width, so the
		// band is twice that wide: (0,0,0) to (4,0,0) with width 0.5 gives corners at z = ±0.5. A
		// line running only along Y, or one of zero length, collapses to nothing.
		var perp = new Vector3(dir.z, 0f, -dir.x).normalized * m_line_width;
		GL.Vertex3(v0.x - perp.x, v0.y - perp.y, v0.z - perp.z);
		GL.Vertex3(v0.x + perp.x, v0.y + perp.y, v0.z + perp.z);
		GL.Vertex3(v1.x + perp.x, v1.y + perp.y, v1.z + perp.z);
		GL.Vertex3(v1.x - perp.x, v1.y - perp.y, v1.z - perp.z);
    
    }

	
}
