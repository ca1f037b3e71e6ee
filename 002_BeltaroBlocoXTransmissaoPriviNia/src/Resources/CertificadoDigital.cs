/*
 * Signs XML with an X509 certificate as an enveloped XML digital signature. The certificate lives
 * in one static property. The static constructor fills it by a friendly-name lookup in the current
 * user's personal store, and every AssinarXml call uses it; SetarCertificado can replace it from a
 * file path but is private. AssinarXml parses the text and returns it unchanged when a SignedInfo
 * element with text is already present. Otherwise it signs the whole document and appends the
 * Signature element to the root.
 */
using System;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Xml;

namespace Beltaro.BlocoX.Transmissao.PriviNia.Resources
{
    public  class CertificadoDigital
    {
       
        private static X509Certificate2 Certificado { get; set; }

        static CertificadoDigital()
        {
            Certificado = BuscarCertificado("");
        }

  
        /// <summary>
        /// Returns the first certificate whose FriendlyName equals the argument exactly, or null
        /// when none matches; OpenExistingOnly makes Open throw if the store does not exist.
        /// </summary>
        private static X509Certificate2 BuscarCertificado(string certificateName)
        {         
            var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.OpenExistingOnly);

            return store.Certificates.OfType<X509Certificate2>()
                .FirstOrDefault(c => c.FriendlyName == certificateName);
        }   
      
        /// <summary>
        /// Any load failure is rethrown as a plain Exception whose message is the path sentence
        /// followed directly by the original message.
        /// </summary>
        private static void SetarCertificado(string rootPath)
        {         
            try
            {
                Certificado = new X509Certificate2(rootPath);

            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Ocorreu um erro ao tentar buscar o certificado no caminho {0}", rootPath) + ex.Message);
            }
        }
    
        public static string AssinarXml(string xml)
        {
            var doc = new XmlDocument
            {
                PreserveWhitespace = false
            };
            doc.LoadXml(xml);

            //Conteúdo do SignedInfo já foi carregado - por esse motivo retorna o XML sem fazer a solicitação de assinatura
            if (doc.GetElementsByTagName("SignedInfo").Count > 0 && !string.IsNullOrEmpty(doc.GetElementsByTagName("SignedInfo")[0].InnerText))
                return doc.InnerXml;

            // The reference with an empty Uri covers the whole document. The enveloped transform
            // leaves the Signature element out of the digest, so appending it afterwards keeps the
            // digest valid.
            var signedXml = new SignedXml(doc)
            {
                SigningKey = Certificado.PrivateKey
            };

            // Referência ao Id do XML que será assinado
            Reference reference = new Reference {Uri = ""};

            var env = new XmlDsigEnvelopedSignatureTransform();
            reference.AddTransform(env);

            signedXml.AddReference(reference);

            // Embedding the certificate in KeyInfo lets a verifier read the signer's public key
            // from the document itself.
            var keyInfo = new KeyInfo();
            keyInfo.AddClause(new KeyInfoX509Data(Certificado));

            signedXml.KeyInfo = keyInfo;
            signedXml.ComputeSignature();

            var xmlDigitalSignature = signedXml.GetXml();

            // The signature element is built apart from doc, so it must be imported into doc
            // before it can be appended to the root.
            doc.DocumentElement?.AppendChild(doc.ImportNode(xmlDigitalSignature, true));

            return doc.InnerXml;           
        }

   
    }
}
