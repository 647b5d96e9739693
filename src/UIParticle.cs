using UnityEngine;

/// <summary>
/// A particle effect placed among UI widgets; depth orders it with the widgets of its panel.
/// </summary>
public class UIParticle : MonoBehaviour
{
	public int depth = 0;
}
