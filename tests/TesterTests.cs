/*
 * Runs assembled code in AssemblyTester, either a whole program through Start or single
 * instructions through Do, and checks the registers, RAM, stack, flags and program counter. Start
 * signals its end through Tick, so the first test waits on an event that only the final tick sets.
 * The Do tests set registers or flags directly, execute one Arithmetic or Logic instruction from
 * PC 0 and read the results back.
 */
using Assembler.Code;
using Assembler.Controller;
using System.Collections.Generic;
using System.Threading;
using Xunit;

namespace Assembler.Tests
{
    public class TesterTests
    {
        [Fact]
        public void StartRunsTheProgramThroughIO()
        {
            List<string> errors = new List<string>();
            MyAssembler assembler = ReaderTests.Read(ReaderTests.Source(
                "DATA:",
                "x 5",
                "CODE:",
                "JMP inicio",
                "doble: ADD A,(x)",
                "RET",
                "inicio: MOV A,(x)",
                "CALL doble",
                "PUSH A",
                "POP B",
                "OUT A,7",
                "MOV A,0",
                "IN A,7",
                "CMP A,B",
                "JEQ bien",
                "MOV A,0",
                "bien: MOV (x),A"), errors);
            Assert.Empty(errors);

            AssemblyTester tester = new AssemblyTester(16, 12);
            tester.error += errors.Add;
            ManualResetEvent ended = new ManualResetEvent(false);
            // Tick passes true on the final step, and only then does the handler release the wait.
            tester.Tick += end => { if (end) ended.Set(); };
            tester.TestSpeed = 10;
            tester.Start(assembler.Reader.code.codelist);

            // The test fails if no final tick arrives within ten seconds.
            Assert.True(ended.WaitOne(10000));
            // MOV A,(x) loads 5 and the call to doble adds x again, giving 10. PUSH A and POP B
            // copy it into B, and after MOV A,0, OUT and IN on port 7 bring 10 back into A. CMP
            // then finds A and B equal, so JEQ skips the second MOV A,0 and 10 is stored in x at
            // cell 0.
            Assert.Equal(10, tester.RegA);
            Assert.Equal(10, tester.RegB);
            Assert.Equal(new Dictionary<int, int> { { 0, 10 } }, tester.RAM);
            // The single push lands at 4095, which is 2^12 − 1, and its entry is still there after
            // POP.
            Assert.Equal(new Dictionary<int, int> { { 4095, 10 } }, tester.Stack);
            // Running past the end of the code is reported as an alert, and it is the only message
            // expected.
            Assert.Equal(new[] { "Alerta - Test terminado ya que PC > 18" }, errors);
        }

        [Theory]
        [InlineData(Enums.Operation.Sum, 0xFFFF, 1, 0, true)]
        [InlineData(Enums.Operation.Sum, 2, 3, 5, false)]
        [InlineData(Enums.Operation.Sub, 5, 3, 2, true)]
        [InlineData(Enums.Operation.Sub, 3, 5, 0xFFFE, false)]
        [InlineData(Enums.Operation.And, 6, 3, 2, false)]
        [InlineData(Enums.Operation.Or, 6, 3, 7, false)]
        [InlineData(Enums.Operation.Xor, 6, 3, 5, false)]
        [InlineData(Enums.Operation.Not, 0, 0, 0xFFFF, false)]
        [InlineData(Enums.Operation.ShiftL, 0x8001, 0, 2, true)]
        [InlineData(Enums.Operation.ShiftL, 1, 0, 2, false)]
        [InlineData(Enums.Operation.ShiftR, 3, 0, 1, true)]
        [InlineData(Enums.Operation.ShiftR, 2, 0, 1, false)]
        public void DoComputesEachOperationAndItsCarry(Enums.Operation operation, int a, int literal, int result, bool carry)
        {
            AssemblyTester tester = new AssemblyTester(16, 12);
            tester.RegA = a;
            tester.Do(new Arithmetic { objetive = Enums.Objetive.A, fromb = Enums.FromB.Lit, literal = literal, operation = operation });
            // Results are kept to 16 bits. 0xFFFF + 1 wraps to 0 with carry, 5 − 3 sets the carry
            // while 3 − 5 gives 0xFFFE without it, Not 0 gives 0xFFFF, and shifts take the carry
            // from the bit pushed out: 0x8001 << 1 gives 2 and 3 >> 1 gives 1.
            Assert.Equal(result, tester.RegA);
            Assert.Equal(carry, tester.LastCo);
            // One executed arithmetic instruction moves PC from 0 to 1.
            Assert.Equal(1, tester.PC);
        }

        [Theory]
        [InlineData(Enums.Jump.None, 1, false, true)]
        [InlineData(Enums.Jump.Equal, 0, false, true)]
        [InlineData(Enums.Jump.Equal, 1, false, false)]
        [InlineData(Enums.Jump.NotEqual, 1, false, true)]
        [InlineData(Enums.Jump.NotEqual, 0, false, false)]
        [InlineData(Enums.Jump.Greater, 1, false, true)]
        [InlineData(Enums.Jump.Greater, 0, false, false)]
        [InlineData(Enums.Jump.GreaterEqual, 0, false, true)]
        [InlineData(Enums.Jump.GreaterEqual, -1, false, false)]
        [InlineData(Enums.Jump.Lower, -1, false, true)]
        [InlineData(Enums.Jump.Lower, 0, false, false)]
        [InlineData(Enums.Jump.LowerEqual, 0, false, true)]
        [InlineData(Enums.Jump.LowerEqual, 1, false, false)]
        [InlineData(Enums.Jump.OnCarryOut, 0, true, true)]
        [InlineData(Enums.Jump.OnCarryOut, 0, false, false)]
        public void DoJumpsOnlyWhenItsConditionHolds(Enums.Jump jump, int lastResult, bool lastCo, bool taken)
        {
            AssemblyTester tester = new AssemblyTester(16, 12);
            tester.LastResult = lastResult;
            tester.LastCo = lastCo;
            tester.Do(new Logic { jump = jump, literal = 100 });
            // A taken jump loads PC with the literal 100, and otherwise PC just moves on to 1.
            // Most conditions compare LastResult with zero, so Greater needs 1 and Lower needs −1.
            // OnCarryOut follows LastCo alone, and None always jumps.
            Assert.Equal(taken ? 100 : 1, tester.PC);
        }

        [Fact]
        public void DoAlertsOnVirginReadsAndWritesBeyondTheRam()
        {
            List<string> errors = new List<string>();
            AssemblyTester tester = new AssemblyTester(16, 12);
            tester.error += errors.Add;
            tester.Do(new Arithmetic { objetive = Enums.Objetive.A, fromb = Enums.FromB.Mem, literal = 7, linenumber = 3, line = "MOV A,(7)" });
            tester.Do(new Arithmetic { objetive = Enums.Objetive.Mem, literal = 5000, linenumber = 4, line = "MOV (5000),A" });
            // Reading cell 7 before any write and writing to 5000, beyond the RAM, each raise an
            // alert carrying the line number and source text, and the second Do still runs after
            // the first alert.
            Assert.Equal(new[] {
                "Línea [0003] Alerta - Ejecución: [ MOV A,(7) ] Lectura de una dirección virgen.",
                "Línea [0004] Alerta - Ejecución: [ MOV (5000),A ] Address supera la RAM." }, errors);
        }
    }
}
