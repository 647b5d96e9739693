/*
 * Draws a rectangular line grid on the XZ plane with GL immediate-mode calls each time
 * OnRenderObject runs while m_show is set. Awake supplies a white line material if none was
 * assigned, and an identity matrix. Draw first updates line alpha by fading or flashing. It then
 * draws the lines running along Z in m_color_w and the lines running along X in m_color_h, each
 * set in its own material pass.
 */
using UnityEngine;

//================================================================
/// <summary>XZ平面にグリッドを描画する</summary>
//================================================================
public class DrawGrid : MonoBehaviour
{
    //============================================
	// public members;
    //============================================
	public Material m_line_mat;
	public bool     m_fade_out  = false;

    //============================================
	// private members;
    //============================================
	private Matrix4x4 m_mtx;

    //============================================
	// public proporiters;
    //============================================
    public Vector3  m_start_pos = Vector3.zero;  // (原点)
    public int      m_interval  = 1;              // ライン間隔
    public int      m_height    = 10;             // 奥行き
    public int      m_width     = 10;             // 横幅
    public Color    m_color_w   = Color.white;    // 横ライン色
    public Color    m_color_h   = Color.white;    // 奥ライン色

	public bool     m_show      = true;           // ライン表示
	public bool     m_show_h    = true;           // 横ライン表示
	public bool     m_show_w    = true;           // 奥ライン表示

    public bool     m_flash     = true;           // 点滅
    public float    m_flash_speed=0.5f;           // 点滅速度

    //==================
	// override methods;
    //==================
	void Awake () {

		if(m_line_mat == null) {
			m_line_mat = CreateLineMaterial(Color.white);
		}

        // The matrix is the identity, so GL.MultMatrix leaves vertices where the fields put them.
        m_mtx = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, Vector3.one);

	}

	void OnRenderObject() {
		if( ! m_show ) {
			return;
		}
		Draw();
	}

    void Draw() {

        GL.PushMatrix();
        GL.MultMatrix(m_mtx);

		if(m_fade_out) {
	        // Alpha shrinks by 10% per draw: from 1.0 it is 0.109 after 21 draws and 0.098 after
	        // 22, which turns m_show off. Fading takes precedence over flashing.
	        m_color_w.a *= 0.9f;
        	m_color_h.a *= 0.9f;
			// 消えたら描画自体止める
			if(m_color_w.a < 0.1f || m_color_h.a < 0.1f) {
				m_show = false;
			}
		} else if(m_flash) {
			// PingPong on Time.time keeps alpha between 0.1 and 1; with speed 0.5, one full
			// dim-and-bright cycle takes 4 seconds.
			var param = Mathf.PingPong(Time.time*m_flash_speed, 1.0f);
	        param = Mathf.Clamp(param, 0.1f, 1.0f);
			m_color_w.a = param;
			m_color_h.a = param;
		}

        m_line_mat.color = m_color_w;
        m_line_mat.SetPass(0);

        //-----奥-------------
        var start   = Vector3.zero;
        var end     = Vector3.zero;

		if(m_show_h) {
	        start       = m_start_pos;
	        end         = m_start_pos;
	        end.z       += m_height;
	
	        // Integer division sets the line count, so m_interval must be nonzero. Width 10 with
	        // interval 3 gives 3, which draws 4 lines at x offsets 0, 3, 6 and 9.
	        var nws2    = m_width/m_interval;
	        for (var i=0; i<=nws2; ++i) {
	            DrawLine(start, end);
	            start.x += m_interval;
	            end.x   += m_interval;
	        }
	    } else if(m_show_w) {
	        start       = m_start_pos;
	        end         = m_start_pos;
	        end.z       += m_height;
	
	        DrawLine(start, end);
	
	        start.x += m_width;
	        end.x   += m_width;
	        DrawLine(start, end);
		}

        //-----横-------------
        m_line_mat.color = m_color_h;
        m_line_mat.SetPass(0);

		if(m_show_w) {
	        start       = m_start_pos;
	        end         = m_start_pos;
	        end.x       += m_width;
	
	        var nhs2    = m_height/m_interval;
	        for (var i=0; i<=nhs2; ++i) {
	            DrawLine(start, end);
	            start.z += m_interval;
	            end.z   += m_interval;
	        }
		} else if(m_show_h) {
	        start       = m_start_pos;
	        end         = m_start_pos;
	        end.x       += m_width;
	
	        DrawLine(start, end);
	
	        start.z += m_height;
	        end.z   += m_height;
	        DrawLine(start, end);
		}

        GL.PopMatrix();
    
    }

	void DrawLine( Vector3 start, Vector3 end ) {
		GL.Begin(GL.LINES);
		GL.Vertex(start);
		GL.Vertex(end);
		GL.End();
	}

    //----------------------------------------
	/// <summary>ライン用マテリアル作成</summary>
    //----------------------------------------
    public static Material CreateLineMaterial(Color color) {

        // Builds the shader from ShaderLab source, with the given colour as the default for
        // _Color; it alpha-blends and writes depth.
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
            "ZWrite on Blend SrcAlpha OneMinusSrcAlpha Colormask RGBA Lighting Off Offset 1, 1 Color[_Color] }}}" 
        );

        return mat;
    
    }
    
}
