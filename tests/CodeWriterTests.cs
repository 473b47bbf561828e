/*
 * Assembles a six-line source through MyAssembler and checks the file CodeWriter writes: its path,
 * its seven hex words and the encoding of two of them, and that a two-bit ROM refuses the same
 * program without creating any file.
 */
using Assembler.Controller;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace Assembler.Tests
{
    public class CodeWriterTests
    {
        private static readonly string[] program = { "DATA:", "v 3", "CODE:", "ADD A,(v)", "CALL sub", "sub: RET" };

        [Fact]
        public void AssembleWritesOneWordPerRomAddress()
        {
            List<string> errors = new List<string>();
            string source = ReaderTests.Source(program);
            MyAssembler assembler = ReaderTests.Read(source, errors);

            // With 16 literal bits each word is written with (16 + 14 + 3) / 4 = 8 hex digits, and
            // 12 ROM bits allow 4096 addresses, far more than the seven used.
            string path = assembler.Assemble(source, ".assembled", 16, 12);

            Assert.Empty(errors);
            Assert.Equal(Path.ChangeExtension(source, ".assembled"), path);
            string[] lines = File.ReadAllLines(path);
            Assert.Equal(7, lines.Length);
            // ADD A,(0): fromb Mem (2) en el bit 21, objetive A (1) en el bit 26
            Assert.Equal("04400000", lines[3]);
            // CALL 5: literal 5, sp Down (2) en el bit 16, type Call (2) en el bit 21, 1 en el bit 29
            Assert.Equal("20420005", lines[4]);
        }

        [Fact]
        public void AssembleRefusesAProgramLargerThanTheRom()
        {
            List<string> errors = new List<string>();
            string source = ReaderTests.Source(program);
            MyAssembler assembler = ReaderTests.Read(source, errors);

            // Two ROM bits give 1 << 2 = 4 addresses, fewer than 7, so CodeWriter throws before
            // writing anything; Assemble must return null, and the message must reach the error
            // list with the CodeWriter.dll prefix.
            Assert.Null(assembler.Assemble(source, ".assembled", 16, 2));
            Assert.Equal(new[] { "Error - CodeWriter.dll: El programa ocupa 7 direcciones y la ROM solo tiene 4." }, errors);
            Assert.False(File.Exists(Path.ChangeExtension(source, ".assembled")));
        }
    }
}
