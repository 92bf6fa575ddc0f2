/*
 * Adds two fields of the anchor type aiq to SheetObjectEntry.
 */
namespace ExcelCoreInternals
{
	internal partial class SheetObjectEntry
	{
		#region variables
		internal aiq ddm;
		internal aiq ddn;
		#endregion
	}
}
