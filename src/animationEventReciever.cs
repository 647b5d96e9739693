/*
 * Passes animation event strings to subscribers of onAnimationEvent and plays sound effects by
 * name unless enable_se is false.
 */
using UnityEngine;

public class AnimationEventReciever : MonoBehaviour
{
	public bool	enable_se = true;

	public event System.Action<string> onAnimationEvent = null;

	public void OnEvent( string param )
	{
		if( onAnimationEvent != null ) {
			onAnimationEvent( param );
		}
	}

	public void OnSe( string se_name ) {
		if( enable_se ) {
		SeManager.PlaySE( se_name );
		}
	}
}
