/*
 * Forwards each click on this object to changedDelegate, if one is assigned.
 */
using UnityEngine;
using System;

public class InputWebgl : MonoBehaviour
{
    public UILabel m_label;
    public Action changedDelegate;

    void OnClick()
    {
		if(changedDelegate != null) changedDelegate();
    }
}
