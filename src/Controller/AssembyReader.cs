/*
 * Reads assembler source one line at a time and feeds it to a CodeInterpreter. Each line loses its
 * // comment and is normalized: whitespace is collapsed, spaces around commas, parentheses and
 * colons are removed, and string literal contents are kept. Two one-way flags then classify the
 * line. After DATA: lines become variables through AddVar, and after CODE: they become labels and
 * instructions through GetCode. Lines that fit neither section go to ReportError, and Clear resets
 * the flags and the interpreter so reading can start over.
 */
using System;
using System.Text.RegularExpressions;

namespace Assembler.Controller
{
    class AssembyReader:BaseController
    {
        /// <summary>
        /// Matched repeatedly in StandarizeLine until no double space is left, so any run of spaces
        /// becomes one.
        /// </summary>
        Regex rxspaces = new Regex("  ", RegexOptions.Compiled);
        Regex rxstartspace = new Regex("^ ", RegexOptions.Compiled);
        Regex rxendspace = new Regex(" $", RegexOptions.Compiled);

        Regex rxdata = new Regex(@"^DATA:$", RegexOptions.Compiled);
        /// <summary>
        /// Group 1 is the name and group 2 the value: decimal with d, hex with h, binary with b,
        /// one quoted printable character, or a bare decimal, e.g. "count 1Fh".
        /// </summary>
        Regex rxvar = new Regex(@"^(\w+) (\b[0-9]+d|[0-9a-fA-F]+h|[0-1]+b|'[\x20-\x7E]'|[0-9]+\b)$", RegexOptions.Compiled);
        /// <summary>
        /// Same value forms as rxvar with no name, giving an anonymous entry.
        /// </summary>
        Regex rxnumber = new Regex(@"^(\b[0-9]+d|[0-9a-fA-F]+h|[0-1]+b|'[\x20-\x7E]'|[0-9]+\b)$", RegexOptions.Compiled);
        Regex rxstring = new Regex(@"^\s*(\w+)\s+""([\x20 -\x7E]*)""\s*$", RegexOptions.Compiled);

        Regex rxcode = new Regex(@"^CODE:$", RegexOptions.Compiled);
        /// <summary>
        /// Group 1 is the uppercase mnemonic and group 2 the whole operand text, up to two
        /// comma-separated operands, each optionally in parentheses; "MOV A,(B)" gives "MOV" and
        /// "A,(B)".
        /// </summary>
        Regex rxintruction = new Regex(@"^([A-Z]+) ?(\(?(\w+|'[\x20 -\x7E]')\)?(,\(?(\w+|'[\x20 -\x7E]')\)?)?)?$", RegexOptions.Compiled);
        /// <summary>
        /// Only the label prefix is matched, so an instruction may follow on the same line.
        /// </summary>
        Regex rxlabel = new Regex(@"^(\w+):", RegexOptions.Compiled);

        internal bool datablock = false;
        internal bool codeblock = false;
        internal int datalenght = 0;
        internal CodeInterpreter code = new CodeInterpreter();

        internal void ProcessLine(string line, int linenumber)
        {
            // Set before the null check so any report raised for this line carries its number.
            code.linenumber = linenumber;
            if (line == null)
                return;

            StandarizeLine(ref line);
            if(line == null)
                return;

            ProcessLineType(line);
        }

        private string StandarizeLine(ref string line)
        {
            // Split at most once, so only the text before the first // is kept as code.
            string[] lines = line.Split(new string[]{"//"},2,StringSplitOptions.None);
            line = lines.Length > 0 ? lines[0] : null;
            if(line == null)
                return null;

            // Literal content is captured before whitespace is collapsed, so runs of spaces inside
            // the quotes survive.
            string substring = null;
            if(rxstring.IsMatch(line))
            {
                substring = rxstring.Match(line).Groups[2].Value;   
            }

            line = line.Replace("\t", " ");
            while (rxspaces.IsMatch(line))
            {
                line = line.Replace("  ", " "); 
            }
            // These removals let rxintruction and rxlabel match, e.g. "MOV A , ( B )" becomes "MOV
            // A,(B)".
            line = line.Replace(" ,", ","); 
            line = line.Replace(", ", ","); 
            line = line.Replace("( ", "("); 
            line = line.Replace(" )", ")");  
            line = line.Replace(" :", ":");
            // After collapsing, at most one leading and one trailing space remain, and they are
            // removed here.
            line = rxstartspace.Replace(line, "");
            line = rxendspace.Replace(line, "");
            
            if(substring != null && rxstring.IsMatch(line))
            {
                // The collapsed literal content is swapped back for the content captured before
                // normalization, "$" doubled so it is taken as written. A literal that matches only
                // after normalization (a tab inside it) keeps its normalized form.
                line = Regex.Replace(line, Regex.Escape(rxstring.Match(line).Groups[2].Value), substring.Replace("$", "$$"));
            }

            return lines.Length > 1 ? lines[1] : null;
        }

        private void ProcessLineType(string line )
        {
            // Each header is recognized only once; a repeated header is processed as an ordinary
            // line of the current section.
            if (!datablock && rxdata.IsMatch(line))
            {
                datablock = true;
                return;
            }
            else if (!codeblock && rxcode.IsMatch(line))
            {
                datalenght = code.romaddress;
                codeblock = true;
                code.StartCode();
                return;
            }

            // Once CODE: is seen, every line goes to code processing whether or not DATA:
            // appeared.
            if (datablock && !codeblock)
            {
                ProcessDataLine(line);
            }
            else if (codeblock)
            {
                ProcessCodeLine(line);
            }
            else
            {
                ReportError("Línea [" + code.linenumber.ToString(new string('0', 4)) + "] Alerta - Lectura: [ " + line + " ] Aun no se inicia la sección DATA.");
            }
        }

        private void ProcessDataLine(string line)
        {
            Match m;

            // A named value is tried first, then an anonymous value, then a string.
            if (rxvar.IsMatch(line))
            {
                m = rxvar.Match(line);
                code.AddVar(m.Groups[2].Value, m.Groups[1].Value);
                return;
            }

            if (rxnumber.IsMatch(line))
            {
                m = rxnumber.Match(line);
                code.AddVar(m.Groups[1].Value, null);
                return;
            }

            if (rxstring.IsMatch(line))
            {
                m = rxstring.Match(line);
                string sub = m.Groups[2].Value;
                // An empty string still gets one named entry holding 0.
                if (sub.Length == 0)
                {
                    code.AddVar("0", m.Groups[1].Value);
                    return;
                }
                else
                {
                    // Only the first character carries the name, and a 0 terminator follows, so
                    // msg "Hi" adds 'H' named msg, then 'i', then 0.
                    code.AddVar("'" + sub[0] + "'", m.Groups[1].Value);
                    sub = sub.Remove(0,1);
                    foreach (char car in sub)
                    {
                        code.AddVar("'" + car + "'", null);
                    }
                    code.AddVar("0", null);
                    return;
                }
            }

            // Blank lines, such as comment-only lines, are skipped without a report.
            if (line != null && line != "")
            {
                ReportError("Línea [" + code.linenumber.ToString(new string('0', 4)) + "] Alerta - Lectura: [ " + line + " ] No es válido para la sección DATA.");
            }
        } 

        private void ProcessCodeLine(string line)
        {
            Match m;

            if (rxlabel.IsMatch(line))
            {
                m = rxlabel.Match(line);
                // A label is refused if it is already pending in nextlabels or already defined in
                // labdic.
                if (!code.nextlabels.Contains(m.Groups[1].Value) && !code.labdic.ContainsKey(m.Groups[1].Value))
                {
                    code.nextlabels.AddLast(m.Groups[1].Value);
                }
                else
                {
                    ReportError("Línea [" + code.linenumber.ToString(new string('0', 4)) + "] Error - Sintaxis: [ " + m.Groups[1].Value + " ] Label ya existe.");
                }

                // With the label removed, the rest can still parse as an instruction; a label-only
                // line ends up empty and is skipped.
                line = rxlabel.Replace(line, "");
                if (rxstartspace.IsMatch(line))
                {
                    line = rxstartspace.Replace(line, "");
                }
            }

            if (rxintruction.IsMatch(line))
            {
                m = rxintruction.Match(line);
                code.GetCode(m.Groups[1].Value, m.Groups[2].Value);
                return;
            }

            if (line != null && line != "")
            {
                ReportError("Línea [" + code.linenumber.ToString(new string('0', 4)) + "] Alerta - Lectura: [ " + line + " ] No es válido para la sección CODE.");
            }
        }

        internal void End()
        {
            code.End();
        }

        internal void Clear()
        {
            // With both flags cleared, the next input must again reach DATA: or CODE: before its
            // lines are accepted.
            datablock = false;
            codeblock = false;
            datalenght = 0;
            code.Clear();
        }
    }
}
