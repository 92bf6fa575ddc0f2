using System;
using FlexCel.Core;
using FlexCel.XlsAdapter;

namespace ExcelCoreInternals
{
	internal static class BinaryHelper
	{
		#region Shared

        #region WriteNumbers

        /// <summary>
        /// Increments a value in a byte array by a given value.
        /// If the new value is outside the range given, the function throws an exception.
        /// </summary>
        internal static void IncrementWordAt(byte[] rec, int pos, int incBy, int maxValue, XlsErr errId)
        {
            // Little-endian read, so an increment makes the 16-bit value wrap into the next byte:
            // 0x00FF + 1 gives 0x0100, stored as bytes 00 01.
            int newVal = ReadUInt16(rec, pos) + incBy;

            // The values in the error are passed one-based, as newVal + 1 and maxValue + 1.
            if (newVal<0 || newVal > maxValue)
                ain.ThrowException(errId, newVal + 1, maxValue + 1);

            WriteUInt16(rec, pos, (ushort)newVal);
        }



        internal static void IncrementIndex(ref int i, int incBy, int maxValue, XlsErr errId)
        {
            //if incBy is negative, we can go below 0, and that will make "i" negative. We need to capture that and throw an exception

            long newVal = i + incBy;
            if (newVal < 0 || newVal > maxValue)
                ain.ThrowException(errId, newVal + 1, maxValue + 1);

            i = (int)newVal;
        }

        /// <summary>
        /// Increments a value in a byte array by a given value.
        /// </summary>
        internal static void AddToDword(byte[] rec, int pos, long incBy)
        {
            // The sum is held in a long, and WriteUInt32 keeps only its low 32 bits, so it wraps
            // modulo 2^32.
            long ui = ReadUInt32(rec, pos);
            ui = ui + incBy;
            WriteUInt32(rec, pos, ui);
        }

		/// <summary>
		/// Reads an unsigned 16-bit value from position.
		/// </summary>
		/// <param name="rec">Array to read from</param>
		/// <param name="pos">Position to read from.</param>
		internal static int ReadUInt16(byte[] rec, int pos)
		{
			return (rec[pos] | rec[pos+1] << 8);
		}

        /// <summary>
        /// Writes an unsigned 16-bit value into position.
        /// </summary>
        /// <param name="rec">Array to write to</param>
        /// <param name="pos">Position to write to.</param>
        /// <param name="val">Value to write.</param>
        internal static void WriteUInt16(byte[] rec, int pos, int val)
        {
            rec[pos] = (byte)val;
            rec[pos + 1] = (byte)(val >> 8);
        }

        /// <summary>
        /// Reads an unsigned int from position.
        /// </summary>
        /// <param name="rec">Array to read from</param>
        /// <param name="pos">Position to read from.</param>
        internal static long ReadUInt32(byte[] rec, int pos)
        {
            unchecked
            {
                // The cast to uint keeps a set high bit from making the long negative: bytes FF FF
                // FF FF read as 4294967295, not -1.
                return (uint)(rec[pos] | rec[pos + 1] << 8 | rec[pos + 2] << 16 | rec[pos + 3] << 24);
            }
        }
        /// <summary>
		/// Reads a signed int from position.
		/// </summary>
		/// <param name="rec">Array to read from</param>
		/// <param name="pos">Position to read from.</param>
		internal static int ReadInt32(byte[] rec, int pos)
		{			
				return  rec[pos] | rec[pos+1] << 8 | rec[pos+2] << 16 | rec[pos+3] << 24; 
		}


		/// <summary>
		/// Escribes an unsigned int into position.
		/// </summary>
		/// <param name="rec">Array to write to</param>
		/// <param name="pos">Position to write to.</param>
		/// <param name="val">Value to write</param>
		internal static void WriteUInt32(byte[] rec, int pos, long val)
		{
			rec[pos] = (byte)val;
			rec[pos+1] = (byte)(val>>8);
			rec[pos+2] = (byte)(val>>16);
			rec[pos+3] = (byte)(val>>24);
		}

		#endregion

        /// <summary>
        /// Returns x + value if it is between minvalue and maxvalue, or the respective limit if it is outside the range.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="x"></param>
        /// <param name="maxValue"></param>
        /// <param name="minValue"></param>
        /// <returns></returns>
        internal static int ClampAdd(int value, int x, int maxValue, int minValue)
        {
            // Example: value 5, x 8, max 10 gives 10.
            if (x + value > maxValue) value = maxValue;
            else if (x + value < minValue) value = minValue;
            else value = x + value;
            return value;
        }

        /// <summary>
        /// Returns the bit set at position bit if b is true, and 0 if b is false.
        /// </summary>
        /// <param name="b"></param>
        /// <param name="bit"></param>
        /// <returns></returns>
        internal static int FlagToBit(bool b, int bit)
        {
            if (b) return 1 << bit;
            return 0;
        }

        /// <summary>
        /// Reads an item from the stream and copies it to the destination.
        /// It will advance to the next record as needed.
        /// If the source record is split, (a continuation record is part of the source), the subrecord will be automatically changed to the first record of the continuation set.
        /// If the source record is split, (a continuation record is part of the source), the subpos will be set to 0.
        /// </summary>
        /// <param name="srcRecord">Source record to read from.</param>
        /// <param name="subPos">Position in bytes of the source record to start reading</param>
        /// <param name="dest">Destination array to copy to.</param>
        /// <param name="len">Length in bytes of the record to read.</param>
        internal static void ReadRecordBytes(ref db srcRecord, ref int subPos, byte[] dest, int destPos, int len)
        {
            int len2;

            do
            {
                len2 = srcRecord.elr() - subPos;
                if (len2 < 0) ain.ThrowException(XlsErr.ErrReadingRecord);

                // When the current record is used up, reading moves on to its continuation record,
                // and running past the last one throws.
                if (len2 == 0 && len > 0)
                {
                    subPos = 0;
                    srcRecord = srcRecord.elk;
                    if (srcRecord == null) ain.ThrowException(XlsErr.ErrReadingRecord);
                }

                len2 = srcRecord.elr() - subPos;
                int actualLen = Math.Min(len, len2);

                // A null dest skips the copy but still advances the position, so it can be used to
                // skip len bytes.
                if (dest != null) Array.Copy(srcRecord.elj, subPos, dest, destPos, actualLen);
                subPos += actualLen;
                destPos += actualLen;
                len -= actualLen;
            }
            while (len > 0);
        }

        /// <summary>
        /// Reads to dest until the full record has been read. 
        /// </summary>
        /// <param name="srcRecord">Source record to read from.</param>
        /// <param name="subPos">Position in bytes of the source record to start reading</param>
        /// <param name="dest">Destination array to copy to.</param>
        internal static void ReadRecordBytes(ref db srcRecord, ref int subPos, byte[] dest)
        {
            ReadRecordBytes(ref srcRecord, ref subPos, dest, 0, dest.Length);
        }

		#region Byte Array comparer
        /// <summary>
        /// Returns True if x and y are byte for byte equal. 
        /// </summary>
        /// <param name="x">First array to compare.</param>
        /// <param name="y">Second array to compare.</param>
        /// <returns>True if the arrays are equal.</returns>
        internal static bool ArrayEquals(byte[] x, byte[] y)
        {
            if (x == null)
            {
                // A null array counts as equal to an empty one.
                if (y == null || y.Length == 0) return true;
                return false;
            }

            if (y == null)
            {
                if (x.Length == 0) return true;
                return false;
            }

            if (x.Length != y.Length) return false;
            for (int i = 0; i < x.Length; i++)
            {
                if (x[i] != y[i])
                    return false;
            }
            return true;
        }

        internal static bool ArrayEqualsAt(byte[] x, byte[] y, int startIndex)
        {
            // The caller must make sure y holds x.Length bytes starting at startIndex, or this
            // throws.
            for (int i = 0; i < x.Length; i++)
            {
                if (x[i] != y[i + startIndex])
                    return false;
            }
            return true;
        }

        internal static int CompareByteArrays(byte[] x, byte[] y)
        {
            if (x == null)
            {
                if (y == null || y.Length == 0) return 0;
                return -1;
            }

            if (y == null)
            {
                if (x.Length == 0) return 0;
                return 1;
            }

            // Arrays are ordered by length first, then byte by byte, so {9} sorts before {1,0}.
            int Result = x.Length.CompareTo(y.Length);
            if (Result != 0) return Result;

            for (int i = 0; i < x.Length; i++)
            {
                Result = x[i].CompareTo(y[i]);
                if (Result != 0) return Result;
            }
            return 0;
        }
		#endregion

        /// <summary>
        /// Converts an array of bools to a compact binary representation. 
        /// </summary>
        /// <param name="val">Array of bools to convert. Max 32 elements.</param>
        /// <returns>The array converted as a 32-bit integer.</returns>
        internal static int PackBoolsToInt(bool[] val)
        {
            int res = 0;
            int i = 1;
            // Element j goes to bit j. After 32 elements i has shifted out to 0, so any further
            // elements are dropped.
            for (int j = 0; j < val.Length; j++)
            {
                if (val[j])
                {
                    res |= i;
                }
                i <<= 1;
            }
            return res;
        }

        #endregion
	}
}
