using System.Collections.Generic;

namespace TelriTix
{
	/// <summary>
	/// Orders outlets inside a kind by name.
	/// </summary>
	public class MediumNameComparer : IComparer<MediumName>
	{
		public int Compare(MediumName x, MediumName y)
		{
			return string.Compare(x.strName, y.strName);
		}
	}
}
