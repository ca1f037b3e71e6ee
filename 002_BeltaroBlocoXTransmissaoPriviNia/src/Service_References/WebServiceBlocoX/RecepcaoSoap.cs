namespace Beltaro.BlocoX.Transmissao.PriviNia.Service_References.WebServiceBlocoX {
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="WebServiceBlocoX.RecepcaoSoap")]
    public interface RecepcaoSoap {
        
        // CODEGEN: Gerando Mensagem de Contrato.
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/Consultar", ReplyAction="*")]
        Beltaro.BlocoX.Transmissao.PriviNia.Service_References.WebServiceBlocoX.ConsultarResponse Consultar(Beltaro.BlocoX.Transmissao.PriviNia.Service_References.WebServiceBlocoX.ConsultarRequest request);
        
        // CODEGEN: Gerando Mensagem de Contrato.
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/Consultar", ReplyAction="*")]
        System.Threading.Tasks.Task<Beltaro.BlocoX.Transmissao.PriviNia.Service_References.WebServiceBlocoX.ConsultarResponse> ConsultarAsync(Beltaro.BlocoX.Transmissao.PriviNia.Service_References.WebServiceBlocoX.ConsultarRequest request);
        
        // CODEGEN: Gerando Mensagem de Contrato.
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/EnviarReducaoZ", ReplyAction="*")]
        Beltaro.BlocoX.Transmissao.PriviNia.Service_References.WebServiceBlocoX.EnviarReducaoZResponse EnviarReducaoZ(Beltaro.BlocoX.Transmissao.PriviNia.Service_References.WebServiceBlocoX.EnviarReducaoZRequest request);
        
        // CODEGEN: Gerando Mensagem de Contrato.
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/EnviarReducaoZ", ReplyAction="*")]
        System.Threading.Tasks.Task<Beltaro.BlocoX.Transmissao.PriviNia.Service_References.WebServiceBlocoX.EnviarReducaoZResponse> EnviarReducaoZAsync(Beltaro.BlocoX.Transmissao.PriviNia.Service_References.WebServiceBlocoX.EnviarReducaoZRequest request);
        
        // CODEGEN: Gerando Mensagem de Contrato.
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/EnviarEstoque", ReplyAction="*")]
        Beltaro.BlocoX.Transmissao.PriviNia.Service_References.WebServiceBlocoX.EnviarEstoqueResponse EnviarEstoque(Beltaro.BlocoX.Transmissao.PriviNia.Service_References.WebServiceBlocoX.EnviarEstoqueRequest request);
        
        // CODEGEN: Gerando Mensagem de Contrato.
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/EnviarEstoque", ReplyAction="*")]
        System.Threading.Tasks.Task<Beltaro.BlocoX.Transmissao.PriviNia.Service_References.WebServiceBlocoX.EnviarEstoqueResponse> EnviarEstoqueAsync(Beltaro.BlocoX.Transmissao.PriviNia.Service_References.WebServiceBlocoX.EnviarEstoqueRequest request);
        
        // CODEGEN: Gerando Mensagem de Contrato.
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ValidarReducaoZ", ReplyAction="*")]
        Beltaro.BlocoX.Transmissao.PriviNia.Service_References.WebServiceBlocoX.ValidarReducaoZResponse ValidarReducaoZ(Beltaro.BlocoX.Transmissao.PriviNia.Service_References.WebServiceBlocoX.ValidarReducaoZRequest request);
        
        // CODEGEN: Gerando Mensagem de Contrato.
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ValidarReducaoZ", ReplyAction="*")]
        System.Threading.Tasks.Task<Beltaro.BlocoX.Transmissao.PriviNia.Service_References.WebServiceBlocoX.ValidarReducaoZResponse> ValidarReducaoZAsync(Beltaro.BlocoX.Transmissao.PriviNia.Service_References.WebServiceBlocoX.ValidarReducaoZRequest request);
        
        // CODEGEN: Gerando Mensagem de Contrato.
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ValidarEstoque", ReplyAction="*")]
        Beltaro.BlocoX.Transmissao.PriviNia.Service_References.WebServiceBlocoX.ValidarEstoqueResponse ValidarEstoque(Beltaro.BlocoX.Transmissao.PriviNia.Service_References.WebServiceBlocoX.ValidarEstoqueRequest request);
        
        // CODEGEN: Gerando Mensagem de Contrato.
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ValidarEstoque", ReplyAction="*")]
        System.Threading.Tasks.Task<Beltaro.BlocoX.Transmissao.PriviNia.Service_References.WebServiceBlocoX.ValidarEstoqueResponse> ValidarEstoqueAsync(Beltaro.BlocoX.Transmissao.PriviNia.Service_References.WebServiceBlocoX.ValidarEstoqueRequest request);
    }
}
