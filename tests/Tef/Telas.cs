using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AlbeTor;
using Xunit;

namespace Beltaro.Tests.Tef
{
    /// <summary>
    /// Answers cDtef's modal screens (FormDTEF, MessageBox) from a test, in the order they open.
    /// Test classes that show screens share the collection "Tef", so no two run at once.
    /// </summary>
    public static class Telas
    {
        static readonly MethodInfo wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance);

        /// <summary>
        /// Lays out the files getDllVersion reads (C:\DPOS8\Bin\DPOSDRV.dll and, with no Common
        /// Files folder under Mono, \Beltaro Sistemas\PriviNia\JallaLio.dll) in the working folder.
        /// </summary>
        public static void Instalar()
        {
            foreach (string sArquivo in new[] { @"C:\DPOS8\Bin\DPOSDRV.dll", @"\Beltaro Sistemas\PriviNia\JallaLio.dll" })
            {
                File.Copy(typeof(cDtef).Assembly.Location, sArquivo, true);
            }
        }

        /// <summary>
        /// Runs acao while a timer gives each screen that opens the next answer; a screen with no
        /// answer left is cancelled and fails the test, as do an answer left unused and a screen
        /// its answer does not close.
        /// </summary>
        public static void Responder(Action acao, params Action<Form>[] respostas)
        {
            Instalar();
            var fila = new Queue<Action<Form>>(respostas);
            int sobras = 0, espera = 0;
            var respondidas = new HashSet<Form>();
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    Form tela = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
                    if (tela == null)
                    {
                        return;
                    }
                    if (respondidas.Contains(tela))
                    {
                        // An answer that leaves its screen open for 5 s fails the test.
                        if (++espera > 100)
                        {
                            sobras++;
                            tela.Close();
                        }
                        return;
                    }
                    espera = 0;
                    // A screen is answered once each time it is shown (cDtef shows some forms again).
                    respondidas.Add(tela);
                    tela.VisibleChanged += (o, a) => respondidas.Remove(tela);
                    if (fila.Count == 0)
                    {
                        sobras++;
                        tela.DialogResult = DialogResult.Cancel;
                        return;
                    }
                    fila.Dequeue()(tela);
                };
                timer.Start();
                acao();
            }
            Assert.Equal(0, sobras);
            Assert.Empty(fila);
        }

        /// <summary>A key pressed on the focused control of the screen, as the keyboard sends it.</summary>
        public static Action<Form> Tecla(Keys tecla)
        {
            return f => EnviarTecla(f.ActiveControl ?? f, tecla, '\0');
        }

        /// <summary>Types the text into the focused field ('\b' is Backspace), then presses Enter.</summary>
        public static Action<Form> Digitar(string texto)
        {
            return f =>
            {
                Control campo = f.ActiveControl ?? f;
                foreach (char c in texto)
                {
                    EnviarTecla(campo, c == '\b' ? Keys.Back : (Keys)char.ToUpper(c), c);
                }
                EnviarTecla(campo, Keys.Enter, '\0');
            };
        }

        /// <summary>Clicks the menu button whose text starts with inicio.</summary>
        public static Action<Form> Opcao(string inicio)
        {
            return f => Botoes(f).First(b => b.Text.StartsWith(inicio)).PerformClick();
        }

        public static Action<Form> Fechar(DialogResult resultado)
        {
            return f => f.DialogResult = resultado;
        }

        public static IEnumerable<Button> Botoes(Control pai)
        {
            return pai.Controls.Cast<Control>().SelectMany(c => c is Button ? new[] { (Button)c } : Botoes(c));
        }

        static void EnviarTecla(Control controle, Keys tecla, char caractere)
        {
            Message m = Message.Create(controle.Handle, 0x100, (IntPtr)(int)tecla, IntPtr.Zero);
            if (!controle.PreProcessMessage(ref m))
            {
                wndProc.Invoke(controle, new object[] { m });
            }
            if (caractere != '\0' && !controle.IsDisposed)
            {
                wndProc.Invoke(controle, new object[] { Message.Create(controle.Handle, 0x102, (IntPtr)caractere, IntPtr.Zero) });
            }
        }
    }
}
