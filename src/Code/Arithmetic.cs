/*
 * An arithmetic instruction: its destination, two operand sources and the operation applied.
 */
namespace Assembler.Code
{
    public class Arithmetic : Base
    {
        public Enums.Objetive objetive;
        public Enums.FromA froma;
        public Enums.FromB fromb;
        public Enums.Operation operation;
    }
}
