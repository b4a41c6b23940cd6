/*
 * A TextMeshPro input validator that accepts only digits and builds the text into the shape "(XXX)
 * XXX-XXXX". It appends the digit and any brackets, spaces or dash to the end of the text, and
 * sets the caret. The loop walks from 0 to the current length, and the branch for the current
 * length is the only one that appends. Each branch it passes also sets pos, so the caret ends at
 * the value chosen by the last matching branch. For example, "(555) 55" has length 8, so branch 8
 * appends the digit and '-' and pos becomes 10.
 */
using UnityEngine;

namespace TMPro
{

    [System.Serializable]
    public class TMP_PhoneNumberValidator : TMP_InputValidator
    {
        // Custom text input validation function
        public override char Validate(ref string text, ref int pos, char ch)
        {
            Debug.Log("Trying to validate...");
            // Check for valid characters [0-9]
            if (ch < '0' || ch > '9')
            {
                // A non-digit leaves both the text and the caret unchanged.
                return (char)0;
            }

            // Check and format (XXX) XXX-XXXX
            for (int i = 0, n = text.Length; i < n + 1; i++)
            {
                // Add ( after 0
                if (i == 0)
                {
                    // This runs only when the text is empty: "(" and the digit are written
                    // together.
                    if (i == n)
                    {
                        text += '(';
                        text += ch;
                    }
                    pos = 2;
                    continue;
                }

                // Check 0 < i < 4
                if (i == 1)
                {
                    if (i == n)
                    {
                        text += ch;
                    }
                    pos = 2;
                    continue;
                }
                if (i == 2)
                {
                    if (i == n)
                    {
                        text += ch;
                    }
                    pos = 3;
                    continue;
                }

                // Add ") " after 3
                if (i == 3)
                {
                    if (i == n)
                    {
                        // The third area-code digit also closes the bracket, so the length jumps
                        // from 3 to 6.
                        text += ch;
                        text += ')';
                        text += ' ';
                    }
                    pos = 6;
                    continue;
                }

                // Add " " after 6
                if (i == 4)
                {
                    // Lengths 4, 5 and 9 are reached only by text not built by this method. For
                    // example, "(555" gets ") " and then the digit, giving "(555) 5".
                    if (i == n)
                    {
                        text += ')';
                        text += ' ';
                        text += ch;
                    }
                    pos = 7;
                    continue;
                }
                if (i == 5)
                {
                    if (i == n)
                    {
                        text += ' ';
                        text += ch;
                    }
                    pos = 7;
                    continue;
                }
                if (i == 6)
                {
                    if (i == n)
                    {
                        text += ch;
                    }
                    pos = 7;
                    continue;
                }

                // Add "-" after 10
                if (i == 7)
                {
                    if (i == n)
                    {
                        text += ch;
                    }
                    pos = 8;
                    continue;
                }
                if (i == 8)
                {
                    if (i == n)
                    {
                        text += ch;
                        text += '-';
                    }
                    pos = 10;
                    continue;
                }

                // Add " " after 11
                if (i == 9)
                {
                    if (i == n)
                    {
                        text += '-';
                        text += ch;
                    }
                    pos = 11;
                    continue;
                }
                if (i == 10)
                {
                    if (i == n)
                    {
                        text += ch;
                    }
                    pos = 11;
                    continue;
                }
                if (i == 11)
                {
                    if (i == n)
                    {
                        text += ch;
                    }
                    pos = 12;
                    continue;
                }
                if (i == 12)
                {
                    if (i == n)
                    {
                        text += ch;
                    }
                    pos = 13;
                    continue;
                }
                // Length 13 is the last filled slot, giving 14 characters. For a length of 14 or
                // more, no branch appends, so the text is unchanged and pos ends at 14.
                if (i == 13)
                {
                    if (i == n)
                    {
                        text += ch;
                    }
                    pos = 14;
                    continue;
                }
            }

            // The digit is returned whether or not it was appended.
            return ch;

        }
    }
}
