/*
 * Fields every instruction shares: literal, label, source text, line number and stack-pointer
 * move.
 */
namespace Assembler.Code
{
    public class Base
    {
        public int literal;
        public string label;
        public string line;
        public int linenumber;
        public Enums.SP sp;
    }
}
