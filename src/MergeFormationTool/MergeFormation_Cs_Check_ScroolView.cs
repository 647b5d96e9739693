/*
 * Rebuilds the scroll list of merge entries. Old rows are destroyed, one row is cloned from the
 * template for each entry that is not Equal, and the content rect is resized to fit the rows.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

namespace MergeFormationTool
{
    public class MergeFormation_Cs_Check_ScroolView : MonoBehaviour
    {
        [SerializeField]
        ScrollRect m_ScroolRect;
        public GridLayoutGroup m_Content;
        public GameObject m_ItemBase;

        [SerializeField]
        List<MergeFormation_Cs_Check_ScroolItem> m_ItemList = new List<MergeFormation_Cs_Check_ScroolItem>();


        public void SetUp(Dictionary<int, MergeCsData> dic)
        {
            if (m_ItemList != null)
            {
                foreach (var subject in m_ItemList)
                {
                    UnityEngine.Object.Destroy(subject.gameObject);
                }
                m_ItemList.Clear();
                // Resets the scroll position to the top for the new list.
                m_ScroolRect.verticalNormalizedPosition = 1;
            }

            m_ItemList = new List<MergeFormation_Cs_Check_ScroolItem>();
            foreach (var v in dic.Values)
            {
                if (v != null)
                {
                    switch(v.State)
                    {
                        case MergeState.None:
                        case MergeState.Diff:
                        case MergeState.Delete:
                            // Clones are parented under the grid and given unit scale before
                            // activation, and each row keeps a reference to the same MergeCsData
                            // object.
                            var item = UnityEngine.Object.Instantiate(m_ItemBase);
                            item.transform.SetParent(m_Content.transform);
                            item.transform.localScale = Vector3.one;
                            item.SetActive(true);

                            var shopItem = item.GetComponent<MergeFormation_Cs_Check_ScroolItem>();
                            if (shopItem != null)
                            {
                                shopItem.SetUp(v);
                                m_ItemList.Add(shopItem);
                            }
                            break;

                            //Equalは表示させない。
                        case MergeState.Equal:
                            break;
                        default:break;
                    }
                    
                }
            }

            // Height is rows times (cell height plus spacing), plus top and bottom padding, minus
            // the spacing after the last row. For example, 3 rows of 40 with spacing 5 and padding
            // 10 each give 3 * 45 + 20 - 5 = 150.
            float sizeY = m_ItemList.Count * (m_Content.cellSize.y + m_Content.spacing.y) + m_Content.padding.top + m_Content.padding.bottom - m_Content.spacing.y;
            RectTransform rectTranform = m_Content.transform as RectTransform;
            rectTranform.sizeDelta = new Vector2(rectTranform.sizeDelta.x, sizeY);
        }
    }
}
