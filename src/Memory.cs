/*
 * Reports memory figures in kilobytes: the total from Unity's system memory size in megabytes, and
 * free and used amounts from Android Java objects that Start creates.
 */
using UnityEngine;

public class Memory : SingletonBase<Memory> {

	private bool m_Disable = false;

	private static AndroidJavaObject m_AndroidPlugin = null;
	private static AndroidJavaObject m_JavaRuntime;

	public bool disable {
		get { return m_Disable; }
		set {
			if( m_Disable != value ) {
				m_Disable = value;
				if(m_Disable) {

				}
			}
		}
	}

	// Use this for initialization
	void Start () {
		// The current Activity is passed to the plugin's static instance method.
		AndroidJavaClass jUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jActivity = jUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject pMgr = jActivity.Call<AndroidJavaObject>("getSystemService","activity");
		AndroidJavaClass jMemoryChecker = new AndroidJavaClass("jp.co.dorbetor.lanvania.jack.MemoryChecker");

		// FreeMemory and UseMemory call through these statics, so Start must run before either is
		// used.
		m_AndroidPlugin	= jMemoryChecker.CallStatic<AndroidJavaObject>("instance", jActivity);
		m_JavaRuntime = new AndroidJavaObject("java.lang.Runtime");
	}

	protected override void OnSingletonAwake()
	{

	}
	
	protected override void OnSingletonDestroy()
	{

	}

	public static int TotalMemory() {
		// Megabytes to kilobytes, e.g. 2048 becomes 2097152.
		return SystemInfo.systemMemorySize * 1024;
	}

	public static int FreeMemory() {
		return m_AndroidPlugin.Call<int>("_getFreeMemory") / 1024;
	}

	public static int UseMemory()
	{
		return (int)m_JavaRuntime.Call<long>("totalMemory") / 1024;
	}
}
