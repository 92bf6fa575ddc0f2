/*
 * Unit tests for helpers of the spreadsheet and printing code: character classification,
 * image-type mapping, a version-dependent row limit, the SheetObjectEntry accessors, page counting
 * and range sorting. Most tests build objects directly and compare what they return; the row-limit
 * test changes a static setting and puts it back.
 */
using System;
using System.Collections.Generic;
using ExcelCoreInternals;
using FlexCel.Core;
using Printing;
using Xunit;

namespace Tests
{
    public class LibraryTests
    {
        [Fact]
        public void IsNameCharFoldsBothCasesOntoTheSameLabels()
        {
            // '9' counts as a name character while '0' does not.
            Assert.True(CharacterClassifier.IsNameChar((byte)'9'));
            Assert.False(CharacterClassifier.IsNameChar((byte)'0'));
            // 'y' - 0x40 and 'Y' - 0x20 both land on '9'; 'a' and 'A' land on '!'.
            Assert.True(CharacterClassifier.IsNameChar((byte)'y'));
            Assert.True(CharacterClassifier.IsNameChar((byte)'Y'));
            Assert.False(CharacterClassifier.IsNameChar((byte)'a'));
            Assert.False(CharacterClassifier.IsNameChar((byte)'A'));
            // '~' is outside the accepted set.
            Assert.False(CharacterClassifier.IsNameChar((byte)'~'));
        }

        /// <summary>
        /// Each known type maps to its own picture format, blip record type and header size. Bmp
        /// uses the Dib header size, and the undefined value 99 falls back to Pict, 0xF019 and
        /// None.
        /// </summary>
        [Theory]
        [InlineData(TXlsImgType.Emf, ai.Emf, 0xF01A, aj.Emf)]
        [InlineData(TXlsImgType.Wmf, ai.Wmf, 0xF01B, aj.Wmf)]
        [InlineData(TXlsImgType.Jpeg, ai.Jpeg, 0xF01D, aj.Jpeg)]
        [InlineData(TXlsImgType.Png, ai.Png, 0xF01E, aj.Png)]
        [InlineData(TXlsImgType.Bmp, ai.Bmp, 0xF01F, aj.Dib)]
        [InlineData((TXlsImgType)99, ai.Pict, 0xF019, aj.None)]
        internal void ImageFormatMapperMapsEachImageType(TXlsImgType type, ai format, int blipType, aj headerSize)
        {
            Assert.Equal(format, ImageFormatMapper.GetPictureFormat(type));
            Assert.Equal(blipType, ImageFormatMapper.GetBlipRecordType(type));
            Assert.Equal(headerSize, ImageFormatMapper.GetBlipHeaderSize(type));
        }

        [Fact]
        public void MaxRowCountDependsOnTheVersion()
        {
            // The row limit depends on the static FlxConsts.pzy, so the test saves it and restores
            // it in finally, so that a failing assertion does not leave other tests on a changed
            // version.
            TExcelVersion saved = FlxConsts.pzy;
            try
            {
                FlxConsts.pzy = TExcelVersion.v97_2003;
                Assert.Equal(4000, VbaConstants.MaxRowCount());
                FlxConsts.pzy = TExcelVersion.v2007;
                Assert.Equal(65535, VbaConstants.MaxRowCount());
            }
            finally
            {
                FlxConsts.pzy = saved;
            }
        }

        [Fact]
        public void SheetObjectEntryGivesItsAnchorsShapesAndBounds()
        {
            aiq from = new aiq(new azz(), new bbw());
            aiq to = new aiq(new azz(), new bbw());
            // An entry with both anchors hands back the very objects each anchor's mek and mel
            // return, not copies.
            SheetObjectEntry entry = new SheetObjectEntry(1, 0, 0, from, to, (cf)null, (cf)null, true);

            Assert.Same(from.mek(), entry.GetFromShape());
            Assert.Same(to.mek(), entry.GetToShape());
            Assert.Same(from.mel(), entry.GetFromBounds());
            Assert.Same(to.mel(), entry.GetToBounds());

            // Without a second anchor GetToShape is null, but GetToBounds falls back to the first
            // anchor's bounds.
            SheetObjectEntry single = new SheetObjectEntry(2, 0, 0, from, null, (cf)null, (cf)null, true);
            Assert.Null(single.GetToShape());
            Assert.Same(from.mel(), single.GetToBounds());
        }

        [Fact]
        public void SheetObjectEntryGetsSetsResetsAndRefreshesShapeData()
        {
            SheetObjectEntry entry = new SheetObjectEntry(1, 0, 0, new aiq(new azz(), new bbw()), null, (cf)null, (cf)null, true);
            aip data = new aip();

            // RefreshShape marks the stored data for redraw and ResetShape clears that mark on the
            // same object.
            entry.SetShapeData(data);
            entry.RefreshShape();
            Assert.Same(data, entry.GetShapeData());
            Assert.True(data.MustRedraw);

            entry.ResetShape();
            Assert.False(data.MustRedraw);
        }

        [Fact]
        public void SheetObjectEntryPicksCellsByRowAndColumnIndex()
        {
            bf left = new bf { new cf(), new cf() };
            bf right = new bf { new cf(), new cf(), new cf() };

            // Row index 1 picks left[1] and column index 2 picks right[2].
            SheetObjectEntry entry = new SheetObjectEntry(1, 1, 2, null, null, left, right, false);
            Assert.Same(left[1], entry.LeftCell);
            Assert.Same(right[2], entry.RightCell);

            // Row index -1 gives no left cell, and a null right list gives no right cell.
            SheetObjectEntry none = new SheetObjectEntry(1, -1, 0, null, null, left, null, false);
            Assert.Null(none.LeftCell);
            Assert.Null(none.RightCell);
        }

        [Fact]
        public void EmptyHasNoIndexesAnchorsOrShapeData()
        {
            // Empty has -1 for each index and no anchors, and GetShapeData throws because there is
            // no shape data to read.
            SheetObjectEntry empty = SheetObjectEntry.Empty;

            Assert.Equal(-1, empty.ObjectId);
            Assert.Equal(-1, empty.RowIndex);
            Assert.Equal(-1, empty.ColumnIndex);
            Assert.False(empty.IsVisible);
            Assert.Null(empty.GetFromShape());
            Assert.Null(empty.GetToBounds());
            Assert.Throws<NullReferenceException>(() => empty.GetShapeData());
        }

        [Fact]
        public void PageCounterCountsRowsAndColumnsThatFitInTheSheet()
        {
            // Rows span 2 to 10 and columns 1 to 3. The expected counts are the smaller of the
            // given count and the range end plus one, minus the start, and never below zero. 6
            // gives 6 - 2 = 4, 100 is capped at 11 - 2 = 9, and 2 gives 0; for columns, 20 gives 4
            // - 1 = 3 and 0 gives 0.
            PageCounter counter = new PageCounter(2, 10, 1, 3);

            Assert.Equal(4, counter.CountRowPages(6));
            Assert.Equal(9, counter.CountRowPages(100));
            Assert.Equal(0, counter.CountRowPages(2));
            Assert.Equal(3, counter.CountColumnPages(20));
            Assert.Equal(0, counter.CountColumnPages(0));
        }

        [Fact]
        public void CellRangeComparerSortsByColumnFirstWhenByRowIsSet()
        {
            TXlsCellRange a = new TXlsCellRange { Top = 1, Left = 5 };
            TXlsCellRange b = new TXlsCellRange { Top = 2, Left = 1 };
            TXlsCellRange c = new TXlsCellRange { Top = 1, Left = 2 };

            List<TXlsCellRange> ranges = new List<TXlsCellRange> { a, b, c };
            // With true the sort goes by Left first: b (Left 1), c (Left 2), a (Left 5).
            ranges.Sort(new CellRangeComparer(true));
            Assert.Equal(new[] { b, c, a }, ranges);

            // With false it sorts by Top, then Left: c and a on row 1 in column order, then b on
            // row 2. Ranges with the same Top and Left compare as 0.
            ranges.Sort(new CellRangeComparer(false));
            Assert.Equal(new[] { c, a, b }, ranges);
            Assert.Equal(0, new CellRangeComparer(false).Compare(a, new TXlsCellRange { Top = 1, Left = 5 }));
        }
    }
}
