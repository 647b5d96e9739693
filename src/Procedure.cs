/*
 * Holds one optional Action that Execute runs, doing nothing when it is null; the write-only
 * FuncExec assigns a new action and runs it at once.
 */
using System;
using UnityEngine;

public class Procedure
{
	private Action		m_Func;
	private bool		m_Verbose;
	
	public Procedure()
	{
		m_Func = null;
	}

	public Procedure(Action f)
	{
		m_Func = f;
	}

	public Action Func
	{
		get
		{
			return m_Func;
		}
		set
		{
			VerbosePrint(value);
			m_Func = value;
		}
	}

	public Action FuncExec
	{
		set
		{
			VerbosePrint(value);
			m_Func = value;
			Execute();
		}
	}

	public bool Verbose
	{
		get
		{
			return m_Verbose;
		}
		set
		{
			m_Verbose = value;
		}
	}
	
	~Procedure()
	{
		m_Func = null;
	}
	
	public void Execute()
	{
		if(m_Func != null)
			m_Func();
	}
	
	private void VerbosePrint(Delegate func)
	{
		if(!Verbose)
			return;
	}
}
