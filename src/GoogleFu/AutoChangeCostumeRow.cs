/*
 * Row type of AutoChangeCostume; it is serializable and holds no fields.
 */
using System;

namespace GoogleFu
{
	[Serializable]
	public class AutoChangeCostumeRow : IGoogleFuRow
	{
	}
}
