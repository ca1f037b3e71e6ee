/*
 * Carries the ID returned by a load request. Setting it raises PropertyChanged, and a null ID is
 * left out when serialized as a data contract.
 */
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using Beltaro.Etl.Integration.Util;

namespace Beltaro.Etl.Integration.Model
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [DataContract]
    public class RetornoETL : BindableBase
    {
        private string _ID;

        [DataMember(EmitDefaultValue = false)]
        public string ID
        {
            get { return _ID; }
            set { this.SetProperty(ref _ID, value); }
        }
    }
}
