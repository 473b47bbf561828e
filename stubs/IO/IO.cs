using Assembler.Interfaces;
using System.Collections.Generic;

// Sustituto del dispositivo de entrada/salida: IO.dll real maneja un aparato que aquí no existe.
// Cada puerto guarda el último valor que se le ha sacado, y una entrada lo devuelve (0 si no hay).
namespace AssemblerDll
{
    public class IO : IIO
    {
        private Dictionary<int, int> ports = new Dictionary<int, int>();

        public void Output(int value, int port)
        {
            ports[port] = value;
        }

        public int Input(int port)
        {
            int value;
            return ports.TryGetValue(port, out value) ? value : 0;
        }

        public void Dispose()
        {
            ports.Clear();
        }
    }
}
