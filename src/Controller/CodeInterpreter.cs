using Assembler.Code;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
namespace Assembler.Controller
{
    // Analiza las líneas que lee el AssemblyReader
    internal class CodeInterpreter : BaseController
    {
        // Es un entero con el número de cada línea para incluirlo al mensaje de cada error
        internal int linenumber;

        // Memoría ROM y RAM
        internal int romaddress = 0;
        internal int ramaddress = 0;

        // Interpretador de los números escritos en binario (101010b), hexadecimal (0AB0h) y decimal
        NumberInterpreter num = new NumberInterpreter();

        // Diccionarios que almacenan las asociaciones entre labes y lineas ROM (labdic) y entre label y la línea a la que se refiere (vardic)
        // El vardic explica que las variables están tanto en RAM como en ROM
        internal Dictionary<string, int> vardic = new Dictionary<string, int>();
        internal Dictionary<string, int> labdic = new Dictionary<string, int>();

        // Es una lista que almacena las instrucciones que después va a escribir la dll
        internal LinkedList<Base> codelist = new LinkedList<Base>();

        // Lista dde strings que almacena las etiquetas que han aparecido en etiquetas anteriores y todavía hay alguna línea a la que apuntar
        // Es para extraer del código en una función o for etc
        internal LinkedList<string> nextlabels = new LinkedList<string>();

        #region regex
        // Regex usadas para analizar las líneas
        Regex rxlabel = new Regex(@"(\w+)", RegexOptions.Compiled);
        Regex rxliteral = new Regex(@"^([0-9]+d|[0-9a-fA-F]+h|[0-1]+b|'[\x20-\x7E]'|[0-9]+)$", RegexOptions.Compiled);
        Regex rxsingle = new Regex(@"^(\(?(\w+|'[\x20 -\x7E]')\)?)$", RegexOptions.Compiled);
        Regex rxdual = new Regex(@"^(\(?(\w+|'[\x20 -\x7E]')\)?),(\(?(\w+|'[\x20 -\x7E]')\)?)$", RegexOptions.Compiled);
        Regex rxparentesis = new Regex(@"^\((\w+|'[\x20 -\x7E]')\)$", RegexOptions.Compiled);

        // Al final todos los valores de las variables y labels quedan pendientes, esta Regex busca literales 
        // La lista la va recorriendo y donde vea un valor parecido a literal lo sustituye por el valor de la variable o label que necesite
        Regex rxliteralremplace = new Regex(@"([0-9]+d|[0-9a-fA-F]+h|[0-1]+b|'[\x20-\x7E]'|[0-9]+)", RegexOptions.Compiled);
        
        //Regex para sustituir los lables en limea de tipo JMP Loop|Goto Loop|Call Loop
        Regex rxlogiclableremplace = new Regex(@" (\w+)$", RegexOptions.Compiled);
 
        // Son regex para sustituir los puntos de memorua en las operaciones aritméticas
        Regex rxarithmeticlabelremplace1 = new Regex(@" (\(|)?(\w+)(\)|)(,[A-B])?$", RegexOptions.Compiled);
        Regex rxarithmeticlabelremplace2 = new Regex(@" ([A-B],)(\(|)?(\w+)(\)|)?$", RegexOptions.Compiled);

        #endregion

        #region codes



        // Es la función mas importante, mediante esta función se pasan las nuevas líneas a la lista de códigos y decide las los labels sobre
        // en qué línea se aplican, además aceptan casos en los que haya varios seguidos y solo añadiría la última
        // Añade la instruccion, el label en caso de que el anterior lo necesite, y decide el número de rom, para añadirlo a los diccionarios de labels
        void AddInstrucction(Base code)
        {
            // A null instruction adds nothing and leaves pending labels waiting for the next real
            // instruction.
            if (code == null)
                return;

            // Labels read since the last instruction all point at this one, so several labels in a
            // row share one ROM address. Dictionary.Add throws if a label name is already present.
            if (nextlabels.Count > 0)
            {
                foreach (string next in nextlabels)
                {
                    labdic.Add(next, romaddress);
                }
                nextlabels.Clear();
            }

            // The source line number is stored so that errors found later, when addresses are
            // filled in, can still name the line.
            code.linenumber = linenumber;

            codelist.AddLast(code);
            // ROM addresses are simply list positions: the Nth instruction added has address N-1.
            romaddress++;
        }

        /// <summary>
        /// A labelled variable maps its name to the RAM address it will be stored at. A repeated
        /// name is reported, but its data code is still emitted.
        /// </summary>
        internal void AddVar(string value, string label = null)
        {  
            // En el diccionario guarda el label y la posición RAM
            if (label != null)
            {
                if (!vardic.ContainsKey(label))
                {
                    vardic.Add(label, ramaddress);
                }
                else
                {
                    ReportError("Línea [" + linenumber.ToString(new string('0', 4)) + "] Error - Sintaxis: [ " + label + " ] Variable ya existe.");
                }
            }


            // Una variable escribe un código de data es decir:

            // B = valor
            // [ramaddress++] = B

            AddDataCode(value);
        }
        
        // Los códigos de data acaban en una act de sacar el valor a la ram, por eso solo necesita el valor del código data
        // Pueden ser literales u operaciones
        void AddDataCode(string value)
        {
            // Introduce el valor en B
            GetCode("MOV", "B," + value);

            // Saca el valor de B al ram y aumentar el número de dirección de la variable
            GetCode("MOV", "(" + ramaddress + "),B");
            // Each variable takes one RAM cell and two ROM instructions. The first variable, with
            // value 5, becomes "MOV B,5" then "MOV (0),B", and the next variable goes to RAM 1.
            ramaddress++;
        }

        // Mediante esta función se decide qué código del método se va a usar
        internal void GetCode(string code, string args)
        {
            // Guarda la línea que teóricamente se va a añadir para compararla después
            int rom = romaddress;

            // Mediante un switch se decide el tipo de código con el que se trabaja,
            // y se usan las respectivas funciones para añadir el validar que le llega
            switch (code)
            {
                // Unknown mnemonics match no case and add nothing, so the check after the switch
                // reports them.
                case "MOV":
                    MovCode(args);
                    break;
                case "ADD":
                    AddCode(args, Code.Enums.Operation.Sum);
                    break;
                case "SUB":
                    AddCode(args, Code.Enums.Operation.Sub);
                    break;
                case "AND":
                    AddCode(args, Code.Enums.Operation.And);
                    break;
                case "OR":
                    AddCode(args, Code.Enums.Operation.Or);
                    break;
                case "NOT":
                    NotCode(args, Code.Enums.Operation.Not);
                    break;
                case "XOR":
                    AddCode(args, Code.Enums.Operation.Xor);
                    break;
                case "SHL":
                    NotCode(args, Code.Enums.Operation.ShiftL);
                    break;
                case "SHR":
                    NotCode(args, Code.Enums.Operation.ShiftR);
                    break;
                case "INC":
                    IncCode(args);
                    break;
                case "DEC":
                    DecCode(args);
                    break;
                case "CMP":
                    CmpCode(args);
                    break;
                case "JMP":
                    JumpCode(args, Code.Enums.Jump.None);
                    break;
                case "JEQ":
                    JumpCode(args, Code.Enums.Jump.Equal);
                    break;
                case "JNE":
                    JumpCode(args, Code.Enums.Jump.NotEqual);
                    break;
                case "JGT":
                    JumpCode(args, Code.Enums.Jump.Greater);
                    break;
                case "JGE":
                    JumpCode(args, Code.Enums.Jump.GreaterEqual);
                    break;
                case "JLT":
                    JumpCode(args, Code.Enums.Jump.Lower);
                    break;
                case "JLE":
                    JumpCode(args, Code.Enums.Jump.LowerEqual);
                    break;
                case "JCR":
                    JumpCode(args, Code.Enums.Jump.OnCarryOut);
                    break;
                case "CALL":
                    CallCode(args);
                    break;
                case "RET":
                    RetCode();
                    break;
                case "NOP":
                    NopCode();
                    break;
                case "PUSH":
                    PushCode(args);
                    break;
                case "POP":
                    PopCode(args);
                    break;
                case "IN":
                    InCode(args);
                    break;
                case "OUT":
                    OutCode(args);
                    break;
            }

            // Si las rom son diferentess eso significa que se ha indentificado el código
            if (romaddress > rom)
            {
                // Se actualiza el campo línea para la actividad debug

                codelist.ElementAt(romaddress - 1).line = code + " " + args;
            }
            else
            {
                // The handlers return silently on bad operands. This message is the only error a
                // malformed instruction produces.
                ReportError("Línea [" + linenumber.ToString(new string('0', 4)) + "] Error - Comprensión: [ " + code + " " + args + " ] No parece válido.");
            }
        }

        void MovCode(string args)
        {
            // Groups 1 and 3 of rxdual hold the whole operands, parentheses included, for example
            // "(x)" and "B".
            if (rxdual.IsMatch(args))
            {

                Match m = null;
                // Crea un arithmetic con todos los campos vacios
                Arithmetic c = new Arithmetic();

                m = rxdual.Match(args);
                // Primer parámetro
                switch (m.Groups[1].Value)
                {
                    case "A":
                        c.objetive = Code.Enums.Objetive.A;
                        break;
                    case "B":
                        c.objetive = Code.Enums.Objetive.B;
                        break;
                    // "(B)" means memory addressed by register B. Any other parenthesised operand
                    // is a fixed address, given as a literal or as a variable name resolved at the
                    // end.
                    case "(B)":
                        c.objetive = Code.Enums.Objetive.MemB;
                        break;
                    default:
                        if (rxparentesis.IsMatch(m.Groups[1].Value))
                        {
                            c.objetive = Code.Enums.Objetive.Mem;
                            Match m2 = rxparentesis.Match(m.Groups[1].Value);
                            if (rxliteral.IsMatch(m2.Groups[1].Value))
                            {
                                c.literal = num.getDec(m2.Groups[1].Value);
                            }
                            else
                            {
                                c.label = m2.Groups[1].Value;
                            }
                        }
                        else
                        {
                            // A destination that is neither a register nor a memory reference adds
                            // no instruction.
                            return;
                        }
                        break;
                }
                // Segundo parámetro
                switch (m.Groups[3].Value)
                {
                    case "A":
                        // Copying from A or from B is done by zeroing the other ALU input, so the
                        // result equals the source register.
                        c.fromb = Code.Enums.FromB.Cero;
                        break;
                    case "B":
                        c.froma = Code.Enums.FromA.Cero;
                        break;
                    case "(B)":
                        c.froma = Code.Enums.FromA.Cero;
                        c.fromb = Code.Enums.FromB.MemB;
                        break;
                    default:

                        if (rxparentesis.IsMatch(m.Groups[3].Value))
                        {
                            c.froma = Code.Enums.FromA.Cero;
                            c.fromb = Code.Enums.FromB.Mem;
                            Match m2 = rxparentesis.Match(m.Groups[3].Value);
                            if (rxliteral.IsMatch(m2.Groups[1].Value))
                            {
                                c.literal = num.getDec(m2.Groups[1].Value);
                            }
                            else
                            {
                                c.label = m2.Groups[1].Value;
                            }
                        }
                        else
                        {
                            if (rxliteral.IsMatch(m.Groups[3].Value))
                            {
                                c.fromb = Code.Enums.FromB.Lit;
                                c.froma = Code.Enums.FromA.Cero;
                                c.literal = num.getDec(m.Groups[3].Value);
                            }
                            else
                            {
                                // A bare name on the right is loaded as an immediate. The
                                // variable's RAM address is filled in at the end, so "MOV B,x"
                                // loads the address of x, not its contents.
                                c.fromb = Code.Enums.FromB.Lit;
                                c.froma = Code.Enums.FromA.Cero;
                                c.label = m.Groups[3].Value;
                            }
                        }
                        break;
                }
                // Comprueba que no intenten guardar en la rom
                if (c.objetive == Code.Enums.Objetive.Mem || c.objetive == Code.Enums.Objetive.MemB)
                {
                    // Memory-to-memory moves are rejected, since one instruction can address only
                    // one memory location.
                    if (c.fromb == Code.Enums.FromB.MemB || c.fromb == Code.Enums.FromB.Mem)
                    {
                        return;
                    }
                }
                // Comprueba que no intenten guardar en la rom
                if (c.objetive == Code.Enums.Objetive.Mem && c.fromb == Code.Enums.FromB.Lit)
                {
                    // A literal cannot be stored directly into a fixed address, because the
                    // literal field already holds that address.
                    return;
                }
                // Añade la instruccion, el label en caso de que el anterior lo necesite, y decide el número de rom, para añadirlo
                // a los diccionarios de labels
                AddInstrucction(c);
            }
        }

        // Funcione para sumar y operaciones binarias
        void AddCode(string args, Code.Enums.Operation operation)
        {
            if (rxparentesis.IsMatch(args) || rxdual.IsMatch(args))
            {
                // Objeto donde se guarda lo que hay dentro del paréntesis o la primera parte del argumento
                Match m = null;
                // Crea un arithmetic con todos los campos vacios
                Arithmetic a = new Arithmetic();

                // Además de algunos elementos se diferencia de la anterior, que directamente los casos aceptados son sumar
                // al buffer
                if (rxsingle.IsMatch(args))
                {
                    // The single-operand form is treated as a memory destination, so a value is
                    // combined with the parenthesised address.
                    m = rxparentesis.Match(args);
                    a.objetive = Code.Enums.Objetive.Mem;
                    if (rxliteral.IsMatch(m.Groups[1].Value))
                    {
                        a.literal = num.getDec(m.Groups[1].Value);
                    }
                    else
                    {
                        a.label = m.Groups[1].Value;
                    }

                }
                else if (rxdual.IsMatch(args))
                {
                    m = rxdual.Match(args);
                    // Primer parámetro
                    switch (m.Groups[1].Value)
                    {
                        case "A":
                            a.objetive = Code.Enums.Objetive.A;
                            break;
                        case "B":
                            a.objetive = Code.Enums.Objetive.B;
                            break;
                        default:
                            // Only registers A and B may be the destination of a two-operand
                            // operation.
                            return;
                    }
                    // Segundo parámetro
                    switch (m.Groups[3].Value)
                    {
                        case "A":
                        case "B":
                            // With a register source, the default input fields are left as they
                            // are.
                            break;
                        case "(B)":
                            a.fromb = Code.Enums.FromB.MemB;
                            break;
                        default:
                            if (rxparentesis.IsMatch(m.Groups[3].Value))
                            {
                                a.fromb = Code.Enums.FromB.Mem;
                                Match m2 = rxparentesis.Match(m.Groups[3].Value);
                                if (rxliteral.IsMatch(m2.Groups[1].Value))
                                {
                                    a.literal = num.getDec(m2.Groups[1].Value);
                                }
                                else
                                {
                                    a.label = m2.Groups[1].Value;
                                }
                            }
                            else
                            {
                                if (rxliteral.IsMatch(m.Groups[3].Value))
                                {
                                    a.fromb = Code.Enums.FromB.Lit;
                                    a.literal = num.getDec(m.Groups[3].Value);
                                }
                                else
                                {
                                    a.fromb = Code.Enums.FromB.Lit;
                                    a.label = m.Groups[3].Value;
                                }
                            }
                            break;
                    }
                    
                }
                // En este caso añade la operación determinada en el método, que es sumar o añadir al buffer
                a.operation = operation;
                // Añade la instruccion, el label en caso de que el anterior lo necesite, y decide el número de rom, para añadirlo
                // a los diccionarios de labels
                AddInstrucction(a);
            }
        }

        void NotCode(string args, Code.Enums.Operation operation)
        {
            if (rxsingle.IsMatch(args) || rxdual.IsMatch(args))
            {
                // Crea un arithmetic con todos los campos vacios
                Arithmetic a = new Arithmetic();
                // En este caso el primer parámetro es siempre el que se modifica, no puede ser una dirección ROM
                // Solo puede ser del buffer o de la rom
                if (rxsingle.IsMatch(args))
                {
                    // The single form accepts registers as well as memory. For example, "NOT A"
                    // changes A in place.
                    switch (args)
                    {
                        case "A":
                            a.objetive = Code.Enums.Objetive.A;
                            break;
                        case "B":
                            a.objetive = Code.Enums.Objetive.B;
                            break;
                        case "(B)":
                            a.objetive = Code.Enums.Objetive.MemB;
                            break;
                        default:
                            if (rxparentesis.IsMatch(args))
                            {
                                a.objetive = Code.Enums.Objetive.Mem;
                                Match m1 = rxparentesis.Match(args);
                                if (rxliteral.IsMatch(m1.Groups[1].Value))
                                {
                                    a.literal = num.getDec(m1.Groups[1].Value);
                                }
                                else
                                {
                                    a.label = m1.Groups[1].Value;
                                }
                            }
                            else
                            {
                                return;
                            }
                            break;
                    }
                }
                else if (rxdual.IsMatch(args))
                {
                    // In the two-operand form the destination may be B or memory, but never A, and
                    // the source must be A.
                    Match m = rxdual.Match(args);
                    switch (m.Groups[1].Value)
                    {
                        case "B":
                            a.objetive = Code.Enums.Objetive.B;
                            break;
                        case "(B)":
                            a.objetive = Code.Enums.Objetive.MemB;
                            break;
                        default:
                            if (rxparentesis.IsMatch(m.Groups[1].Value))
                            {
                                a.objetive = Code.Enums.Objetive.Mem;
                                Match m2 = rxparentesis.Match(m.Groups[1].Value);
                                if (rxliteral.IsMatch(m2.Groups[1].Value))
                                {
                                    a.literal = num.getDec(m2.Groups[1].Value);
                                }
                                else
                                {
                                    a.label = m2.Groups[1].Value;
                                }
                            }
                            else
                            {
                                return;
                            }
                            break;
                    }
                    // El segundo parámetro solo puede ser A
                    switch (m.Groups[3].Value)
                    {
                        case "A":
                            break;
                        default:
                            return;
                    }
                }
                // En este caso añade la operación determinada en el método, que es NOT o desplazamientos (shifts)
                a.operation = operation;
                 // Añade la instruccion, el label en caso de que el anterior lo necesite, y decide el número de rom, para añadirlo
                 // a los diccionarios de labels
                AddInstrucction(a);
            }
        }
        void IncCode(string args)
        {
            // Esta función identifica el código de incrementar
            if (rxsingle.IsMatch(args))
            {
                Match m = null;
                Arithmetic a = new Arithmetic();

                // El segundo elemento siempre es 1, además son todas las opciones que acepta el incremento
                switch (args)
                {
                    // Incrementing A adds the literal 1 through the B input. The other forms take
                    // 1 from the A input, keeping B's input for the value being incremented.
                    case "A":
                        a.objetive = Code.Enums.Objetive.A;
                        a.fromb = Code.Enums.FromB.Lit;
                        a.literal = 1;
                        break;
                    case "B":
                        a.objetive = Code.Enums.Objetive.B;
                        a.froma = Code.Enums.FromA.One;
                        break;
                    case "(B)":
                        a.objetive = Code.Enums.Objetive.MemB;
                        a.fromb = Code.Enums.FromB.MemB;
                        a.froma = Code.Enums.FromA.One;
                        break;
                    default:
                        if (rxparentesis.IsMatch(args))
                        {
                            a.objetive = Code.Enums.Objetive.Mem;
                            a.fromb = Code.Enums.FromB.Mem;
                            a.froma = Code.Enums.FromA.One;
                            m = rxparentesis.Match(args);
                            if (rxliteral.IsMatch(m.Groups[1].Value))
                            {
                                a.literal = num.getDec(m.Groups[1].Value);
                            }
                            else
                            {
                                a.label = m.Groups[1].Value;
                            }
                        }
                        else
                        {
                            return;
                        }
                        break;
                }
                // Añade la instruccion, el label en caso de que el anterior lo necesite, y decide el número de rom, para añadirlo
                // a los diccionarios de labels
                AddInstrucction(a);
            }
        }
        void DecCode(string args)
        {
            // Esta función identifica el código de decrementar
            if (rxsingle.IsMatch(args))
            {
                Arithmetic a = new Arithmetic();

                // El segundo elemento siempre es 1, además es la única opción que acepta
                if (args == "A")
                {
                    a.objetive = Code.Enums.Objetive.A;
                    a.fromb = Code.Enums.FromB.Lit;
                    a.operation = Code.Enums.Operation.Sub;
                    a.literal = 1;
                }
                else
                {
                    return;
                }

                // Añade la instruccion, el label en caso de que el anterior lo necesite, y decide el número de rom, para añadirlo
                // a los diccionarios de labels
                AddInstrucction(a);
            }
        }
        void CmpCode(string args)
        {
            // Esta función identifica el código de comparar nada más que incluye alguna operación de restar
            if (rxdual.IsMatch(args))
            {

                Match m = null;
                // Crea un arithmetic con todos los campos vacios
                Arithmetic a = new Arithmetic();

                m = rxdual.Match(args);

                // CMP is a subtraction whose result only sets flags, so its first operand must be
                // A.
                switch (m.Groups[1].Value)
                {
                    // El primer parámetro siempre es A
                    case "A":
                        break;
                    default:
                        return;
                }
                // El parámetro segundo ya puede ser más variable, igual que en MOV
                switch (m.Groups[3].Value)
                {
                    case "A":
                        // "CMP A,A" is rejected.
                        return;
                    case "B":
                        break;
                    case "(B)":
                        a.fromb = Code.Enums.FromB.MemB;
                        break;
                    default:

                        if (rxparentesis.IsMatch(m.Groups[3].Value))
                        {
                            a.fromb = Code.Enums.FromB.Mem;
                            Match m2 = rxparentesis.Match(m.Groups[3].Value);
                            if (rxliteral.IsMatch(m2.Groups[1].Value))
                            {
                                a.literal = num.getDec(m2.Groups[1].Value);
                            }
                            else
                            {
                                a.label = m2.Groups[1].Value;
                            }
                        }
                        else
                        {
                            if (rxliteral.IsMatch(m.Groups[3].Value))
                            {
                                a.fromb = Code.Enums.FromB.Lit;
                                a.literal = num.getDec(m.Groups[3].Value);
                            }
                            else
                            {
                                // Unlike MOV, a bare name is not accepted as the second operand
                                // here. Only literals, registers or memory operands are allowed.
                                return;
                            }
                        }
                        break;

                }
                // Y añade la operación del resta
                a.operation = Code.Enums.Operation.Sub;
                // Añade la instruccion, el label en caso de que el anterior lo necesite, y decide el número de rom, para añadirlo
                // a los diccionarios de labels
                AddInstrucction(a);
            }
        }
        void JumpCode(string args, Code.Enums.Jump comparizon)
        {
            // Esta función identifica los códigos de salto condicional
            if (rxlabel.IsMatch(args) || rxliteral.IsMatch(args))
            {
                // Crea un logic con todos los campos vacios
                Logic l = new Logic();

                // A numeric target is used as the ROM address as is, with no lookup.
                if (rxliteral.IsMatch(args))
                {
                    // Es posible que se ponga un numero directamente
                    l.literal = num.getDec(args);
                }
                else
                {
                    // en este caso añade una label que va a la lógica de decidir en la que se identifican los labels
                    l.label = args;
                }
                // Le añade el tipo de salto
                l.jump = comparizon;
                // Lo añade a la lista
                AddInstrucction(l);
            }
        }
        void CallCode(string args)
        {
            // Esta función identifica los códigos de hacer una función
            if (rxlabel.IsMatch(args) || rxliteral.IsMatch(args))
            {
                // Crea un logic con todos los campos vacios
                Logic l = new Logic();
                // Le infica que es una llamada a función
                l.type = Code.Enums.LogicType.Call;
                // En este caso también tendría que incrementar el SP
                l.sp = Code.Enums.SP.Down;

                if (rxliteral.IsMatch(args))
                {
                    // Es posible que se ponga un numero directamente
                    l.literal = num.getDec(args);
                }
                else
                {
                    // en este caso añade una label que va a la lógica de decidir en la que se identifican los labels
                    l.label = args;
                }
                AddInstrucction(l);
            }
        }
        void RetCode()
        {
            // Esta función identifica el código de Resturn
            // Tiene el fallo de que si se quiere hacer un return por un label no se encontraría bien el código,
            // pero como no es una instrucción que esté en Visual Assembler no hay que arreglarlo.

            // Crea un logic con todos los campos vacios
            Logic l = new Logic();
            // Le indica que instrucción es
            l.type = Code.Enums.LogicType.Ret;
            // Añade el código de SP ++ antes de la instrucción
            SPCode(false);
            // Lo añade a la lista
            AddInstrucction(l);
        }
        void NopCode()
        {
            // Esta función identifica el código de NOP,
            // este código es un desplazamiento nulo, no hace nada
            // Crea un Arithmetic con todos los campos vacios
            Arithmetic a = new Arithmetic();
            // Lo añade a la lista
            AddInstrucction(a);
        }
        void PushCode(string args)
        {
            // Esta función identifica el código de PUSH
            if (rxsingle.IsMatch(args))
            {
                // En vad de referirse a ROM o RAM se refiere a la memoria de la Pila que se indica mediante SP

                // Crea un Arithmetico con todos los campos vacios

                Arithmetic a = new Arithmetic();
                // Instrucciones en las que en el primer término es la Memoria del buffer y del SP, en el segundo término se coloca
                // lo que queramos meter en la pila, en este caso A o B
                a.objetive = Code.Enums.Objetive.MemSP;
                // Pushing writes to the stack and moves SP down in the same instruction, so PUSH
                // takes one ROM cell.
                a.sp = Code.Enums.SP.Down;
                switch (args)
                {
                    case "A":
                        a.fromb = Code.Enums.FromB.Cero;
                        break;
                    case "B":
                        a.froma = Code.Enums.FromA.Cero;
                        break;
                    default :
                        return;
                }
                // Lo añade a la lista

                AddInstrucction(a);
            }
        }
        void PopCode(string args)
        {
            // Esta función identifica el código de POP
            if (rxsingle.IsMatch(args))
            {
                // En vad de referirse a ROM o RAM se refiere a la memoria de la Pila que se indica mediante SP

                // Crea un Arithmetico con todos los campos vacios

                Arithmetic a = new Arithmetic();
                // Instrucciones en las que en el primer término es el Registro del buffer en el segundo término es el SP (Memoria de Pila)
                a.froma = Code.Enums.FromA.Cero;
                // POP reads from the stack after a separate SP increment, so, like RET, it takes
                // two ROM cells, and pending labels attach to the increment.
                a.fromb = Code.Enums.FromB.MemSP;
                // En el segundo caso el registro A o B donde se añade
                switch (args)
                {
                    case "A":
                        a.objetive = Code.Enums.Objetive.A;
                        break;
                    case "B":
                        a.objetive = Code.Enums.Objetive.B;
                        break;
                    default:
                        return;
                }
                // Añade el SP
                SPCode(false);
                // Lo añade a la lista
                AddInstrucction(a);
            }
        }
        
        void InCode(string args)
        {
            // Esta función identifica el código de Entradas
            if (rxdual.IsMatch(args))
            {
                // Crea un Arithmetico con todos los campos vacios
                Arithmetic a = new Arithmetic();

                Match m = rxdual.Match(args);
                // En este caso siempre ocurre que el valor de A que es la entrada
                a.froma = Code.Enums.FromA.Input;
                // The input value comes through A with B's input zeroed. The second operand is the
                // port number, so memory operands are rejected.
                a.fromb = Code.Enums.FromB.Cero;

                switch (m.Groups[1].Value)
                {
                    // Segundo parámetro puede ser el buffer o la política de sentido único de la ROM es decir ninguna dirección
                    case "A":
                        a.objetive = Code.Enums.Objetive.A;
                        break;
                    case "B":
                        a.objetive = Code.Enums.Objetive.B;
                        break;
                    case "(B)":
                        a.objetive = Code.Enums.Objetive.MemB;
                        break;
                    default:
                        return;
                }
                switch (m.Groups[3].Value)
                {
                    case "A":
                    case "B":
                    case "(B)":
                        return;
                    default:
                        if (rxparentesis.IsMatch(m.Groups[3].Value))
                        {
                            return;
                        }
                        else
                        {
                            if (rxliteral.IsMatch(m.Groups[3].Value))
                            {
                                a.literal = num.getDec(m.Groups[3].Value);
                            }
                            else
                            {
                                // A bare name here is kept as a label and later looked up among
                                // variables, which gives its RAM address as the port.
                                a.label = m.Groups[3].Value;
                            }
                        }
                        break;
                }
                // Lo añade a la lista
                AddInstrucction(a);
            }
        }
        void OutCode(string args)
        {
            // Esta función identifica el código de Salidas
            if (rxdual.IsMatch(args))
            {
                // Crea un Arithmetico con todos los campos vacios
                Arithmetic a = new Arithmetic();

                Match m = rxdual.Match(args);
                //En este caso siempre ocurre que la variable que puede variar es la salida
                a.objetive = Code.Enums.Objetive.Out;

                switch (m.Groups[1].Value)
                {
                    // El segundo parámetro que solo puede ser el buffer A
                    case "A":
                        // The value sent out comes from A. The second operand supplies the port,
                        // as a register, memory, a literal or a variable address.
                        a.froma = Code.Enums.FromA.A;
                        break;
                    default:
                        return;
                }
                switch (m.Groups[3].Value)
                {
                    case "A":
                        return;
                    case "B":
                        break;
                    case "(B)":
                        a.fromb = Code.Enums.FromB.MemB;
                        break;
                    default:

                        if (rxparentesis.IsMatch(m.Groups[3].Value))
                        {
                            a.fromb = Code.Enums.FromB.Mem;
                            Match m2 = rxparentesis.Match(m.Groups[3].Value);
                            if (rxliteral.IsMatch(m2.Groups[1].Value))
                            {
                                a.literal = num.getDec(m2.Groups[1].Value);
                            }
                            else
                            {
                                a.label = m2.Groups[1].Value;
                            }
                        }
                        else
                        {
                            if (rxliteral.IsMatch(m.Groups[3].Value))
                            {
                                a.fromb = Code.Enums.FromB.Lit;
                                a.literal = num.getDec(m.Groups[3].Value);
                            }
                            else
                            {
                                a.fromb = Code.Enums.FromB.Lit;
                                a.label = m.Groups[3].Value;
                            }
                        }
                        break;

                }
                // Lo añade a la lista
                AddInstrucction(a);
            }
        }
        
        void SPCode(bool negative = false)
        {
            // Esta función identifica el Codigo del SP

            // Crea un Arithmetico con todos los campos vacios
            Arithmetic a = new Arithmetic();
            // Y lo añade en la posición adecuada
            if (!negative)
            {
                // false means SP goes up, which is the pop direction used by RET and POP. The
                // bracketed text shows where this step falls in the listing.
                a.sp = Code.Enums.SP.Up;
                a.line = "[SP++]";
            }
            else
            {
                a.sp = Code.Enums.SP.Down;
                a.line = "[SP--]";
            }
            AddInstrucction(a);
        }

        #endregion

        #region finish

        // Función que se ejecuta al iniciar la grabación, en creo que todas las arquitecturas empiezan metiendo un 0 
        internal void StartCode()
        {
            // The program always begins with "MOV B,0" at ROM 0, so the first source instruction
            // is placed at ROM 1.
            GetCode("MOV", "B,0");
        }
        
        // Función que se ejecuta al finalizar la grabación
        internal void End()
        {
            // Labels at the end of the file point one past the last instruction, at the address
            // romaddress holds now.
            foreach (string next in nextlabels)
            {
                labdic.Add(next, romaddress);
            }
            nextlabels.Clear();

            // Función que decide completar el código
            CompleteAsembly();
        }

        // Función que sustitulle todos los valores de variables y labels por literales
        void CompleteAsembly()
        {
            // Addresses are resolved only after the whole file is read, so labels and variables
            // may be used before they are defined.
            foreach (Base code in codelist)
            {
                // Utiliza un tipo de función u otra en función del tipo de código
                if (code is Arithmetic)
                {
                    CompleteAritmetic(code as Arithmetic);
                    if (code.label != null)
                    {
                        if (rxarithmeticlabelremplace1.IsMatch(code.line))
                        {
                            // The name in the text is replaced with its resolved address. If x is
                            // at RAM 3, "MOV A,(x)" becomes "MOV A,(3)". Line text is upper-cased.
                            code.line = rxarithmeticlabelremplace1.Replace(code.line, " ${1}" + code.literal + "${3}${4}").ToUpper();
                        }
                        else if (rxarithmeticlabelremplace2.IsMatch(code.line))
                        {
                            code.line = rxarithmeticlabelremplace2.Replace(code.line, " ${1}${2}" + code.literal + "${4}").ToUpper();
                        }
                    }
                    else if (rxliteralremplace.IsMatch(code.line))
                    {
                        // Without a label, every literal-looking token is rewritten as the decimal
                        // value, for example "MOV B,0Ah" becomes "MOV B,10".
                        code.line = rxliteralremplace.Replace(code.line, "" + code.literal).ToUpper();
                    }
                }
                else if (code is Logic)
                {
                    CompleteLogic(code as Logic);
                    if (code.label != null)
                    {
                        if (rxlogiclableremplace.IsMatch(code.line))
                        {
                            // For jumps and calls, the trailing label is replaced with its ROM
                            // address.
                            code.line = rxlogiclableremplace.Replace(code.line, " " + code.literal).ToUpper();
                        }
                        else if (rxliteralremplace.IsMatch(code.line))
                        {
                            code.line = rxliteralremplace.Replace(code.line, "" + code.literal).ToUpper();
                        }
                    }
                }
            }
        }

        void CompleteLogic(Logic code)
        {
            // Sustituye la variable label por el literal al que se referencia
            if ((code.label != null) && (code.label != "") && (!labdic.TryGetValue(code.label, out code.literal)))
            {
                ReportError("Línea [" + code.linenumber.ToString(new string('0', 4)) + "] Error - Compilación: [ " + code.line + " ] Label " + code.label + " no existe.");
              
            }
        }
        void CompleteAritmetic(Arithmetic code)
        {
            // Sustituye la variable label por el literal al que se referencia
            if ((code.label != null) && (code.label != "") && (!vardic.TryGetValue(code.label, out code.literal)))
            {
                ReportError("Línea [" + code.linenumber.ToString(new string('0', 4)) + "] Error - Compilación: [ " + code.line + " ] Variable " + code.label + " no existe.");
            }
        }
        
        // Al inicio limpia todos los elementos que luego ha ido guardando la compilación
        internal void Clear()
        {
            // Must run before each file: the dictionaries throw on names repeated from an earlier
            // run, and addresses must start again at 0.
            romaddress = 0;
            ramaddress = 0;
            vardic.Clear();
            labdic.Clear();
            codelist.Clear();
            nextlabels.Clear();
        }

        #endregion
    }
}
