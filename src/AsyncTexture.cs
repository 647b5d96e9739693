using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A texture widget that loads its texture in the background: SetTexture starts the load and the
/// texture shows once it has arrived.
/// </summary>
public class AsyncTexture : UITexture
{
	public void SetTexture(string path)
	{
		StartCoroutine(LoadAndSetTexture(path));
	}

	private IEnumerator LoadAndSetTexture(string path)
	{
		IEnumerator<Texture2D> itr = AssetBundleManager.LoadAsset<Texture2D>(path, true);
		while (itr.MoveNext()) { yield return null; }
		// A texture that is not found leaves the current one.
		if (itr.Current != null)
		{
			mainTexture = itr.Current;
		}
	}
}
