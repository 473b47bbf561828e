/*
 * Tests how MyAssembler reads a source file into CodeInterpreter's instruction list and its
 * variable and label tables, and how it reports bad lines. Source and Read are helpers that the
 * other test classes also use: Source writes lines to a temporary file, and Read loads that file
 * with every error event collected into one list. A final theory checks the number forms that
 * NumberInterpreter accepts.
 */
using Assembler.Code;
using Assembler.Controller;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace Assembler.Tests
{
    public class ReaderTests
    {
        // Escribe un fuente .txt temporal y devuelve su ruta
        internal static string Source(params string[] lines)
        {
            // A random file name keeps each test on its own source, and Assemble later writes its
            // output beside that source with the extension changed.
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".txt");
            File.WriteAllLines(path, lines);
            return path;
        }

        // Lee el fichero como MainWindow.LoadAssembly, con los mismos eventos de error
        internal static MyAssembler Read(string path, List<string> errors)
        {
            MyAssembler assembler = new MyAssembler();
            // All three error events are hooked before ReadFile, so messages from the assembler,
            // its reader and the code interpreter all land in one list in the order they are
            // raised.
            assembler.error += errors.Add;
            assembler.Reader.error += errors.Add;
            assembler.Reader.code.error += errors.Add;
            assembler.ReadFile(path);
            return assembler;
        }

        [Fact]
        public void ReadFileBuildsTheInstructionList()
        {
            List<string> errors = new List<string>();
            MyAssembler assembler = Read(Source(
                "DATA:",
                "n 5",
                "hx 0Ah",
                "s \"hi\"",
                "c 'A'",
                "CODE:",
                "inicio: MOV A,(n)   // comentario",
                "ADD A,(hx)",
                "JMP fin",
                "MOV B,c",
                "fin: NOP"), errors);
            CodeInterpreter code = assembler.Reader.code;
            Base[] list = code.codelist.ToArray();

            Assert.Empty(errors);
            // Cada dato son dos instrucciones: MOV B,valor y MOV (ram),B
            Assert.Equal(new[] { 5, 0, 10, 1, 'h', 2, 'i', 3, 0, 4, 'A', 5 }, list.Take(12).Select(c => c.literal));
            // Cells are handed out in order: n at 0, hx at 1, the string s at 2 to 4 ('h', 'i' and
            // a closing 0) and c at 5, so datalenght counts 12 instructions and ramaddress 6 is
            // the next free cell.
            Assert.Equal(12, assembler.Reader.datalenght);
            Assert.Equal(18, code.romaddress);
            Assert.Equal(6, code.ramaddress);
            Assert.Equal(new Dictionary<string, int> { { "n", 0 }, { "hx", 1 }, { "s", 2 }, { "c", 5 } }, code.vardic);
            // Labels hold ROM addresses: inicio is at 13 and fin at 17, four instructions later,
            // and romaddress 18 is one past the last instruction.
            Assert.Equal(new Dictionary<string, int> { { "inicio", 13 }, { "fin", 17 } }, code.labdic);

            Arithmetic mov = (Arithmetic)list[13];
            Assert.Equal(Enums.Objetive.A, mov.objetive);
            Assert.Equal(Enums.FromB.Mem, mov.fromb);
            Assert.Equal(0, mov.literal);
            // The stored line shows the variable replaced by its cell number and the trailing
            // comment removed.
            Assert.Equal("MOV A,(0)", mov.line);
            Assert.Equal(Enums.Operation.Sum, ((Arithmetic)list[14]).operation);
            Assert.Equal(1, list[14].literal);
            Logic jmp = (Logic)list[15];
            Assert.Equal(Enums.Jump.None, jmp.jump);
            Assert.Equal(17, jmp.literal);
            Assert.Equal(Enums.FromB.Lit, ((Arithmetic)list[16]).fromb);
            Assert.Equal(5, list[16].literal);
            Assert.Equal(11, list[17].linenumber);
        }

        [Theory]
        [InlineData("Línea [0001] Alerta - Lectura: [ x 1 ] Aun no se inicia la sección DATA.", "x 1", "DATA:", "CODE:")]
        [InlineData("Línea [0002] Alerta - Lectura: [ 1 2 3 ] No es válido para la sección DATA.", "DATA:", "1 2 3", "CODE:")]
        [InlineData("Línea [0003] Error - Sintaxis: [ v ] Variable ya existe.", "DATA:", "v 1", "v 2", "CODE:")]
        [InlineData("Línea [0004] Error - Sintaxis: [ l ] Label ya existe.", "DATA:", "CODE:", "l: NOP", "l: NOP")]
        [InlineData("Línea [0003] Error - Comprensión: [ FOO A ] No parece válido.", "DATA:", "CODE:", "FOO A")]
        [InlineData("Línea [0003] Error - Compilación: [ MOV A,(nada) ] Variable nada no existe.", "DATA:", "CODE:", "MOV A,(nada)")]
        [InlineData("Línea [0003] Error - Compilación: [ JMP nada ] Label nada no existe.", "DATA:", "CODE:", "JMP nada")]
        public void ReadFileReportsErrorsWithTheirLine(string expected, params string[] lines)
        {
            List<string> errors = new List<string>();
            Read(Source(lines), errors);
            // Each bad source must produce exactly one message, with its line number padded to
            // four digits.
            Assert.Equal(new[] { expected }, errors);
        }

        [Fact]
        public void ReadFileTurnsATabInAStringIntoASpace()
        {
            List<string> errors = new List<string>();
            // The tab inside the quotes is stored as a space, in the second of the string's cells.
            MyAssembler assembler = Read(Source("DATA:", "s \"a\tb\"", "CODE:"), errors);
            Assert.Empty(errors);
            // Un carácter por celda y un 0 al final; el valor de cada celda va en la instrucción par
            Assert.Equal(new[] { 'a', ' ', 'b', 0 }, assembler.Reader.code.codelist.Take(8).Where((c, i) => i % 2 == 0).Select(c => c.literal));
        }

        [Theory]
        [InlineData("101b", 5)]
        [InlineData("0Ah", 10)]
        [InlineData("12d", 12)]
        [InlineData("'A'", 65)]
        [InlineData("42", 42)]
        public void NumberInterpreterReadsEachForm(string text, int value)
        {
            // A trailing b, h or d selects base 2, 16 or 10, a quoted character gives its code,
            // and a plain number is read as decimal.
            Assert.Equal(value, new NumberInterpreter().getDec(text));
        }
    }
}
