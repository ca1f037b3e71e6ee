/*
 * Tests that call cDtef's screen callbacks through Telas.Responder, which answers each modal form
 * as it opens while the callback blocks. Each test then checks what the screen showed and what the
 * callback wrote back into its buffers or returned. The Menu helper wraps the option callback
 * around an unmanaged int that receives the chosen number. Other tests cover digit entry in the
 * value field, cancelling the card screen, and what each operation returns when the configured
 * driver file is missing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using AlbeTor;
using Xunit;
using static Beltaro.Tests.Tef.Telas;

namespace Beltaro.Tests.Tef
{
    [Collection("Tef")]
    public class RegrasTelasTests
    {
        /// <summary>
        /// Runs one menu screen with a single answer: it first collects the button texts containing
        /// " - " (the numbered options) into textos, then applies resposta. It returns the
        /// callback's result and gives back the number written into the unmanaged int.
        /// </summary>
        static int Menu(cDtef dtef, string sLabel, string sOpcoes, List<string> textos, Action<Form> resposta, out int iOpcao)
        {
            int iRetorno = 0;
            IntPtr pOpcao = Marshal.AllocHGlobal(4);
            // Zeroed first, so an iOpcao of 0 means the callback wrote no option.
            Marshal.WriteInt32(pOpcao, 0);
            Responder(() => iRetorno = dtef.Direcao_OnSelecionaOpcao(new StringBuilder(sLabel), new StringBuilder(sOpcoes), pOpcao),
                f => { textos.AddRange(Botoes(f).Select(b => b.Text).Where(t => t.Contains(" - "))); resposta(f); });
            iOpcao = Marshal.ReadInt32(pOpcao);
            Marshal.FreeHGlobal(pOpcao);
            return iRetorno;
        }

        [Fact]
        public void MenuGeral_MostraAsOpcoesEDevolveANumeroEscolhida()
        {
            var dtef = new cDtef();
            var textos = new List<string>();
            int iOpcao;
            // Options come as (number,"text") pairs joined by '#'. The prefix "3 " with its space
            // matches only the button "3 - ...", and the third option is expected to show as "R$
            // 12,50".
            Assert.Equal(0, Menu(dtef, "SELECIONE A FORMA DE PAGAMENTO", "(1,\"A VISTA\")#(2,\"PARCELADO\")#(3,\"1-12,50\")", textos, Opcao("3 "), out iOpcao));
            Assert.Equal(new[] { "1 - A VISTA", "2 - PARCELADO", "3 - R$ 12,50" }, textos);
            Assert.Equal(3, iOpcao);

            // Enter on the focused first option answers with that option; Escape cancels and the
            // driver's OperacaoCancelada poll then reports the operator's cancel.
            Assert.Equal(0, Menu(dtef, "MENU", "(7,\"SETE\")#(8,\"OITO\")", new List<string>(), Tecla(Keys.Enter), out iOpcao));
            Assert.Equal(7, iOpcao);
            // OK with no option chosen answers nothing, not the option of an earlier menu.
            Assert.Equal(-1, Menu(dtef, "MENU", "(7,\"SETE\")#(8,\"OITO\")", new List<string>(), Opcao("OK"), out iOpcao));
            // The zeroed buffer proves the callback wrote nothing, and the cancel poll below stays
            // at 0 because OK is not a cancel.
            Assert.Equal(0, iOpcao);
            Assert.Equal(0, dtef.Direcao_OnOperacaoCancelada());
            Assert.Equal(-1, Menu(dtef, "MENU", "(7,\"SETE\")", new List<string>(), Tecla(Keys.Escape), out iOpcao));
            Assert.Equal(0, iOpcao);
            Assert.Equal(1, dtef.Direcao_OnOperacaoCancelada());
        }

        [Fact]
        public void MenuPendentes_NumeraPelaPosicaoEEscapeNaoAvisaCancelamento()
        {
            var dtef = new cDtef();
            const string sPendentes = "Transações pendentes no sistema:";
            string sOpcoes = "(1,\"PDV:01 Cartão(1234) Valor(10,00)\")#(2,\"PDV:02 Cartão(5678) Valor(20,50)\")";
            var textos = new List<string>();
            int iOpcao;
            // Options are expected to be numbered by their position in the list.
            Assert.Equal(0, Menu(dtef, sPendentes, sOpcoes, textos, Opcao("2 "), out iOpcao));
            Assert.Equal(new[] { "1 - PDV:01 Cartão(1234) Valor(10,00)", "2 - PDV:02 Cartão(5678) Valor(20,50)" }, textos);
            Assert.Equal(2, iOpcao);

            Assert.Equal(-1, Menu(dtef, sPendentes, sOpcoes, new List<string>(), Tecla(Keys.Escape), out iOpcao));
            // Unlike the general menu, Escape on the pending-transactions menu returns -1 without
            // making the cancel poll report 1.
            Assert.Equal(0, dtef.Direcao_OnOperacaoCancelada());
        }

        [Fact]
        public void CampoValor_DigitosEntramComoCentavosAteOitoDigitos()
        {
            // Digits and letters are kept and other characters are dropped: "0,50 A" gives "050A".
            Assert.Equal("1234", cDtef.GetAlphanumericData("12.34"));
            Assert.Equal("050A", cDtef.GetAlphanumericData("0,50 A"));

            var dtef = new cDtef();
            var pValor = new StringBuilder();
            // Starts at 1 so the assertion of 0 below shows that the callback actually ran and
            // returned.
            int iRetorno = 1;
            string sTela = null;
            Responder(() => iRetorno = dtef.Direcao_OnEntraValor(new StringBuilder("VALOR"), pValor, new StringBuilder("1"), new StringBuilder("999999")),
                f => { Digitar("12\b34567890123")(f); sTela = dtef.tbCampo.Text; });
            Assert.Equal(0, iRetorno);
            Assert.Equal("134567.89", sTela);
            Assert.Equal("000013456789", pValor.ToString());

            // Letters are not digits, whatever their key codes.
            Responder(() => iRetorno = dtef.Direcao_OnEntraValor(new StringBuilder("VALOR"), pValor, new StringBuilder("1"), new StringBuilder("999999")),
                f => { Digitar("7a5")(f); sTela = dtef.tbCampo.Text; });
            Assert.Equal("0.75", sTela);
            Assert.Equal("000000000075", pValor.ToString());
        }

        [Fact]
        public void TelaCancelada_DevolveMenosUm()
        {
            var dtef = new cDtef();
            var pCartao = new StringBuilder();
            // Starts at 0 so the assertion of -1 can only come from the callback.
            int iRetorno = 0;
            Responder(() => iRetorno = dtef.Direcao_OnEntraCartao(new StringBuilder("DIGITE O CARTAO"), pCartao), Tecla(Keys.Escape));
            Assert.Equal(-1, iRetorno);
        }

        [Fact]
        public void SemDriver_CadaChamadaResponde11OuVazio()
        {
            var dtef = new cDtef();
            // No file by this name exists. Every call that returns a code is expected to give 11,
            // and every call that returns text is expected to give an empty string.
            dtef.setNomeDLL("AUSENTE.DLL");
            int iControle;
            string s1, s2, s3;
            Assert.Equal(11, dtef.VendaCredito("1000", "1", "1"));
            Assert.Equal(11, dtef.VendaDebito("1000", "1", "1"));
            Assert.Equal(11, dtef.ConfirmaCredito(new StringBuilder("000001")));
            Assert.Equal(11, dtef.ConfirmaDebito(new StringBuilder("000001")));
            Assert.Equal(11, dtef.FinalizarTransacao());
            Assert.Equal(11, dtef.CancelarTransacao("1"));
            Assert.Equal(11, dtef.CancelarTransacaoCompleta(10m, 1, 1, false, ""));
            Assert.Equal(11, dtef.ReimpressaoCupom());
            Assert.Equal(11, dtef.TransacaoResumoVendas(out iControle));
            Assert.Equal(11, dtef.ConsultaParcelas(out iControle));
            Assert.Equal(11, dtef.IdentificacaoAutomacaoComercial("PDV", "1.0", ""));
            Assert.Equal(11, dtef.TransacaoColetaCartao(1, out s1, out s2, out s3));
            Assert.Equal(11, dtef.ConsultaResgatePremio());
            Assert.Equal("", dtef.TransacaoEspecialDPOS(0, out s1));
            Assert.Equal("", dtef.TransacaoEspecialCPF(0, out s1));
            Assert.Equal("", dtef.TransacaoEspecialPesquisaSatisfacao("12345678901"));
            string sLog = "";
            Assert.Equal("", dtef.ObtemLogUltimaTransacao(ref sLog));
            // Both out strings are expected to be empty, so their joined text is checked.
            dtef.ObtemComprovanteTransacao(1, out s1, out s2);
            Assert.Equal("", s1 + s2);
        }
    }
}
