// Stand-in for the store's SQL Server database (part 002, ParametrosBlocoXRepository): a plain TDS 7.4
// server on 127.0.0.1 for the managed SqlClient. It answers PRELOGIN (no encryption), LOGIN7, SQL batches
// and RPCs to sp_executesql, and evaluates only queries of the form
// SELECT a.col, ... FROM table a [INNER JOIN table b ON x = y [AND ...]]... [WHERE x = y [AND ...]]
// over its own tables, read from a data file: "[TABLE]", a line of column names, then rows, '|' between fields.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace SqlServer
{
    public static class Servidor
    {
        public static void Main(string[] args)
        {
            Start(int.Parse(args[0]), args[1]);
            Console.WriteLine("SQL Server stand-in on 127.0.0.1:" + args[0]);
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>Listens on 127.0.0.1:port (0 picks a free port) until the listener is stopped.</summary>
        public static TcpListener Start(int port, string dataFile)
        {
            var tabelas = LerTabelas(dataFile);
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        var cliente = listener.AcceptTcpClient();
                        new Thread(() => Atender(cliente, tabelas)) { IsBackground = true }.Start();
                    }
                }
                catch (SocketException) { }
                catch (ObjectDisposedException) { }
            }) { IsBackground = true }.Start();
            return listener;
        }

        static Dictionary<string, List<Dictionary<string, string>>> LerTabelas(string dataFile)
        {
            var tabelas = new Dictionary<string, List<Dictionary<string, string>>>(StringComparer.OrdinalIgnoreCase);
            List<Dictionary<string, string>> linhas = null;
            string[] colunas = null;
            foreach (var linha in File.ReadAllLines(dataFile).Where(l => l.Trim().Length > 0))
            {
                if (linha.StartsWith("["))
                {
                    tabelas[linha.Trim().Trim('[', ']')] = linhas = new List<Dictionary<string, string>>();
                    colunas = null;
                }
                else if (colunas == null)
                    colunas = linha.Split('|').Select(c => c.Trim().ToUpperInvariant()).ToArray();
                else
                {
                    var valores = linha.Split('|');
                    linhas.Add(Enumerable.Range(0, colunas.Length).ToDictionary(i => colunas[i], i => valores[i]));
                }
            }
            return tabelas;
        }

        static void Atender(TcpClient cliente, Dictionary<string, List<Dictionary<string, string>>> tabelas)
        {
            using (cliente)
                try
                {
                    var rede = cliente.GetStream();
                    byte tipo;
                    byte[] dados, resposta;
                    while ((dados = LerMensagem(rede, out tipo)) != null && (resposta = Processar(tipo, dados, tabelas)) != null)
                        Enviar(rede, resposta);
                }
                catch (IOException) { }
        }

        static byte[] Processar(byte tipo, byte[] dados, Dictionary<string, List<Dictionary<string, string>>> tabelas)
        {
            var resposta = new BinaryWriter(new MemoryStream(), Encoding.Unicode);
            if (tipo == 0x12) // PRELOGIN: VERSION, ENCRYPTION = not supported, INSTOPT
                resposta.Write(new byte[] { 0, 0, 16, 0, 6, 1, 0, 22, 0, 1, 2, 0, 23, 0, 1, 0xFF,
                    11, 0, 0, 0, 0, 0, 2, 0 });
            else if (tipo == 0x10) // LOGIN7: accepted as it comes
            {
                var nome = "SqlServerStandIn";
                // Any login name and password get this LOGINACK, unlike SQL Server, which checks
                // the login and rejects a wrong one with error 18456.
                resposta.Write((byte)0xAD);
                resposta.Write((ushort)(1 + 4 + 1 + nome.Length * 2 + 4));
                resposta.Write(new byte[] { 1, 0x74, 0, 0, 4, (byte)nome.Length });
                resposta.Write(nome.ToCharArray());
                resposta.Write(new byte[] { 11, 0, 0, 0 });
                // ENVCHANGE: the collation the client encodes parameters with
                resposta.Write(new byte[] { 0xE3, 8, 0, 7, 5, 0x09, 0x04, 0xD0, 0x00, 0x34, 0 });
                Done(resposta, 0, 0);
            }
            else if (tipo == 0x01 || tipo == 0x03)
            {
                var parametros = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                try
                {
                    var sql = tipo == 0x01 ? Encoding.Unicode.GetString(dados, BitConverter.ToInt32(dados, 0), dados.Length - BitConverter.ToInt32(dados, 0))
                        : LerRpc(dados, parametros);
                    Responder(resposta, sql, parametros, tabelas);
                }
                catch (Exception e)
                {
                    resposta.BaseStream.SetLength(0);
                    Erro(resposta, e.Message);
                }
            }
            else
                return null;
            return ((MemoryStream)resposta.BaseStream).ToArray();
        }

        static byte[] LerMensagem(Stream rede, out byte tipo)
        {
            var mensagem = new MemoryStream();
            byte[] cabecalho;
            do
            {
                cabecalho = LerBytes(rede, 8);
                if (cabecalho == null)
                {
                    tipo = 0;
                    return null;
                }
                var corpo = LerBytes(rede, (cabecalho[2] << 8 | cabecalho[3]) - 8);
                mensagem.Write(corpo, 0, corpo.Length);
            } while ((cabecalho[1] & 1) == 0);
            tipo = cabecalho[0];
            return mensagem.ToArray();
        }

        static byte[] LerBytes(Stream rede, int tamanho)
        {
            var bytes = new byte[tamanho];
            for (int lidos = 0, n; lidos < tamanho; lidos += n)
                if ((n = rede.Read(bytes, lidos, tamanho - lidos)) <= 0)
                    return null;
            return bytes;
        }

        static void Enviar(Stream rede, byte[] dados)
        {
            const int maximo = 4096 - 8;
            int pacote = 1, enviado = 0;
            do
            {
                int tamanho = Math.Min(maximo, dados.Length - enviado);
                bool ultimo = enviado + tamanho == dados.Length;
                // The two session-id bytes stay 0 in every packet, where SQL Server puts the
                // connection's SPID.
                rede.Write(new byte[] { 4, (byte)(ultimo ? 1 : 0), (byte)((tamanho + 8) >> 8), (byte)(tamanho + 8), 0, 0, (byte)pacote++, 0 }, 0, 8);
                rede.Write(dados, enviado, tamanho);
                enviado += tamanho;
            } while (enviado < dados.Length);
        }

        /// <summary>Reads an RPC to sp_executesql: the statement and the named parameters (NVARCHAR and NCHAR only).</summary>
        static string LerRpc(byte[] d, Dictionary<string, string> parametros)
        {
            int p = BitConverter.ToInt32(d, 0);
            if (BitConverter.ToUInt16(d, p) != 0xFFFF || BitConverter.ToUInt16(d, p + 2) != 10)
                throw new NotSupportedException("Only sp_executesql is supported.");
            p += 6;
            var valores = new List<string>();
            while (p < d.Length && d[p] != 0x80 && d[p] != 0xFF)
            {
                string nome = Encoding.Unicode.GetString(d, p + 1, d[p] * 2);
                p += 1 + d[p] * 2 + 1;
                byte tipoDado = d[p];
                if (tipoDado != 0xE7 && tipoDado != 0xEF)
                    throw new NotSupportedException("Parameter type 0x" + tipoDado.ToString("X2") + " is not supported.");
                if (BitConverter.ToUInt16(d, p + 1) == 0xFFFF)
                    throw new NotSupportedException("(max) parameters are not supported.");
                int n = BitConverter.ToUInt16(d, p + 8);
                valores.Add(n == 0xFFFF ? "" : Encoding.Unicode.GetString(d, p + 10, n));
                p += 10 + (n == 0xFFFF ? 0 : n);
                if (nome.Length > 0)
                    parametros[nome] = valores.Last();
            }
            return valores[0];
        }

        static void Responder(BinaryWriter r, string sql, Dictionary<string, string> parametros,
            Dictionary<string, List<Dictionary<string, string>>> tabelas)
        {
            sql = Regex.Replace(sql, @"\(\s*NOLOCK\s*\)|\bDBO\.", " ", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"\s+", " ").Trim().TrimEnd(';');
            var m = Regex.Match(sql, @"^SELECT (.+?) FROM (.+?)(?: WHERE (.+))?$", RegexOptions.IgnoreCase);
            if (!m.Success)
                throw new NotSupportedException("Only SELECT ... FROM ... [INNER JOIN ...] [WHERE ...] is supported.");
            var fontes = Regex.Split(m.Groups[2].Value, " INNER JOIN ", RegexOptions.IgnoreCase);
            var linhas = Linhas(fontes[0], tabelas).ToList();
            foreach (var fonte in fontes.Skip(1))
            {
                var partes = Regex.Split(fonte, " ON ", RegexOptions.IgnoreCase);
                var direita = Linhas(partes[0], tabelas).ToList();
                linhas = (from a in linhas
                          from b in direita
                          let c = a.Concat(b).GroupBy(k => k.Key).ToDictionary(g => g.Key, g => g.First().Value)
                          where Atende(partes[1], c, parametros)
                          select c).ToList();
            }
            if (m.Groups[3].Success)
                linhas = linhas.Where(c => Atende(m.Groups[3].Value, c, parametros)).ToList();

            var colunas = m.Groups[1].Value.Split(',').Select(c => c.Trim().ToUpperInvariant()).ToArray();
            // Every selected column is declared NVARCHAR whatever its data, and every value goes
            // out as a non-NULL string, with an empty field sent as empty text. SQL Server sends
            // each column in its own type and can send NULL.
            r.Write((byte)0x81);
            r.Write((ushort)colunas.Length);
            foreach (var coluna in colunas)
            {
                var nome = coluna.Substring(coluna.LastIndexOf('.') + 1);
                r.Write(0);                 // user type
                r.Write((ushort)1);         // nullable
                r.Write((byte)0xE7);        // NVARCHAR(4000), Latin1_General_CI_AS
                r.Write((ushort)8000);
                r.Write(new byte[] { 0x09, 0x04, 0xD0, 0x00, 0x34, (byte)nome.Length });
                r.Write(nome.ToCharArray());
            }
            foreach (var linha in linhas)
            {
                r.Write((byte)0xD1);
                foreach (var coluna in colunas)
                {
                    var valor = Valor(coluna, linha, parametros);
                    r.Write((ushort)(valor.Length * 2));
                    r.Write(valor.ToCharArray());
                }
            }
            Done(r, 0x10, linhas.Count);
        }

        /// <summary>The rows of "TABLE [alias]", each column named COLUMN and alias.COLUMN.</summary>
        static IEnumerable<Dictionary<string, string>> Linhas(string fonte, Dictionary<string, List<Dictionary<string, string>>> tabelas)
        {
            var nomes = fonte.Trim().Split(' ');
            List<Dictionary<string, string>> tabela;
            if (!tabelas.TryGetValue(nomes[0], out tabela))
                throw new InvalidOperationException("Invalid object name '" + nomes[0] + "'.");
            var alias = nomes.Last().ToUpperInvariant();
            return tabela.Select(l => l.Concat(l.Select(c => new KeyValuePair<string, string>(alias + "." + c.Key, c.Value)))
                .ToDictionary(c => c.Key, c => c.Value));
        }

        static bool Atende(string condicoes, Dictionary<string, string> linha, Dictionary<string, string> parametros)
        {
            return Regex.Split(condicoes, " AND ", RegexOptions.IgnoreCase).All(c =>
            {
                var lados = c.Split('=');
                return string.Equals(Valor(lados[0], linha, parametros).TrimEnd(), Valor(lados[1], linha, parametros).TrimEnd(),
                    StringComparison.OrdinalIgnoreCase);
            });
        }

        static string Valor(string termo, Dictionary<string, string> linha, Dictionary<string, string> parametros)
        {
            termo = termo.Trim();
            string valor;
            if (termo.StartsWith("@"))
            {
                if (!parametros.TryGetValue(termo, out valor))
                    throw new InvalidOperationException("Must declare the scalar variable \"" + termo + "\".");
                return valor;
            }
            if (termo.StartsWith("'"))
                return termo.Trim('\'');
            if (char.IsDigit(termo[0]))
                return termo;
            if (!linha.TryGetValue(termo.ToUpperInvariant(), out valor))
                throw new InvalidOperationException("Invalid column name '" + termo + "'.");
            return valor;
        }

        static void Done(BinaryWriter r, ushort status, long linhas)
        {
            r.Write((byte)0xFD);
            r.Write(status);
            r.Write((ushort)0xC1);
            r.Write(linhas);
        }

        static void Erro(BinaryWriter r, string mensagem)
        {
            var servidor = "127.0.0.1";
            r.Write((byte)0xAA);
            r.Write((ushort)(4 + 1 + 1 + 2 + mensagem.Length * 2 + 1 + servidor.Length * 2 + 1 + 4));
            // Every error carries number 50000, state 1 and class 16. SQL Server gives each error
            // its own number, such as 208 for an invalid object name, 207 for an invalid column
            // name and 137 for an undeclared variable.
            r.Write(50000);
            r.Write((byte)1);
            r.Write((byte)16);
            r.Write((ushort)mensagem.Length);
            r.Write(mensagem.ToCharArray());
            r.Write((byte)servidor.Length);
            r.Write(servidor.ToCharArray());
            r.Write((byte)0);
            r.Write(0);
            Done(r, 2, 0);
        }
    }
}
