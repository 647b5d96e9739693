using System.Collections.Generic;
using UnityEngine;

namespace Drama
{
	public class LinearColor : Linear
	{
		public Color Result { get; private set; }

		public Color from = Color.white;
		public Color to = Color.white;

		private List<UIWidget> targets;
		private Color change_amount;

		public LinearColor() : base()
		{
			targets = new List<UIWidget>();
		}

		public void AddItem(UIWidget item)
		{
			targets.Add(item);
		}

		public override void Start(float seconds)
		{
			base.Start(seconds);
			Result = from;
			// The difference is computed once here, so a change to to after Start takes effect
			// only on the next Start.
			change_amount = to - from;
		}

		public override void Update()
		{
			base.Update();
			// e.g. white to black at Ratio 0.25 gives (0.75, 0.75, 0.75, 1).
			Result = from + change_amount * Ratio;
			// Every target is rewritten on every Update, even after the ratio reaches 1.
			foreach (var item in targets)
			{
				item.color = Result;
			}
		}

		/// <summary>
		/// Sets the targets directly and leaves Result unchanged.
		/// </summary>
		public void SetColor(Color color)
		{
			foreach (var item in targets)
			{
				item.color = color;
			}
		}
	}
}
