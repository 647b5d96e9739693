using System;
using UnityEngine;


/// <summary>
/// Atomマネージャー
/// <para>動作ステータスに応じて各Runnerに実行を依頼する役割を担う。</para>
/// </summary>
public abstract class AtomManager : SingletonBase<AtomManager>
{
	/// <summary>
	/// 報酬付与
	/// <para>実装クラスは、URLスキームを解析し、URLスキームが報酬であると判定すれば、自身の責任で報酬処理を行う。</para>
	/// </summary>
	/// <param name="urlScheme">URLスキーム</param>
	/// <param name="resultCallback">処理後実行コールバック</param>
	/// <returns></returns>
	public abstract bool AtomReward(string urlScheme, Action<bool> resultCallback);

	/// <summary>
	/// リクエスト処理中か
	/// </summary>
	/// <returns>リクエスト処理中ならtrue</returns>
	public abstract bool IsRequestBusy();

	/// <summary>
	/// 報酬送信処理の準備完了か
	/// <para>サーバーへの送信条件を満たしているかどうかの判定に使用する。</para>
	/// </summary>
	/// <returns></returns>
	public abstract bool IsRewardProcessReady();

	// ----------------------------------------------------------------

	private Procedure m_Proc = new Procedure(null);


	// ----------------------------------------------------------------

	// プロパティ
	// カスタムURLスキーム [事前定義用]
	public virtual string CustomScheme { get { return "sen-no-kaizoku.atom"; } }
	// Playbit用URLスキーム [事前定義用]
	public virtual string PlaybitScheme { get { return "sennoka.playbit"; } }
	// カスタムURLスキーム保持キー名 [事前定義用]
	public virtual string PrefsKeyCustomScheme { get { return "AtomScheme"; } }
	// カスタムURLスキームの区切り文字 [事前定義用]
	public virtual string CustomSchemeDelimiter { get { return ";"; } }

	/// <summary>
	/// 開始処理
	/// </summary>
	protected virtual void Start ()
	{
		// プロシージャ関数の登録
		m_Proc.Func = Init;
	}

	/// <summary>
	/// 更新
	/// <para>プロシージャの実行</para>
	/// </summary>
	protected virtual void Update () 
	{
		// Runs whichever step is current each frame; a null Func stops the flow until Start or a
		// resume sets Init again.
		m_Proc.Execute();
	}

	/// <summary>
	/// アプリ復帰
	/// <para>未送信URLスキーム送信 のリトライを行う。</para>
	/// </summary>
	/// <param name="pauseStatus">パウズ状態</param>
	protected virtual void OnApplicationPause(bool pauseStatus)
	{
		// Only resuming from pause restarts the flow; the pausing call is ignored.
		if (pauseStatus)		return;			// ポーズ（スリープ含む）からの復帰以外通さないようにしておく

		if (IsRequestBusy())	return;			// リクエスト処理中なら中止

		m_Proc.Func = Init;
	}

	/// <summary>
	/// 報酬受信時のアプリ送信用URLスキームを取得する
	/// </summary>
	/// <returns></returns>
	public string GetURLScheme()
	{
		string urlScheme = null;
		if(SharedPrefs.HasKey(PrefsKeyCustomScheme))
		{
			string tsvScheme = SharedPrefs.GetString(PrefsKeyCustomScheme, string.Empty);
			// Stored schemes are joined by the delimiter, and empty pieces are dropped. Only the
			// first one is sent on each pass; the rest wait for later passes.
			string[] schemes = tsvScheme.Split(new string[]{CustomSchemeDelimiter}, StringSplitOptions.RemoveEmptyEntries);
			if(schemes.Length > 0)
			{
				urlScheme = schemes[0];
			}
		}
		else
		{
		}

		return urlScheme;
	}

	/// <summary>
	/// 報酬受信時のアプリ送信用URLスキームを消去する
	/// </summary>
	/// <param name="url_scheme"></param>
	public void EraseURLScheme(string url_scheme)
	{
		if(SharedPrefs.HasKey(PrefsKeyCustomScheme))
		{
			string tsvScheme = SharedPrefs.GetString(PrefsKeyCustomScheme, string.Empty);
			string[] schemes = tsvScheme.Split(new string[]{CustomSchemeDelimiter}, StringSplitOptions.RemoveEmptyEntries);
			// Every copy equal to url_scheme is removed. The key is deleted when nothing is left,
			// so HasKey can serve as the "pending" test.
			string[] removed = Array.FindAll(schemes, (string s) => { return s != url_scheme; });

			if(removed.Length == 0)
			{
				SharedPrefs.DeleteKey(PrefsKeyCustomScheme);
			}
			else
			{
				SharedPrefs.SetString(PrefsKeyCustomScheme, string.Join(CustomSchemeDelimiter, removed));
			}
		}
	}


	/// <summary>
	/// 初回処理
	/// </summary>
	private void Init ()
	{
		// 事前定義値をアチューンする
		AppPreference.SetAtomDef(CustomScheme, PlaybitScheme, PrefsKeyCustomScheme, CustomSchemeDelimiter);

		// URLスキーム判別用処理開始
		if(AtomHandler.AnalyzeCustomScheme())
		{
			// 判別待機
			m_Proc.Func = WaitAnalyze;
		}
	}

	/// <summary>
	/// URLスキーム判別待機処理
	/// </summary>
	private void WaitAnalyze() {
		if(AtomHandler.IsReady())
		{
			// 送信待機
			m_Proc.Func = SendURLScheme;
		}
	}


	/// <summary>
	/// 解析済みURLスキームの送信
	/// </summary>
	private void SendURLScheme ()
	{
		// 送信条件を満たしているかを確認する
		if(! IsRewardProcessReady())	return;

		string url = GetURLScheme();
		if(url != null)
		{
			bool accepted = AtomReward(url,
				(bool transactionComplete) =>
				{
					// Only a completed transaction removes the URL and re-arms sending for the
					// next one. A false result leaves the URL stored, so it is retried the next
					// time Init runs.
					if(transactionComplete)
					{
						// URLを消しておく
						EraseURLScheme(url);

						// 送信待機
						m_Proc.Func = SendURLScheme;
					}
				});
			
			// Func is cleared after the request is accepted. If the callback has already set Func
			// to SendURLScheme, that setting is overwritten here.
			if(accepted)
			{
				// 処理終了
				m_Proc.Func = null;
			}
		}
		else
		{
			// 処理終了
			m_Proc.Func = null;
		}
	}

	/// <summary>
	/// シングルトン起動処理
	/// </summary>
	protected override void OnSingletonAwake()
	{
	}

	/// <summary>
	/// シングルトン終了処理
	/// </summary>
	protected override void OnSingletonDestroy()
	{
	}
}
