using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using AlbeTor;
using Xunit;

namespace Beltaro.Tests.Tef
{
    /// <summary>
    /// Jobs T1-T14 through cDtef with the TEF driver stand-in (stubs/Dposdrv), each screen answered
    /// from the test. Each test starts with no last transaction kept by the driver.
    /// </summary>
    [Collection("Tef")]
    public class DriverTests
    {
        // Answers each dialog the driver opens, in order: "OK", "Cancel" or the position of a menu
        // option to click (a menu with no answer left gets its first option, any other screen OK).
        class Respostas : IDisposable
        {
            readonly Queue<string> respostas;
            readonly Timer timer = new Timer { Interval = 100 };
            Form ultima;
            public readonly List<string> Telas = new List<string>();

            public Respostas(params string[] respostas)
            {
                this.respostas = new Queue<string>(respostas);
                timer.Tick += Responde;
                timer.Start();
            }

            void Responde(object sender, EventArgs e)
            {
                Form f = Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Visible && x.Modal && x != ultima);
                if (f == null)
                {
                    return;
                }
                ultima = f;
                Telas.Add(f.Name + "|" + string.Join("|", f.Controls.Cast<Control>().Select(c => c.Text)));
                string r = respostas.Count > 0 ? respostas.Dequeue() : "OK";
                Control[] opcao = f.Controls.Find("newButton_" + (r == "OK" ? "1" : r), true);
                if (opcao.Length > 0)
                {
                    ((Button)opcao[0]).PerformClick();
                }
                else
                {
                    f.DialogResult = r == "Cancel" ? DialogResult.Cancel : DialogResult.OK;
                }
            }

            public void Dispose()
            {
                timer.Dispose();
            }
        }

        readonly cDtef dtef = new cDtef();

        public DriverTests()
        {
            // getDllVersion reads these two files; without a Windows drive their paths are file names in the working folder.
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            File.Copy(Path.Combine(dir, "DPOSDRV.DLL"), @"C:\DPOS8\Bin\DPOSDRV.dll", true);
            File.Copy(Path.Combine(dir, "JallaLio.dll"), @"\Beltaro Sistemas\PriviNia\JallaLio.dll", true);
            File.Delete(Path.Combine(dir, "DPOSDRV.dat"));
            dtef.Load();
        }

        string Log()
        {
            string s = "";
            return dtef.ObtemLogUltimaTransacao(ref s).Split('\0')[0];
        }

        int Venda(params string[] respostas)
        {
            using (new Respostas(respostas))
            {
                return dtef.VendaCredito("1234", "77", "0");
            }
        }

        [Fact]
        public void T01_Load_ShowsIdleScreenWithVersions()
        {
            Assert.Equal("Inciando JallaLio........", dtef.lblDescricao.Text);
            Assert.Contains("JallaLio - 1.0.1.3", dtef.lblDllversion.Text);
        }

        [Fact]
        public void T02_CreditSale_AnswersItsScreensAndKeepsTheSale()
        {
            using (Respostas r = new Respostas())
            {
                Assert.Equal(0, dtef.VendaCredito("1234", "77", "0"));
                Assert.Equal(new[] { "DIGITE O NUMERO DO CARTAO", "DATA DE VALIDADE (MM/AA)", "CODIGO DE SEGURANCA", "FORMA DE PAGAMENTO" }, r.Telas.Select(t => t.Split('|')[0]));
            }
            Assert.StartsWith("000001", Log());
            Assert.Contains("CREDITO R$ 12,34 CUPOM 000077 PENDENTE", Log());
        }

        [Fact]
        public void T03_DebitSale()
        {
            using (new Respostas("2"))
            {
                Assert.Equal(0, dtef.VendaDebito("2000", "78", "0"));
            }
            Assert.Contains("DEBITO R$ 20,00 CUPOM 000078 PENDENTE", Log());
        }

        [Fact]
        public void T04_Confirm()
        {
            Venda();
            Assert.Equal(3, dtef.ConfirmaDebito(new StringBuilder("000001")));
            Assert.Equal(0, dtef.ConfirmaCredito(new StringBuilder("000001")));
            Assert.Contains("CONFIRMADA", Log());
            Assert.Equal(3, dtef.FinalizarTransacao());
        }

        [Fact]
        public void T05_Cancel_ShowsSummaryThenCancels()
        {
            Venda();
            using (Respostas r = new Respostas())
            {
                Assert.Equal(3, dtef.CancelarTransacaoCompleta(12.34m, 77, 9, false, ""));
                Assert.Contains("TRANSACAO NAO ENCONTRADA", r.Telas[0]);
                Assert.Equal(0, dtef.CancelarTransacao("1"));
                Assert.Contains("VALOR A CANC: . 12,34", r.Telas[1]);
            }
            Assert.Contains("CANCELAMENTO R$ 12,34", Log());
        }

        [Fact]
        public void T06_Reprint()
        {
            using (new Respostas())
            {
                Assert.Equal(3, dtef.ReimpressaoCupom());
                Venda();
                Assert.Equal(0, dtef.ReimpressaoCupom());
            }
        }

        [Fact]
        public void T07_SalesSummaryAndInstalments()
        {
            int iResumo, iParcelas;
            Venda();
            using (Respostas r = new Respostas())
            {
                Assert.Equal(0, dtef.TransacaoResumoVendas(out iResumo));
                Assert.Equal(0, dtef.ConsultaParcelas(out iParcelas));
                Assert.Equal(new[] { "DATA DO MOVIMENTO", "VALOR DA COMPRA", "NUMERO PARCELAS" }, r.Telas.Select(t => t.Split('|')[0]));
            }
            Assert.Equal(new[] { 2, 3 }, new[] { iResumo, iParcelas });
        }

        [Fact]
        public void T08_ReceiptAndLastLog()
        {
            string sComprovante, sReduzido;
            Venda("OK", "OK", "OK", "3", "2");
            dtef.ObtemComprovanteTransacao(1, out sComprovante, out sReduzido);
            Assert.Contains("CUPOM 000077 CONTROLE 000001\nVALOR R$ 12,34\nPARCELAS 3\n", sComprovante);
            Assert.StartsWith("CREDITO R$ 12,34 CONTROLE 000001 PENDENTE", sReduzido);
            dtef.ObtemComprovanteTransacao(2, out sComprovante, out sReduzido);
            Assert.Equal("", sComprovante);
        }

        [Fact]
        public void T09_IdentifiesTheAutomation()
        {
            Assert.Equal(0, dtef.IdentificacaoAutomacaoComercial("PDV Teste", "2.0", ""));
            Venda();
            Assert.EndsWith("PENDENTE PDV Teste 2.0", Log());
        }

        [Fact]
        public void T10_SpecialTransactions()
        {
            string s;
            Assert.Equal("1234", dtef.TransacaoEspecialDPOS(0, out s));
            Assert.Equal("123.456.789-09", dtef.TransacaoEspecialCPF(5, out s));
            Assert.Equal("", dtef.TransacaoEspecialPesquisaSatisfacao("QUAL A NOTA?"));
        }

        [Fact]
        public void T11_CardTracks()
        {
            string t1, t2, t3;
            Assert.Equal(0, dtef.TransacaoColetaCartao(2, out t1, out t2, out t3));
            Assert.StartsWith("%B5000123412341234^", t1);
            Assert.StartsWith(";5000123412341234=", t2);
        }

        [Fact]
        public void T12_PrizeRedemptionIsFinalized()
        {
            using (Respostas r = new Respostas())
            {
                Assert.Equal(0, dtef.ConsultaResgatePremio());
                Assert.Equal("CODIGO DO PREMIO", r.Telas.Single().Split('|')[0]);
            }
            Assert.Contains("RESGATE DE PREMIO R$ 0,00 CUPOM  CONFIRMADA", Log());
        }

        [Fact]
        public void T13_CloseWindow()
        {
            dtef.oForm.Show();
            dtef.thisCloser();
            Assert.False(dtef.oForm.Visible);
        }

        [Fact]
        public void T14_PendingTransactionsMenu()
        {
            Venda();
            using (Respostas r = new Respostas("Cancel"))
            {
                Assert.Equal(5, dtef.VendaCredito("500", "78", "0"));
                Assert.Equal("Transações pendentes no sistema:|", r.Telas.Single().Substring(0, 33));
                Assert.Contains("1 - PDV 001) Controle 000001) Valor R$12,34) Cartão CREDITO)", r.Telas[0]);
            }
            Assert.Equal(0, Venda());
            Assert.StartsWith("000002", Log());
        }
    }
}
