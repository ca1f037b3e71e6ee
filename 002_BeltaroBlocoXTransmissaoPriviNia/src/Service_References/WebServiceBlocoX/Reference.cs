/*
 * Defines the SOAP messages for the five operations of the reception service and a client that
 * sends them: Consultar, EnviarReducaoZ, EnviarEstoque, ValidarReducaoZ and ValidarEstoque. Each
 * request is a message contract that wraps one body object. Because IsWrapped is false, the body
 * member is itself the element under the SOAP body, and the body's data members are written inside
 * it in their Order. A caller builds the body, wraps it in the request and passes it to the
 * matching RecepcaoSoapClient method. It then reads the one string result from the response's
 * Body.
 */
namespace Beltaro.BlocoX.Transmissao.PriviNia.Service_References.WebServiceBlocoX {
    using System.Runtime.Serialization;
    using System.ServiceModel;
    
    // Message contracts and client of the Bloco X reception service (SOAP 1.1, http://tempuri.org/), in the generated style of RecepcaoSoap.cs.
    [MessageContractAttribute(IsWrapped=false)]
    public partial class ConsultarRequest {
        
        /// <summary>
        /// Name sets the element this body is written as. With IsWrapped false there is no wrapper
        /// element around it, so renaming it changes the operation element the service receives.
        /// </summary>
        [MessageBodyMemberAttribute(Name="Consultar", Namespace="http://tempuri.org/", Order=0)]
        public ConsultarRequestBody Body;
        
        /// <summary>
        /// Leaves Body null until it is assigned; the other constructor sets it in one step.
        /// </summary>
        public ConsultarRequest() {
        }
        
        public ConsultarRequest(ConsultarRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class ConsultarRequestBody {
        
        /// <summary>
        /// With EmitDefaultValue=false a null recibo is left out of the message entirely, rather
        /// than being sent as an empty or nil element.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string recibo;
        
        public ConsultarRequestBody() {
        }
        
        public ConsultarRequestBody(string recibo) {
            this.recibo = recibo;
        }
    }
    
    [MessageContractAttribute(IsWrapped=false)]
    public partial class ConsultarResponse {
        
        /// <summary>
        /// Response messages have no constructors of their own. The client fills Body while reading
        /// the reply, and the caller only reads it.
        /// </summary>
        [MessageBodyMemberAttribute(Name="ConsultarResponse", Namespace="http://tempuri.org/", Order=0)]
        public ConsultarResponseBody Body;
    }
    
    [DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class ConsultarResponseBody {
        
        /// <summary>
        /// A reply that carries no result element leaves ConsultarResult at its default, null.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string ConsultarResult;
    }
    
    [MessageContractAttribute(IsWrapped=false)]
    public partial class EnviarReducaoZRequest {
        
        [MessageBodyMemberAttribute(Name="EnviarReducaoZ", Namespace="http://tempuri.org/", Order=0)]
        public EnviarReducaoZRequestBody Body;
        
        public EnviarReducaoZRequest() {
        }
        
        public EnviarReducaoZRequest(EnviarReducaoZRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class EnviarReducaoZRequestBody {
        
        /// <summary>
        /// A null cnpj drops the element from the message.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string cnpj;
        
        /// <summary>
        /// dataReferencia has no EmitDefaultValue=false and a DateTime is never null, so it is
        /// always written: an unset value goes out as DateTime.MinValue rather than being omitted.
        /// </summary>
        [DataMemberAttribute(Order=1)]
        public System.DateTime dataReferencia;
        
        /// <summary>
        /// DataContractSerializer writes a byte array as base64 text inside the element; a null
        /// array drops the element.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public byte[] arquivo;
        
        public EnviarReducaoZRequestBody() {
        }
        
        /// <summary>
        /// Parameters follow the element Order 0, 1, 2, so positional arguments line up with the
        /// order on the wire.
        /// </summary>
        public EnviarReducaoZRequestBody(string cnpj, System.DateTime dataReferencia, byte[] arquivo) {
            this.cnpj = cnpj;
            this.dataReferencia = dataReferencia;
            this.arquivo = arquivo;
        }
    }
    
    [MessageContractAttribute(IsWrapped=false)]
    public partial class EnviarReducaoZResponse {
        
        [MessageBodyMemberAttribute(Name="EnviarReducaoZResponse", Namespace="http://tempuri.org/", Order=0)]
        public EnviarReducaoZResponseBody Body;
    }
    
    [DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class EnviarReducaoZResponseBody {
        
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string EnviarReducaoZResult;
    }
    
    [MessageContractAttribute(IsWrapped=false)]
    public partial class EnviarEstoqueRequest {
        
        [MessageBodyMemberAttribute(Name="EnviarEstoque", Namespace="http://tempuri.org/", Order=0)]
        public EnviarEstoqueRequestBody Body;
        
        public EnviarEstoqueRequest() {
        }
        
        public EnviarEstoqueRequest(EnviarEstoqueRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class EnviarEstoqueRequestBody {
        
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string cnpj;
        
        /// <summary>
        /// dataInicio and dataFim are always written, like dataReferencia. Their order in the
        /// message comes from Order 1 and 2, not from their place in the class.
        /// </summary>
        [DataMemberAttribute(Order=1)]
        public System.DateTime dataInicio;
        
        [DataMemberAttribute(Order=2)]
        public System.DateTime dataFim;
        
        /// <summary>
        /// A null arquivo drops the element; otherwise its bytes go as base64 text.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public byte[] arquivo;
        
        public EnviarEstoqueRequestBody() {
        }
        
        /// <summary>
        /// Arguments match the element order cnpj, dataInicio, dataFim, arquivo.
        /// </summary>
        public EnviarEstoqueRequestBody(string cnpj, System.DateTime dataInicio, System.DateTime dataFim, byte[] arquivo) {
            this.cnpj = cnpj;
            this.dataInicio = dataInicio;
            this.dataFim = dataFim;
            this.arquivo = arquivo;
        }
    }
    
    [MessageContractAttribute(IsWrapped=false)]
    public partial class EnviarEstoqueResponse {
        
        [MessageBodyMemberAttribute(Name="EnviarEstoqueResponse", Namespace="http://tempuri.org/", Order=0)]
        public EnviarEstoqueResponseBody Body;
    }
    
    [DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class EnviarEstoqueResponseBody {
        
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string EnviarEstoqueResult;
    }
    
    [MessageContractAttribute(IsWrapped=false)]
    public partial class ValidarReducaoZRequest {
        
        [MessageBodyMemberAttribute(Name="ValidarReducaoZ", Namespace="http://tempuri.org/", Order=0)]
        public ValidarReducaoZRequestBody Body;
        
        public ValidarReducaoZRequest() {
        }
        
        public ValidarReducaoZRequest(ValidarReducaoZRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class ValidarReducaoZRequestBody {
        
        /// <summary>
        /// Booleans are always written, so false is sent explicitly and not left out.
        /// </summary>
        [DataMemberAttribute(Order=0)]
        public bool validarPafEcf;
        
        [DataMemberAttribute(Order=1)]
        public bool validarAssinatura;
        
        /// <summary>
        /// xml is a string, so the document travels as escaped text inside the element, not as
        /// child elements; a null xml drops the element.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string xml;
        
        public ValidarReducaoZRequestBody() {
        }
        
        public ValidarReducaoZRequestBody(bool validarPafEcf, bool validarAssinatura, string xml) {
            this.validarPafEcf = validarPafEcf;
            this.validarAssinatura = validarAssinatura;
            this.xml = xml;
        }
    }
    
    [MessageContractAttribute(IsWrapped=false)]
    public partial class ValidarReducaoZResponse {
        
        [MessageBodyMemberAttribute(Name="ValidarReducaoZResponse", Namespace="http://tempuri.org/", Order=0)]
        public ValidarReducaoZResponseBody Body;
    }
    
    [DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class ValidarReducaoZResponseBody {
        
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string ValidarReducaoZResult;
    }
    
    [MessageContractAttribute(IsWrapped=false)]
    public partial class ValidarEstoqueRequest {
        
        /// <summary>
        /// Same body layout as the ValidarReducaoZ request; only the element names differ, so the
        /// operation element alone tells the two apart.
        /// </summary>
        [MessageBodyMemberAttribute(Name="ValidarEstoque", Namespace="http://tempuri.org/", Order=0)]
        public ValidarEstoqueRequestBody Body;
        
        public ValidarEstoqueRequest() {
        }
        
        public ValidarEstoqueRequest(ValidarEstoqueRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class ValidarEstoqueRequestBody {
        
        [DataMemberAttribute(Order=0)]
        public bool validarPafEcf;
        
        [DataMemberAttribute(Order=1)]
        public bool validarAssinatura;
        
        [DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string xml;
        
        public ValidarEstoqueRequestBody() {
        }
        
        public ValidarEstoqueRequestBody(bool validarPafEcf, bool validarAssinatura, string xml) {
            this.validarPafEcf = validarPafEcf;
            this.validarAssinatura = validarAssinatura;
            this.xml = xml;
        }
    }
    
    [MessageContractAttribute(IsWrapped=false)]
    public partial class ValidarEstoqueResponse {
        
        [MessageBodyMemberAttribute(Name="ValidarEstoqueResponse", Namespace="http://tempuri.org/", Order=0)]
        public ValidarEstoqueResponseBody Body;
    }
    
    [DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class ValidarEstoqueResponseBody {
        
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string ValidarEstoqueResult;
    }
    
    public partial class RecepcaoSoapClient : ClientBase<RecepcaoSoap>, RecepcaoSoap {
        
        /// <summary>
        /// This is the only constructor, and it takes the binding and address explicitly, so
        /// nothing is read from configuration; the caller decides transport and endpoint.
        /// </summary>
        public RecepcaoSoapClient(System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        /// <summary>
        /// Each synchronous method forwards to the channel that ClientBase opens for RecepcaoSoap
        /// and blocks until the reply arrives. SOAP faults and communication errors come out of
        /// this call as exceptions.
        /// </summary>
        public ConsultarResponse Consultar(ConsultarRequest request) {
            return base.Channel.Consultar(request);
        }
        
        /// <summary>
        /// The Async forms hand back the channel's task as is, so the exchange has finished only
        /// when that task completes.
        /// </summary>
        public System.Threading.Tasks.Task<ConsultarResponse> ConsultarAsync(ConsultarRequest request) {
            return base.Channel.ConsultarAsync(request);
        }
        
        public EnviarReducaoZResponse EnviarReducaoZ(EnviarReducaoZRequest request) {
            return base.Channel.EnviarReducaoZ(request);
        }
        
        public System.Threading.Tasks.Task<EnviarReducaoZResponse> EnviarReducaoZAsync(EnviarReducaoZRequest request) {
            return base.Channel.EnviarReducaoZAsync(request);
        }
        
        public EnviarEstoqueResponse EnviarEstoque(EnviarEstoqueRequest request) {
            return base.Channel.EnviarEstoque(request);
        }
        
        public System.Threading.Tasks.Task<EnviarEstoqueResponse> EnviarEstoqueAsync(EnviarEstoqueRequest request) {
            return base.Channel.EnviarEstoqueAsync(request);
        }
        
        public ValidarReducaoZResponse ValidarReducaoZ(ValidarReducaoZRequest request) {
            return base.Channel.ValidarReducaoZ(request);
        }
        
        public System.Threading.Tasks.Task<ValidarReducaoZResponse> ValidarReducaoZAsync(ValidarReducaoZRequest request) {
            return base.Channel.ValidarReducaoZAsync(request);
        }
        
        public ValidarEstoqueResponse ValidarEstoque(ValidarEstoqueRequest request) {
            return base.Channel.ValidarEstoque(request);
        }
        
        public System.Threading.Tasks.Task<ValidarEstoqueResponse> ValidarEstoqueAsync(ValidarEstoqueRequest request) {
            return base.Channel.ValidarEstoqueAsync(request);
        }
    }
}
