/*
 * Provides JSON helpers on any object: a Newtonsoft serializer, a data contract serializer, a
 * deserializer that first rewrites the text through a code page, and a lookup of the innermost
 * exception message.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;
using Newtonsoft.Json;

namespace Beltaro.Etl.Integration.Util
{
    /// <summary>
    /// Método de extensão
    /// </summary>
    public static class ObjectExtension
    {
        /// <summary>
        /// JSON Serialization
        /// </summary>
        /// <param name="instance"></param>
        /// <returns></returns>
        public static string AsJson1(this object instance)
        {
            // Produces unindented output with DateTime values converted to UTC.
            return JsonConvert.SerializeObject(instance, Formatting.None,
                new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Utc });
        }

        /// <summary>
        /// JSON Serialization
        /// </summary>
        /// <param name="instance"></param>
        /// <returns></returns>
        public static string AsJson(this object instance)
        {
            using (var ms = new MemoryStream())
            {
                // The serializer is built for the runtime type rather than the static one, and a
                // null instance throws at GetType.
                var ser = new DataContractJsonSerializer(instance.GetType());
                ser.WriteObject(ms, instance);
                // Rewinds the stream after writing so the buffer is read back from its start.
                ms.Position = 0;
                var data = new byte[ms.Length];
                ms.Read(data, 0, (int)ms.Length);
                // The serializer writes UTF-8.
                return Encoding.UTF8.GetString(data);
            }
        }

        /// <summary>
        /// JSON de.Serialization
        /// </summary>
        /// <param name="instance"></param>
        /// <param name="jsonText"></param>
        /// <returns></returns>
        public static object FromJson(this object instance, string jsonText)
        {
            jsonText = RemoverAcentos(jsonText);
            using (var ms = new MemoryStream(Encoding.Default.GetBytes(jsonText)))
            {
                try
                {
                    var ser = new DataContractJsonSerializer(instance.GetType());
                    // Only the type of instance is used. On any failure the method returns a boxed
                    // false instead of throwing, so callers must check the result type.
                    return Convert.ChangeType(ser.ReadObject(ms), instance.GetType());
                }
                catch
                {
                    return false;
                }
            }
        }

        public static string RemoverAcentos(string input)
        {
            if (string.IsNullOrEmpty(input))
                return "";

            // Encodes with the iso-8859-8 code page and decodes the bytes as UTF-8. ASCII text
            // passes unchanged, while other characters take whatever that encoder substitutes.
            var bytes = Encoding.GetEncoding("iso-8859-8").GetBytes(input);
            return Encoding.UTF8.GetString(bytes);
        }

        public static string RetornaMsgExcessao(Exception ex)
        {
            var mensagem = "";
            try
            {
                // Follows InnerException to the innermost exception. For an exception wrapping one
                // with message "b", the result is "b".
                if (ex.InnerException != null)
                    mensagem = RetornaMsgExcessao(ex.InnerException);
                else
                    mensagem = ex.Message;
            }
            catch
            {
                mensagem = ex.Message;
            }

            return mensagem;
        }
    }
}
