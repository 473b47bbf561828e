/*
 * Converts numeric text to an int: a trailing b, h or d picks base 2, 16 or 10, a single quoted
 * printable character gives its character code, and any other text is parsed as plain decimal.
 * getDec only forwards to DecodeString, which tries the suffix pattern before the quoted-character
 * one.
 */
using System;
using System.Text.RegularExpressions;

namespace Assembler.Controller
{
    internal class NumberInterpreter : BaseController
    {

        Regex rxnumber = new Regex(@"^([\x20-\x7E]+)(b|h|d|c)$", RegexOptions.Compiled);
        Regex rxchar = new Regex(@"^'([\x20-\x7E])'$", RegexOptions.Compiled);

        internal int getDec(String str)
        {
            return DecodeString(str);
        }

        private int DecodeString(string str)
        {
            Match mat = rxnumber.Match(str);
            // For 0AB0h the suffix h sends 0AB0 to base 16, giving 2736; when nothing matches, the
            // group is empty and the default branch runs.
            switch (mat.Groups[2].Value)
            {
                case "b":
                    return DecodeBinary(mat.Groups[1].Value);
                case "h":
                    return DecodeHexadecimal(mat.Groups[1].Value);
                case "d":
                    return DecodeDecimal(mat.Groups[1].Value);
                default:
                    if (rxchar.IsMatch(str))
                    {
                        return DecodeChar(rxchar.Match(str).Groups[1].Value);
                    }
                    break;
            }
            return DecodeDecimal(str);
        }

        private int DecodeDecimal(string p)
        {
            return Convert.ToInt32(p, 10);
        }

        private int DecodeHexadecimal(string p)
        {
            return Convert.ToInt32(p, 16);
        }

        private int DecodeBinary(string p)
        {
            return Convert.ToInt32(p, 2);
        }

        private int DecodeChar(string p)
        {
            return p[0];
        }
    }
}
