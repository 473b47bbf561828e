/*
 * Steps through parsed instructions on a background thread, simulating registers A and B, a
 * program counter, a stack pointer and sparse memory. Start may load an IO.dll plugin and hook it
 * to the Input and OutPut events, then calls Clear and starts the thread. Test runs Do on the
 * instruction at PC, paced by TestSpeed, and raises Tick after each step until PC passes the end
 * of the list. RAM and Stack share one address range, and every change is announced through events
 * raised on the worker thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Reflection;
using System.IO;

using static Assembler.Code.Enums;
using Assembler.Code;
using Assembler.Interfaces;

namespace Assembler.Controller
{
    class AssemblyTester : BaseController
    {
        internal IIO IO = null;
        internal LinkedList<Base> codelist;
        internal Thread TestThread;
        /// <summary>
        /// Set from the window's slider and read between steps: 10 runs with no delay, 0 pauses,
        /// and other values sleep 1000 - TestSpeed * 100 ms, so 7 gives 300 ms.
        /// </summary>
        internal double TestSpeed = 0;
        internal int RegA = 0, RegB = 0, Display = 0, Led = 0;
        internal int PC = 0, SP = 0;
        /// <summary>
        /// Condition state from the last arithmetic step; DoLogic reads it, and logic steps leave
        /// it unchanged.
        /// </summary>
        internal int LastResult = 0;
        internal bool LastCo = false;
        internal Dictionary<int, int> RAM;
        internal Dictionary<int, int> Stack;
        /// <summary>
        /// ramsize is the address count 2^rambits, 4096 for 12 bits; max is the word modulus
        /// 2^bits, 65536 for 16 bits, used for wrapping and carries.
        /// </summary>
        int ramsize;
        int max;
        internal int linenumber;
        internal string line;

        internal event Action RAMChange;
        internal event Action StackChange;
        internal event Func<int, int> Input;
        internal event Action<int, int> OutPut;
        internal event Action<bool> Tick;


        public AssemblyTester(int bits, int rambits)
        {
            ramsize = (int)Math.Pow(2, rambits);
            max = (int)Math.Pow(2, bits);
            RAM = new Dictionary<int, int>();
            Stack = new Dictionary<int, int>();
            Clear();
        }

        /// <summary>
        /// Resets the registers, memory and stack and builds a fresh worker thread, because a
        /// Thread can be started only once. SP starts at the top address, ramsize - 1.
        /// </summary>
        internal void Clear()
        {
            RegA = 0;
            RegB = 0;
            Display = 0;
            Led = 0;
            PC = 0;
            SP = ramsize - 1;
            LastResult = 0;

            RAM.Clear();
            Stack.Clear();

            TestThread = new Thread(Test);
            TestThread.IsBackground = true;
        }

        /// <summary>
        /// Detaches the plugin handlers so the next Start does not attach them twice, raises
        /// Tick(true) so the window restores its buttons and disposes the plugin, and then aborts
        /// the worker.
        /// </summary>
        internal void End()
        {
            if (IO != null)
            {
                Input -= IO.Input;
                OutPut -= IO.Output;
            }
            Tick?.Invoke(true);
            TestThread.Abort();
        }

        /// <summary>
        /// A missing or unusable IO.dll is only reported and the run still starts: with no Input
        /// handler FromA.Input reads 0, and Out goes nowhere. Any exception while loading or
        /// creating the plugin is reported as a non-assembly. Clear runs before the thread starts
        /// because it creates that thread.
        /// </summary>
        internal void Start(LinkedList<Base> codelist)
        {
            var dllpath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + @"\IO.dll";
            if (File.Exists(dllpath))
            {
                try
                {
                    var IODll = Assembly.LoadFile(Path.GetFullPath(dllpath));
                    if (IODll != null)
                    {
                        var type = IODll.GetType("AssemblerDll.IO");
                        if (type != null)
                        {
                            if (typeof(IIO).IsAssignableFrom(type))
                            {
                                IO = Activator.CreateInstance(type) as IIO;
                                Input += IO.Input;
                                OutPut += IO.Output;
                            }
                            else
                            {
                                ReportError("Error - La clase AssemblerDll.IO dentro IO.dll no implementa IIO");
                            }
                        }
                        else
                        {
                            ReportError("Error - IO.dll no contiene la clase AssemblerDll.IO");
                        }
                    }
                }
                catch (Exception)
                {
                    ReportError("Error - IO.dll no es un assembly");
                }
            }
            else
            {
                ReportError("Alerta - Falta IO.dll");
            }
            Clear();
            this.codelist = codelist;
            TestThread.Start();
        }

        private void Test()
        {
            while (PC < codelist.Count())
            {
                // At speed 0 the inner loop keeps sleeping 1000 ms at a time until the slider
                // moves. A fractional speed such as 2.5 gives a 750 ms sleep.
                if (TestSpeed != 10)
                {
                    do
                    {
                        Thread.Sleep((int)(1000 - TestSpeed * 100));
                    } while (TestSpeed == 0);
                }
                Do(codelist.ElementAt(PC));
                Tick?.Invoke(false);
            }
            ReportError("Alerta - Test terminado ya que PC > " + (codelist.Count() - 1));
            End();
        }

        /// <summary>
        /// The first write to an address adds it and raises an alert if the stack already holds
        /// that address or if it lies past ramsize - 1; the value is stored either way. Rewrites
        /// skip both checks.
        /// </summary>
        private void WriteRAM(int address, int value)
        {
            if (!RAM.ContainsKey(address))
            {
                RAM.Add(address, value);
                if (Stack.ContainsKey(address))
                {
                    ReportError("Línea [" + linenumber.ToString(new string('0', 4)) + "] Alerta - Ejecución: [ " + line + " ] Superpocición de RAM a Stack.");
                }
                if (address > ramsize - 1)
                {
                    ReportError("Línea [" + linenumber.ToString(new string('0', 4)) + "] Alerta - Ejecución: [ " + line + " ] Address supera la RAM.");
                }
            }
            else
            {
                RAM[address] = value;
            }
            RAMChange?.Invoke();
        }

        /// <summary>
        /// Writes at the current SP. A new slot gets an alert if RAM already holds that address,
        /// and another when it is address 0, the point where SP would wrap to the top.
        /// </summary>
        private void WriteStack(int value)
        {
            if (!Stack.ContainsKey(SP))
            {
                if (RAM.ContainsKey(SP))
                {
                    ReportError("Línea [" + linenumber.ToString(new string('0', 4)) + "] Alerta - Ejecución: [ " + line + " ] Superpocición del Stack a RAM.");
                }
                Stack.Add(SP, value);
                if (SP == 0)
                {
                    ReportError("Línea [" + linenumber.ToString(new string('0', 4)) + "] Alerta - Ejecución: [ " + line + " ] SP Completó la RAM.");
                }
            }
            else
            {
                Stack[SP] = value;
            }
            StackChange?.Invoke();
        }

        /// <summary>
        /// Reading an address never written creates it with 0 and raises an alert, but raises no
        /// RAMChange.
        /// </summary>
        private int ReadRAM(int address)
        {
            if (!RAM.ContainsKey(address))
            {
                RAM.Add(address, 0);
                ReportError("Línea [" + linenumber.ToString(new string('0', 4)) + "] Alerta - Ejecución: [ " + line + " ] Lectura de una dirección virgen.");
            }
            return RAM[address];
        }

        private int ReadStack()
        {
            if (!Stack.ContainsKey(SP))
            {
                Stack.Add(SP, 0);
            }
            return Stack[SP];
        }

        /// <summary>
        /// The line details are stored first so that alerts raised during the step name this
        /// instruction. SP moves only after the instruction runs, so MemSP access, a Call push or a
        /// Ret read uses the SP from before the move.
        /// </summary>
        internal void Do(Base code)
        {
            linenumber = code.linenumber;
            line = code.line;
            if (code is Arithmetic)
            {
                DoArithmetic(code as Arithmetic);
            }
            else if (code is Logic)
            {
                DoLogic(code as Logic);
            }
            switch (code.sp)
            {
                case Enums.SP.Up:
                    // Both directions wrap: with ramsize 4096, Up from 4095 gives 0 and Down from
                    // 0 gives 4095.
                    SP = SP == ramsize - 1 ? 0 : SP + 1;
                    break;
                case Enums.SP.Down:
                    SP = SP == 0 ? ramsize - 1 : SP - 1;
                    break;
            }
        }

        internal void DoArithmetic(Arithmetic code)
        {
            int result = 0, froma = 0, fromb = 0;
            switch (code.froma)
            {
                case FromA.A:
                    froma = RegA;
                    break;
                case FromA.Cero:
                    froma = 0;
                    break;
                case FromA.One:
                    froma = 1;
                    break;
                case FromA.Input:
                    // With no handler attached, froma stays 0; otherwise the literal is passed to
                    // the handler, and its return value becomes the operand.
                    if (Input != null)
                    {
                        froma = Input(code.literal);
                    }
                    break;
            }

            switch (code.fromb)
            {
                case FromB.B:
                    fromb = RegB;
                    break;
                case FromB.Cero:
                    fromb = 0;
                    break;
                case FromB.Lit:
                    fromb = code.literal;
                    break;
                case FromB.Mem:
                    fromb = ReadRAM(code.literal);
                    break;
                case FromB.MemB:
                    fromb = ReadRAM(RegB);
                    break;
                case FromB.MemSP:
                    fromb = ReadStack();
                    break;
            }

            LastCo = false;
            switch (code.operation)
            {
                case Operation.Sum:
                    result = froma + fromb;
                    // 0xFFFF + 1 = 65536 sets carry and stores 0.
                    LastCo = result >= max;
                    break;
                case Operation.Sub:
                    result = froma - fromb;
                    // The carry means no borrow: 5 - 3 sets it and 3 - 5 clears it.
                    LastCo = result >= 0;
                    break;
                case Operation.And:
                    result = froma & fromb;
                    break;
                case Operation.Or:
                    result = froma | fromb;
                    break;
                case Operation.Xor:
                    result = froma ^ fromb;
                    break;
                case Operation.Not:
                    // The inverted value is taken as unsigned modulo max, so with max 65536 an
                    // operand of 0 becomes 65535.
                    result = (int)((uint)~froma % max);
                    break;
                case Operation.ShiftR:
                    LastCo = froma % 2 > 0;
                    result = froma >> 1;
                    break;
                case Operation.ShiftL:
                    // The carry is the top word bit: 0x8001 / 32768 = 1 sets it, and 0x8001 << 1 =
                    // 0x10002 later wraps to 2.
                    LastCo = (froma / (max / 2)) > 0;
                    result = froma << 1;
                    break;
            }
            // Adding max before the modulo wraps both ways: 65535 + 2 = 65537 becomes 1.
            int res = (result + max) % max;
            switch (code.objetive)
            {
                case Objetive.A:
                    RegA = res;
                    break;
                case Objetive.B:
                    RegB = res;
                    break;
                case Objetive.Mem:
                    WriteRAM(code.literal, res);
                    break;
                case Objetive.MemB:
                    WriteRAM(RegB, res);
                    break;
                case Objetive.MemSP:
                    WriteStack(res);
                    break;
                case Objetive.Out:
                    // Out stores no result; it passes register A and the B operand to the OutPut
                    // handlers.
                    OutPut?.Invoke(RegA, fromb);
                    break;
                case Objetive.None:
                    break;
            }
            // A negative result is kept unwrapped so jumps can see its sign: 3 - 5 stores 65534
            // but LastResult is -2, so Lower is taken. A carry out keeps the stored word:
            // 0xFFFF + 1 stores 0, so Equal is taken.
            LastResult = result >= max ? res : result;
            PC++;
        }

        /// <summary>
        /// PC is incremented first, so a Call at 10 pushes 11, and the push happens whether or not
        /// the condition holds. Jump.None is always taken. A taken Ret loads PC from the stack slot
        /// at SP, and the other types load the literal; otherwise execution continues at the next
        /// instruction.
        /// </summary>
        internal void DoLogic(Logic code)
        {
            PC++;
            if (code.type == LogicType.Call)
            {
                WriteStack(PC);
            }
            bool test = false;
            switch (code.jump)
            {
                case Jump.None:
                    test = true;
                    break;
                case Jump.Equal:
                    if (LastResult == 0)
                    {
                        test = true;
                    }
                    break;
                case Jump.NotEqual:
                    if (LastResult != 0)
                    {
                        test = true;
                    }
                    break;
                case Jump.Greater:
                    if (LastResult > 0)
                    {
                        test = true;
                    }
                    break;
                case Jump.GreaterEqual:
                    if (LastResult >= 0)
                    {
                        test = true;
                    }
                    break;
                case Jump.Lower:
                    if (LastResult < 0)
                    {
                        test = true;
                    }
                    break;
                case Jump.LowerEqual:
                    if (LastResult <= 0)
                    {
                        test = true;
                    }
                    break;
                case Jump.OnCarryOut:
                    if (LastCo)
                    {
                        test = true;
                    }
                    break;
            }
            if (test)
            {
                if (code.type == LogicType.Ret)
                {
                    PC = ReadStack();
                }
                else
                {
                    PC = code.literal;
                }

            }
        }
    }
}
