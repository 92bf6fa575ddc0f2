using System;

namespace Printing
{
	/// <summary>
	/// Holds a range of rows and columns and counts how many of them fit in a sheet.
	/// </summary>
	internal class PageCounter
	{
		/// <summary>
		/// PageCounter constructor
		/// </summary>
		/// <param name="aRow1">The first row of the range.</param>
		/// <param name="aRow2">The last row of the range.</param>
		/// <param name="aCol1">The first column of the range.</param>
		/// <param name="aCol2">The last column of the range.</param>
		internal PageCounter(int aRow1, int aRow2, int aCol1, int aCol2)
		{
			StartRow = aRow1;
			EndRow = aRow2;
			StartColumn = aCol1;
			EndColumn = aCol2;
		}

		internal int StartRow;
		internal int EndRow;

		internal int StartColumn;
		internal int EndColumn;

		/// <summary>
		/// Limits the end row to the last index of a sheet with aRowCount rows. An empty sheet
		/// gives -1.
		/// </summary>
		internal int ClampRow(int aRowCount)
		{
			return Math.Min(EndRow, aRowCount -1);
		}

		internal int ClampColumn(int aColCount)
		{
			return Math.Min(EndColumn, aColCount -1);
		}

		/// <summary>
		/// Counts rows inclusively from StartRow to the limited end. For example, StartRow 2,
		/// EndRow 10 and aRowCount 6 limit the end to 5 and give 4. A range past the sheet's end
		/// gives 0.
		/// </summary>
		internal int CountRowPages(int aRowCount)
		{
			int r2 = ClampRow(aRowCount);
			if (r2 >= StartRow)
				return r2 - StartRow + 1;
			
			return 0;
		}
    
		/// <summary>
		/// Works like CountRowPages, applied to columns.
		/// </summary>
		internal int CountColumnPages(int aColCount)
		{
			int c2 = ClampColumn(aColCount);
			if (c2 >= StartColumn)
				return c2 - StartColumn + 1; 
      
			return 0;
		}
	}
}
