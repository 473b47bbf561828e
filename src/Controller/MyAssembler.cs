using Assembler.Interfaces;
using System;
using System.Reflection;
using System.IO;
using System.Text;

// Controlador general de la compilación
namespace Assembler.Controller
{
    /// <summary>
    /// Runs one assembly pass: read the file, resolve the addresses, then hand the instruction list
    /// to the writer library.
    /// </summary>
    internal class MyAssembler : BaseController
    {
        // Instancia de AssemblyReader con la que lee el texto del ensamblador y lo va enviando a las instrucciones correspondientes
        internal AssembyReader Reader;

        public MyAssembler()
        {
            Reader = new AssembyReader();
        }


        // Función para que lea e txto del programa
        internal void ReadFile(string path)
        {
            // Limpia todos loa objetos que ha ido creando anteriormente
            Clear();
            // Línea empieza en 1 por lo recomendado en el editor, y además no queda más normal.
            int linenumber = 1;
            // Lee el fichero recomendado relativo a la codificación de texto en el fichero en UTF-8
            using (StreamReader sr = new StreamReader(path, Encoding.UTF8, true))
            {
                // Lines are numbered from 1, counting empty lines too, so the numbers in error
                // messages match the editor.
                while (!sr.EndOfStream)
                {
                    // Llama a la función ProcessLine del AssemblerReader con la línea y su valor a para que la analice
                    Reader.ProcessLine(sr.ReadLine(), linenumber);
                    linenumber++;
                }
            }
            // Una vez el lector se acaba, saca el fichero
            Reader.End();

        }

        // Función para limpiar todos los objetos de la clase
        internal void Clear()
        {
            Reader.Clear();
        }

        // Función para identificar la dll, crearla, y llamarla.
        // Identifica la localización de Vasm y suma el dll
        internal string Assemble(string path, string extension, int bits, int rombits)
        {
            // Nombre de la dll en el dll
            string dllpath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + "\\CodeWriter.dll";

            // Compruba que exisga
            if (File.Exists(dllpath))
            {
                // Try carga la dll para evitar los errores de fichero invalido
                try
                {
                    // Carga la dll
                    Assembly assembly = Assembly.LoadFile(Path.GetFullPath(dllpath));

                    // Comprueba que es un Assembly
                    if (assembly != null)
                    {
                        // Busca la clase CodeWriter dentro de namespace AssemblerDll
                        Type type = assembly.GetType("AssemblerDll.CodeWriter");


                        // Si ha encentrado CodeWriter dentro
                        if (type != null)
                        {
                            // Hace que la clase CodeWriter de momento se pueda asignar a IcodeWriter
                            // para identificar si en el proyecto de la dll alguien ha hecho renombrado de la clase, o si no es
                            // una dll con una clase llamada AssemblerDll.CodeWriter valida
                            if (typeof(ICodeWriter).IsAssignableFrom(type))
                            {
                                // Si es valida crea como una variable del tipo IcodeWriter y llama a la función write con los parámetros marcados
                                ICodeWriter dllClass = Activator.CreateInstance(type) as ICodeWriter;
                                // The writer receives the live instruction list, not a copy. An
                                // exception thrown inside Write is caught below and reported with
                                // its message.
                                return dllClass.Write(path, extension, Reader.code.codelist, bits, rombits);
                            }
                            else
                            {
                                ReportError("Error - La clase AssemblerDll.CodeWriter dentro CodeWriter.dll no implementa la ICodeWriter");
                            }
                        }
                        else
                        {
                            ReportError("Error - CodeWriter.dll no contiene la clase AssemblerDll.CodeWriter");
                        }
                    }
                }
                catch (BadImageFormatException)
                {
                    ReportError("Error - CodeWriter.dll no es un assembly");
                }
                catch (Exception e)
                {
                    ReportError("Error - CodeWriter.dll: " + e.Message);
                }
            }
            else
            {
                ReportError("Error - Falta CodeWriter.dll");
            }
            // null means no output was produced. The reason has already been passed to
            // ReportError.
            return null;

        }

    }
}
