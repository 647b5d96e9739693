/*
 * Flies an icon from start to end along a spherical path shaped by an AnimationCurve, with a
 * sphere effect riding along. Set starts a run, and Update advances the timer. MoveFinished turns
 * true after the curve's last key time, when the icon is hidden; IsFinished turns true after
 * duration.
 */
using UnityEngine;

public class ComposeEffMoveIcon : MonoBehaviour {
	[SerializeField]
	AnimationCurve	mover;
	float	time;
	IconBase icon;

	Vector3 start;
	Vector3 end;
	float moving_duration;
	public float duration = 0.7f;
	public bool IsFinished{
		get{return duration < time;}
	}
	// 切り替わるまでのカウントダウン.
	public bool MoveFinished{
		get{return moving_duration < time;}
	}

	[SerializeField]
	GameObject eff_arrival;
	[SerializeField]
	GameObject eff_move_sphere;

	void Awake(){
		// The move time is the curve's last key time, so the curve needs at least one key.
		moving_duration = mover.keys[ mover.keys.Length - 1] .time;
		Initialize();
	}

	public void Initialize(){
		icon = null;
	}

	public void Set(IconBase icon, Vector3 start, Vector3 end ){
		time = 0;
		this.icon = icon;
		this.start = start;
		this.end = end;
		eff_arrival.transform.position = this.end;
		eff_move_sphere.transform.position = start;

		ResetTween(eff_arrival.gameObject.GetComponents<UITweener>());
		ResetTween(eff_move_sphere.gameObject.GetComponents<UITweener>());
	}

	void Update(){
		if(icon== null){
			// With no icon set, time is pinned at duration.
			time = duration;
			return;
		}
		time += Time.deltaTime;
		var ratio = mover.Evaluate(time);
		// Slerp clamps the ratio to 0..1, so curve overshoot stays between start and end.
		var pos = Vector3.Slerp(start, end,  ratio );
		eff_move_sphere.transform.position = pos;
		icon.transform.position = pos;
		if(MoveFinished ){
			icon.gameObject.SetActive(false);
		}
	}
	void ResetTween(UITweener[] tweens){
		foreach( var t in tweens){
			t.ResetToBeginning();
			t.enabled = true;
		}	
	}
}
