/*
 * A jump, call or return instruction and the condition it tests.
 */
namespace Assembler.Code
{
    public class Logic : Base
    {
        public int? addressLocation;
        public Enums.LogicType type;
        public Enums.Jump jump;
    }
}
