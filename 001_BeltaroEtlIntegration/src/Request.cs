namespace Beltaro.Etl.Integration
{
    #region Using

    using System;
    using System.Net.Http;
    using System.Runtime.InteropServices;
    using System.Runtime.Serialization;
    using System.Text;
    using Util;

    #endregion

    /// <summary>
    /// Processa a requisição para a API de carga
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class Request : ConfigCargaEx
    {
        private string _sError;

        /// <summary>
        /// Not a data member. It holds the failure text from the last Enviar call.
        /// </summary>
        [IgnoreDataMember]
        public string sError
        {
            get { return this._sError; }
            set { this.SetProperty(ref this._sError, value); }
        }

        /// <summary>
        /// Método para enviar o modelo em JSON para a API de carga via POST
        /// </summary>
        /// <param name="baseUrl">Url base da API</param>
        /// <param name="json">Modelo em formato JSON</param>
        /// <returns>String do resultado da requisição ou empty caso ocorra alguma excessão</returns>
        public string Enviar(string baseUrl, string json)
        {
            var retorno = "";

            using (var client = new HttpClient())
            {
                try
                {
                    var stringContent = new StringContent(json, Encoding.UTF8, "application/json");
                    client.BaseAddress = new Uri(baseUrl);
                    var response = client.PostAsync("/api/CargaWebApi/SolicitaCarga", stringContent).Result;
                    if (response.IsSuccessStatusCode)
                    {
                        retorno = response.Content.ReadAsStringAsync().Result;
                    }
                    else 
                    {

                        // Throws HttpRequestException for a non-success status, so the catch
                        // records it and the method returns "".
                        response.EnsureSuccessStatusCode();
                    }
                }
                catch (System.Exception ex)
                {
                    // .Result wraps failures in AggregateException, so the innermost message is
                    // the useful one.
                    sError = "Ocorreu um ao capturar o retorno. " + ObjectExtension.RetornaMsgExcessao(ex);
                }
            }
            return retorno;
        }
    }
}
