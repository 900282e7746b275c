/*
 * Runs fupdate.exe from the program's folder with the device port and a chosen firmware file, and
 * streams its output into the log box. The caller sets _port before the form is used. btFile_Click
 * enables btWrite once a file is picked. btWrite_Click locks the buttons and starts the process
 * with both output streams redirected. The process raises its output and exit events on other
 * threads, so they reach the form through BeginInvoke. The process field lives from start until
 * processFinish disposes it and unlocks the buttons.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace SettingPribors
{
    /// <summary>
    /// Обновление прошивки прибора: выбор файла прошивки и запуск программы fupdate.exe
    /// (из папки программы) с портом прибора и файлом, вывод программы показывается в окне
    /// </summary>
    public partial class WriteSoft : Form
    {
        private string port = "";
        private Process process;

        /// <summary>
        /// Порт, на котором найден прибор
        /// </summary>
        public string _port
        {
            set
            {
                // Kept for btWrite_Click, which passes it unchanged as the first argument of
                // fupdate.exe.
                port = value;
                lbPort.Text = "Порт прибора: " + port;
            }
        }

        public WriteSoft()
        {
            InitializeComponent();
        }

        private void btFile_Click(object sender, EventArgs e)
        {
            if (openFileDialog1.ShowDialog(this) == DialogResult.OK)
            {
                tbFile.Text = openFileDialog1.FileName;
                btWrite.Enabled = true;
            }
        }

        // запуск fupdate.exe <порт> "<файл>"
        private void btWrite_Click(object sender, EventArgs e)
        {
            btWrite.Enabled = false;
            btFile.Enabled = false;
            btClose.Enabled = false;
            tbLog.Clear();
            addLine("Запись прошивки " + tbFile.Text + " в прибор на порту " + port + "...");
            process = new Process();
            process.StartInfo.FileName = Application.StartupPath + "\\fupdate.exe";
            // For port COM3 and file C:\fw\a.bin the command line becomes COM3 "C:\fw\a.bin". The
            // quotes keep a path with spaces as one argument.
            process.StartInfo.Arguments = port + " \"" + tbFile.Text + "\"";
            process.StartInfo.WorkingDirectory = Application.StartupPath;
            // Redirecting standard output and error below requires UseShellExecute to be false.
            process.StartInfo.UseShellExecute = false;
            process.StartInfo.CreateNoWindow = true;
            process.StartInfo.RedirectStandardOutput = true;
            process.StartInfo.RedirectStandardError = true;
            // Without this the Exited event is never raised, and the buttons locked above would
            // stay disabled.
            process.EnableRaisingEvents = true;
            process.OutputDataReceived += new DataReceivedEventHandler(process_DataReceived);
            process.ErrorDataReceived += new DataReceivedEventHandler(process_DataReceived);
            process.Exited += new EventHandler(process_Exited);
            try
            {
                process.Start();
                // Asynchronous reading may begin only after Start. From then on each line arrives
                // through process_DataReceived.
                process.BeginOutputReadLine();
                process.BeginErrorReadLine();
            }
            catch (Exception ex)
            {
                addLine("Не удалось запустить fupdate.exe: " + ex.Message);
                // Nothing is running, so the buttons are unlocked here; otherwise only
                // processFinish would unlock them.
                process = null;
                btWrite.Enabled = true;
                btFile.Enabled = true;
                btClose.Enabled = true;
            }
        }

        delegate void addLineDelegate(string text);
        void addLine(string text)
        {
            tbLog.AppendText(text + "\r\n");
        }

        // строки вывода приходят из потоков чтения процесса
        private void process_DataReceived(object sender, DataReceivedEventArgs e)
        {
            // A null Data marks the end of that stream and is not logged. BeginInvoke posts the
            // line to the UI thread, because tbLog may only be changed there.
            if (e.Data != null)
                BeginInvoke(new addLineDelegate(addLine), new object[] { e.Data });
        }

        private void process_Exited(object sender, EventArgs e)
        {
            // дождаться конца вывода процесса, чтобы итог встал после всех его строк
            process.WaitForExit();
            // The call returns at once. Posted calls run in order, so processFinish logs its
            // result after the output lines already posted.
            BeginInvoke(new EventHandler(processFinish), new object[] { sender, e });
        }

        void processFinish(object sender, EventArgs e)
        {
            // Exit code 0 counts as a successful write, and any other code as a failure.
            addLine(process.ExitCode == 0 ? "Запись завершена (код " + process.ExitCode + ")." : "Ошибка записи прошивки (код " + process.ExitCode + ").");
            process.Dispose();
            process = null;
            btWrite.Enabled = true;
            btFile.Enabled = true;
            btClose.Enabled = true;
        }
    }
}
