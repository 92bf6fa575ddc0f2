/*
 * Turns an image type into three values needed for a picture: an ai value, an integer record type
 * and an aj value. All three switches cover the same five types (Emf, Wmf, Jpeg, Png and Bmp). Any
 * other type goes to a fallback: ai.Pict, 0xF019 and aj.None. A new image type must therefore be
 * added to every switch.
 */
using FlexCel.Core;
using System.Diagnostics.CodeAnalysis;

namespace ExcelCoreInternals
{
	internal static class ImageFormatMapper
	{
		#region Shared
        public static ai GetPictureFormat(TXlsImgType xlsImgType)
        {
            switch (xlsImgType)
            {
                case TXlsImgType.Emf:
                    return ai.Emf;

                case TXlsImgType.Wmf:
                    return ai.Wmf;

                case TXlsImgType.Jpeg:
                    return ai.Jpeg;

                case TXlsImgType.Png:
                    return ai.Png;

                case TXlsImgType.Bmp:
                    return ai.Bmp;

                default:
                    return ai.Pict;
            }
        }

        /// <summary>
        /// Each of the five formats gets its own fixed code, and no two cases share one.
        /// </summary>
        public static int GetBlipRecordType(TXlsImgType xlsImgType)
        {
            switch (xlsImgType)
            {
                case TXlsImgType.Emf:
                    return 0xF01A;

                case TXlsImgType.Wmf:
                    return 0xF01B;

                case TXlsImgType.Jpeg:
                    return 0xF01D;

                case TXlsImgType.Png:
                    return 0xF01E;

                case TXlsImgType.Bmp:
                    return 0xF01F;

                default:
                    return 0xF019;
            }
        }

        public static aj GetBlipHeaderSize(TXlsImgType xlsImgType)
        {
            switch (xlsImgType)
            {
                case TXlsImgType.Emf:
                    return aj.Emf;

                case TXlsImgType.Wmf:
                    return aj.Wmf;

                case TXlsImgType.Jpeg:
                    return aj.Jpeg;

                case TXlsImgType.Png:
                    return aj.Png;

                case TXlsImgType.Bmp:
                    // Bmp is the one case whose result name differs from its input: it maps to
                    // aj.Dib.
                    return aj.Dib;

                default:
                    return aj.None;
            }
        }


		#endregion
	}
}
