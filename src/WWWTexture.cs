/*
 * Downloads a PNG from a base URL plus a file name and shows it on a UITexture. StartDownLoad
 * creates the WWW request and hands WaitForLoad to m_proc, which Update drives each frame while
 * the component is enabled. Once the request finishes, polling stops and the component disables
 * itself.
 */
using System;
using UnityEngine;


public class WWWTexture : MonoBehaviour
{
	public string FileName { get; private set; }
	[SerializeField]
	protected UITexture m_texture;
	
	Procedure m_proc = new Procedure();
	bool is_done; 

	Texture2D m_texture2d;
	WWW m_www;

	string m_url = "http://203.0.113.23/contents/banner/";
	
	public bool IsDone { get { return is_done;} }
	public Texture2D Texture { get { return m_texture2d; } }

	/// <summary>
	/// The component owns the downloaded texture and destroys it when the component itself is
	/// destroyed.
	/// </summary>
	void OnDestroy()
	{
		if (m_texture2d != null)
		{
			Texture2D.Destroy(m_texture2d);
		}
	}
	
	public void SetUrl(string url)
	{
		m_url = url;
	}

	public void ResetTexture()
	{
		m_texture.mainTexture = null;
		DestroyObject(m_texture2d);
	}
	
	public void StartDownLoad(string file_name)
	{
		enabled = true;
		is_done = false;
		
		// Names without the suffix get it appended; for example, banner becomes banner.png.
		if (!file_name.EndsWith(".png"))
		{
			file_name += ".png";
		}

		FileName = file_name;

		m_www = new WWW(m_url + file_name);
		m_proc.Func = WaitForLoad;
	}
	
	void WaitForLoad()
	{
		if (m_www.isDone == false)
		{
			return;
		}

		// On an error nothing is assigned and IsDone stays false, but polling still stops.
		if (m_www.error == null)
		{
			// 非読み取りのデータを使用するとエラーが発生するので注意しましょう
			m_texture2d = m_www.textureNonReadable;
			
			m_www.Dispose();
			
			if (m_texture != null)
			{
				m_texture.mainTexture = m_texture2d;
			}

			is_done = true;
		}

		m_proc.Func = null;

		enabled = false;
	}

	void Update()
	{
		m_proc.Execute();
	}
}
