/*
 * Runs the library's helpers in one sequence and prints each result. The first steps share one
 * 4-byte buffer, so each step works on the value the step before left, and reordering them changes
 * the output.
 */
using System;
using System.Collections.Generic;
using ExcelCoreInternals;
using FlexCel.Core;
using FlexCel.XlsAdapter;
using Printing;

namespace LibraryExample
{
    /// <summary>
    /// Calls each helper of the library on inputs made here and prints what comes back.
    /// </summary>
    internal static class Program
    {
        private static void Main()
        {
            byte[] rec = new byte[4];
            BinaryHelper.WriteUInt16(rec, 0, 0x00FF);
            // Bytes FF 00 hold 0x00FF, and adding 1 carries into the high byte, giving 0x0100,
            // which prints as 00-01.
            BinaryHelper.IncrementWordAt(rec, 0, 1, 0xFFFF, XlsErr.ErrReadingRecord);
            Console.WriteLine("IncrementWordAt 0x00FF + 1: " + BitConverter.ToString(rec, 0, 2));
            // As a dword the buffer holds 0x00000100, and subtracting 0x101 gives -1, which wraps
            // to 0xFFFFFFFF and prints as 4294967295.
            BinaryHelper.AddToDword(rec, 0, -0x101);
            Console.WriteLine("AddToDword 0x0100 - 0x101: " + BinaryHelper.ReadUInt32(rec, 0));
            try
            {
                // The word is now 0xFFFF, already above the maximum of 10, so adding 1 throws and
                // the catch prints the message.
                BinaryHelper.IncrementWordAt(rec, 0, 1, 10, XlsErr.ErrReadingRecord);
            }
            catch (InvalidOperationException ex)
            {
                Console.WriteLine("IncrementWordAt past 10: " + ex.Message);
            }

            // Reading 4 bytes from position 1 takes 2 and 3 from the first record, then 4 and 5
            // from the record that continues it.
            db record = new db { elj = new byte[] { 1, 2, 3 }, elk = new db { elj = new byte[] { 4, 5 } } };
            int subPos = 1;
            byte[] dest = new byte[4];
            BinaryHelper.ReadRecordBytes(ref record, ref subPos, dest);
            Console.WriteLine("ReadRecordBytes across two records: " + BitConverter.ToString(dest));
            // Length decides before content, so the shorter {9} sorts first and this prints a
            // negative number.
            Console.WriteLine("CompareByteArrays {9} to {1,0}: " + BinaryHelper.CompareByteArrays(new byte[] { 9 }, new byte[] { 1, 0 }));
            Console.WriteLine("PackBoolsToInt true,false,true: " + BinaryHelper.PackBoolsToInt(new[] { true, false, true }));
            Console.WriteLine("ClampAdd 5 + 8, at most 10: " + BinaryHelper.ClampAdd(5, 8, 10, 0));

            Console.WriteLine("IsNameChar 'y', 'a': " + CharacterClassifier.IsNameChar((byte)'y') + ", " + CharacterClassifier.IsNameChar((byte)'a'));

            foreach (TXlsImgType type in Enum.GetValues<TXlsImgType>())
                Console.WriteLine("Image " + type + ": " + ImageFormatMapper.GetPictureFormat(type) + ", 0x" + ImageFormatMapper.GetBlipRecordType(type).ToString("X") + ", " + ImageFormatMapper.GetBlipHeaderSize(type));

            // Nothing here assigns pzy, so it keeps its default, the first member v97_2003.
            Console.WriteLine("MaxRowCount for " + FlxConsts.pzy + ": " + VbaConstants.MaxRowCount());

            aiq from = new aiq(new azz(), new bbw());
            SheetObjectEntry entry = new SheetObjectEntry(1, 0, 1, from, null, new bf { new cf() }, new bf { new cf(), new cf() }, true);
            entry.RefreshShape();
            // bbw defines no == operator, so this compares the reference with the bounds object
            // passed to aiq.
            Console.WriteLine("SheetObjectEntry end bounds fall back to the start's: " + (entry.GetToBounds() == from.mel()) + ", shape must be drawn again: " + entry.GetShapeData().MustRedraw);

            Console.WriteLine("PageCounter rows 2-10 in a sheet of 6 rows: " + new PageCounter(2, 10, 1, 3).CountRowPages(6));

            List<TXlsCellRange> ranges = new List<TXlsCellRange> { new TXlsCellRange { Top = 2, Left = 1 }, new TXlsCellRange { Top = 1, Left = 5 } };
            ranges.Sort(new CellRangeComparer(false));
            Console.WriteLine("CellRangeComparer by Top: " + string.Join(" ", ranges.ConvertAll(r => "(" + r.Top + "," + r.Left + ")")));
        }
    }
}
