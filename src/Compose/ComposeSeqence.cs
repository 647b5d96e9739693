/*
 * Declares four sequence values and two interfaces: a component gets a manager in OnBeginScene,
 * and that manager can change the sequence and exposes TopBar.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Compose
{
	public enum ComposeSeqence
	{
		TOP,
		TRAINING,
		EVOLVE,
		JOBCHANGE
	}

	public interface IComposeSequenceManager
	{
		void ChangeSeq( ComposeSeqence seq );
		FullWindow TopBar{ get; }
	}
	
	public interface IComposeComponent
	{
		void OnBeginScene( IComposeSequenceManager sequencer );
	}
}
