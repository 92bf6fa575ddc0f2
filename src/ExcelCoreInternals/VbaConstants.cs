/*
 * Holds fixed storage and stream names for VBA projects and summary information, plus a row limit.
 */
using FlexCel.Core;

namespace ExcelCoreInternals
{
	internal static class VbaConstants
	{
		#region Shared

		/// <summary>
		/// Returns 4000 when FlxConsts.pzy equals v97_2003, and 65535 for any other version.
		/// </summary>
		public static int MaxRowCount() { return FlxConsts.pzy == TExcelVersion.v97_2003 ? 4000 : 65535; }

		internal static readonly string VbaRootStorageName = "\0Root Entry\0_VBA_PROJECT_CUR";
        internal static readonly string[] VbaProjectStorageNames = { "_VBA_PROJECT_CUR","_VBA_PROJECT" };
        internal static readonly string[] SummaryStreamNames = { "\x0005SummaryInformation", "\x0005DocumentSummaryInformation" };
		
		#endregion
	}
}
