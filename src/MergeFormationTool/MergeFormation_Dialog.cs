/*
 * Runs one message panel that is reused for errors, confirmations and notices. Show stores up to
 * two callbacks and picks the button group from how many are set. The button handlers only invoke
 * the stored callbacks, so closing the panel is left to those callbacks, as ShowError does by
 * passing Hide. Setup must run first: it stores the context, clears the text, hides every button
 * group and hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace MergeFormationTool
{
    /// <summary>
    /// ダイアログの管理クラス
    /// </summary>
    public class MergeFormation_Dialog : MonoBehaviour
    {
        /// <summary>表示するメッセージのコンポーネント</summary>
        [SerializeField]
        private Text message;

        /// <summary>ボタンの親要素</summary>
        [SerializeField]
        private GameObject[] btnRoots;

        private UnityAction yesAction;
        private UnityAction noAction;

        private MergeFormation_Context context;

        #region 公開メソッド

        /// <summary>
        /// 初期化処理
        /// </summary>
        public void Setup(MergeFormation_Context context)
        {
            this.context = context;

            message.text = string.Empty;
            foreach (GameObject root in this.btnRoots)
            {
                root.SetActive(false);
            }
            this.Hide();
        }

        /// <summary>
        /// 非表示処理
        /// </summary>
        public void Hide()
        {
            this.gameObject.SetActive(false);
        }

        /// <summary>
        /// エラーメッセージを表示
        /// </summary>
        /// <param name="msgText">メッセージ</param>
        public void ShowError(string msgText)
        {
            // Passing Hide as the only callback gives a single OK button that closes the panel.
            this.Show(msgText, () => this.Hide());
        }

        /// <summary>
        /// メッセージを表示
        /// </summary>
        /// <param name="msgText">メッセージ</param>
        /// <param name="yesAction">YESボタンを押したときのアクション</param>
        /// <param name="noAction">NOボタンを押したときのアクション</param>
        public void Show(string msgText, UnityAction yesAction = null, UnityAction noAction = null)
        {
            message.text = msgText;
            this.yesAction = yesAction;
            this.noAction = noAction;

            foreach (GameObject root in this.btnRoots)
            {
                root.SetActive(false);
            }

            // With no callbacks at all, as for a plain notice, every button group stays hidden.
            bool isConfirm = yesAction != null || noAction != null;
            if (isConfirm)
            {
                // Exactly one callback selects group 0, the single button, and both select group
                // 1, the yes/no pair. Any callback therefore requires btnRoots to hold at least
                // two groups.
                bool isOkOnly = (yesAction == null || noAction == null);
                this.btnRoots[0].SetActive(isOkOnly);
                this.btnRoots[1].SetActive(!isOkOnly);
            }

            this.gameObject.SetActive(true);
        }
        #endregion



        #region ボタンを押したときのコールバック

        /// <summary>
        /// OKボタンを押したときのコールバック
        /// </summary>
        public void OnCloicked_OK()
        {
            // In the single-button case only one callback is stored, so OK runs whichever one it
            // is.
            if (this.yesAction != null)
            {
                this.yesAction();
            }
            else if (this.noAction != null)
            {
                this.noAction();
            }
        }

        /// <summary>
        /// YESボタンを押したときのコールバック
        /// </summary>
        public void OnClicked_YES()
        {
            if (this.yesAction != null)
            {
                this.yesAction();
            }
        }

        /// <summary>
        /// NOボタンを押したときのコールバック
        /// </summary>
        public void OnClicked_NO()
        {
            if (this.noAction != null)
            {
                this.noAction();
            }
        }
        #endregion
    }
}
