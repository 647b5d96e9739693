/*
 * Plain holder pairing an AttackData with a boolean fly_atk flag.
 */
using UnityEngine;

public class WeaponAttackSet
{
	public AttackData atk_data;
	public bool fly_atk;
}
