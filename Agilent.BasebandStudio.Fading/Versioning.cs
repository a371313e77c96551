using System.Reflection;

[assembly: AssemblyCompany("Agilent Technologies")]
[assembly: AssemblyProduct("Baseband Studio components")]
[assembly: AssemblyVersion("3.4.4.0")]
