/*
 * Pins the behaviour of BinaryHelper with one xUnit fact per group of helpers. Each fact builds
 * its own arrays and records, so no fact depends on another. Some facts also check what a failed
 * call leaves behind.
 */
using System;
using ExcelCoreInternals;
using FlexCel.XlsAdapter;
using Xunit;

namespace Tests
{
    public class BinaryHelperTests
    {
        [Fact]
        public void ReadsAndWritesLittleEndianValues()
        {
            byte[] rec = new byte[6];
            BinaryHelper.WriteUInt16(rec, 0, 0x1234);
            BinaryHelper.WriteUInt32(rec, 2, 0xFFFFFFFE);

            // Both values are stored low byte first, and the same four dword bytes read as
            // 4294967294 unsigned and -2 signed.
            Assert.Equal(new byte[] { 0x34, 0x12, 0xFE, 0xFF, 0xFF, 0xFF }, rec);
            Assert.Equal(0x1234, BinaryHelper.ReadUInt16(rec, 0));
            Assert.Equal(4294967294L, BinaryHelper.ReadUInt32(rec, 2));
            Assert.Equal(-2, BinaryHelper.ReadInt32(rec, 2));
        }

        [Fact]
        public void IncrementWordAtCarriesIntoTheHighByteAndChecksTheRange()
        {
            byte[] rec = { 0xFF, 0x00 };
            // 0x00FF plus 1 becomes 0x0100: the low byte rolls over to 0 and the high byte gets 1.
            BinaryHelper.IncrementWordAt(rec, 0, 1, 0xFFFF, XlsErr.ErrReadingRecord);
            Assert.Equal(new byte[] { 0x00, 0x01 }, rec);

            // 0x0100 plus 10 passes the maximum of 0x100, and the message text is compared
            // exactly.
            var tooHigh = Assert.Throws<InvalidOperationException>(() => BinaryHelper.IncrementWordAt(rec, 0, 10, 0x100, XlsErr.ErrReadingRecord));
            Assert.Equal("ErrReadingRecord: 267, 257", tooHigh.Message);
            Assert.Throws<InvalidOperationException>(() => BinaryHelper.IncrementWordAt(rec, 0, -0x101, 0xFFFF, XlsErr.ErrReadingRecord));
            // Neither failed call has written to the array.
            Assert.Equal(new byte[] { 0x00, 0x01 }, rec);
        }

        [Fact]
        public void IncrementIndexMovesTheIndexOrThrowsOutsideTheRange()
        {
            int i = 5;
            BinaryHelper.IncrementIndex(ref i, -5, 10, XlsErr.ErrReadingRecord);
            Assert.Equal(0, i);

            Assert.Throws<InvalidOperationException>(() => BinaryHelper.IncrementIndex(ref i, -1, 10, XlsErr.ErrReadingRecord));
            // From 0, a step of -1 falls below zero and a step of 11 passes the maximum of 10, and
            // i stays 0 after both.
            Assert.Throws<InvalidOperationException>(() => BinaryHelper.IncrementIndex(ref i, 11, 10, XlsErr.ErrReadingRecord));
            Assert.Equal(0, i);
        }

        [Fact]
        public void AddToDwordWrapsModulo2To32()
        {
            byte[] rec = { 0xFF, 0xFF, 0xFF, 0xFF };
            // 0xFFFFFFFF plus 2 wraps to 1, and 1 minus 2 wraps back to 0xFFFFFFFF, both without
            // throwing.
            BinaryHelper.AddToDword(rec, 0, 2);
            Assert.Equal(1L, BinaryHelper.ReadUInt32(rec, 0));

            BinaryHelper.AddToDword(rec, 0, -2);
            Assert.Equal(0xFFFFFFFFL, BinaryHelper.ReadUInt32(rec, 0));
        }

        [Fact]
        public void ReadRecordBytesFollowsContinuationRecords()
        {
            db second = new db { elj = new byte[] { 4, 5, 6 } };
            db record = new db { elj = new byte[] { 1, 2, 3 }, elk = second };
            int subPos = 1;
            byte[] dest = new byte[4];

            // 2 and 3 come from the first record and 4 and 5 from its continuation, leaving record
            // on the second record and subPos at its index 2.
            BinaryHelper.ReadRecordBytes(ref record, ref subPos, dest);

            Assert.Equal(new byte[] { 2, 3, 4, 5 }, dest);
            Assert.Same(second, record);
            Assert.Equal(2, subPos);
        }

        [Fact]
        public void ReadRecordBytesSkipsWithoutDestinationAndFailsPastTheLastRecord()
        {
            db record = new db { elj = new byte[] { 1, 2, 3 }, elk = new db { elj = new byte[] { 4 } } };
            int subPos = 0;

            // With a null destination the call only moves subPos on by 3, to the end of the first
            // record.
            BinaryHelper.ReadRecordBytes(ref record, ref subPos, null, 0, 3);
            Assert.Equal(3, subPos);

            byte[] dest = new byte[2];
            db current = record;
            int pos = subPos;
            // Two bytes are asked for but only one is left in the chain, so the call throws after
            // the 4 has already been copied.
            Assert.Throws<InvalidOperationException>(() => BinaryHelper.ReadRecordBytes(ref current, ref pos, dest));
            Assert.Equal(4, dest[0]);
        }

        [Fact]
        public void ArraysCompareByLengthFirstAndNullEqualsEmpty()
        {
            Assert.True(BinaryHelper.ArrayEquals(null, new byte[0]));
            Assert.False(BinaryHelper.ArrayEquals(new byte[] { 1 }, null));
            Assert.False(BinaryHelper.ArrayEquals(new byte[] { 1, 2 }, new byte[] { 1, 3 }));
            Assert.True(BinaryHelper.ArrayEquals(new byte[] { 1, 2 }, new byte[] { 1, 2 }));

            Assert.True(BinaryHelper.ArrayEqualsAt(new byte[] { 2, 3 }, new byte[] { 1, 2, 3 }, 1));
            Assert.False(BinaryHelper.ArrayEqualsAt(new byte[] { 2, 3 }, new byte[] { 1, 2, 3 }, 0));

            // {9} sorts before the longer {1,0}, while {1,2} and {1,1} of equal length differ at
            // their second byte.
            Assert.True(BinaryHelper.CompareByteArrays(new byte[] { 9 }, new byte[] { 1, 0 }) < 0);
            Assert.True(BinaryHelper.CompareByteArrays(new byte[] { 1, 2 }, new byte[] { 1, 1 }) > 0);
            Assert.Equal(0, BinaryHelper.CompareByteArrays(new byte[0], null));
            // An empty array and null compare equal, and null gives exactly -1 against a non-empty
            // array.
            Assert.Equal(-1, BinaryHelper.CompareByteArrays(null, new byte[] { 0 }));
        }

        [Fact]
        public void PackBoolsToIntSetsOneBitAnElementAndDropsElementsPast32()
        {
            // Element i sets bit i, so elements 0 and 2 give 1 + 4 = 5.
            Assert.Equal(5, BinaryHelper.PackBoolsToInt(new[] { true, false, true }));

            bool[] val = new bool[33];
            val[31] = true;
            val[32] = true;
            // Element 31 sets the sign bit, giving int.MinValue, and element 32 adds nothing.
            Assert.Equal(int.MinValue, BinaryHelper.PackBoolsToInt(val));
        }

        [Fact]
        public void ClampAddAndFlagToBit()
        {
            // 5 + 8 = 13 is cut to the maximum 10, -9 + 8 = -1 is raised to the minimum 0, and -1
            // + 8 = 7 stays as it is.
            Assert.Equal(10, BinaryHelper.ClampAdd(5, 8, 10, 0));
            Assert.Equal(0, BinaryHelper.ClampAdd(-9, 8, 10, 0));
            Assert.Equal(7, BinaryHelper.ClampAdd(-1, 8, 10, 0));

            Assert.Equal(8, BinaryHelper.FlagToBit(true, 3));
            Assert.Equal(0, BinaryHelper.FlagToBit(false, 3));
        }
    }
}
