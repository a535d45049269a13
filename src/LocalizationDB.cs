using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The language list of the DB/LocalizationDB prefab: one entry per language, in
/// ApplicationManager.E_Languege order.
/// </summary>
public class LocalizationDB : MonoBehaviour
{
	[SerializeField]
	private List<LocalizationData> localDataList;

	public List<LocalizationData> GetLocalDataList()
	{
		return localDataList;
	}
}
