/*
 * At Start, sets the render queue of every material on each listed renderer to BaseQueue plus that
 * entry's priority. The settings are serialized but hidden in the inspector, and are reachable
 * through the public properties.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu( "queenB/System/RenderQueueSettings" )]
public class RenderQueueSettings : MonoBehaviour
{
	[System.Serializable]
	public class RenderQueue
	{
		public Renderer m_Renderer;
		public int m_Priority;
	}

	[SerializeField, HideInInspector] private int m_BaseQueue = 0;
	[SerializeField, HideInInspector] private bool m_ManualSetting = false;
	[SerializeField, HideInInspector] private List<RenderQueue> m_RendererQueue = new List<RenderQueue>();
	public int BaseQueue
	{
		get { return m_BaseQueue; }
		set { m_BaseQueue = value; }
	}
	public bool ManualSetting
	{
		get { return m_ManualSetting; }
		set { m_ManualSetting = value; }
	}
	public List<RenderQueue> RendererQueue
	{
		get { return m_RendererQueue; }
		set { m_RendererQueue = value; }
	}

	void Awake()
	{
	}

	// Use this for initialization
	void Start()
	{
		// This runs once, in Start. Changes to BaseQueue or the list made later are not applied by
		// this component.
		for ( int n = 0; n < m_RendererQueue.Count; ++n )
		{
			RenderQueue rq = m_RendererQueue[n];
			if ( rq == null ) { continue; } 
			Renderer r = rq.m_Renderer;
			if ( r == null ) { continue; } 
			for ( int i = 0; i < r.sharedMaterials.Length; ++i )
			{
				// Renderer.materials gives this renderer its own material instances, so the shared
				// material assets keep their render queue.
				Material m = r.materials[i];
				if ( m == null ) { continue; }
				// With BaseQueue 3000 and priority 5, every material ends at 3005. A material
				// already at 3005 is skipped.
				if ( m.renderQueue == m_BaseQueue + rq.m_Priority ) { continue; }
				m.renderQueue = m_BaseQueue + rq.m_Priority;
			}
		}
	}
	
	// Update is called once per frame
	void Update()
	{
		
	}

	void OnDestroy()
	{
	}
}
