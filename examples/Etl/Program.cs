// The point-of-sale program's part in an ETL load request: fill a Request, turn it into JSON, send it
// and read the reply. Usage: EtlExample <baseUrl> <store code> [table ...] [field=value]
using System;
using Beltaro.Etl.Integration;
using Beltaro.Etl.Integration.Model;
using Beltaro.Etl.Integration.Services;
using Beltaro.Etl.Integration.Util;

public static class Program
{
    public static int Main(string[] args)
    {
        var request = new Request { Operacao = 1, EtlInstalado = "1", CodigoFilial = args[1], Origem = "PDV" };
        request.AddLojasVarejo(new LojasVarejo { CodigoFilial = args[1], EtlInstalado = "1" });
        short tipo = 0;
        for (int i = 2; i < args.Length; i++)
        {
            var campoValor = args[i].Split('=');
            if (campoValor.Length == 2)
                request.AddFiltroTabela(new FiltroTabela { IdEtlTipo = tipo, Campo = campoValor[0], Valor = campoValor[1] });
            else
                request.AddTabelasCarga(new TabelasCarga { IdEtlTipo = ++tipo, Tabela = args[i], CtrlFilial = true });
        }

        string json = new JsonServices().GenerateJson(request);
        Console.WriteLine(json);
        string retorno = request.Enviar(args[0], json);
        if (retorno == "")
        {
            Console.WriteLine("sError: " + request.sError);
            return 1;
        }
        var retornoEtl = new RetornoETL().FromJson(retorno) as RetornoETL;
        Console.WriteLine("ID: " + (retornoEtl == null ? "(resposta ilegível) " + retorno : retornoEtl.ID));
        return 0;
    }
}
