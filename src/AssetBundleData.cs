/*
 * Downloads asset list files from the patch server, parses them into packs held by ABD, and then
 * loads, caches and unloads the asset bundles those lists describe. Update drives a step chain:
 * StartSequence sets Init, and each step passes on through CheckNextSequece, from Init through
 * DownloadInit, DownloadWait, WriteFile and ReadText (repeated for each list file) to
 * CheckDataVersion and Complete. A recorded exception restarts the chain once with .txt lists
 * instead of .dat, and a second one calls the error callback and stops. The static members share
 * ABD tables and reference counts, and either unload bundles or park them in m_CachedList for
 * later purging.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using Ionic.Zlib;

//===========================================================
//<summary>アセットダウンロード管理</summary>
//===========================================================
public class AssetBundleData : MonoBehaviour
{
	#region Error Class
	//-----------------------------------------------------------------------
	//	<summary>バージョン不一致例外</summary>
	//-----------------------------------------------------------------------
	public class VersionMismatchException : System.Exception
	{
		public VersionMismatchException(string msg) : base(msg)
		{
		}
	}
    #endregion

    #region Constant
    //-----------------------------------------------------------------------
    //	<summary>コネクションタイムアウトタイム</summary>
    //-----------------------------------------------------------------------
    private const float CONNECT_TIME_OUT_TIME = 15.0f;
	#endregion

	#region PackText class
	//-----------------------------------------------------------------------
	//	<summary>パックテキスト情報</summary>
	//-----------------------------------------------------------------------
	public class PackText
	{
		public string revision;
		public string filename;
		public string org_filename;

		//-------------------------------------------------------------------
		//	<summary>コンストラクタ</summary>
		//-------------------------------------------------------------------
		public PackText(string revision, string filename)
		{
			this.revision = revision;
			this.org_filename = filename;
			// The stored file name is the given name with ".txt" appended while org_filename keeps
			// it unchanged, so "list" gives filename "list.txt" and org_filename "list".
			this.filename = filename + ".txt";
		}
	}
	#endregion

	#region Delegate
	//-----------------------------------------------------------------------
	//	<summary>完了時のコールバック</summary>
	//-----------------------------------------------------------------------
	private System.Action m_CompleteDelegate;
	//-----------------------------------------------------------------------
	//	<summary>エラー時のコールバック</summary>
	//-----------------------------------------------------------------------
	private System.Action<System.Exception> m_ErrorDelegate;
	#endregion

	#region Variable
	//-----------------------------------------------------------------------
	//	<summary>タイマー</summary>
	//-----------------------------------------------------------------------
	private float m_Timer;
	//-----------------------------------------------------------------------
	//	<summary>例外</summary>
	//-----------------------------------------------------------------------
	private System.Exception m_Exception;
	//-----------------------------------------------------------------------
	//	<summary>WWW</summary>
	//-----------------------------------------------------------------------
	private WWW m_WWW;
	//-----------------------------------------------------------------------
	//	<summary>進捗度</summary>
	//-----------------------------------------------------------------------
	public float Progress;
	//-----------------------------------------------------------------------
	//	<summary>バージョン</summary>
	//-----------------------------------------------------------------------
	private string m_Version;
	//-----------------------------------------------------------------------
	//	<summary>プロキシを使用するかどうか</summary>
	//-----------------------------------------------------------------------
	public bool isUseProxy = false;
    /// <summary>
    /// Set after the first failure of a run. It switches list downloads from the .dat form to the
    /// .txt form and makes the next failure final; only StartSequence resets it.
    /// </summary>
    private bool m_retry_by_text = false;
    /// <summary>
    /// Index into ABD.DOWNLOAD_TEXT_FILE of the list now being fetched. ReadText advances it and
    /// Init puts it back to 0.
    /// </summary>
    private int m_download_text_index = 0;
    /// <summary>
    /// Holds the body of the current list, decompressed if needed, from WriteFile until ReadText
    /// has parsed it and released it.
    /// </summary>
    private byte[] m_text = null;
    #endregion

    #region Sequence
	//-----------------------------------------------------------------------
	//	<summary>シーケンス</summary>
	//-----------------------------------------------------------------------
	private Procedure m_Proc = new Procedure();
	#endregion

	#region Instance
	/// <summary>
	/// Static, so Instance returns the first component that ran Awake, even if other
	/// AssetBundleData components exist.
	/// </summary>
	private static AssetBundleData m_Instance = null;
	public static AssetBundleData Instance { get{ return m_Instance; } }
	#endregion

    #region 外部要求
    //-----------------------------------------------------------------------
    //	<summary>リスト</summary>
    //-----------------------------------------------------------------------
    private static List<DownloadData> m_List = new List<DownloadData>();
    //-----------------------------------------------------------------------
    //	<summary>キャッシュリスト</summary>
    //-----------------------------------------------------------------------
    private static List<DownloadData> m_CachedList = new List<DownloadData>();
	//-----------------------------------------------------------------------
	//	<summary>キャッシュを有効にするかどうか</summary>
	//-----------------------------------------------------------------------
	public static bool IsCache = true;

	/// <summary>
	/// True only after Complete has run. Init and Clear set it back to false, and a run that ends
	/// in the error callback leaves it false.
	/// </summary>
	public bool IsComplete { get; set; }
	#endregion

	#region Sequence
    //===========================================================
    // <summary>シーケンス開始</summary>
    // <param name="complete_dlgt">完了時のコールバック</param>
    // <param name="error_dlgt">エラー時のコールバック</param>
    //===========================================================
    public void StartSequence(System.Action complete_dlgt, System.Action<System.Exception> error_dlgt)
	{
		// Both callbacks are kept until the run ends; Complete or CheckNextSequece calls one of
		// them and clears it so it fires at most once.
		m_CompleteDelegate = complete_dlgt;
		m_ErrorDelegate = error_dlgt;

		// Each new run gets exactly one retry with .txt lists.
		m_retry_by_text = false;
		// Setting Init as the current step starts the chain; from here Update advances it through
		// m_Proc.
		m_Proc.Func = this.Init;
	}

    //===========================================================
    // <summary>初期化</summary>
    //===========================================================
    private void Awake()
	{
		// Only the first instance registers itself; later ones keep running but are not reachable
		// through Instance.
		if (m_Instance != null)
			return;

		m_Instance = this;
	}

    //===========================================================
    // <summary>開始</summary>
    //===========================================================
    private void Start()
    {

	}

    //===========================================================
    // <summary>更新</summary>
    //===========================================================
    private void Update()
	{
		// The whole download chain advances from here, so it only makes progress while the
		// component is enabled and its GameObject is active.
		m_Proc.Execute();
    }

    //===========================================================
    // <summary>破棄</summary>
    //===========================================================
    private void OnDestroy()
    {
        // Releases every bundle listed in ABD.Data and empties the static cache list when the
        // component goes away. Entries still queued in m_List are left as they are.
        UnloadAll();
    }
    #endregion

    #region MEMO用
    //===========================================================
    // <summary>初期化</summary>
    //===========================================================
    private void Init()
	{
		// Init runs at the start of a run and again on the retry, so it first disposes any request
		// left by the failed attempt and clears the timer and the recorded exception.
		ClearRequest();

		this.IsComplete = false;
		m_Timer = 0;
		m_Exception = null;

		// 現在バージョンを確認
		m_Version = BundleInfo.GetBuildVersion();

        // ディレクトリ作成
        if (Directory.Exists (ABD.GetAssetDownloadPath ()) == false) {
			// If the folder cannot be created, the data path is reset and a FILEIO error is
			// recorded. The CheckNextSequece call at the end of Init then turns it into the retry
			// or the final error.
			try {
				Directory.CreateDirectory (ABD.GetAssetDownloadPath ());
			}
			catch (IOException e) {
				Debug.LogError("Cannot create directory " + ABD.GetAssetDownloadPath());
				ABD.ClearDataPath ();

				m_Exception = new AssetBundleDownloadException(e.Message, AssetBundleDownloadException.ERRORCODE.FILEIO);
			}
		}

        // This block runs once per device. While the UNITY5_READY preference is 0, the downloaded
        // folders and the DOWNLOAD_CONFIRM_NO_MORE preference are removed, and then the flag is
        // set to 1 so later runs skip the block.
        if (PlayerPrefs.GetInt("UNITY5_READY", 0) == 0)
        {
            DeleteFolder();
            PlayerPrefs.DeleteKey("DOWNLOAD_CONFIRM_NO_MORE");

            PlayerPrefs.SetInt("UNITY5_READY", 1);
        }

        // Every run, including the retry, starts again from the first list file.
        m_download_text_index = 0;
		CheckNextSequece (DownloadInit);
	}

    //===========================================================
    // <summary>初期化</summary>
    //===========================================================
    private void DownloadInit()
	{
		// ダウンローダー生成
		if (ABD.PATCH_SERVER_URL.StartsWith ("http://") == false &&
			ABD.PATCH_SERVER_URL.StartsWith ("https://") == false) {
			// A server URL without an http or https scheme leaves m_Proc.Func on this step, so no
			// request is made and the chain does not advance.
			return;
		}

		try {
            // The list URL is the server URL, the current list name and the platform name joined
            // with no separators, with .dat on the first attempt.
            string TextFileName = ABD.PATCH_SERVER_URL + ABD.DOWNLOAD_TEXT_FILE[m_download_text_index] + ABD.PATCH_SERVER_PLATFORM + ".dat";
            // After one failure the same list names are fetched again with the .txt extension.
            if (m_retry_by_text == true)
            {
                TextFileName = ABD.PATCH_SERVER_URL + ABD.DOWNLOAD_TEXT_FILE[m_download_text_index] + ABD.PATCH_SERVER_PLATFORM + ".txt";
            }
                
            var headers = new Dictionary<string, string>();
            headers["User-Agent"] = "DORBETOR Web Client for SEN 2015";

            // With null post data, WWW sends a GET request that carries the custom User-Agent
            // header.
            m_WWW = new WWW (TextFileName, null, headers);
            // Progress is reset for each list so that DownloadWait measures forward movement from
            // zero.
            this.Progress = 0.0f;
		}
		catch (Exception e) {
			// A failure to build the request is recorded rather than thrown, so CheckNextSequece
			// below sends the chain to the retry or error path instead of DownloadWait.
			m_Exception = e;
		}

		CheckNextSequece (DownloadWait);
	}

    //===========================================================
    // <summary>ダウンロード待機</summary>
    //===========================================================
    private void DownloadWait()
	{
		// コネクション生存中
		if (m_Timer < CONNECT_TIME_OUT_TIME) {
			// The timeout counts time without progress, not total time. For example, if progress
			// rises to 0.2 after 10 seconds, the timer drops back to 0, and the request fails only
			// when it then stalls for another 15 seconds.
			m_Timer += Time.deltaTime;

			// 進捗度チェック
			var progress = m_WWW.progress;
			if (this.Progress < progress) {
				this.Progress = progress;
				m_Timer = 0;//減ったらタイムアウトしない
			}

			// 途中
			if (m_WWW.isDone == false)
				return;

			// エラー
			if (m_WWW.error != null) {
                // The error is read only once the request is done. A finished request that carries
                // an error string becomes a GeneralException.
                m_Exception = new GeneralException (m_WWW.error);
			}
		}
		// タイムアウト
		else {
			// Raised once 15 seconds pass with no increase in progress.
			m_Exception = new System.TimeoutException ("Connection time out");
		}

		// Success, error and timeout all reach this call. When m_Exception is set, it diverts the
		// chain to the retry or the error callback instead of WriteFile.
		CheckNextSequece (WriteFile);
	}

    //===========================================================
    // <summary>ファイル書き込み</summary>
    //===========================================================
    private void WriteFile()
	{
		try {
            var bytes = m_WWW.bytes;

            // A body whose first two bytes are zero is treated as GZip data with its header bytes
            // blanked. The standard GZip header bytes are written back before decompressing. Any
            // other body is used as plain text.
            if (bytes[0] == 0 && bytes[1] == 0)
            {
                bytes[0] = 0x1f;
                bytes[1] = 0x8b;

                m_text = GZipStream.UncompressBuffer(bytes);
            }
            else
            {
                m_text = bytes;
            }
		}
		catch (Exception e) {
			// A body shorter than two bytes or a bad compressed stream ends up here and is
			// recorded as this step's failure.
			m_Exception = e;
		}

		CheckNextSequece (ReadText);
	}

    //===========================================================
    // <summary>読み込む情報</summary>
    //===========================================================
    private void ReadText()
        {
            // count tallies the non-empty lines processed so far; the first of them must hold the
            // version.
            int count = 0;
            string text = null;

		// Each list starts out writing into the main pack. A null pack_data means the entries load
		// from their own bundles.
		PackData pack = ABD.Pack;
		DownloadData pack_data = null;

		// 情報を解析
        using (var stream = new MemoryStream(m_text))
        using (var sr = new StreamReader(stream))
        {
            while ((text = sr.ReadLine()) != null)
            {
                try
                {
                    // 空白回避
                    if (string.IsNullOrEmpty(text))
                        continue;

                    // バージョン記述
                    if (count == 0)
                    {
                        // The first non-empty line is a dotted version that is copied into ABD.
                        // Each list file carries its own, so the last list parsed sets the final
                        // values.
                        var version = m_Version.Split('.');

                        var new_version = text.Split('.');
                        try
                        {
                            // For "1.2.3", MajorVer is 1, MinorVer is 2 and RevisionVer is 3.
                            ABD.MajorVer = int.Parse(new_version[0]);
                            ABD.MinorVer = int.Parse(new_version[1]);
                            ABD.RevisionVer = int.Parse(new_version[2]);
                        }
                        catch (FormatException ex)
                        {
                            // A non-numeric part is recorded, but parsing goes on, and the step
                            // still fails afterwards through CheckNextSequece. A line with fewer
                            // than three parts throws an index error instead, which the outer
                            // catch handles.
                            m_Exception = ex;
                        }
                    }
                    // デフォルトパック読み込み
                    else
                    {
                        // パック開始
                        int idx = text.IndexOf('[');
                        // Any later line that contains '[' is a section header of the form [name],
                        // and every entry line after it belongs to that section until the next
                        // header.
                        if (0 <= idx)
                        {
                            // The name is everything between the first and last character, so
                            // "[weapon]" gives "weapon".
                            var name = text.Substring(1, text.Length - 2);
                            // デフォルトパック
                            if (string.Compare(name, "main") == 0)
                            {
                                // "[main]" switches back to the main pack, so its entries again
                                // load from their own bundles.
                                pack = ABD.Pack;
                                pack_data = null;
                            }
                            // 個別パック
                            else
                            {
                                // A named section looks up the DownloadData of the pack's own
                                // bundle under "Packs/<name>". It then installs a fresh PackData
                                // for that key, which replaces any earlier one of that name, so
                                // entries are never doubled across retries.
                                var pack_name = "Packs/" + name;
                                pack_data = ABD.GetDataFullPath(pack_name);
                                ABD.PackDictionary[pack_name] = new PackData();
                                pack = ABD.PackDictionary[pack_name];
                            }
                        }
                        else
                        {
                            // リストに登録
                            var download_data = ResistText(text, pack);
                            // Every entry inside a named pack points to the pack's bundle entry,
                            // and Load, AddUnload and Unload redirect to that entry.
                            download_data.pack = pack_data;
                        }
                    }
                }
                catch (System.Exception e)
                {
                    // Any other failure, such as a malformed entry line, stops parsing this list.
                    // The index still advances below, but CheckNextSequece then sends the chain to
                    // the retry or error path.
                    m_Exception = e;
                    break;
                }
                // Empty lines skip this increment through continue, so only processed lines are
                // counted.
                count++;
            }
        }

        // Drops the list buffer before the next download fills it again.
        m_text = null; // ここで使用したメモリを開放する.
        // 次のテキストに進む.
        m_download_text_index++;
        // After the last list the chain moves on to the local version file; otherwise it downloads
        // the next list.
        if (m_download_text_index >= ABD.DOWNLOAD_TEXT_FILE.Length)
        {
            CheckNextSequece(CheckDataVersion);
        }
        else
        {
            CheckNextSequece(DownloadInit);
        }
	}

    //===========================================================
    // <summary>データバージョン確認</summary>
    //===========================================================
    void CheckDataVersion()
    {
        // The local version file is optional. Without it the chain goes straight to Complete.
        if (File.Exists(ABD.GetAssetDownloadPath() + "VersionAssetBundleFiles.txt") == true)
        {
            using (StreamReader sr = new StreamReader(ABD.GetAssetDownloadPath() + "VersionAssetBundleFiles.txt"))
            {
                string text = null;
                while ((text = sr.ReadLine()) != null)
                {
                    try
                    {
                        // Each line is expected as name:md5:revision. A line with fewer than three
                        // fields throws an index error, which is recorded and stops reading.
                        string[] onLocalList = text.Split(':');
                        // The first line for a name wins, and later duplicates are skipped.
                        if (ABD.FileMD5.ContainsKey(onLocalList[0]) == false)
                        {
                            ABD.FileMD5[onLocalList[0]] = onLocalList[1];
                            int revision = 0;
                            // A revision that is not an integer is stored as 0, because TryParse
                            // writes 0 when it fails.
                            int.TryParse(onLocalList[2], out revision);
                            ABD.FileRevision[onLocalList[0]] = revision;
                        }
                    }
                    catch (Exception e)
                    {
                        m_Exception = e;
                        break;
                    }
                }
            }
        }

        // An exception recorded while reading the file diverts to the retry or error path instead
        // of Complete.
        CheckNextSequece(Complete);
    }

    //===========================================================
    // <summary>完了</summary>
    //===========================================================
    private void Complete()
    {
		// The callback is cleared after use so a later Complete cannot call it again.
		if (m_CompleteDelegate != null) {
			m_CompleteDelegate ();
			m_CompleteDelegate = null;
		}

		this.IsComplete = true;
    }
    #endregion

    #region Other
    //===========================================================
    // <summary>次のシーケンスに並ぶ</summary>
    // <param name="proc">次シーケンス</param>
    //===========================================================
    private void CheckNextSequece(System.Action proc)
	{
		// エラー発生
		if (m_Exception != null) {
			// Every failure disposes the current request before deciding what to do next.
			ClearRequest ();

            // The first failure of a run restarts from Init, and the second one is final.
            if (m_retry_by_text == false)
            {
                m_retry_by_text = true;
                m_Exception = null;
                // A retry restarts at Init, so m_download_text_index goes back to 0 and every list
                // is fetched again. The main pack's entries are cleared first so that the lists
                // that succeeded are not registered twice.
                ABD.Pack.data_list.Clear();
                ABD.Pack.data_dic.Clear();
                ABD.Pack.directory_dic.Clear();
                ABD.Pack.category_dic.Clear();
                ABD.Pack.tag_dic.Clear();
                this.m_Proc.Func = this.Init;
            }
            else
            {
            
                // The error callback gets the last exception and is cleared so it fires at most
                // once.
                if (m_ErrorDelegate != null)
                {
                    m_ErrorDelegate(m_Exception);
                    m_ErrorDelegate = null;
                }

                // A null step ends the chain, so Complete never runs and IsComplete stays false.
                this.m_Proc.Func = null;
            }
		}
		// 続ける
		else {
			// With no error, the given step becomes current and runs on the next pass of the
			// procedure.
			this.m_Proc.Func = proc;
		}
	}

    //===========================================================
    // <summary>リクエストの排除</summary>
    //===========================================================
    private void ClearRequest()
	{
		if (m_WWW != null) {
			m_WWW.Dispose ();
			m_WWW = null;
		}
	}

    //===========================================================
    // <summary>クリア</summary>
    //===========================================================
    public void Clear()
    {
        // Resets both the loaded bundles and ABD's tables along with this instance's run state.
        // StartSequence is needed again before a new download.
        UnloadAll ();
        ABD.Clear ();
        IsComplete = false;
        m_CompleteDelegate = null;
        m_ErrorDelegate = null;
        m_Timer = 0;
        m_Exception = null;
        m_WWW = null;
        m_Version = null;
    }

    //===========================================================
    // <summary>フォルダ削除</summary>
    //===========================================================
    public void DeleteFolder()
    {
        // Removal is keyed on the local version file. Only when it exists are the file and the
        // Assets and Packs folders beneath the download path deleted, the folders recursively.
        if (File.Exists (ABD.GetAssetDownloadPath () + "VersionAssetBundleFiles.txt") == true) {
            File.Delete (ABD.GetAssetDownloadPath () + "VersionAssetBundleFiles.txt");

            var ary = new DirectoryInfo (ABD.GetAssetDownloadPath () + "/Assets");
            ary.Delete (true);

            ary = new DirectoryInfo (ABD.GetAssetDownloadPath () + "/Packs");
            ary.Delete (true);
        }
    }
    #endregion

    #region 内部処理
    //===========================================================
    // <summary>テキストの中身からデータ取得</summary>
    // <param name="line"></param>
    // <returns></returns>
    //===========================================================
    private static DownloadData GetDownloadData(string line)
    {
        // An entry line holds fields separated by '|': type, file, ext, path, category, md5,
        // loader, comma-separated tags and an optional size. Fewer than eight fields throws an
        // index error, which ReadText catches.
        var param = line.Split('|');

        var download_data = new DownloadData();
        download_data.type = param[0];
        download_data.file = param[1];
        download_data.ext = param[2];
        download_data.path = param[3];
        download_data.category = param[4];

        // The revision here is always 0. Per-file revisions are kept separately in
        // ABD.FileRevision by CheckDataVersion.
        download_data.revision = 0;
        download_data.md5 = param[5];
        // A non-integer loader field throws and fails the list parse.
        download_data.loader = int.Parse(param[6]);
        download_data.tags = param[7].Split(',');
        // The id is the MD5 string of the full name, for example of "Scenes/Title.unity3d" for
        // path "Scenes/", file "Title" and ext "unity3d".
        download_data.id = Utility.GetMD5String(download_data.path + download_data.file + "." + download_data.ext);
	    // The ninth field is optional. When it is present it must be a valid integer, or the parse
	    // fails.
	    if (8 < param.Length) {
			download_data.file_size = long.Parse(param [8]);
		}

        return download_data;
    }

    //===========================================================
    // <summary>テキスト情報を登録</summary>
    // <param name="line">登録するファイル内容</param>
    // <param name="pack">登録先の情報</param>
    //===========================================================
    private static DownloadData ResistText(string line, PackData pack)
    {
        var download_data = GetDownloadData(line);

        // data_list keeps every entry in file order, duplicates included.
        pack.data_list.Add(download_data);

        // The full-name key is path + file + "." + ext. A repeated name overwrites the dictionary
        // entry, while the list keeps both entries.
        pack.data_dic[download_data.path + download_data.file + "." + download_data.ext] = download_data;

        // The directory, category and tag indexes each create their list on the first entry for a
        // key and append to it afterwards.
        if (pack.directory_dic.ContainsKey(download_data.path))
        {
            pack.directory_dic[download_data.path].Add(download_data);
        }
        else
        {
            pack.directory_dic[download_data.path] = new List<DownloadData>();
            pack.directory_dic[download_data.path].Add(download_data);
        }

        if (pack.category_dic.ContainsKey(download_data.category))
        {
            pack.category_dic[download_data.category].Add(download_data);
        }
        else
        {
            pack.category_dic[download_data.category] = new List<DownloadData>();
            pack.category_dic[download_data.category].Add(download_data);
        }

        // A tags field of "ui,boot" lists the entry under both "ui" and "boot".
        for (int i = 0; i < download_data.tags.Length; i++)
        {
            if (pack.tag_dic.ContainsKey(download_data.tags[i]))
            {
                pack.tag_dic[download_data.tags[i]].Add(download_data);
            }
            else
            {
                pack.tag_dic[download_data.tags[i]] = new List<DownloadData>();
                pack.tag_dic[download_data.tags[i]].Add(download_data);
            }
        }

        return download_data;
    }
	#endregion

	#region External request

	#region static
	#region Load
	//-----------------------------------------------------------------------
	//	<summary>既存ファイルから読み込み</summary>
	//	<param name="file">ファイルパス</param>
	//-----------------------------------------------------------------------
	public static UnityEngine.Object Load(string file)
	{
		// Null or empty names return null without a lookup.
		if (file == null || file == "")
			return null;

		// The combined ABD.DataDictionary is checked first, and then each pack's data_dic in
		// dictionary order. The first pack that holds the name supplies the entry.
		if (ABD.DataDictionary.ContainsKey (file)) {
			return Load (ABD.DataDictionary [file]);
		} else {
			foreach (var pack in ABD.PackDictionary.Values) {
				if (pack.data_dic.ContainsKey (file) == false)
					continue;

				return Load (pack.data_dic [file]);
			}
		}

		return null;
	}

	//-----------------------------------------------------------------------
	//	<summary>読み込んだファイルから読み込み</summary>
	//	<param name="file">読み込んだファイルの情報</param>
	//-----------------------------------------------------------------------
	public static UnityEngine.Object Load(DownloadData data)
	{
		if (data == null)
			return null;

		// An entry inside a pack loads from the pack's bundle using its full name, and returns
		// null until that bundle is loaded.
		if (data.pack != null) {
			if (data.pack.asset == null)
				return null;

			return data.pack.asset.LoadAsset (data.path + data.file + "." + data.ext);
		}

		if (data.asset == null)
			return null;

		// A standalone entry loads by bare file name from its own bundle. It returns null while
		// the bundle is not loaded, for example after Unload has released it.
		return data.asset.LoadAsset (data.file);
	}
	#endregion

	#region LoadBinary
	//-----------------------------------------------------------------------
	//	<summary>既存ファイルから読み込み</summary>
	//	<param name="file">ファイルパス</param>
	//-----------------------------------------------------------------------
	public static byte[] LoadBinary(string file)
	{
		// Only ABD.DataDictionary is searched here; pack contents are not.
		if (ABD.DataDictionary.ContainsKey (file) == false)
			return null;

		return LoadBinary (ABD.DataDictionary [file]);
	}

	//-----------------------------------------------------------------------
	//	<summary>読み込んだファイルから読み込み</summary>
	//	<param name="file">読み込んだファイルの情報</param>
	//-----------------------------------------------------------------------
	public static byte[] LoadBinary(DownloadData data)
	{
		if (data == null)
			return null;

		// Returns null once Unload, UnloadExec or UnloadAll has cleared the bytes.
		return data.bytes;
	}
	#endregion

	#region Instantiate
	//-----------------------------------------------------------------------
	//	<summary>既存ファイルから生成</summary>
	//	<param name="file">ファイルパス</param>
	//-----------------------------------------------------------------------
	public static UnityEngine.Object Instantiate(string file)
	{
		if (file == null || file == "")
			return null;

		if (ABD.DataDictionary.ContainsKey (file)) {
			return Instantiate (ABD.DataDictionary [file]);
		} else {
			foreach (var pack in ABD.PackDictionary.Values) {
				if (pack.data_dic.ContainsKey (file) == false)
					continue;

				return Instantiate (pack.data_dic [file]);
			}
		}

		return null;
	}

	//-----------------------------------------------------------------------
	//	<summary>既存ファイルから生成</summary>
	//	<param name="file">ファイルパス</param>
	//-----------------------------------------------------------------------
	public static UnityEngine.Object Instantiate(DownloadData data)
	{
		if (data == null)
			return null;

		// The clone is made from whatever Load returns, so a missing bundle or asset gives null
		// rather than an exception.
		var res = Load (data);
		if (res == null)
			return null;

		return UnityEngine.Object.Instantiate (res);
	}
	#endregion

	#region LoadLevel
	//-----------------------------------------------------------------------
	//	<summary>既存ファイルから読み込み、シーンを読み込む</summary>
	//	<param name="file">ファイルパス</param>
	//-----------------------------------------------------------------------
	public static void LoadLevel(string file)
	{
		if (ABD.DataDictionary.ContainsKey (file) == false)
			return;

		LoadLevel (ABD.DataDictionary [file]);
	}

	//-----------------------------------------------------------------------
	//	<summary>読み込んだファイルから読み込み、シーンを読み込む</summary>
	//	<param name="file">読み込んだファイルの情報</param>
	//-----------------------------------------------------------------------
	public static void LoadLevel(DownloadData data)
	{
		if (data == null)
			return;

		if (data.asset == null)
			return;

		// Scene loading needs the entry's bundle to be loaded and its type to be exactly "scene".
		// Anything else returns with no effect.
		if (string.Compare (data.type, "scene") != 0)
			return;

		// The scene is opened by the entry's file name, which only resolves while its bundle is
		// loaded.
		Application.LoadLevel (data.file);
	}
	#endregion

	#region LoadLevelAsync
	//-----------------------------------------------------------------------
	//	<summary>既存ファイルから読み込み、シーンを非同期で読み込む</summary>
	//	<param name="file">ファイルパス</param>
	//-----------------------------------------------------------------------
	public static AsyncOperation LoadLevelAsync(string file)
	{
		if (ABD.DataDictionary.ContainsKey (file) == false)
			return null;

		return LoadLevelAsync (ABD.DataDictionary [file]);
	}

	//-----------------------------------------------------------------------
	//	<summary>読み込んだファイルから読み込み、シーンを非同期で読み込む</summary>
	//	<param name="file">読み込んだファイルの情報</param>
	//-----------------------------------------------------------------------
	public static AsyncOperation LoadLevelAsync(DownloadData data)
	{
		if (data == null)
			return null;

		if (data.asset == null)
			return null;

		if (string.Compare (data.type, "scene") != 0)
			return null;

		// Returns null in every case that the scene checks reject, so callers must test the result
		// before waiting on it.
		return Application.LoadLevelAsync (data.file);
	}
	#endregion

	#region LoadLevelAdditive
	//-----------------------------------------------------------------------
	//	<summary>既存ファイルから読み込み、シーンを追加で読み込む</summary>
	//	<param name="file">ファイルパス</param>
	//-----------------------------------------------------------------------
	public static void LoadLevelAdditive(string file)
	{
		if (ABD.DataDictionary.ContainsKey (file) == false)
			return;

		LoadLevelAdditive (ABD.DataDictionary [file]);
	}

	//-----------------------------------------------------------------------
	//	<summary>読み込んだファイルから読み込み、シーンを追加で読み込む</summary>
	//	<param name="file">読み込んだファイルの情報</param>
	//-----------------------------------------------------------------------
	public static void LoadLevelAdditive(DownloadData data)
	{
		if (data == null)
			return;

		if (data.asset == null)
			return;

		if (string.Compare (data.type, "scene") != 0)
			return;

		Application.LoadLevelAdditive (data.file);
	}
	#endregion

	#region PargeCache
	//-----------------------------------------------------------------------
	//	<summary>キャッシュから削除</summary>
	//	<param name="data">対象データ</param>
	//-----------------------------------------------------------------------
	public static void PargeCache(DownloadData data)
	{
		// Only cached entries with a reference count of zero are purged. Their bundle is unloaded
		// together with every object loaded from it.
		if (m_CachedList.Contains (data) == false || data.refcount != 0)
			return;

		data.asset.Unload (true);
		data.asset = null;

		m_CachedList.Remove (data);
	}

	//-----------------------------------------------------------------------
	//	<summary>キャッシュの確認を行う</summary>
	//	<param name="data">対象データ</param>
	//-----------------------------------------------------------------------
	public static void CheckCache(DownloadData data)
	{
		// Removes the entry from the cache list without unloading its bundle, so the bundle stays
		// loaded but PargeCache no longer reaches it.
		if (m_CachedList.Contains (data) == false)
			return;

		m_CachedList.Remove (data);
	}

	//-----------------------------------------------------------------------
	//	<summary>緊急キャッシュ削除</summary>
	//-----------------------------------------------------------------------
	public static void EmergencyPargeCache()
	{
		// Makes up to eight calls to PargeCache on the first cached entry, and stops early when
		// the list is empty.
		for (int i = 0; i < 8; i++) {
			if (m_CachedList.Count <= 0)
				break;

			PargeCache (m_CachedList[0]);
		}
	}

	//-----------------------------------------------------------------------
	//	<summary>キャッシュ削除</summary>
	//-----------------------------------------------------------------------
	public static void PargeCacheAll()
	{
		// The count is taken before the loop because each successful purge removes the entry at
		// index 0 and shortens the list.
		for (int i = m_CachedList.Count, j = 0; j < i; j++) {
			PargeCache (m_CachedList[0]);
		}
	}
	#endregion

	#region GetCachedSize
	//-----------------------------------------------------------------------
	//	<summary>キャッシュされているサイズを取得</summary>
	//-----------------------------------------------------------------------
	public static long GetCachedSize()
	{
		var size = 0L;

		// Sums the file_size of cached entries, which comes from the optional ninth list field.
		foreach (var data in m_CachedList) {
			size += data.file_size;
		}

		return size;
	}
	#endregion

	#region GetCachedSize
	//-----------------------------------------------------------------------
	//	<summary>キャッシュされているリストの数を取得</summary>
	//-----------------------------------------------------------------------
	public static int GetCashedCount()
	{
		return m_CachedList.Count;
	}
	#endregion

	#region UnloadExec
	//-----------------------------------------------------------------------
	//	<summary>アンロード</summary>
	//	<param name="unloadAllLoadedObjects">ロードされているオブジェクトをすべて破棄するかどうか</param>
	//-----------------------------------------------------------------------
	public static void UnloadExec(bool unloadAllLoadedObjects = true)
	{
		// An entry queued twice is decremented twice. For example, an entry at refcount 2 queued
		// twice reaches 0 and is released in this pass.
		foreach (var data in m_List) {
			if (--data.refcount > 0)
				continue;

			if (data.asset != null) {
				// Only standalone entries can be cached here. Pack bundles and entries not marked
				// for caching are unloaded at once.
				if (data.expect_cache == true && data.pack == null && IsCache == true) {
					if (!m_CachedList.Contains (data)) {
						m_CachedList.Add (data);
					}
				} else {
					data.asset.Unload (unloadAllLoadedObjects);
					data.asset = null;
				}
			}

			if (data.bytes != null) {
				data.bytes = null;
			}

			// 再利用のため、必要
			if (data.state == DownloadData.STATE.LOADED) {
				data.state = DownloadData.STATE.EXISTS;
			}
		}
		// The queue is emptied whether or not each entry reached zero, so every AddUnload is
		// counted exactly once.
		m_List.Clear ();
	}
	#endregion

	#region AddUnload
	//-----------------------------------------------------------------------
	//	<summary>アンロードリストに加える</summary>
	//	<param name="data">対象データ</param>
	//-----------------------------------------------------------------------
	public static DownloadData AddUnload(DownloadData data)
	{
		if (data == null)
			return null;

		// Entries inside a pack are queued through their pack's bundle entry, so the reference
		// count lives on the pack.
		if (data.pack != null)
			return AddUnload (data.pack);
		
		// An entry whose bundle is not loaded is returned but not queued, so its count is not
		// decremented.
		if (data.asset == null)
			return data;

		m_List.Add (data);
        
        return data;
	}

	//-----------------------------------------------------------------------
	//	<summary>アンロードリストに加える</summary>
	//	<param name="file">対象データのファイルパス</param>
	//-----------------------------------------------------------------------
	public static DownloadData AddUnload(string file)
	{
		// When downloaded data is not in use, nothing is queued and null is returned.
		if (ResourceLoader.NeedDownloadData == false)
			return null;
		
		// The name is resolved to its entry through ABD.GetDataFullPath.
		return AddUnload (ABD.GetDataFullPath (file));
	}

	//-----------------------------------------------------------------------
	//	<summary>アンロードリストに加える</summary>
	//	<param name="files">対象データのファイルパス</param>
	//-----------------------------------------------------------------------
	public static DownloadData[] AddUnload(string[] files)
	{
		if (files == null)
			return null;

		var res = new List<DownloadData> ();
		for (int i = 0; i < files.Length; i++) {
			var data = AddUnload (files [i]);
			if (data != null)
				res.Add (data);
		}
		
		return res.ToArray ();
	}

	//-----------------------------------------------------------------------
	//	<summary>アンロードリストに加える</summary>
	//	<param name="path">対象データのディレクトリパス</param>
	//-----------------------------------------------------------------------
	public static DownloadData[] AddUnloadDirectory(string path)
	{
		if (ResourceLoader.NeedDownloadData == false)
			return null;

		var res = new List<DownloadData> ();
		// Each entry in the directory is queued one at a time, and entries without a loaded bundle
		// are returned but not queued.
		foreach (var data in ABD.DirectoryDictionary[path]) {
			var dd = AddUnload (data);
			if (dd != null)
				res.Add (dd);
		}
		
		return res.ToArray ();
	}

	//-----------------------------------------------------------------------
	//	<summary>アンロードリストに加える</summary>
	//	<param name="paths">対象データのディレクトリパス</param>
	//-----------------------------------------------------------------------
	public static DownloadData[] AddUnloadDirectory(string[] paths)
	{
		if (paths == null)
			return null;

		var res = new List<DownloadData> ();
		for (int i = 0; i < paths.Length; i++) {
			var data = AddUnloadDirectory (paths [i]);
			// Results from each directory are concatenated, so an entry listed in two directories
			// appears twice.
			if (data != null)
				res.AddRange (data);
		}
			
		return res.ToArray ();
	}

	//-----------------------------------------------------------------------
	//	<summary>アンロードリストに加える</summary>
	//	<param name="category">対象データのカテゴリ</param>
	//-----------------------------------------------------------------------
	public static DownloadData[] AddUnloadCategory(string category)
	{
		if (ResourceLoader.NeedDownloadData == false)
			return null;

		var res = new List<DownloadData> ();
		foreach (var data in ABD.CategoryDictionary[category]) {
			var dd = AddUnload (data);
			if (dd != null)
				res.Add (dd);
		}

		return res.ToArray ();
	}

	//-----------------------------------------------------------------------
	//	<summary>アンロードリストに加える</summary>
	//	<param name="categories">対象データのカテゴリ</param>
	//-----------------------------------------------------------------------
	public static DownloadData[] AddUnloadCategory(string[] categories)
	{
		if (categories == null)
			return null;

		var res = new List<DownloadData> ();
		for (int i = 0; i < categories.Length; i++) {
			var data = AddUnloadCategory (categories [i]);
			if (data != null)
				res.AddRange (data);
		}

		return res.ToArray ();
	}

	//-----------------------------------------------------------------------
	//	<summary>アンロードリストに加える</summary>
	//	<param name="tag">対象データのタグ</param>
	//-----------------------------------------------------------------------
	public static DownloadData[] AddUnloadTag(string tag)
	{
		if (ResourceLoader.NeedDownloadData == false)
			return null;

		var res = new List<DownloadData> ();
		foreach (var data in ABD.TagDictionary[tag]) {
			var dd = AddUnload (data);
			if (dd != null)
				res.Add (dd);
		}

		return res.ToArray ();
	}

	//-----------------------------------------------------------------------
	//	<summary>アンロードリストに加える</summary>
	//	<param name="category">対象データのカテゴリ</param>
	//	<param name="tag">対象データのタグ</param>
	//-----------------------------------------------------------------------
	public static DownloadData[] AddUnloadCategoryTag(string category, string tag)
	{
		if (ResourceLoader.NeedDownloadData == false)
			return null;

		var res = new List<DownloadData> ();
		// Walks the tag's list and keeps only entries whose category matches exactly.
		foreach (var data in ABD.TagDictionary[tag]) {
			if (string.Compare (data.category, category) != 0)
				continue;

			var dd = AddUnload (data);
			if (dd != null)
				res.Add (dd);
		}

		return res.ToArray ();
	}
	#endregion

	#region Unload
	//-----------------------------------------------------------------------
	//	<summary>アンロード</summary>
	//	<param name="data">対象データ</param>
	//	<param name="unloadAllLoadedObjects">ロードされているオブジェクトをすべて破棄するかどうか</param>
	//-----------------------------------------------------------------------
	public static void Unload(DownloadData data, bool unloadAllLoadedObjects)
	{
		if (data == null)
			return;

		if (data.pack != null) {
			Unload (data.pack, unloadAllLoadedObjects);
			return;
		}

		// Releases only when this call brings the count to zero or below; otherwise other holders
		// keep the bundle.
		if (--data.refcount > 0)
			return;

		if (data.asset != null) {
			// Unlike UnloadExec, no pack test is needed here, because pack entries were already
			// redirected above.
			if (data.expect_cache == true && IsCache == true) {
				if (!m_CachedList.Contains (data)) {
					m_CachedList.Add (data);
				}
			} else {
				data.asset.Unload (unloadAllLoadedObjects);
				data.asset = null;
			}
		}

		if (data.bytes != null) {
			data.bytes = null;
		}

		// 再利用のため、必要
		if (data.state == DownloadData.STATE.LOADED) {
			data.state = DownloadData.STATE.EXISTS;
		}
	}

	//-----------------------------------------------------------------------
	//	<summary>アンロード</summary>
	//	<param name="file">対象データのファイルパス</param>
	//	<param name="unloadAllLoadedObjects">ロードされているオブジェクトをすべて破棄するかどうか</param>
	//-----------------------------------------------------------------------
	public static void Unload(string file, bool unloadAllLoadedObjects)
	{
		if (ResourceLoader.NeedDownloadData == false)
			return;

		// The name is resolved through ABD.GetDataFullPath, the same lookup AddUnload(string)
		// uses.
		Unload (ABD.GetDataFullPath (file), unloadAllLoadedObjects);
	}


	//-----------------------------------------------------------------------
	//	<summary>アンロード</summary>
	//	<param name="files">対象データのファイルパス</param>
	//	<param name="unloadAllLoadedObjects">ロードされているオブジェクトをすべて破棄するかどうか</param>
	//-----------------------------------------------------------------------
	public static void Unload(string[] files, bool unloadAllLoadedObjects)
	{
		if (files == null)
			return; 

		for (int i = 0; i < files.Length; i++) {
			Unload (files [i], unloadAllLoadedObjects);
		}
	}

	//-----------------------------------------------------------------------
	//	<summary>指定したディレクトリのデータをアンロード</summary>
	//	<param name="path">対象データのディレクトリパス</param>
	//	<param name="unloadAllLoadedObjects">ロードされているオブジェクトをすべて破棄するかどうか</param>
	//-----------------------------------------------------------------------
	public static void UnloadDirectory(string path, bool unloadAllLoadedObjects)
	{
		if (ResourceLoader.NeedDownloadData == false)
			return;

		// Every entry in the directory gets one decrement, so shared pack entries are decremented
		// once for each member.
		foreach (var data in ABD.DirectoryDictionary[path]) {
			Unload (data, unloadAllLoadedObjects);
		}
	}

	//-----------------------------------------------------------------------
	//	<summary>指定したディレクトリのデータをアンロード</summary>
	//	<param name="paths">対象データのディレクトリパス</param>
	//	<param name="unloadAllLoadedObjects">ロードされているオブジェクトをすべて破棄するかどうか</param>
	//-----------------------------------------------------------------------
	public static void UnloadDirectory(string[] paths, bool unloadAllLoadedObjects)
	{
		if (paths == null)
			return;

		for (int i = 0; i < paths.Length; i++) {
			UnloadDirectory (paths [i], unloadAllLoadedObjects);
		}
	}

	//-----------------------------------------------------------------------
	//	<summary>指定したカテゴリのデータをアンロード</summary>
	//	<param name="category">対象データのカテゴリ</param>
	//	<param name="unloadAllLoadedObjects">ロードされているオブジェクトをすべて破棄するかどうか</param>
	//-----------------------------------------------------------------------
	public static void UnloadCategory(string category, bool unloadAllLoadedObjects)
	{
		if (ResourceLoader.NeedDownloadData == false)
			return;

		foreach (var data in ABD.CategoryDictionary[category]) {
			Unload (data, unloadAllLoadedObjects);
		}
	}

	//-----------------------------------------------------------------------
	//	<summary>指定したカテゴリのデータをアンロード</summary>
	//	<param name="categories">対象データのカテゴリ</param>
	//	<param name="unloadAllLoadedObjects">ロードされているオブジェクトをすべて破棄するかどうか</param>
	//-----------------------------------------------------------------------
	public static void UnloadCategory(string[] categories, bool unloadAllLoadedObjects)
	{
		if (categories == null)
			return;

		for (int i = 0; i < categories.Length; i++) {
			UnloadCategory (categories [i], unloadAllLoadedObjects);
		}
	}

	//-----------------------------------------------------------------------
	//	<summary>指定したタグのデータをアンロード</summary>
	//	<param name="tag">対象データのタグ</param>
	//	<param name="unloadAllLoadedObjects">ロードされているオブジェクトをすべて破棄するかどうか</param>
	//-----------------------------------------------------------------------
	public static void UnloadTag(string tag, bool unloadAllLoadedObjects)
	{
		if (ResourceLoader.NeedDownloadData == false)
			return;

		foreach (var data in ABD.TagDictionary[tag]) {
			Unload (data, unloadAllLoadedObjects);
		}
	}

	//-----------------------------------------------------------------------
	//	<summary>指定したカテゴリのデータをアンロード</summary>
	//	<param name="category">対象データのカテゴリ</param>
	//	<param name="tag">対象データのタグ</param>
	//	<param name="unloadAllLoadedObjects">ロードされているオブジェクトをすべて破棄するかどうか</param>
	//-----------------------------------------------------------------------
	public static void UnloadCategoryTag(string category, string tag, bool unloadAllLoadedObjects)
	{
		if (ResourceLoader.NeedDownloadData == false)
			return;

		// Same category filter as AddUnloadCategoryTag, but it releases immediately instead of
		// queueing.
		foreach (var data in ABD.TagDictionary[tag]) {
			if (string.Compare (data.category, category) != 0)
				continue;

			Unload (data, unloadAllLoadedObjects);
		}
	}
	#endregion

	#region UnloadAll
	//-----------------------------------------------------------------------
	//	<summary>すべて破棄する</summary>
	//-----------------------------------------------------------------------
	public static void UnloadAll()
	{
		for (int i = 0; i < ABD.Data.Count; i++) {
			var data = ABD.Data[i];
			if (data == null)
				continue;

			// Counts are forced to zero regardless of outstanding holders, so later Unload calls
			// take them negative.
			data.refcount = 0;

			// A pack's bundle is released through its first member; later members find it already
			// null.
			if (data.pack != null) {
				if (data.pack.asset != null) {
					data.pack.asset.Unload (true);
					data.pack.asset = null;
				}

				if (data.pack.bytes != null) {
					data.pack.bytes = null;
				}

				if (data.pack.state == DownloadData.STATE.LOADED) {
					data.pack.state = DownloadData.STATE.EXISTS;
				}
			} else {
				if (data.asset != null) {
					data.asset.Unload (true);
					data.asset = null;
				}

				if (data.bytes != null) {
					data.bytes = null;
				}

				if (data.state == DownloadData.STATE.LOADED) {
					data.state = DownloadData.STATE.EXISTS;
				}
			}
		}

		// Bundles of cached entries were unloaded above, so the cache list is emptied to match.
		m_CachedList.Clear ();
	}
	#endregion

	#region ContainsKey
	//-----------------------------------------------------------------------
	//	<summary>ファイルが存在するかどうか</summary>
	//	<param name="file">対象データのファイルパス</param>
	//-----------------------------------------------------------------------
	public static bool ContainsKeyData(string file)
	{
		// Only the combined ABD tables are checked, not each pack's own dictionaries.
		return ABD.DataDictionary.ContainsKey (file);
	}

	//-----------------------------------------------------------------------
	//	<summary>ディレクトリが存在するかどうか</summary>
	//	<param name="file">対象データのディレクトリパス</param>
	//-----------------------------------------------------------------------
	public static bool ContainsKeyDirectory(string file)
	{
		return ABD.DirectoryDictionary.ContainsKey (file);
	}

	//-----------------------------------------------------------------------
	//	<summary>カテゴリが存在するかどうか</summary>
	//	<param name="file">対象データのカテゴリ</param>
	//-----------------------------------------------------------------------
	public static bool ContainsKeyCategory(string file)
	{
		return ABD.CategoryDictionary.ContainsKey (file);
	}

	//-----------------------------------------------------------------------
	//	<summary>タグが存在するかどうか</summary>
	//	<param name="file">対象データのタグ</param>
	//-----------------------------------------------------------------------
	public static bool ContainsKeyTag(string file)
	{
		return ABD.TagDictionary.ContainsKey (file);
	}
	#endregion
	#endregion
	#endregion
}
