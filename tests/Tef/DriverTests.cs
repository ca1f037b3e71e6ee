/*
 * Drives each cDtef entry point and checks the return codes, the recorded screens and the
 * last-transaction log. The entry points covered are sale, confirmation, cancellation, reprint,
 * queries, receipts, card reading and special transactions. Each screen the driver shows is
 * answered by Responder with the actions a test gives. The constructor deletes DPOSDRV.dat and
 * clears the static EstadoTela before calling Instalar and loading cDtef. Grava records a screen
 * in telas before answering it, and tests read its title as the part before the first bar. The
 * shared "Tef" collection keeps these tests from running in parallel with one another.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using AlbeTor;
using Xunit;
using static Beltaro.Tests.Tef.Telas;

namespace Beltaro.Tests.Tef
{
    /// <summary>
    /// Each call of cDtef with the TEF driver stand-in (stubs/Dposdrv), each screen answered
    /// from the test. Each test starts with no transaction kept by the driver.
    /// </summary>
    [Collection("Tef")]
    public class DriverTests
    {
        static readonly Action<Form> Enter = Tecla(Keys.Enter);
        // card, validity, security code and the payment menu's first option (A VISTA)
        static readonly Action<Form>[] Venda = { Enter, Enter, Enter, Enter };
        readonly cDtef dtef = new cDtef();
        readonly List<string> telas = new List<string>();

        public DriverTests()
        {
            // File.Delete does nothing when the file is absent, so a clean folder needs no setup.
            File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DPOSDRV.dat"));
            // An Escape left by an earlier test (EstadoTela is static) would cancel this test's first call.
            cDtef.EstadoTela = null;
            Instalar();
            dtef.Load();
        }

        Action<Form> Grava(Action<Form> resposta)
        {
            // Each record is the form name followed by every control text, depth first, joined by
            // bars. The card screen, for example, ends with |VALOR: R$ 12,34.
            return f => { telas.Add(f.Name + "|" + string.Join("|", Textos(f))); resposta(f); };
        }

        static IEnumerable<string> Textos(Control pai)
        {
            return pai.Controls.Cast<Control>().SelectMany(c => new[] { c.Text }.Concat(Textos(c)));
        }

        int Vender(params Action<Form>[] respostas)
        {
            // -9 remains only if the call never ran.
            int iRetorno = -9;
            // With no answers given, the four default answers are used. The amount "1234" is in
            // cents and shows as R$ 12,34, on coupon 77.
            Responder(() => iRetorno = dtef.VendaCredito("1234", "77", "0"), respostas.Length > 0 ? respostas : Venda);
            return iRetorno;
        }

        string Log()
        {
            string s = "";
            // Only the text before the first NUL is kept, so any padding after it is left out of
            // the checks.
            return dtef.ObtemLogUltimaTransacao(ref s).Split('\0')[0];
        }

        [Fact]
        public void Load_ShowsIdleScreenWithVersions()
        {
            Assert.Equal("Inciando JallaLio........", dtef.lblDescricao.Text);
            Assert.Contains("JallaLio - 1.0.1.3", dtef.lblDllversion.Text);
        }

        [Fact]
        public void CreditSale()
        {
            Assert.Equal(0, Vender(Venda.Select(Grava).ToArray()));
            // The four titles are one per default answer, in the order the driver shows them.
            Assert.Equal(new[] { "DIGITE O NUMERO DO CARTAO", "DATA DE VALIDADE (MM/AA)", "CODIGO DE SEGURANCA", "FORMA DE PAGAMENTO" }, telas.Select(t => t.Split('|')[0]));
            Assert.EndsWith("|VALOR: R$ 12,34", telas[0]);
            // The log starts with the six-digit control number, and the first sale after the
            // cleared state gets 000001.
            Assert.StartsWith("000001", Log());
            Assert.Contains("CREDITO R$ 12,34 CUPOM 000077 PENDENTE", Log());
        }

        [Fact]
        public void DebitSaleOnAPostDatedDate()
        {
            int iRetorno = -9;
            // Option "2 " on the payment menu leads to the post-dated date screen, which is the
            // second one recorded.
            Responder(() => iRetorno = dtef.VendaDebito("2000", "78", "0"), Grava(Opcao("2 ")), Grava(Enter));
            Assert.Equal(0, iRetorno);
            Assert.Equal("DATA DO PRE-DATADO", telas[1].Split('|')[0]);
            Assert.Contains("DEBITO R$ 20,00 CUPOM 000078 PENDENTE", Log());
        }

        [Fact]
        public void Confirm()
        {
            Vender();
            // The sale was credit, so confirming its control number as debit returns 3, while
            // ConfirmaCredito returns 0.
            Assert.Equal(3, dtef.ConfirmaDebito(new StringBuilder("000001")));
            Assert.Equal(0, dtef.ConfirmaCredito(new StringBuilder("000001")));
            Assert.Contains("CONFIRMADA", Log());
            Assert.Equal(3, dtef.FinalizarTransacao());
        }

        [Fact]
        public void Cancel_ShowsTheSummaryThenCancels()
        {
            int iErro = -9, iRetorno = -9;
            Vender();
            // CancelarTransacaoCompleta with these arguments finds no transaction, showing that
            // message and returning 3. CancelarTransacao with control "1" shows the value to
            // cancel and returns 0.
            Responder(() => iErro = dtef.CancelarTransacaoCompleta(12.34m, 77, 9, false, ""), Grava(Enter));
            Responder(() => iRetorno = dtef.CancelarTransacao("1"), Grava(Enter));
            Assert.Equal(new[] { 3, 0 }, new[] { iErro, iRetorno });
            Assert.Contains("|TRANSACAO NAO ENCONTRADA|", telas[0]);
            Assert.Contains("VALOR A CANC: . 12,34", telas[1]);
            Assert.Contains("CANCELAMENTO R$ 12,34", Log());
        }

        [Fact]
        public void Reprint()
        {
            int iSem = -9, iRetorno = -9;
            // With no sale made, reprint returns 3 after one Enter. After a sale it opens a dialog
            // that is closed with OK and returns 0.
            Responder(() => iSem = dtef.ReimpressaoCupom(), Enter);
            Vender();
            Responder(() => iRetorno = dtef.ReimpressaoCupom(), Fechar(DialogResult.OK));
            Assert.Equal(new[] { 3, 0 }, new[] { iSem, iRetorno });
        }

        [Fact]
        public void SalesSummaryAndInstalments()
        {
            int iResumo = 0, iParcelas = 0, r1 = -9, r2 = -9;
            Vender();
            Responder(() => r1 = dtef.TransacaoResumoVendas(out iResumo), Grava(Enter));
            Responder(() => r2 = dtef.ConsultaParcelas(out iParcelas), Grava(Enter), Grava(Enter));
            // Both queries return 0, with 2 and 3 in their out values. The summary shows one
            // recorded screen and the instalment query two.
            Assert.Equal(new[] { 0, 0, 2, 3 }, new[] { r1, r2, iResumo, iParcelas });
            Assert.Equal(new[] { "DATA DO MOVIMENTO", "VALOR DA COMPRA", "NUMERO PARCELAS" }, telas.Select(t => t.Split('|')[0]));
        }

        [Fact]
        public void ReceiptAndLastLog()
        {
            string sComprovante, sReduzido;
            // Option "3 " is picked on the payment menu and again on the next screen. That
            // screen's button texts are read from the last open form and include 3 instalments of
            // R$ 4,12.
            Vender(Enter, Enter, Enter, Opcao("3 "), Grava(Opcao("3 ")));
            Assert.Contains("|3 - R$ 4,12|", string.Join("|", Botoes(Application.OpenForms.Cast<Form>().Last()).Select(b => b.Text)) + "|");
            // Receipt 1 gives the full text and a reduced form that ends with a NUL, while receipt
            // 2 comes back empty.
            dtef.ObtemComprovanteTransacao(1, out sComprovante, out sReduzido);
            Assert.Contains("CUPOM 000077 CONTROLE 000001\nVALOR R$ 12,34\nPARCELAS 3\n", sComprovante);
            Assert.StartsWith("CREDITO R$ 12,34 CONTROLE 000001 PENDENTE\0", sReduzido);
            Assert.StartsWith("000001 ", Log());
            dtef.ObtemComprovanteTransacao(2, out sComprovante, out sReduzido);
            Assert.Equal("", sComprovante);
        }

        [Fact]
        public void IdentifiesTheAutomation()
        {
            // The name and version given here are added to the end of each later log line.
            Assert.Equal(0, dtef.IdentificacaoAutomacaoComercial("PDV Teste", "2.0", ""));
            Vender();
            Assert.EndsWith("PENDENTE PDV Teste 2.0", Log());
        }

        [Fact]
        public void SpecialTransactions()
        {
            string s;
            Assert.Equal("1234", dtef.TransacaoEspecialDPOS(0, out s));
            Assert.Equal("123.456.789-09", dtef.TransacaoEspecialCPF(5, out s));
            Assert.Equal("1234", dtef.TransacaoEspecialPesquisaSatisfacao("QUAL A NOTA?"));
        }

        [Fact]
        public void CardTracks()
        {
            string t1, t2, t3;
            // Track 1 and track 2 start with their magnetic-stripe sentinels followed by the card
            // number.
            Assert.Equal(0, dtef.TransacaoColetaCartao(2, out t1, out t2, out t3));
            Assert.StartsWith("%B5000123412341234^", t1);
            Assert.StartsWith(";5000123412341234=", t2);
        }

        [Fact]
        public void PrizeRedemptionIsFinalized()
        {
            int iRetorno = -9;
            Responder(() => iRetorno = dtef.ConsultaResgatePremio(), Grava(Enter));
            Assert.Equal(0, iRetorno);
            Assert.StartsWith("CODIGO DO PREMIO|", telas.Single());
            // No coupon number was given, so CUPOM is followed by two spaces. The redemption is
            // logged as confirmed, not pending.
            Assert.Contains("RESGATE DE PREMIO R$ 0,00 CUPOM  CONFIRMADA", Log());
        }

        [Fact]
        public void CloseWindow()
        {
            dtef.oForm.Show();
            // thisCloser leaves the driver's form hidden.
            dtef.thisCloser();
            Assert.False(dtef.oForm.Visible);
        }

        [Fact]
        public void EscapeOnAScreen_EndsTheSaleWithTheDriversErrorCode()
        {
            // Escape on the second screen, or on the fourth, ends the sale with 2, and nothing is
            // logged.
            Assert.Equal(2, Vender(Enter, Tecla(Keys.Escape)));
            Assert.Equal(2, Vender(Enter, Enter, Enter, Tecla(Keys.Escape)));
            Assert.Equal("", Log());
        }

        [Fact]
        public void PendingTransactionsMenu()
        {
            Vender();
            // With one sale still pending, the next sale first shows a menu of pending
            // transactions, and Escape on it returns 5.
            Assert.Equal(5, Vender(Grava(Tecla(Keys.Escape))));
            Assert.Contains("|1 - PDV:001 Controle(000001) Cartão(CREDITO) Valor(12,34)|", telas.Single());
            // Enter on the pending menu lets the default answers complete a new sale, which gets
            // control 000002.
            Assert.Equal(0, Vender(new[] { Enter }.Concat(Venda).ToArray()));
            Assert.StartsWith("000002", Log());
        }
    }
}
