/*
 * Base component with an empty virtual hook for enabling an object, instantly or not, with a
 * callback.
 */
using System;
using UnityEngine;

public class MapObjectEffectBase : MonoBehaviour
{
	public virtual void EnableObject(bool instant, Action callback)
	{
	}
}
