/*
 * Static helpers that convert number strings between ASCII digits and Bengali digits one character
 * at a time, convert km/h to m/s, and map a value onto a 0 to 1 range.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public class PhysicsUtils
{
    public static Dictionary<char, string> enToBnDigits = new()
    {
        { '0', "০" }, { '1', "১" }, { '2', "২" }, { '3', "৩" },
        { '4', "৪" }, { '5', "৫" }, { '6', "৬" }, { '7', "৭" },
        { '8', "৮" }, { '9', "৯" },{ '-', "-" },{ '+', "+" }
    };

    public static Dictionary<char, string> bnToEnDigits = new()
    {
        { '০', "0" }, { '১', "1" }, { '২', "2" }, { '৩', "3" },
        { '৪', "4" }, { '৫', "5" }, { '৬', "6" }, { '৭', "7" },
        { '৮', "8" }, { '৯', "9" },{ '-', "-" },{ '+', "+" }
    };

    /// <summary>
    /// Keeps '.', '-' and '+' unchanged. Any other character missing from the table, such as a
    /// space or 'e', throws KeyNotFoundException, and a null string throws on Length.
    /// </summary>
    public static string GetEnToBnNum(string enNum)
    {
        StringBuilder builder = new();
        for (int i = 0; i < enNum.Length; i++)
        {
            if (enNum[i] == '.')
            {
                builder.Append(".");
            }
            else
            {
                builder.Append(enToBnDigits[enNum[i]]);
            }
        }

        return builder.ToString();
    }

    public static string GetBnToEnNum(string bnNum)
    {
        StringBuilder builder = new();
        for (int i = 0; i < bnNum.Length; i++)
        {
            if (bnNum[i] == '.')
            {
                builder.Append(".");
            }
            else
            {
                builder.Append(bnToEnDigits[bnNum[i]]);
            }
        }

        return builder.ToString();
    }

    public static float GetVelocityInMeterPerSecond(float velocityInKmPerHour)
    {
        // 0.277778 is 1000/3600, so 36 km/h becomes about 10 m/s.
        return velocityInKmPerHour * 0.277778f;
    }

    public static float Normalize(float value, float minValue, float maxValue)
    {
        // Not clamped: with min 10 and max 20, a value of 15 gives 0.5 and 25 gives 1.5. Equal min
        // and max give infinity or NaN.
        return (value - minValue) / (maxValue - minValue);
    }
}
