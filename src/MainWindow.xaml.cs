/*
 * A window that loads a .txt source by dialog, drag and drop or the command line, lists each
 * parsed instruction, assembles the source to a .assembled file opened in Notepad, and runs it in
 * the tester. Each load clears the assembler and the view first. Tester events arrive on the
 * worker thread and are marshalled through Dispatcher.Invoke, with any exception discarded.
 * Methods check IsInitialized because command-line processing runs in the constructor, before the
 * controls exist.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Assembler.Controller;
using Assembler.Code;
using System.Collections.Generic;
namespace Assembler
{
    public partial class MainWindow : Window
    {

        MyAssembler assembler;
        AssemblyTester tester;
        private string filepath = null;
        /// <summary>
        /// One box per parsed instruction, indexed by position, so TestTick can highlight the box
        /// at the tester's PC.
        /// </summary>
        private TextBox[] ROMTextBoxes;
        /// <summary>
        /// These lists grow to one box per RAM or stack entry during a run, and only Clear empties
        /// them.
        /// </summary>
        List<TextBox> RAMTextBoxes;
        List<TextBox> StackTextBoxes;
        private TextBox NextCode;
        private string extensionin = ".txt";
        private string extensionout = ".assembled";
        /// <summary>
        /// 16-bit words and 12 RAM bits give 4096 addresses; rombits is passed to Assemble.
        /// </summary>
        int bits = 16;
        int rambits = 12;
        int rombits = 12;

        public MainWindow()
        {
            assembler = new MyAssembler();
            tester = new AssemblyTester(bits, rambits);
            // Runs before the handlers below are attached and before InitializeComponent, so a
            // command-line run shows no errors and updates no controls.
            ProssesArgs();

            assembler.error += OnError;
            assembler.Reader.error += OnError;
            assembler.Reader.code.error += OnError;
            tester.error += OnError;
            tester.RAMChange += OnRAMChange;
            tester.StackChange += OnStackChange;
            tester.Tick += OnTestTick;

            // The IsInitialized checks elsewhere skip control updates for calls made before this
            // point.
            InitializeComponent();

            RAMTextBoxes = new List<TextBox>();
            StackTextBoxes = new List<TextBox>();

            FileNameTextBox.IsReadOnly = true;
            AssemblyButton.IsEnabled = false;
            TestButton.IsEnabled = false;
            ReloadButton.IsEnabled = false;
            DragEnter += FileDragEnter;
            Drop += FileDragDrop;
            AllowDrop = true;
        }

        private void FileDragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effects = DragDropEffects.Move;
            }
        }

        private void FileDragDrop(object sender, DragEventArgs e)
        {
            // Only the first dropped file is loaded. The path is made absolute before the
            // extension check. A drop of anything but files is ignored.
            if (!e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                return;
            }
            string file = Path.GetFullPath(((string[])e.Data.GetData(DataFormats.FileDrop))[0]);
            bool test = false;
            // A running test is stopped through the same toggle before loading, and the toggle is
            // pressed again afterwards.
            if (tester.TestThread != null && tester.TestThread.IsAlive)
            {
                test = true;
                TestClick(null, null);
            }
            LoadAssembly(file);
            if (test)
            {
                TestClick(null, null);
            }
        }

        /// <summary>
        /// Every argument except "contextmenu" is taken as a source path, loaded and, if it loads,
        /// assembled in turn. When any argument is present, the application then shuts down.
        /// </summary>
        private void ProssesArgs()
        {
            string[] args = App.mArgs;
            if (args == null || args.Length == 0)
            {
                return;
            }
            foreach (var arg in args)
            {
                switch (arg)
                {
                    case "contextmenu":
                        break;
                    default:
                        string path = Path.GetFullPath(arg);
                        LoadAssembly(path);
                        // A file that failed to load leaves filepath unchanged and is not
                        // assembled.
                        if (filepath == path)
                        {
                            AssemblyClick(null, null);
                        }
                        break;
                }
            }
            Application.Current.Shutdown();
        }

        /// <summary>
        /// Always resets the assembler, but resets the view and buttons only once the controls
        /// exist. filepath is kept, so after a failed load it still names the last file that
        /// loaded.
        /// </summary>
        private void Clear()
        {
            assembler.Clear();
            if (this.IsInitialized)
            {
                CodeStackPanel.Children.Clear();
                RAMTextBoxes.Clear();
                StackTextBoxes.Clear();
                RAMStackPanel.Children.Clear();
                StackStackPanel.Children.Clear();
                FileNameTextBox.Text = "";
                StatusTextBox.Text = "";
                ErrorTextBox.Text = "";
                TestStatusTextBox.Text = "";
                AssemblyButton.IsEnabled = false;
                ReloadButton.IsEnabled = false;
                TestButton.IsEnabled = false;
            }

        }


        private void LoadAssembly(string path)
        {
            // Clearing first means a failed load leaves an empty view with the action buttons
            // disabled.
            Clear();

            if (!File.Exists(path))
            {
                Error("Error - Archivo  " + path + " no encontrado.");
                return;
            }

            // The extension is lowercased before the comparison, so .TXT is accepted.
            if (Path.GetExtension(path).ToLower() != extensionin)
            {
                Error("Error - " + Path.GetExtension(path).ToLower() + " no es un tipo de archivo válido.");
                return;
            }

            filepath = path;

            assembler.ReadFile(path);

            if (this.IsInitialized)
            {
                FileNameTextBox.Text = filepath;

                AssemblyButton.IsEnabled = true;
                ReloadButton.IsEnabled = true;
                TestButton.IsEnabled = true;

                int num = 0;

                ROMTextBoxes = new TextBox[assembler.Reader.code.codelist.Count];

                foreach (Base code in assembler.Reader.code.codelist)
                {
                    TextBox NewCode = new TextBox();
                    NewCode.AppendText("[ " + num.ToString("0000") + " ]\t" + code.line);
                    NewCode.IsEnabled = false;
                    // Entries before datalenght are red, the one at datalenght is blue, and later
                    // ones are green: with datalenght 3, indexes 0 to 2 are red, 3 is blue and 4
                    // onward are green.
                    if (num > assembler.Reader.datalenght)
                    {
                        NewCode.Foreground = new SolidColorBrush(Colors.Green);
                    }
                    else if (num >= assembler.Reader.datalenght)
                    {
                        NewCode.Foreground = new SolidColorBrush(Colors.Blue);
                    }
                    else
                    {
                        NewCode.Foreground = new SolidColorBrush(Colors.Red);
                    }
                    NewCode.FontSize = 11;
                    CodeStackPanel.Children.Add(NewCode);
                    ROMTextBoxes[num] = NewCode;
                    num++;
                }

                StatusTextBox.Text = "Rom: " + assembler.Reader.code.romaddress + "  Ram: " + assembler.Reader.code.ramaddress + "  Variables: " + assembler.Reader.code.vardic.Count() + "  Code: " + (assembler.Reader.code.romaddress - assembler.Reader.datalenght);

                // Highlights the box at the tester's current PC and refreshes the register line.
                TestTick(false);
            }
        }

        private void ReloadClick(object sender, RoutedEventArgs e)
        {
            // Re-reads the same path, picking up any edits made to the file.
            LoadAssembly(filepath);
        }

        private void OpenClick(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog();
            dialog.DefaultExt = extensionin;
            dialog.Filter = extensionin + " | *" + extensionin;

            bool? result = dialog.ShowDialog();

            if (result == true)
            {
                LoadAssembly(dialog.FileName);
            }
        }

        private void AssemblyClick(object sender, RoutedEventArgs e)
        {
            // Only a non-null path is opened; ProssesArgs also calls this, so each command-line
            // file opens its output in Notepad.
            string path = assembler.Assemble(filepath, extensionout, bits, rombits);
            if (path != null)
            {
                Process.Start("notepad.exe", path);
            }
        }

        private void TestClick(object sender, RoutedEventArgs e)
        {
            // The toggle follows the worker's liveness. The buttons disabled here come back in
            // TestTick once End raises Tick(true).
            if (!tester.TestThread.IsAlive)
            {
                if (this.IsInitialized)
                {
                    OpenButton.IsEnabled = false;
                    AssemblyButton.IsEnabled = false;
                    ReloadButton.IsEnabled = false;
                    TestButton.Content = "Detener";
                }
                tester.Start(assembler.Reader.code.codelist);
            }
            else
            {
                tester.End();
            }
        }

        private void TestSliderValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider s = sender as Slider;
            // The tester reads this value between steps; Test maps it to a delay.
            tester.TestSpeed = s.Value;
        }

        private void OnRAMChange()
        {
            // Called on the worker thread. Invoke runs the update on the UI thread and blocks the
            // worker until it finishes, so each step waits for the redraw.
            try
            {
                Dispatcher.Invoke(() => RAMUpdate());
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Adds boxes until there is one per RAM entry, then rewrites them all in dictionary
        /// enumeration order, not address order. Values show in uppercase hex, and values from 32
        /// to 126 also show as their character: entry 10 holding 65 reads [10] 41 then 'A'.
        /// </summary>
        private void RAMUpdate()
        {
            if (this.IsInitialized)
            {
                if (RAMTextBoxes.Count < tester.RAM.Count)
                {
                    for (var i = RAMTextBoxes.Count; i < tester.RAM.Count; i++)
                    {
                        var box = new TextBox();
                        box.IsEnabled = false;
                        RAMStackPanel.Children.Add(box);
                        RAMTextBoxes.Add(box);
                    }
                }
                int num = 0;
                foreach (var kv in tester.RAM)
                {
                    RAMTextBoxes[num].Text = "[" + kv.Key + "] " + kv.Value.ToString("x").ToUpper();
                    if (kv.Value >= 32 && kv.Value <= 126)
                    {
                        RAMTextBoxes[num].Text += "\t '" + ((char)kv.Value) + "'";
                    }
                    num++;
                }
            }
        }

        private void OnStackChange()
        {
            try
            {
                Dispatcher.Invoke(() => StackUpdate());
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Mirrors RAMUpdate for the stack entries.
        /// </summary>
        private void StackUpdate()
        {
            if (this.IsInitialized)
            {
                if (StackTextBoxes.Count < tester.Stack.Count)
                {
                    for (var i = StackTextBoxes.Count; i < tester.Stack.Count; i++)
                    {
                        var box = new TextBox();
                        box.IsEnabled = false;
                        StackStackPanel.Children.Add(box);
                        StackTextBoxes.Add(box);
                    }
                }
                int num = 0;
                foreach (var kv in tester.Stack)
                {
                    StackTextBoxes[num].Text = "[" + kv.Key + "] " + kv.Value.ToString("x").ToUpper();
                    if (kv.Value >= 32 && kv.Value <= 126)
                    {
                        StackTextBoxes[num].Text += "\t '" + ((char)kv.Value) + "'";
                    }
                    num++;
                }
            }
        }

        private void OnTestTick(bool end)
        {
            try
            {
                Dispatcher.Invoke(() => TestTick(end));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Moves the bold italic highlight to the box at PC; once PC is past the last instruction,
        /// no box is highlighted. Registers show as four uppercase hex digits, so 255 reads 00FF.
        /// </summary>
        private void TestTick(bool end)
        {

            if (this.IsInitialized)
            {
                if (NextCode != null)
                {
                    NextCode.FontWeight = FontWeights.Regular;
                    NextCode.FontStyle = FontStyles.Normal;
                }
                if (ROMTextBoxes.Length > tester.PC)
                {
                    NextCode = ROMTextBoxes[tester.PC];
                    NextCode.FontWeight = FontWeights.UltraBold;
                    NextCode.FontStyle = FontStyles.Italic;
                }
                TestStatusTextBox.Text = "RegA: " + (tester.RegA.ToString("x4").ToUpper() + "  RegB: " + tester.RegB.ToString("x4").ToUpper() + " PC: " + tester.PC + "  SP: " + tester.SP);
                // At the end of a run the buttons and the Probar label return, and the tester's
                // plugin is disposed.
                if (end)
                {
                    OpenButton.IsEnabled = true;
                    AssemblyButton.IsEnabled = true;
                    ReloadButton.IsEnabled = true;
                    TestButton.Content = "Probar";
                    if (tester.IO != null)
                    {
                        tester.IO.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Errors can come from the worker thread, so they are marshalled like the tester events,
        /// and any exception is discarded.
        /// </summary>
        private void OnError(string error)
        {

            try
            {
                Dispatcher.Invoke(() => Error(error));
            }
            catch (Exception)
            {
            }
        }

        private void Error(string error)
        {

            // Before the controls exist, the message is dropped.
            if (this.IsInitialized)
            {
                ErrorTextBox.Text += error + "\n";
            }
        }
    }
}
