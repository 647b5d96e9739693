using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace MergeFormationTool
{
    /// <summary>
    /// フォーメーションのマージツールのコンテキスト
    /// </summary>
    public class MergeFormation_Context : MonoBehaviour
    {
        /// <summary>タイトルのテキストコンポーネント</summary>
        [SerializeField]
        private Text title;

        /// <summary>入力元ファイルパスのコンポーネント</summary>
        [SerializeField]
        private MergeFormation_Input srcInput;

        /// <summary>出力先ファイルパスのコンポーネント</summary>
        [SerializeField]
        private MergeFormation_Input dstInput;

        /// <summary>ダイアログのコンポーネント</summary>
        [SerializeField]
        private MergeFormation_Dialog dialog;

        [SerializeField]
        private MergeFormationTool_Version version;

        /// <summary>メッセージ管理クラス</summary>
        [SerializeField]
        private MergeFormation_Message msg;

        /// <summary>
        /// trunkのファイルパス
        /// </summary>
        [SerializeField]
        private string trunkPath =
            @"D:\Project\jack\trunk\client\unity\jack\Assets\Tool\EditFormation\Data\GameConst\formation_data.txt";

        /// <summary>
        /// romファイルパス
        /// </summary>
        [SerializeField]
        private string branchPath =
            @"D:\Project\jack\branches\{0}\client\unity\jack\Assets\Tool\EditFormation\Data\GameConst\formation_data.txt";

        #region プロパティ

        public string[] RomVersions
        {
            get
            {
                return version.GetVersions;
            }
        }

        /// <summary>
        /// trunkのファイルパス
        /// </summary>
        public string TrunkPath
        {
            get { return LocalPath(this.trunkPath); }
        }

        /// <summary>
        /// romファイルパス
        /// </summary>
        public string BranchPath
        {
            get { return LocalPath(this.branchPath); }
        }

        /// <summary>
        /// 設定: 環境変数 MERGE_FORMATION_ROOT があれば、パス先頭の別マシンの固定フォルダ (D:\Project\…) をそのフォルダに置き換える。
        /// 区切りの '\' はこのマシンの区切りにする。
        /// </summary>
        public static string LocalPath(string path)
        {
            string root = Environment.GetEnvironmentVariable("MERGE_FORMATION_ROOT");
            if (!string.IsNullOrEmpty(root))
            {
                path = Regex.Replace(path, @"^D:\\Project\\[^\\]+", m => root);
            }
            return path.Replace('\\', Path.DirectorySeparatorChar);
        }
        #endregion



        #region MonoBehaviourメソッド

        void Awake()
        {
            this.title.text = string.Empty;
        }
        #endregion



        #region 公開メソッド

        /// <summary>
        /// 初期化処理
        /// </summary>
        public void Setup()
        {
            msg.Setup();
            this.srcInput.Setup(this);
            this.dstInput.Setup(this);
            this.dialog.Setup(this);

            this.title.text = this.msg.GetMsg(MsgID.Title);
        }

        /// <summary>
        /// マージ確認ダイアログを表示
        /// </summary>
        public void ShowComfirmDialog()
        {
            string srcPath = this.srcInput.Path;
            string dstPath = this.dstInput.Path;
            try
            {
                // 入力チェック
                CheckPath(srcPath);
                CheckPath(dstPath);
                if (srcPath == dstPath)
                {
                    throw new Exception(msg.GetMsg(MsgID.Err_SameFile));
                }
            }
            catch (Exception e)
            {
                dialog.ShowError(e.Message);
                return;
            }

            // 確認ダイアログ表示
            dialog.Show(
                this.msg.GetMsg(MsgID.Confirm, srcPath, dstPath),
                () => this.Merge(srcPath, dstPath),
                () => this.dialog.Hide()
            );
        }
        #endregion



        #region 内部処理メソッド

        /// <summary>
        /// パスの入力チェック
        /// </summary>
        /// <param name="path">パス</param>
        private void CheckPath(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                throw new Exception(msg.GetMsg(MsgID.Err_NotInput));
            }
            if (!File.Exists(path))
            {
                throw new Exception(msg.GetMsg(MsgID.Err_FileNotFound, path));
            }
        }

        /// <summary>
        /// マージ処理
        /// </summary>
        /// <param name="srcPath">マージ元のファイルパス</param>
        /// <param name="dstPath">マージ先のファイルパス</param>
        private void Merge(string srcPath, string dstPath)
        {
            Debug.LogWarning("==================== MERGE START ====================");
            // データの読み込み
            BtlShipFormationData[] srcFormations = Load(srcPath);
            BtlShipFormationData[] dstFormations = Load(dstPath);

            // マージ先のコードネーム
            var dstCodeNameMap = new System.Collections.Generic.Dictionary<string, BtlShipFormationData>();
            foreach (BtlShipFormationData dstFormation in dstFormations)
            {
                dstCodeNameMap.Add(dstFormation.code_name, dstFormation);
            }

            // マージ元のキーとマージ先のキーを参照して、マージすべき項目を判定する
            var mergeFormations = new System.Collections.Generic.List<BtlShipFormationData>();
            foreach (BtlShipFormationData srcFormation in srcFormations)
            {
                string srcCodeName = srcFormation.code_name;
                // マージ先にコードネームが存在していたらマージしない
                if (dstCodeNameMap.ContainsKey(srcCodeName))
                {
                    continue;
                }
                // 新規データはマージ先の最終IDの付番を更新して追加
                mergeFormations.Add(srcFormation);
            }

            int mergeStartKey = dstFormations
                .OrderByDescending(f => f.key.id)
                .Select(f => f.key.id)
                .First();
            int nextId = mergeStartKey + 1;
            foreach (BtlShipFormationData mergeFormation in mergeFormations)
            {
                mergeFormation.key.id = nextId++;
            }

            // マージ結果の作成
            var merged = new System.Collections.Generic.List<BtlShipFormationData>(dstFormations);
            merged.AddRange(mergeFormations);

            // ファイル出力
            EditSaveFormationData.SaveFromMergeTool(
                merged
                .OrderBy(f => f.key.id)
                .ToArray()
                );

            Debug.LogWarning("==================== MERGE END ====================");

            // マージしたデータをレポート
            this.WriteReport(srcPath, dstPath, srcFormations, dstFormations, mergeStartKey + 1, merged);

            // 完了ダイアログを表示
            dialog.Show(msg.GetMsg(MsgID.Complete));
        }

        /// <summary>
        /// パスから編成情報を読み込む
        /// </summary>
        /// <param name="path">編成情報のパス</param>
        /// <returns>編成情報の配列</returns>
        private BtlShipFormationData[] Load(string path)
        {
            var r = CreateTextReader(path);

            // バージョン番号を読み込み。不要なので捨てる。
            r.ReadString();

            int count = r.ReadInt32();
            var dic = new System.Collections.Generic.Dictionary<IPrimaryKey, BtlShipFormationData>(count);
            for (int i = 0; i < count; i++)
            {
                var item = new BtlShipFormationData();
                IPrimaryKey key = null;
                try
                {
                    item.TextRead(r);
                    key = item.key;
                    dic.Add(key, item);
                }
                catch (ArgumentException)
                {
     #if UNITY_EDITOR

                    UnityEditor.EditorUtility.DisplayDialog("ENTRY REQUIRED",
                        string.Format("{0}に重複するキー {1} があります", path, key.ToKeyString()), "OK");
                    Debug.LogError(string.Format("{0}に重複するキー {1} があります", path, key.ToKeyString()));
                    UnityEditor.EditorApplication.isPlaying = false;
    #else
					UnityEngine.Application.Quit();
	#endif
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
	#if UNITY_EDITOR
					UnityEditor.EditorApplication.isPlaying = false;
	#else
					UnityEngine.Application.Quit();
	#endif
                    throw;
                }
            }
            r.Close();

            return dic.Values.OrderBy(f => f.key.id).ToArray();
        }

        /// <summary>
        /// テキストリーダーを作成
        /// </summary>
        /// <param name="path">ファイルパス</param>
        /// <returns>テキストリーダー</returns>
        private TextReader CreateTextReader(string path)
        {
            using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                return new TextReader(stream);
            }
        }

        private void WriteReport(string srcPath, string dstPath, BtlShipFormationData[] srcFormations, BtlShipFormationData[] dstFormations, int mergeStartKey, System.Collections.Generic.List<BtlShipFormationData> mergedFormations)
        {
            string tempDir = Path.GetTempPath();
            string tempPath = tempDir + "MergedFormationReport.html";

            // NotePadが開かれていることによるエラーを防止
            if (!File.Exists(tempPath))
            {
                using (var stream = File.Create(tempPath))
                {
                    stream.Close();
                }
            }

            using (var w = new StreamWriter(tempPath, false, Encoding.GetEncoding("shift_jis")))
            {
                w.WriteLine("<html>");
                w.WriteLine("<head>");
                w.WriteLine("<title>Merge Report</title>");
                w.WriteLine("</head>");
                w.WriteLine("<body>");

                w.WriteLine(this.CreateHtml_ClickedOpen(string.Format("<b><u>▼{0}</u></b>", "マージ結果"), "open1"));
                w.WriteLine(@"<b><u><font color=""red"">※赤字がマージしたデータです</font></u><b><br>");
                w.WriteLine("<br>");
                w.WriteLine(string.Format("{0} 件<br>", mergedFormations.Count));
                w.WriteLine(@"<table class=""table2"" border=1>");
                w.WriteLine("<tr><th>ID</th><th>フォーメーション名</th></tr>");
                foreach (BtlShipFormationData formation in mergedFormations)
                {
                    int formationId = formation.key.id;

                    // 強調してカンマ
                    string mergeCommaFormat = "<tr><td><font color=\"red\">{0}</font></td><td><font color=\"red\">{1}</font></td></tr>";
                    string commaFormat = "<tr><td>{0}</td><td>{1}</td></tr>";
                    string format = (formationId >= mergeStartKey) ? mergeCommaFormat : commaFormat;
                    string line = string.Format(format, formation.key.id, formation.code_name);
                    w.WriteLine(line);
                }
                w.WriteLine("</table>");
                w.WriteLine("</div>");
                w.WriteLine("<br>");

                w.WriteLine(this.CreateHtml_ClickedOpen(string.Format("<b><u>▼{0}</u></b>", srcPath), "open2"));
                w.WriteLine(string.Format("{0} 件<br>", srcFormations.Length));
                w.WriteLine(@"<table class=""table2"" border=1>");
                w.WriteLine("<tr><th>ID</th><th>フォーメーション名</th></tr>");
                foreach (BtlShipFormationData formation in srcFormations)
                {
                    string line = string.Format("<tr><td>{0}</td><td>{1}</td></tr>", formation.key.id, formation.code_name);
                    w.WriteLine(line);
                }
                w.WriteLine("</table>");
                w.WriteLine("</div>");
                w.WriteLine("<br>");

                w.WriteLine(this.CreateHtml_ClickedOpen(string.Format("<b><u>▼{0}</u></b>", dstPath), "open3"));
                w.WriteLine(string.Format("{0} 件<br>", dstFormations.Length));
                w.WriteLine(@"<table class=""table2"" border=1>");
                w.WriteLine("<tr><th>ID</th><th>フォーメーション名</th></tr>");
                foreach (BtlShipFormationData formation in dstFormations)
                {
                    string line = string.Format("<tr><td>{0}</td><td>{1}</td></tr>", formation.key.id, formation.code_name);
                    w.WriteLine(line);
                }
                w.WriteLine("</table>");
                w.WriteLine("</div>");
                w.WriteLine("<br>");

                w.WriteLine("</body>");
                w.WriteLine("</html>");
            }

            UnityEngine.Application.OpenURL(tempPath);
        }

        private string CreateHtml_ClickedOpen(string caption, string elemName)
        {
            string format =
                "<div onclick=\"obj=document.getElementById('{0}').style; obj.display=(obj.display=='none')?'block':'none';\"><a style=\"cursor:pointer;\">{1}</a></div>" +
                "<div id=\"{2}\" style=\"display:none;clear:both;\"><br>";
            return string.Format(format, elemName, caption, elemName);
        }
        #endregion

        /// <summary>
        /// アプリケーション抜けるときの
        /// （エディター上では再生ボタン押してスクリプトコンパイルしたときも抜ける）
        /// </summary>
        void OnApplicationQuit()
        {
        }
    }
}
