using UnityEngine;

/// <summary>
/// One save slot of the save/load window: the saved data (title, date), the empty look, or the
/// overwrite question with its yes/no buttons. SaveUiManager drives it.
/// </summary>
public class SaveDataUi : MonoBehaviour
{
	[SerializeField]
	private GameObject goDataGroup;
	[SerializeField]
	private UILabel titleLabel;
	[SerializeField]
	private UILabel dateLabel;
	[SerializeField]
	private UILabel infoLabel;

	[SerializeField]
	private GameObject goEmptyGroup;
	[SerializeField]
	private UILabel emptyLabel;

	[SerializeField]
	private GameObject goOverwriteGroup;
	[SerializeField]
	private Transform tmYesBtn;
	[SerializeField]
	private Transform tmNoBtn;
	/// <summary>
	/// The shared arrow sits this far left of the yes or no button.
	/// </summary>
	[SerializeField]
	private float arrowOffsetX = 30f;

	private Color emptyColor = Color.gray;
	private Color selectEmptyColor = Color.white;

	/// <summary>
	/// A slot counts as empty until Init gives it data.
	/// </summary>
	private bool isEmpty = true;
	private bool isSelectYes = false;

	public void Init(string title, string date, string info)
	{
		isEmpty = false;
		titleLabel.text = title;
		dateLabel.text = date;
		infoLabel.text = info;
		ShowDataReset();
	}

	public bool IsEmpty()
	{
		return isEmpty;
	}

	public void SetEmptySlot()
	{
		isEmpty = true;
		SetGroupActive(false, true, false);
		emptyLabel.color = emptyColor;
	}

	/// <summary>
	/// The focused look of an empty slot.
	/// </summary>
	public void SetSelectEmpty()
	{
		isEmpty = true;
		SetGroupActive(false, true, false);
		emptyLabel.color = selectEmptyColor;
	}

	/// <summary>
	/// Shows the overwrite question in place of the data.
	/// </summary>
	public void SetOverwriteSave()
	{
		isSelectYes = false;
		SetGroupActive(false, false, true);
	}

	public void SetYesArrow(Transform arrow)
	{
		isSelectYes = true;
		PutArrow(arrow, tmYesBtn);
	}

	public void SetNoArrow(Transform arrow)
	{
		isSelectYes = false;
		PutArrow(arrow, tmNoBtn);
	}

	public bool IsSelectYesBtn()
	{
		return isSelectYes;
	}

	/// <summary>
	/// Back from the overwrite question to the normal view of the slot.
	/// </summary>
	public void ShowDataReset()
	{
		isSelectYes = false;
		SetGroupActive(isEmpty == false, isEmpty, false);
	}

	private void SetGroupActive(bool isData, bool isEmptyView, bool isOverwrite)
	{
		goDataGroup.SetActive(isData);
		goEmptyGroup.SetActive(isEmptyView);
		goOverwriteGroup.SetActive(isOverwrite);
	}

	/// <summary>
	/// The arrow is a child of the window root: it goes onto the button, then arrowOffsetX to the left in the root's units.
	/// </summary>
	private void PutArrow(Transform arrow, Transform button)
	{
		if (arrow == null || button == null)
		{
			return;
		}
		arrow.position = button.position;
		Vector3 localPos = arrow.localPosition;
		arrow.localPosition = new Vector3(localPos.x - arrowOffsetX, localPos.y, localPos.z);
	}
}
