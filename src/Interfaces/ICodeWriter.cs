using Assembler.Code;
using System.Collections.Generic;

// Interface para evitar errores al cargar la dll
namespace Assembler.Interfaces
{
    /// <summary>
    /// Contract that CodeWriter.dll must implement. It is loaded by type name
    /// AssemblerDll.CodeWriter and needs a public parameterless constructor.
    /// </summary>
    public interface ICodeWriter
    {
        string Write(string path, string extension, LinkedList<Base> codelist, int bits, int rombits);
    }
}
