
/// <summary>
/// モーションコントローラーが名前で再生するモーションの設定 (ShipMotionController.GetMotionHandleData)
/// </summary>
public class MotionControllData
{
	/// <summary>
	/// All five fields are readonly, so a setting is fixed once the constructor has set it.
	/// </summary>
	public readonly string	animation_key;				// モーション名
	public readonly bool	animation_loop;				// ループ再生するか
	public readonly bool	end_ret_idle;				// 終わったら ret_animation_key に戻るか
	public readonly string	ret_animation_key;			// 戻るモーション
	public readonly bool	replanish_ret_animation;	// 戻るモーションを最初から再生し直すか

	/// <summary>
	/// Only animation_key is required; the defaults give a looping motion with no return motion and
	/// no restart, as in new MotionControllData(key).
	/// </summary>
	public MotionControllData(string animation_key, bool animation_loop = true, bool end_ret_idle = false,
							  string ret_animation_key = null, bool replanish_ret_animation = false)
	{
		this.animation_key				= animation_key;
		this.animation_loop				= animation_loop;
		this.end_ret_idle				= end_ret_idle;
		this.ret_animation_key			= ret_animation_key;
		this.replanish_ret_animation	= replanish_ret_animation;
	}
}
