/*
 * A callback contract that is generic over any Result type and receives one result through
 * onResult.
 */
namespace Com.Google.Android.Gms.Common.Api {
	public interface ResultCallback<R> where R : global::Com.Google.Android.Gms.Common.Api.Result
	{
		void onResult(R arg0);
	}
}
