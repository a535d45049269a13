using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleFu
{
	/// <summary>
	/// A data table on the DB/ComaDB prefab: Rows and their ids (rowNames) in the same order, both
	/// filled from the prefab.
	/// </summary>
	public class GoogleFuTable<TRow> : MonoBehaviour where TRow : class
	{
		public List<TRow> Rows;
		public string[] rowNames;

		/// <summary>
		/// The row with this id, or null when there is none.
		/// </summary>
		public TRow GetRow(string rowString)
		{
			int index = Array.IndexOf(rowNames, rowString);
			if (index < 0)
			{
				return null;
			}
			return Rows[index];
		}
	}
}
