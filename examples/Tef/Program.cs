/*
 * Reads up to four arguments (a call name, an amount in cents, a coupon and a control number) and
 * falls back to a credit sale of 1234 on coupon 123 with control 1 when they are missing. It then
 * creates one cDtef, runs Load on it and runs the call picked by the call name. Most branches
 * print the integer the driver returns through Mostra. A credit or debit sale that returns 0 also
 * reads the last-transaction log, takes its first six characters as the control number and prints
 * that sale's receipts through Comprovante.
 */
using System;
using System.Text;
using AlbeTor;

namespace Tef
{
    /// <summary>
    /// The point-of-sale program's part for JallaLio: creates cDtef, shows its idle screen and runs
    /// the call named by the first argument with amount (cents), coupon and control number.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            string sChamada = args.Length > 0 ? args[0] : "credit";
            string sValor = args.Length > 1 ? args[1] : "1234";
            string sCupom = args.Length > 2 ? args[2] : "123";
            string sControle = args.Length > 3 ? args[3] : "1";
            // This is parsed for every call, so a fourth argument that is not an integer throws
            // FormatException before Load runs, even for calls that never use it.
            int iControle = int.Parse(sControle);
            string s1, s2, s3;

            cDtef oDtef = new cDtef();
            oDtef.Load();

            switch (sChamada)
            {
                case "credit":
                case "debit":
                    // Both sales get the amount as the raw cents string, such as "1234"; only
                    // cancel-full turns it into a decimal.
                    int iRetorno = sChamada == "credit" ? oDtef.VendaCredito(sValor, sCupom, sControle) : oDtef.VendaDebito(sValor, sCupom, sControle);
                    Mostra(sChamada, iRetorno);
                    if (iRetorno == 0)
                    {
                        // The driver keeps the sale as its last transaction; its log starts with the control number.
                        string sLog = Texto(oDtef.ObtemLogUltimaTransacao(ref sControle));
                        Console.WriteLine("log: " + sLog);
                        // A cleaned log shorter than six characters makes Substring throw
                        // ArgumentOutOfRangeException. A log that starts "000042" prints 000042
                        // and asks for the receipts of control 42.
                        Console.WriteLine("control number: " + sLog.Substring(0, 6));
                        Comprovante(oDtef, int.Parse(sLog.Substring(0, 6)));
                    }
                    break;
                // The control number is padded with zeros to six characters, so "1" becomes
                // "000001"; a longer one is passed unchanged.
                case "confirm": Mostra("ConfirmaCredito", oDtef.ConfirmaCredito(new StringBuilder(sControle.PadLeft(6, '0')))); break;
                case "confirm-debit": Mostra("ConfirmaDebito", oDtef.ConfirmaDebito(new StringBuilder(sControle.PadLeft(6, '0')))); break;
                case "finalize": Mostra("FinalizarTransacao", oDtef.FinalizarTransacao()); break;
                case "cancel": Mostra("CancelarTransacao", oDtef.CancelarTransacao(sControle)); break;
                // The cents string becomes a decimal amount here, so "1234" gives 12.34, and the
                // coupon and the control number are passed as integers.
                case "cancel-full": Mostra("CancelarTransacaoCompleta", oDtef.CancelarTransacaoCompleta(decimal.Parse(sValor) / 100, int.Parse(sCupom), iControle, true, "")); break;
                case "reprint": Mostra("ReimpressaoCupom", oDtef.ReimpressaoCupom()); break;
                // The out argument overwrites the control number parsed from the arguments with
                // the one the driver reports.
                case "summary": Mostra("TransacaoResumoVendas", oDtef.TransacaoResumoVendas(out iControle)); Console.WriteLine("control number: " + iControle); break;
                case "instalments": Mostra("ConsultaParcelas", oDtef.ConsultaParcelas(out iControle)); Console.WriteLine("control number: " + iControle); break;
                case "receipt": Comprovante(oDtef, iControle); break;
                case "log": Console.WriteLine("log: " + Texto(oDtef.ObtemLogUltimaTransacao(ref sControle))); break;
                case "identify": Mostra("IdentificacaoAutomacaoComercial", oDtef.IdentificacaoAutomacaoComercial("PDV Exemplo", "1.0", "")); break;
                case "special": Console.WriteLine("TransacaoEspecialDPOS: " + oDtef.TransacaoEspecialDPOS(0, out s1)); break;
                case "cpf": Console.WriteLine("TransacaoEspecialCPF: " + oDtef.TransacaoEspecialCPF(iControle, out s1)); break;
                case "survey": Console.WriteLine("TransacaoEspecialPesquisaSatisfacao: " + oDtef.TransacaoEspecialPesquisaSatisfacao("QUAL A NOTA DO ATENDIMENTO?")); break;
                case "tracks":
                    Mostra("TransacaoColetaCartao", oDtef.TransacaoColetaCartao(1, out s1, out s2, out s3));
                    Console.WriteLine("tracks: " + Texto(s1) + " | " + Texto(s2) + " | " + Texto(s3));
                    break;
                case "prize": Mostra("ConsultaResgatePremio", oDtef.ConsultaResgatePremio()); break;
                case "close": oDtef.thisCloser(); Console.WriteLine("thisCloser: closed"); break;
                default: Console.WriteLine("unknown call " + sChamada); break;
            }
        }

        /// <summary>
        /// Prints the full receipt and the short receipt for a control number. The sale branch
        /// passes the number read from the log, and the receipt call passes the one from the
        /// arguments.
        /// </summary>
        static void Comprovante(cDtef oDtef, int iControle)
        {
            string sComprovante, sReduzido;
            oDtef.ObtemComprovanteTransacao(iControle, out sComprovante, out sReduzido);
            Console.WriteLine("receipt:" + Environment.NewLine + Texto(sComprovante) + Environment.NewLine + "short receipt: " + Texto(sReduzido));
        }

        static void Mostra(string sChamada, int iRetorno)
        {
            Console.WriteLine(sChamada + " returned " + iRetorno);
        }

        // The driver's buffers come back whole: the text ends at the first NUL.
        static string Texto(string s)
        {
            // Keeps what comes before the first NUL and drops trailing white space, so "OK  \0\0"
            // gives "OK"; a null string throws NullReferenceException.
            return s.Split('\0')[0].TrimEnd();
        }
    }
}
