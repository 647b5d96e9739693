/*
 * Declares a result contract whose one member returns a Status object.
 */
namespace Com.Google.Android.Gms.Common.Api {
	public interface Result
	{
		global::Com.Google.Android.Gms.Common.Api.Status getStatus();
	}
}
