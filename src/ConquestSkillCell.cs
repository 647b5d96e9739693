/*
 * Represents one selectable skill row: it shows the name, explanation and an optional use count,
 * tracks whether it is picked, and reports each toggle to its owner through the callback given in
 * SetSkillCellInformation. Owners push the at-maximum flag back in, and that flag drives the
 * background color: yellow when picked, gray at the cap or when unavailable, white otherwise.
 */
using UnityEngine;
using System;

public class ConquestSkillCell : MonoBehaviour
{
	public enum CELL_TYPE
	{
		Null = 0,
		Normal,
		Button,
		UnAvailable
	}

	[SerializeField] private UILabel skillName;
	[SerializeField] private UILabel skillExplanation;
	[SerializeField] private UISprite cellBackground;
	[SerializeField] private UISprite cellLineImage;
	[SerializeField] private UILabel numberOfAvailableSkills;
	[SerializeField] private UIEventListener cellClickListener;
	[SerializeField] private GameObject selectedImage;

	Color YELLOW = new Color(1, 199f/255f, 99f/255f);
	Color GRAY = new Color(169f/255f, 159f/255f, 143f/255f);
	Color WHITE = new Color(1, 1, 1);

	private bool isSelecting = false;
	private bool isMaximumSelected = false;
	private Action<bool, int> onClickCellAction;
	private int skillId;
	private CELL_TYPE type;

	private void Awake()
	{
		cellBackground.color = WHITE;
		cellClickListener.onClick = OnClickCellButton;
	}
	
	private void OnClickCellButton( GameObject go )
	{
		if (type == CELL_TYPE.UnAvailable)
		{
			return;
		}
		// Clicks are ignored for UnAvailable cells and for unpicked cells while the cap is
		// reached; picked cells can always be cleared. The flag flips only when a callback is set,
		// and the color changes only later, when the owner calls SetIsMaximumSelectedFlag.
		if (isSelecting)
		{ //選択済みの場合
			if (onClickCellAction != null)
			{
				isSelecting = !isSelecting;
				onClickCellAction.Invoke(false, skillId);
			}
		}
		else if (!isMaximumSelected && !isSelecting) //選択できる場合
		{
			if (onClickCellAction != null)
			{
				isSelecting = !isSelecting;
				onClickCellAction.Invoke(true, skillId);
			}
		}
		else if (isMaximumSelected && !isSelecting)
		{ //選択できない場合
			return;
		}
	}

	public void SetSkillCellInformation(int skillId, string skillName, string skillExplanation, Action<bool,int> onAction)
	{
		this.skillId = skillId;
		this.skillName.text = skillName;
		this.skillExplanation.text = skillExplanation;
		onClickCellAction = onAction;
	}

	public void SetToAlreadySelected ()
	{
		isSelecting = true;
		ChangeBackGroundColor();
	}

	public void SetType(CELL_TYPE type)
	{
		// Every type except Button resizes the background and line, hides the selected image and
		// moves the count label.
		if (type != CELL_TYPE.Button)
		{
			//もし選定画面である場合
			selectedImage.SetActive(false);
			cellBackground.SetDimensions(800, 120);
			cellBackground.transform.localPosition = Vector3.zero;
			cellLineImage.SetDimensions(715, 2);
			cellLineImage.transform.localPosition = new Vector2(0, 25);
			numberOfAvailableSkills.transform.localPosition = new Vector2(98, 40);
		}

		if (type == CELL_TYPE.UnAvailable)
		{	
			cellBackground.color = GRAY;
		}

		this.type = type;
		return;
	}

	private void ChangeBackGroundColor()
	{
		// UnAvailable cells keep the gray set by SetType; for this to hold, SetType must be called
		// before SetToAlreadySelected or the flag call.
		if (type == CELL_TYPE.UnAvailable)
		{
			return;
		}

		cellBackground.color = 
			isSelecting ? YELLOW : 
				isMaximumSelected ? GRAY : WHITE;
	}

	public GameObject GetCellBackgroundObject()
	{
		// Owners attach their scroll view to this object's UIDragScrollView, so dragging a cell
		// scrolls the list.
		return cellClickListener.gameObject;
	}

	public void SetIsMaximumSelectedFlag(bool b)
	{
		this.isMaximumSelected = b;
		ChangeBackGroundColor();
	}

	public void SetNumberOfAvailableSkills(int numberOfAvailable)
	{
		numberOfAvailableSkills.text = string.Format(Localization.Get("CONQUEST_SKILL_NUMBER_OF_AVAILABLE"),
			numberOfAvailable);
		numberOfAvailableSkills.gameObject.SetActive(true);
	}
}
