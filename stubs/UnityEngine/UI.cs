// Stands in for the Unity engine: the uGUI types the MergeFormationTool uses (UnityEngine.UI),
// RectTransform and UnityAction (UnityEngine.Events) - state holders; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class RectTransform : Transform
	{
		public Vector2 sizeDelta { get; set; }
	}

	public class RectOffset
	{
		public int top { get; set; }
		public int bottom { get; set; }
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text { get; set; } = "";
	}

	public class Toggle : Behaviour
	{
		public bool isOn { get; set; }
	}

	public class Dropdown : Behaviour
	{
		public class OptionData
		{
			public string text { get; set; }
		}
		public List<OptionData> options { get; set; } = new List<OptionData>();
		/// <summary>
		/// Setting value here only stores it; Unity's Dropdown clamps it to the options, refreshes
		/// captionText and raises onValueChanged.
		/// </summary>
		public int value { get; set; }
		public Text captionText { get; set; }
	}

	public class ScrollRect : Behaviour
	{
		public float verticalNormalizedPosition { get; set; }
	}

	public class GridLayoutGroup : Behaviour
	{
		public Vector2 cellSize { get; set; }
		public Vector2 spacing { get; set; }
		public RectOffset padding { get; set; } = new RectOffset();
	}
}
