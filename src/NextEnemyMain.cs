/*
 * Runs a step procedure from Update. The first step, Init, switches to WaitPvPOpponent, which
 * requests the battle scene and then sets the step function to null.
 */
using System;
using UnityEngine;

public class NextEnemyMain : SingletonBase<NextEnemyMain>
{
	private Procedure m_Proc;

	#region Override

	private void Start()
	{
		m_Proc = new Procedure( Init );
	}

	private void Update()
	{
		m_Proc.Execute();
	}

	private void OnEnable()
	{
	}

	private void OnDisable()
	{
	}

	protected override void OnSingletonAwake()
	{
	}

	protected override void OnSingletonDestroy()
	{
		m_Proc = null;
	}

	#endregion

	private void Init()
	{
		m_Proc.Func = WaitPvPOpponent;
	}

	private void WaitPvPOpponent()
	{
		SceneManager.ChangeScene( "battle", SceneManager.Type.Object );
		m_Proc.Func = null;
	}
}
