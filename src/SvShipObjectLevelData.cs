/*
 * Per object level: gold, time, hp, attack, extra ammo and two coefficients.
 */
using System;

[Serializable]
public class SvShipObjectLevelData
{
	public int level_id;
	public int gold;
	public int time;
	public int hp;
	public int atk;
	public int add_ammo;
	public float pasivCoeff;
	public float spportCoeff;
}
