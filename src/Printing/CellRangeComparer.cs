/*
 * Sorts cell ranges by their top-left corner, with the order of comparison fixed when the comparer
 * is built.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FlexCel.Core;

namespace Printing
{

	/// <summary>
	/// Compares two cell ranges by their position. 
	/// </summary>
	internal class CellRangeComparer:IComparer<TXlsCellRange>
	{
		private bool fByRow;
		public CellRangeComparer(bool aByRow)
		{
			fByRow = aByRow;
		}

		public int Compare(TXlsCellRange a, TXlsCellRange b)
		{
			int comp;

			// When set, Left decides first, so Left 2 sorts before Left 5 whatever Top is; when
			// unset, Top decides and Left breaks ties.
			if (fByRow)
			{
				comp = a.Left.CompareTo(b.Left); 
				if (comp != 0) return comp;
			}
        
			comp = a.Top.CompareTo(b.Top);
			if (comp != 0) return comp;

			return a.Left.CompareTo(b.Left);
		}
	}
}
