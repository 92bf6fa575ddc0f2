/*
 * Holds one sheet object's id, its row and column index, its left and right cells, its visibility
 * and an object list. It also keeps the two addresses held in ddm and ddn. The getters read shapes
 * and bounds through those addresses, and the shape-data members work only through ddm.
 */
namespace ExcelCoreInternals
{
	internal partial class SheetObjectEntry
	{
		#region variables
        internal int ObjectId;
        internal int RowIndex;
        internal int ColumnIndex;
        internal cf LeftCell;
        internal cf RightCell;
        internal bool IsVisible;
        internal FlexCel.Core.TExcelObjectList ObjectList;
		#endregion

        internal azz GetFromShape() { if (ddm == null) return null; return ddm.mek(); }

        internal azz GetToShape() { if (ddn == null) return null; return ddn.mek(); }

        internal bbw GetFromBounds() { if (ddm == null) return null; return ddm.mel(); }

        /// <summary>
        /// Unlike GetToShape, a missing ddn here falls back to the from bounds, so an object with
        /// only a start address reports the same bounds for both ends.
        /// </summary>
        internal bbw GetToBounds() { if (ddn == null) return GetFromBounds(); return ddn.mel(); }

        /// <summary>
        /// This method, ResetShape, RefreshShape and SetShapeData all reach through ddm without a
        /// null check. They therefore need an entry built with a from address, which Empty does not
        /// have.
        /// </summary>
        internal aip GetShapeData() { return ddm.mdq; }

		#region Constructors
        internal SheetObjectEntry(int objectId, int rowIndex, int columnIndex, aiq fromAddress, aiq toAddress, cf leftCell, cf rightCell, bool isVisible)
        {
            this.ObjectId = objectId;
            this.RowIndex = rowIndex;
            this.ColumnIndex = columnIndex;
            this.ddm = fromAddress;
            this.ddn = toAddress;
            this.LeftCell = leftCell;
            this.RightCell = rightCell;
            this.IsVisible = isVisible;
            this.ObjectList = null;
        }

        internal SheetObjectEntry(int objectId, int rowIndex, int columnIndex, aiq fromAddress, aiq toAddress, bf leftCells, bf rightCells, bool isVisible) 
            : this(objectId, rowIndex, columnIndex, fromAddress, toAddress, (cf)null, (cf)null, isVisible)
        {
			// A cell is picked only for a non-negative index. With -1 or a null list, that side
			// stays null as the chained constructor set it.
			if (leftCells != null && rowIndex >= 0) LeftCell = leftCells[rowIndex];
            if (rightCells != null && columnIndex >= 0) RightCell = rightCells[columnIndex];
        }

        internal void ResetShape() { ddm.mdq.maz(); }
        internal void RefreshShape() { ddm.mdq.mba(); }
        internal void SetShapeData(aip value) { ddm.mdq = value; }


        internal static SheetObjectEntry Empty = new SheetObjectEntry(-1, -1, -1, null, null, (cf)null, (cf)null,false);
		#endregion
	}
}
