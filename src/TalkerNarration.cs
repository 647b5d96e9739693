/*
 * Shows narration by reading the text id from a NarrationCommand instead.
 */
using UnityEngine;
using Drama;

/// <summary>
/// ナレーション（画面中央の地の文）。枠の扱いはシステムテキストと同じ
/// </summary>
public class TalkerNarration : TalkerTextBox
{
	protected override int TextId( ICommand cmd )
	{
		return ( (NarrationCommand)cmd ).id_text;
	}
}
