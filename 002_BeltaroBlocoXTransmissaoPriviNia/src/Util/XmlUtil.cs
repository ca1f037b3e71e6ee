/*
 * Small helpers over XmlDocument for reading a service reply: parse it, check for a tag, then read
 * its text. Each lookup finds tags by name anywhere in the document.
 */
using System.Xml;

namespace Beltaro.BlocoX.Transmissao.PriviNia.Util
{
    public static class XmlUtil
    {
        /// <summary>
        /// Throws XmlException when the response is not XML, which sends ConvertResponseToProperty to its text fallback.
        /// </summary>
        public static XmlDocument LoadXmlResponse(string response)
        {
            var xmlDocument = new XmlDocument();
            xmlDocument.LoadXml(response);
            return xmlDocument;
        }

        public static bool ExisteTagInformada(XmlDocument xml, string tagName)
        {
            return xml.GetElementsByTagName(tagName).Count > 0;
        }

        public static bool ExisteConteudoNaTagInformada(XmlDocument xml, string tagName)
        {
            // Reads only the first match. An absent tag makes the indexer yield null and InnerText
            // throw, so check ExisteTagInformada first.
            return !string.IsNullOrEmpty(xml.GetElementsByTagName(tagName)[0].InnerText);
        }

        public static string RetornaValorDaTagInformada(XmlDocument xml, string tagName)
        {
            // Trims surrounding whitespace; the content check above does not trim, so
            // whitespace-only text passes it and comes back empty here.
            return xml.GetElementsByTagName(tagName)[0].InnerText.Trim();
        }
    }
}
