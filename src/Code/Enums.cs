/*
 * Option sets for instruction fields, which the tester switches on when it executes each
 * arithmetic or logic instruction.
 */
namespace Assembler.Code
{
    public class Enums
    {
        public Enums()
        {

        }
        public enum Objetive { None, A, B, Mem, MemB, MemSP, Out }
        public enum FromA { A, One, Cero, Input }
        public enum Operation { Sum, Sub, And, Or, Xor, Not, ShiftR, ShiftL }
        public enum FromB { B, Cero, Mem, MemB, MemSP, Lit }
        public enum Jump { None, Equal, NotEqual, Greater, Lower, GreaterEqual, LowerEqual, OnCarryOut }
        public enum LogicType { Jump, Ret, Call }
        public enum SP { None, Up, Down }
    }
}
