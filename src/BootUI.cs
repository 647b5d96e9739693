/*
 * Shows the boot loading screen: a fade overlay with a loading animation and tips, a progress bar
 * with size text, a caption with estimated remaining time, a cancel button, an optional event
 * background and a banner. Every frame, Update calls LoadProgress, which polls AssetBundleData,
 * AssetBundleDownload and AssetBundleLoad to decide which of these are visible and to throttle the
 * frame rate to 10 during downloads. BootMain starts the fade with EnableFadeTween and registers
 * FadeOut with SceneManager as a loaded-scene delegate. WaitChangeScene then reverses the fade and
 * destroys this object. The static Instance points at the live screen from Awake until OnDestroy.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ブートUI
/// </summary>
public class BootUI : MonoBehaviour
{
	// ---------------------------------------------------------------- //
	// define
	// ---------------------------------------------------------------- //
	private const float START_TIME = 5.0f;		// ダウンロード速度算出を開始するまでの時間
	private const float SAMPLE_TIME = 1.0f;		// ダウンロード速度のサンプリング間隔

	// ---------------------------------------------------------------- //
	// serialize variables
	// ---------------------------------------------------------------- //
	public	Animation			m_loading_anime;
	public	TweenAlpha			m_fade_tween;
	public	UIProgressBar		m_progress;
	public	UILabel				m_progress_text;
	public	UILabel				m_loading_caption;
	public	UIEventListener		m_cancel;
	public	Tips				m_tips;

	public GameObject 			m_bg;
	public UITexture			m_bg_tex;

	// ---------------------------------------------------------------- //
	// public variables
	// ---------------------------------------------------------------- //
	public static BootUI        Instance = null;
	/// <summary>
	/// Bundle holding the event background, kept so OnDestroy can unload it together with its
	/// loaded assets.
	/// </summary>
	public AssetBundle			m_bg_bundle;

	// ---------------------------------------------------------------- //
	// private variables
	// ---------------------------------------------------------------- //
	private float				m_total_time;
	private float				m_sample_time;
	/// <summary>
	/// Size already transferred when this screen woke; it is subtracted in the remaining-time
	/// estimate so that only progress made since then sets the speed.
	/// </summary>
	private float				m_start_loaded_size;
	/// <summary>
	/// Last estimate in seconds, kept between samples and shown only while above zero.
	/// </summary>
	private float				m_remain_time;
	/// <summary>
	/// Set by FadeOut so that downloads stop lowering the frame rate during the final fade.
	/// </summary>
	private bool				m_fading;
	/// <summary>
	/// Records whether the banner was shown, so it is shown only once and closed on fade or
	/// destroy.
	/// </summary>
	private bool				m_noah_display;

	private string SPECIAL_BG_PATH = "Assets/Download/Textures/TitleEvent/";
	private string SPECIAL_BG_FILE = "title_event_image";
	private string SPECIAL_BG_EXT = ".png";

	// ---------------------------------------------------------------- //
	// public method
	// ---------------------------------------------------------------- //
	public void EnableFadeTween()
	{
		// Acts only while the fade is still at zero; the loading animation then plays forward from
		// its start.
		if (0.0f == m_fade_tween.value) {
			m_fade_tween.enabled = true;
			m_tips.enabled = true;
			m_loading_anime[m_loading_anime.clip.name].time = 0.0f;
			m_loading_anime[m_loading_anime.clip.name].speed = 1.0f;
			m_loading_anime.Play();
		}
	}

	// ---------------------------------------------------------------- //
	// private method
	// ---------------------------------------------------------------- //

	// Use this for initialization
	void Awake()
	{
		if (m_loading_anime) {
			// Parks the animation at its first frame with speed 0 until EnableFadeTween starts it.
			m_loading_anime[m_loading_anime.clip.name].time = 0;
			m_loading_anime[m_loading_anime.clip.name].speed = 0;
			m_loading_anime.Play();
		}
		// ダウンロード開始位置
		m_start_loaded_size = AssetBundleDownload.Instance.GetProgressFileSize();
		m_cancel.gameObject.SetActive(false);
		m_cancel.onClick = CancelDownload;
		if (m_tips) {
			m_tips.enabled = false;
			// The event background is loaded only when m_tips is assigned.
			StartCoroutine (LoadSpecialBG());
		}
		Instance = this;
	}

	private IEnumerator LoadSpecialBG()
	{
		// When no download data is needed, the default background stays. If the first load fails,
		// the coroutine waits until the file is reported and its state becomes EXISTS, then
		// retries once. A null entry or a second failure leaves the default texture.
		if( ResourceLoader.NeedDownloadData ) {
			string path = ABD.GetWWWDataPath() + SPECIAL_BG_PATH + SPECIAL_BG_FILE + SPECIAL_BG_EXT + ".unity3d";
			WWW www = new WWW(path);
		    while (!www.isDone) yield return null;
		    if (www.error == null) {
		        m_bg_bundle = www.assetBundle;
		        m_bg_tex.mainTexture = m_bg_bundle.LoadAsset<Texture>(SPECIAL_BG_FILE);
		    }
            else {
                string ab_path = SPECIAL_BG_PATH + SPECIAL_BG_FILE + SPECIAL_BG_EXT;
	            // 対象ファイルが存在するようになるまで
	            while (ABD.IsDataExist(ab_path) == false) yield return null;
	            DownloadData dd = ABD.GetDataFullPath(ab_path);
	            if (dd != null) {
		            // 存在確認
		            while (dd.state != DownloadData.STATE.EXISTS) yield return null;
                    
                    www = new WWW(path);         // WWW を 再生成する
                    while (!www.isDone) yield return null;  // 再ロードして見る…
                    if (www.error == null) {                    // 今度はロードできたようだ…
                        m_bg_bundle = www.assetBundle;
                        m_bg_tex.mainTexture = m_bg_bundle.LoadAsset<Texture>(SPECIAL_BG_FILE);
                    }
		        }
            }
        }
	}
	
	/// <summary>
	/// 削除
	/// </summary>
	void OnDestroy()
	{
		if (m_bg_bundle != null) {
 	        // Unload(true) also unloads the texture taken from the bundle.
 	        m_bg_bundle.Unload(true);
		}
		if ( m_noah_display ) {
			if ( NoahHandler.Instance && NoahHandler.Instance.enabled) {
				NoahUnity.Noah.Instance.CloseBanner();
			}
		}
		Instance = null;
	}

	// Update is called once per frame
	void Update()
	{
		if ( !m_noah_display ) {
			// The banner is shown at most once, after its handler is enabled and connected, at the
			// safe area's left edge.
			if ( NoahHandler.Instance.enabled && NoahHandler.connected) {
				NoahUnity.Noah.Instance.ShowBannerView(NoahUnity.Noah.BannerSize.Full_320x50, SafeArea.safeArea.x, 0, null);
				NoahUnity.Noah.Instance.SetBannerEffect(NoahUnity.Noah.BannerEffect.RightToLeft);
				m_noah_display = true;
			}
		}
		LoadProgress();
	}

	private void CancelDownload(GameObject go)
	{
		AssetBundleDownload.Instance.Abort();
	}

	/// <summary>
	/// ロード時のゲージ処理
	/// </summary>
	private void LoadProgress()
	{
		// Download and load sizes are summed so the bar covers both.
		float total_filesize = AssetBundleDownload.Instance.TotalSize + AssetBundleLoad.Instance.TotalSize;
		float progress_filesize = AssetBundleDownload.Instance.GetProgressFileSize() + AssetBundleLoad.Instance.GetProgressFileSize();
		float val = progress_filesize / total_filesize;
		// While the bundle data check is incomplete, its own Progress value drives the bar instead
		// of the size ratio.
		if (AssetBundleData.Instance.IsComplete == false) {
				m_progress_text.gameObject.SetActive(false);
				m_progress.gameObject.SetActive(true);
					val = AssetBundleData.Instance.Progress;
				m_loading_caption.text = Localization.Get("DOWNLOAD_CHECK_PROGRESS");
		} else if (AssetBundleDownload.Instance.IsDownload) {
			m_sample_time += Time.deltaTime;
			m_total_time += Time.deltaTime;
			// The estimate is recomputed only after 5 seconds of downloading, at most once per
			// second of sampling, and only once some bytes have arrived. For example, 10 s elapsed
			// with 20 MB of 100 MB done and 0 at start gives 10 / 20 × 80 = 40 s. Adding 0.02 s
			// per unit of GetCurrentCount, say 50, makes 41 s, and anything under 1 s shows as 1
			// s.
			if ((m_total_time > START_TIME) && (m_sample_time > SAMPLE_TIME) && (0.0f < progress_filesize)) {
				m_remain_time = (m_total_time / (progress_filesize - m_start_loaded_size)) * (total_filesize - progress_filesize);
				m_remain_time += 0.02f * AssetBundleDownload.Instance.GetCurrentCount();
				if (m_remain_time < 1.0f) {
					m_remain_time = 1.0f;
				}
				m_sample_time = 0.0f;
			}
			// Keeps the text from showing more transferred than the total.
			if (progress_filesize > total_filesize) {
				total_filesize = progress_filesize;
			}
			string total_filesize_s = DownloadMain.ConvertFileSize(total_filesize);
			string progress_filesize_s = DownloadMain.ConvertFileSize(progress_filesize);
			m_progress_text.text = progress_filesize_s + " / " + total_filesize_s;
			m_progress_text.gameObject.SetActive(true);
			m_progress.gameObject.SetActive(true);
			m_loading_caption.text = Localization.Get("DOWNLOAD_PROGRESS")+" "+(m_remain_time>0?SimFunc.GetTimeString((int)m_remain_time):"");
			// Cancel is offered only for a non-tutorial download that DownloadMain has not
			// finished.
			if (SingletonBase<DownloadMain>.Instance != null && false == SingletonBase<DownloadMain>.Instance.isDone && false == SingletonBase<DownloadMain>.Instance.isTutorialDownload) {
				m_cancel.gameObject.SetActive(true);
			} else {
				m_cancel.gameObject.SetActive(false);
			}
			// Downloads run at 10 frames per second except during the final fade.
			if (m_fading == false) {
				Application.targetFrameRate = 10;
			}
		} else if (AssetBundleLoad.Instance.IsLoad) {
			m_progress_text.text = "";
			m_progress_text.gameObject.SetActive(true);
			m_progress.gameObject.SetActive(true);
			m_loading_caption.text = Localization.Get("LOAD_PROGRESS");
			m_cancel.gameObject.SetActive(false);
			Application.targetFrameRate = 60;
		} else {
			// When idle, resets the sample timer and hides the progress UI.
			m_sample_time = 0.0f;
			m_progress_text.gameObject.SetActive(false);
			m_progress.gameObject.SetActive(false);
			m_cancel.gameObject.SetActive(false);
			m_loading_caption.text = "";
			Application.targetFrameRate = 60;
		}
		m_progress.value = val;
	}
	
	/// <summary>
	/// シーン切り替え時のフェードアウト
	/// </summary>
	public void FadeOut()
	{
		// Removes itself from SceneManager so it runs only once.
		SceneManager.RemoveLoadedSceneDelegate(FadeOut);
		m_fading = true;
		Application.targetFrameRate = 60;
		StartCoroutine(WaitChangeScene());
	}

	/// <summary>
	/// シーンが切り替わるまで待つ
	/// </summary>
	/// <returns>待ち時間</returns>
	private IEnumerator WaitChangeScene()
	{
		GameObject scene = null;
		// Polls each frame until the "sim" scene object exists and reports its load complete, then
		// waits two more frames before fading.
		while (null == scene) {
			scene = SceneManager.GetSceneObject("sim");
			yield return null;
		}
		var scene_object = scene.GetComponent<SceneObject>();
		while (scene_object.IsSceneLoadCompleted()==false) {
			yield return null;
		}
		yield return null;
		yield return null;
		if ( m_noah_display ) {
			if ( NoahHandler.Instance && NoahHandler.Instance.enabled) {
				NoahUnity.Noah.Instance.CloseBanner();
			}
		}

		// The loading animation plays backward from its end while the fade reverses; both must
		// finish before the next step.
		m_loading_anime[m_loading_anime.clip.name].time = m_loading_anime.clip.length;
		m_loading_anime[m_loading_anime.clip.name].speed = -1.0f;
		m_loading_anime.Play();
		m_fade_tween.PlayReverse();
		while (m_loading_anime.IsPlaying(m_loading_anime.clip.name) || m_fade_tween.enabled) {
			yield return null;
		}
		Application.targetFrameRate = 60;
		m_fade_tween.gameObject.SetActive(false);
		m_tips.gameObject.SetActive(false);
		// The background then fades from alpha 1 to 0 over 0.5 seconds regardless of time scale,
		// and the boot UI destroys itself when that tween finishes.
		TweenAlpha ta = TweenAlpha.Begin(m_bg, 0.5f, 0.0f);
		ta.value = 1.0f;
		ta.SetStartToCurrentValue();
		ta.ignoreTimeScale = true;
		ta.onFinished.Add(new EventDelegate(()=>{Destroy(gameObject);}));
		yield break;
	}
}
