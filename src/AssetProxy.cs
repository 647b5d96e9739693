/*
 * Chains AssetProxy components waiting on the same Info into a doubly linked list headed by
 * Info.proxy. Insert pushes a proxy at the head, and Complete hands the object to this proxy's
 * delegate and then down the chain. Remove, which also runs from OnDestroy, unlinks a proxy so
 * destroyed components drop out.
 */
using UnityEngine;
using System;

public class AssetProxy : MonoBehaviour
{
	public class Info
	{
		public UnityEngine.Object	obj;
		public AssetProxy			proxy;
		public Type					type;
	}

	public enum Type
	{
		None,

		AssetBundle,
		Resource,
	}

	public Info info { get { return root; } }

	// ----------------------------------------------------------------

	private Info root;

	private AssetProxy	prev;
	private AssetProxy	next;

	// ----------------------------------------------------------------

	public System.Action<UnityEngine.Object, AssetProxy> dlgt { get; set; }

	private void OnDestroy()
	{
		Remove();
	}

	public void Complete(UnityEngine.Object obj)
	{
		if (obj != null && dlgt != null)
		{
			dlgt(obj, this);
		}

		if (next != null)
		{
			next.Complete(obj);
		}
	}

	public void Insert(Info root)
	{
		Remove();

		if (root.proxy != null)
		{
			next = root.proxy;
			if (next != null)
			{
				next.prev = this;
			}
		}

		root.proxy = this;
		this.root = root;
	}

	private void Remove()
	{
		if (prev != null)
		{
			prev.next = next;
		}
		else if (root != null)
		{
			root.proxy = next;
			root = null;
		}

		if (next != null)
		{
			next.prev = prev;
		}

		prev = null;
		next = null;
	}
}
