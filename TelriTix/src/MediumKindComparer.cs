using System.Collections.Generic;

namespace TelriTix
{
	/// <summary>
	/// Orders paper kinds by the order prefix taken from the kind string, so the headline kind
	/// ("0") comes first. Kinds with the same prefix are ordered by name.
	/// </summary>
	public class MediumKindComparer : IComparer<MediumKind>
	{
		public int Compare(MediumKind x, MediumKind y)
		{
			int nResult = string.CompareOrdinal(x.strOrder, y.strOrder);
			if (nResult == 0)
			{
				nResult = string.Compare(x.strKind, y.strKind);
			}
			return nResult;
		}
	}
}
