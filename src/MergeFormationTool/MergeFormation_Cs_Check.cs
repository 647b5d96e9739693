/*
 * Compares the formation data source in the trunk tree with the one in this project and writes a
 * merged version back over the project's copy. A worker thread parses both files into id-to-text
 * maps and pairs them by id into MergeCsData objects that record how the two sides differ. A
 * coroutine polls that thread and then hands the result to the scroll view, where toggles set each
 * entry's isMerge flag. Save writes each entry's chosen text from a second worker thread. Until
 * Load has finished, the merge map is empty and only the surrounding class text would be written.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.IO;
using System.Text.RegularExpressions;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace MergeFormationTool
{
    /// <summary>
    /// One formation entry keyed by its IdKey id. It holds the raw constructor text from trunk and
    /// from the project, the state the constructor derives from them, and the isMerge choice that
    /// decides which text is written.
    /// </summary>
    [SerializeField]
    public class MergeCsData
    {
        [SerializeField]
        int m_IdKey;
        [SerializeField]
        MergeState m_State;
        [SerializeField]
        string m_TrunkStr;
        [SerializeField]
        string m_ProjectStr;
        [SerializeField]
        bool m_isMerge;

        #region public variable
        public int IdKey
        {
            get { return m_IdKey; }
        }

        public MergeState State
        {
            get { return m_State; }
        }

        public bool isMerge
        {
            get { return m_isMerge; }
            set { m_isMerge = value; }
        }
        #endregion


        #region public function
        /// <summary>
        /// Null or empty trunk text gives Delete, and trunk text with no project text stays None.
        /// Equal texts give Equal with isMerge preset to true, and any other pair gives Diff. Every
        /// state but Equal starts with isMerge false, so by default the project side is kept.
        /// </summary>
        public MergeCsData(int idkey, string trunkstr, string projectstr)
        {
            m_isMerge = false;
            m_IdKey = idkey;
            m_TrunkStr = trunkstr;
            m_ProjectStr = projectstr;
            m_State = MergeState.None;

            if (string.IsNullOrEmpty(trunkstr))
            {
                // Trunkがなかったら自分のカスタマイズで追加して状態
                m_State = MergeState.Delete;
            }
            else if (!string.IsNullOrEmpty(m_ProjectStr))
            {
                if (m_TrunkStr.Equals(m_ProjectStr))
                {
                    // 各社のProjectとTrunkが一緒だった時。
                    m_State = MergeState.Equal;
                    m_isMerge = true;
                }
                else
                {
                    m_State = MergeState.Diff;
                }
            }
        }

        /// <summary>
        /// For Equal this always returns the project text. Otherwise it returns the trunk text when
        /// isMerge is set, or else the project text. For example, an untoggled None entry (trunk
        /// only) returns null, and a toggled Delete entry returns its null or empty trunk text;
        /// Write_CBtlShipFormationData skips both.
        /// </summary>
        public string GetString()
        {
            string ret = null;

            switch (m_State)
            {
                case MergeState.None:
                case MergeState.Diff:
                case MergeState.Delete:
                    if (m_isMerge)
                    {
                        ret = m_TrunkStr;
                    }
                    else
                    {
                        ret = m_ProjectStr;
                    }
                    break;
                case MergeState.Equal:
                    ret = m_ProjectStr;
                    break;
                default: break;
            }

            return ret;
        }
        #endregion
    }

    public class MergeFormation_Cs_Check : MonoBehaviour
    {
        /// <summary>
        /// Joins the lines of one entry and ends each entry in the written file.
        /// </summary>
        const string NewLineCode = "\r\n";

        Thread m_Thread;

        public MergeFormation_Cs_Check_ScroolView m_ScroolView;

        [SerializeField]
        string m_ProjectPath = string.Empty;

        /// <summary>
        /// Relative to the Assets folder; MergeFormation_Context.LocalPath turns these backslashes
        /// into platform separators.
        /// </summary>
        string m_SourcePath = @"\Editor\Convert\Source\ship_formation_data.cs";

        /// <summary>
        /// States of the line scanner in Read_CBtlShipFormationData: outside the class, inside the
        /// class, inside the array, inside one entry, and the end markers for each.
        /// </summary>
        enum CheckedDataState
        {
            None,
            CheckedCBtlShipFormationDataStart,
            CheckedCBtlShipFormationDataEnd,
            CheckedBtlShipFormationDataArrayStart,
            CheckedBtlShipFormationDataArrayEnd,
            CheckedBtlShipFormationDataStart,
            CheckedBtlShipFormationDataEnd,
        }

        /// <summary>
        /// Unity does not serialize Dictionary fields, so these maps exist only at runtime;
        /// LoadThread replaces all three.
        /// </summary>
        [SerializeField]
        Dictionary<int, string> m_TrunkCsDataDic = new Dictionary<int, string>();
        [SerializeField]
        Dictionary<int, string> m_ProjectCsDataDic = new Dictionary<int, string>();
        [SerializeField]
        Dictionary<int, MergeCsData> m_MergeCsDataDic = new Dictionary<int, MergeCsData>();
        [SerializeField]
        GameObject m_LoadAnime;
        [SerializeField]
        Text m_LoadText;

        #region public variable
        public string ProjectPath
        {
            get
            {
                return m_ProjectPath;
            }
        }

        public string TrunkSourcePath
        {
            get
            {
                // The trunk location is fixed, but LocalPath can swap its root folder for the
                // MERGE_FORMATION_ROOT environment variable.
                return MergeFormation_Context.LocalPath(@"D:\Project\jack\trunk\client\unity\jack\Assets" + m_SourcePath);
            }
        }

        public string ProjectSourcePath
        {
            get
            {
                return MergeFormation_Context.LocalPath(ProjectPath + m_SourcePath);
            }
        }

        public string ConvertPath
        {
            get
            {
                return ProjectPath + @"\Tool\EditFormation\Data\GameConst\formation_data.txt";
            }
        }
        #endregion


        #region private variable
        /// <summary>
        /// Splits a generated source file into entries keyed by id, scanning line by line through
        /// the CheckedDataState machine. Markers are matched with Equals against exact text,
        /// including the leading spaces and the trailing space after the class brace, so any
        /// reformatting stops detection. Returns the map once the class's closing brace is read, or
        /// null if the file ends first. A duplicate id makes Add throw.
        /// </summary>
        Dictionary<int, string> Read_CBtlShipFormationData(string path)
        {
            StreamReader sr = new StreamReader(path);
            string line = string.Empty;
            long linenum = 0;
            CheckedDataState state = CheckedDataState.None;
            Dictionary<int, string> ret = new Dictionary<int, string>();

            int tempid = -1;
            string tempstr = string.Empty;
            while( ( line = sr.ReadLine() ) != null )
            {
                switch(state)
                {
                    case CheckedDataState.None:
                        if (line.Equals("public class CBtlShipFormationData { "))
                        {
                            state = CheckedDataState.CheckedCBtlShipFormationDataStart;
                        }
                        break;
                    case CheckedDataState.CheckedCBtlShipFormationDataStart:
                        if (line.Equals("  public static BtlShipFormationData[] s_BtlShipFormationData = new BtlShipFormationData[] {"))
                        {
                            state = CheckedDataState.CheckedBtlShipFormationDataArrayStart;
                        }
                        // A class that closes before the array is found yields an empty map.
                        if (line.Equals("}"))
                        {
                            state = CheckedDataState.CheckedCBtlShipFormationDataEnd;
                            break;
                        }
                        break;
                    case CheckedDataState.CheckedBtlShipFormationDataArrayStart:
                        if (line.Equals("  new BtlShipFormationData("))
                        {
                            // The entry's text starts with this opening line and collects every
                            // following line, up to and including the closing "  ),".
                            tempstr = line;
                            state = CheckedDataState.CheckedBtlShipFormationDataStart;
                        }
                        if (line.Equals("  };"))
                        {
                            state = CheckedDataState.CheckedBtlShipFormationDataArrayEnd;
                        }
                        break;
                    case CheckedDataState.CheckedBtlShipFormationDataArrayEnd:
                        if (line.Equals("}"))
                        {
                            state = CheckedDataState.CheckedCBtlShipFormationDataEnd;
                            break;
                        }
                        break;
                    case CheckedDataState.CheckedBtlShipFormationDataStart:
                        tempstr = tempstr + NewLineCode + line;
                        if (line.Contains("new IdKey("))
                        {
                            // Example: "    new IdKey(12)," loses its indent, the "new IdKey(" and
                            // the ")," to leave "12". If parsing fails, TryParse sets tempid to 0,
                            // so the entry is stored under id 0.
                            string temp = Regex.Replace(line, @"^[ \t]+", string.Empty);
                            temp = temp.Replace("new IdKey(", string.Empty);
                            temp = temp.Replace("),", string.Empty);
                            int.TryParse(temp, out tempid);
                        }
                        if (line.Equals("  ),"))
                        {
                            state = CheckedDataState.CheckedBtlShipFormationDataEnd;
                        }
                        break;
                    default:
                        break;
                }

                // Entries in which no IdKey line set tempid are dropped, and resetting it to -1
                // keeps one entry's id from carrying into the next.
                if (state == CheckedDataState.CheckedBtlShipFormationDataEnd)
                {
                    if(tempid != -1)
                    {
                        ret.Add(tempid, tempstr);
                    }
                    tempid = -1;
                    state = CheckedDataState.CheckedBtlShipFormationDataArrayStart;
                }

                if (state == CheckedDataState.CheckedCBtlShipFormationDataEnd)
                {
                    if (sr != null)
                    {
                        sr.Close();
                    }

                    Debug.Log(path + "の読み込み成功しました。");
                    return ret;
                }

                linenum++;
            }

            if (sr != null)
            {
                sr.Close();
            }

            return null;
        }

        /// <summary>
        /// Regenerates the whole file in memory and overwrites it. The output is a header with the
        /// local time, then the class and array openings in the exact form the reader matches.
        /// After that comes each entry's GetString text in the map's enumeration order, each
        /// followed by a line break, and finally the closing lines.
        /// </summary>
        void Write_CBtlShipFormationData(string path, Dictionary<int, MergeCsData> strlist)
        {
            StreamWriter sw = new StreamWriter(path, false, Encoding.UTF8);

            // テキストファイルに書き込む

            DateTime dt_utc = DateTime.UtcNow;
            DateTime dt = dt_utc.ToLocalTime();

            //先頭行の文字列
            string str = "// This file is automatically generated.\r\n// DON'T EDIT!!\r\n// " + dt.ToString("yyyy/MM/dd HH:mm") + " To MergeTool\r\n" +
                "public class CBtlShipFormationData { \r\n" +
                "  public static BtlShipFormationData[] s_BtlShipFormationData = new BtlShipFormationData[] {\r\n";
            //1行ずつ書き込む
            foreach( var a in strlist.Values )
            {
                string tempstr = a.GetString();
                // Null or empty text, as from untoggled None entries or toggled Delete entries,
                // leaves that id out of the output.
                if(!string.IsNullOrEmpty(tempstr))
                {
                    str = str + tempstr + NewLineCode;
                }
            }

            str = str + "  };\r\n}\r\n";

            //書き込んだ文字列を保存して終了
            sw.Write(str);

            if (sw != null)
            {
                sw.Close();
                sw = null;
                Debug.Log(path + "の書き込みに成功しました。");
            }
        }
        #endregion


        #region private function
        /// <summary>
        /// Waits for the worker to end, then forgets it. It is called before a new worker starts
        /// and on quit, where it can block until a running load or save finishes.
        /// </summary>
        void ClearThread()
        {
            if(m_Thread != null)
            {
                // Thread.Abort throws on .NET: wait for the thread to end instead.
                m_Thread.Join();
                m_Thread = null;
            }
        }
        #endregion


        #region public function
        public void Load()
        {
            // Ignores the call while a load or save thread is still running.
            if(m_Thread == null || m_Thread.ThreadState == System.Threading.ThreadState.Stopped)
            {
                StartCoroutine(LoadCoroutine());
            }
        }

        IEnumerator LoadCoroutine()
        {
            m_LoadText.text = ProjectSourcePath + "\n" + TrunkSourcePath + "\nの読み込み中";
            m_LoadAnime.SetActive(true);
            ClearThread();
            m_Thread = new System.Threading.Thread(LoadThread);
            m_Thread.Start();

            // Yields once per frame until the worker stops, so the scroll view is set up back on
            // the main thread.
            while (m_Thread.ThreadState != System.Threading.ThreadState.Stopped)
            {
                yield return null;
            }

            m_ScroolView.SetUp(m_MergeCsDataDic);
            m_LoadAnime.SetActive(false);
        }

        void LoadThread()
        {
            m_TrunkCsDataDic = Read_CBtlShipFormationData(TrunkSourcePath);
            m_ProjectCsDataDic = Read_CBtlShipFormationData(ProjectSourcePath);

            m_MergeCsDataDic = new Dictionary<int, MergeCsData>();

            // Every project id becomes an entry, and an id missing from trunk gets null trunk text
            // and so the Delete state.
            foreach(int v in m_ProjectCsDataDic.Keys)
            {
                string TrunkValue = null;
                string ProjectValue = null;
                m_TrunkCsDataDic.TryGetValue(v, out TrunkValue);
                m_ProjectCsDataDic.TryGetValue(v, out ProjectValue);
                var temp = new MergeCsData(v, TrunkValue, ProjectValue);
                m_MergeCsDataDic.Add(v, temp);
            }

            // Trunk-only ids are added with no project text, which leaves them in the None state.
            foreach(int v in m_TrunkCsDataDic.Keys)
            {
                if(m_MergeCsDataDic.ContainsKey(v))
                {
                    continue;
                }
                string TrunkValue = null;
                m_TrunkCsDataDic.TryGetValue(v, out TrunkValue);
                var temp = new MergeCsData(v, TrunkValue, null);
                m_MergeCsDataDic.Add(v, temp);
            }

            // Rebuilds the map with entries inserted in ascending id order instead of
            // project-then-trunk order.
            m_MergeCsDataDic = m_MergeCsDataDic.OrderBy(x => x.Key).ToDictionary(pair => pair.Key, pair => pair.Value);
        }

        public void Save()
        {
            if (m_Thread == null || m_Thread.ThreadState == System.Threading.ThreadState.Stopped)
            {
                StartCoroutine(SaveCoroutine());
            }
        }

        IEnumerator SaveCoroutine()
        {
            m_LoadText.text = ProjectSourcePath + "\nの書き込み中\n<color=red>Csデータの書き込み後、\nUnityEditerの読み込みが発生しますので実行は終了されます。</color>\n" +
                "読み込み終了後、\nSvnで差分を確認をし、テーブルのコンバートを実行してください。";
            m_LoadAnime.SetActive(true);
            ClearThread();
            m_Thread = new System.Threading.Thread(SaveThread);
            m_Thread.Start();

            while (m_Thread.ThreadState != System.Threading.ThreadState.Stopped)
            {
                yield return null;
            }

            m_LoadAnime.SetActive(false);
        }

        void SaveThread()
        {
            // Writes over the project's own source file, not the trunk one.
            Write_CBtlShipFormationData(ProjectSourcePath, m_MergeCsDataDic);
        }
        #endregion


        #region unity event
        void Awake()
        {
            // Replaces any serialized value, so ProjectPath is always this project's Assets
            // folder; the worker threads read this cached field.
            m_ProjectPath = Application.dataPath;
        }

        void OnApplicationQuit()
        {
            ClearThread();
        }

        #endregion
    }
}
