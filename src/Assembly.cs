using System.Resources;
using System.Reflection;
using System.Runtime.InteropServices;

[assembly: AssemblyTitle("Northwind iPrint&Scan")]
[assembly: AssemblyDescription("")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("Northwind Devices")]
[assembly: AssemblyProduct("Northwind iPrint&Scan")]
[assembly: AssemblyCopyright("Copyright (c) Northwind Devices 2021. All rights reserved.")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]
[assembly: NeutralResourcesLanguage("en")]
[assembly: GuidAttribute("79C6A2F5-88B2-4A33-AD24-2F1F36CD5214")]
