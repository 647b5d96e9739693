/*
 * Groups the gacha enumerations and the GachaExecEventHolder delegate, which receives an
 * SvGachaPack and an int count; GachaTypeDef numbering starts at 1.
 */
using System;

public enum GachaBannerDef
{
	None,
	HeroPickup,
	Slide,
	Single,
	Narrow
}

public enum GachaDirectionDef
{
	TreasureBox,
	HeroAppear,
	TreasureBoxLegend
}

public delegate void GachaExecEventHolder(SvGachaPack pack, int count);

public enum GachaTabDef
{
	Tutorial,
	Premium,
	Free,
	Ticket
}

public enum GachaType
{
	Premium,
	Free,
	Tutorial
}

public enum GachaTypeDef
{
	Tutorial = 1,
	Normal,
	Premium,
	Area,
	StartDash,
	Stepup,
	Box
}
