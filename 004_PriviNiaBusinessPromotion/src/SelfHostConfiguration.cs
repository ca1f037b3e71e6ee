using System;
using System.Runtime.InteropServices;

namespace PriviNia.Business.Promotion
{
    /// <summary>
    /// Address of the promotion service: the PRIVINIA_PROMOTION_ADDRESS environment variable, else
    /// the service hosted on this machine.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class SelfHostConfiguration
    {
        public static string GetAddress()
        {
            return Environment.GetEnvironmentVariable("PRIVINIA_PROMOTION_ADDRESS") ?? "http://localhost:8733/";
        }
    }
}
