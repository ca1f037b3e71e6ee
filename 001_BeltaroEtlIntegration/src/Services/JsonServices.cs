using System.IO;
using System.Runtime.InteropServices;
using Beltaro.Etl.Integration.Interfaces;
using Beltaro.Etl.Integration.Util;

namespace Beltaro.Etl.Integration.Services
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class JsonServices : IJsonServices
    {
        /// <summary>
        /// The json argument is not read. The result depends only on whether
        /// Beltaro_ETL_RetornoTrue.txt exists in the temp folder.
        /// </summary>
        public bool SendJson(string json)
        {
            return File.Exists(Path.Combine(Path.GetTempPath(), "Beltaro_ETL_RetornoTrue.txt"));
        }

        public string GenerateJson(object objectClass)
        {
            // Data-contract serialization; a null objectClass throws.
            return objectClass.AsJson();
        }
    }
}
