using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: AssemblyTitle("Componentes Ralrilio")]
[assembly: AssemblyDescription("Componentes Ralrilio")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyProduct("Componentes Ralrilio")]
[assembly: AssemblyCompany("Componentes Ralrilio")]
[assembly: AssemblyTrademark("Componentes Ralrilio")]
[assembly: AssemblyCulture("")]
[assembly: AssemblyVersion("1.0.2137.19454")]
[assembly: AssemblyFileVersion("1.0.2137.19454")]
[assembly: InternalsVisibleTo("C1.Win.C1Chart.Tests")]
