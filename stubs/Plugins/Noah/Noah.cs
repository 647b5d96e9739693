// Stand-in for the Noah SDK (NoahUnity.Noah, an ad/reward network). No Noah service is reached:
// Connect answers the handler "offline", no Noah id is issued, no review is asked for, and banners
// and offers show nothing.
using UnityEngine;

namespace NoahUnity
{
	public class Noah
	{
		public enum ResultState
		{
			Full = 0,
			Empty = 1,
			Offline = 3,
			Complete = 4,
			Failed = 5,
			FillterErr = 6,
			NoAdonload = 7,
			NotFound = 8,
		}

		public enum BannerSize
		{
			_320x53,
			Full_320x50,
		}

		public enum BannerEffect
		{
			Curl,
			RightToLeft,
		}

		public enum Orientation
		{
			PORTRAIT,
		}

		public static Noah Instance { get; } = new Noah();

		public static ResultState ConvertResultState(int result)
		{
			return (ResultState)result;
		}

		// ----------------------------------------------------------------
		public bool IsConnecting()
		{
			return false;
		}

		public void Connect(string consumerKey, string secretKey, string actionId)
		{
			string answer = "{\"result\":" + (int)ResultState.Offline + "}";
			foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>())
			{
				NoahHandlerInterface handler = behaviour as NoahHandlerInterface;
				if (handler != null) handler.OnConnect(answer);
			}
		}

		public void SetGUID(string guid, object callback = null)
		{
		}

		public string GetNoahID()
		{
			return null;
		}

		public bool GetReviewFlag()
		{
			return false;
		}

		public void SetDebugMode(bool debug) { }
		public void SetSSLConnectFlag(bool ssl) { }
		public void Suspend() { }
		public void Resume() { }
		public void Close() { }
		public void Commit(string actionId, object callback = null) { }
		public void Review(string tag, object callback) { }
		public void ShowBannerView(BannerSize size, float x, float y, object callback = null) { }
		public void SetBannerEffect(BannerEffect effect) { }
		public void CloseBanner() { }
		public void Offer(string guid, Orientation orientation) { }
	}
}
