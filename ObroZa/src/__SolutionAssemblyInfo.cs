using System.Reflection;

[assembly: AssemblyCompany("QuameZa")]
[assembly: AssemblyConfiguration("Debug")]
[assembly: AssemblyFileVersion("1.0.0.0")]
[assembly: AssemblyInformationalVersion("1.0.0")]
[assembly: AssemblyProduct("ObroZa")]
[assembly: AssemblyTitle("ObroZa")]
[assembly: AssemblyVersion("1.0.0.0")]
