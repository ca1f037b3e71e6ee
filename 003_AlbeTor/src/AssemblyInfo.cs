using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

// Veja as informações gerais sobre um assembly é controlado por
// conjunto de atributos. Altere estes valores de atributo para modificar as informações
// associada a um assembly.

[assembly: AssemblyTitle("JallaLio")]
[assembly: AssemblyDescription("")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("Beltaro Sistemas")]
[assembly: AssemblyProduct("JallaLio")]
[assembly: AssemblyCopyright("Copyright © Beltaro Sistemas 2013")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]
[assembly: AssemblyVersion("1.0.1.3")]
[assembly: ComVisible(false)]      
[assembly: System.Runtime.InteropServices.GuidAttribute("9a51c885-9a7e-479d-ab8f-e4a4464cc0bb")]
