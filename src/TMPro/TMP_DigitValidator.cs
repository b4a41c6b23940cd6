using UnityEngine;

namespace TMPro
{

    [System.Serializable]
    public class TMP_DigitValidator : TMP_InputValidator
    {
        // Custom text input validation function
        public override char Validate(ref string text, ref int pos, char ch)
        {
            // Check for valid characters and if found, insert them into the text
            if (ch >= '0' && ch <= '9')
            {
                // The digit is appended at the end, not inserted at pos, so the caret moves one
                // past its old place.
                text += ch;
                pos += 1;
                return ch;
            }

            // The input validator discards invalid characters and does not advance the caret position.
            return (char)0;
        }
    }
}
