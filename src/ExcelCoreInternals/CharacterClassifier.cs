/*
 * Decides whether one byte counts as a name character. It folds two letter ranges down onto
 * punctuation and digits, then tests the folded value against a fixed set.
 */
using FlexCel.Core;

namespace ExcelCoreInternals
{
	internal static class CharacterClassifier
	{
        #region Shared
        internal static bool IsNameChar(byte b)
        {
            // Example: 'c' (0x63) becomes 0x23 '#', which is in the set, and 'D' (0x44) becomes
            // 0x24 '$', also in the set.
            if (b >= '`' && b <= '}') b -= 0x40;
            else if (b >= '@' && b <= ']') b -= 0x20;
            switch ((char)b)
            {
                case ' ':
                case '#':
                case '$':
                case '%':
                case '*':
                case '+':
                case ',':
                case '-':
                case '9':
                case ':':
                case ';':
                case '<':
                case '=':
                    return true;
                default:
                    return false;
            }
        }
        #endregion
	}
}
