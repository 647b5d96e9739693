/*
 * Plain holder pairing a memo with an account ID; no behavior.
 */
using UnityEngine;

public class DebugAccountReturnWork
{
	public string	memo		;
	public string	account_id	;
}
