/*
 * Serves message strings by ID from an inspector-configured list, optionally filling format
 * placeholders. Setup builds the lookup dictionary and must run before either GetMsg, which
 * otherwise dereferences a null dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MergeFormationTool
{
    public class MergeFormation_Message : ScriptableObject
    {
        [SerializeField]
        private MsgData[] msgData;

        private Dictionary<MsgID, string> msgDict;

        public void Setup()
        {
            // 辞書の生成
            msgDict = new Dictionary<MsgID, string>(msgData.Length);
            foreach (var data in msgData)
            {
                // With duplicate IDs the first entry's text wins and later ones are skipped.
                if (msgDict.ContainsKey(data.MsgID))
                {
                    continue;
                }

                msgDict.Add(data.MsgID, data.Msg);
            }
        }

        /// <summary>
        /// 置換メッセージ取得
        /// </summary>
        public string GetMsg(MsgID id, params object[] args)
        {
            var msg = GetMsg(id);
            // A placeholder index beyond the supplied args makes string.Format throw a
            // FormatException.
            return string.Format(msg, args);
        }

        /// <summary>
        /// メッセージ取得
        /// </summary>
        public string GetMsg(MsgID id)
        {
            if (!msgDict.ContainsKey(id))
            {
                // Unknown IDs give an empty string rather than throwing.
                return string.Empty;
            }
            return msgDict[id];
        }

        [Serializable]
        private class MsgData
        {
            [SerializeField]
            private MsgID id;

            [TextArea()]
            [SerializeField]
            private string msg;

            #region Property
            public MsgID MsgID
            {
                get { return id; }
            }

            public string Msg
            {
                get { return msg; }
            }
            #endregion
        }
    }
}
