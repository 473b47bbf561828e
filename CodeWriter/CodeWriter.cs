using Assembler.Code;
using Assembler.Interfaces;
using System;
using System.Collections.Generic;
using System.IO;

// CodeWriter.dll: escribe el código máquina de la lista de instrucciones, una línea por dirección
// de ROM, cada palabra en hexadecimal en mayúsculas con (bits + 14 + 3) / 4 cifras.
// La palabra, desde el bit 0:
//   bits 0 .. bits-1  literal (en complemento a dos si es negativo)
//   2 bits            sp
//   Arithmetic:       operation (3), fromb (3), froma (2), objetive (3), un bit a 0
//   Logic:            jump (3), type (2), seis bits a 0, un bit a 1
// Los enums valen su posición declarada.
namespace AssemblerDll
{
    public class CodeWriter : ICodeWriter
    {
        public string Write(string path, string extension, LinkedList<Base> codelist, int bits, int rombits)
        {
            // Un programa que no cabe en la ROM no se escribe
            long romsize = 1L << rombits;
            if (codelist.Count > romsize)
            {
                throw new InvalidOperationException("El programa ocupa " + codelist.Count + " direcciones y la ROM solo tiene " + romsize + ".");
            }

            string digits = "X" + (bits + 14 + 3) / 4;
            List<string> lines = new List<string>();
            foreach (Base code in codelist)
            {
                lines.Add(Word(code, bits).ToString(digits));
            }

            string outpath = Path.ChangeExtension(path, extension);
            File.WriteAllLines(outpath, lines);
            return outpath;
        }

        private long Word(Base code, int bits)
        {
            long word = code.literal & ((1L << bits) - 1);
            int shift = bits;
            word |= (long)code.sp << shift;
            shift += 2;
            if (code is Logic)
            {
                Logic l = code as Logic;
                word |= (long)l.jump << shift;
                word |= (long)l.type << (shift + 3);
                word |= 1L << (shift + 11);
            }
            else
            {
                Arithmetic a = code as Arithmetic;
                word |= (long)a.operation << shift;
                word |= (long)a.fromb << (shift + 3);
                word |= (long)a.froma << (shift + 6);
                word |= (long)a.objetive << (shift + 8);
            }
            return word;
        }
    }
}
