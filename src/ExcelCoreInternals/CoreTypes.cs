namespace FlexCel.Core
{
	/// <summary>
	/// A range of cells, given by its first row and first column.
	/// </summary>
	internal class TXlsCellRange
	{
		public int Top { get; set; }
		public int Left { get; set; }
	}

	internal enum TXlsImgType
	{
		Emf,
		Wmf,
		Jpeg,
		Png,
		Bmp
	}

	internal enum TExcelVersion
	{
		v97_2003,
		v2007
	}

	internal static class FlxConsts
	{
		/// <summary>
		/// The file version that the limits in VbaConstants are taken for.
		/// </summary>
		internal static TExcelVersion pzy;
	}

	internal class TExcelObjectList
	{
	}
}

namespace FlexCel.XlsAdapter
{
	internal enum XlsErr
	{
		ErrReadingRecord
	}
}
