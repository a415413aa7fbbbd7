using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;

/// <summary>
/// Strongly-typed reflection of values safe for the task of versioning.
/// </summary>
[GeneratedCode("Nerdbank.GitVersioning.Tasks", "3.4.216.537")]
[ExcludeFromCodeCoverage]
internal static class ThisAssembly
{
    internal const string AssemblyConfiguration = "Release";
    internal const string AssemblyFileVersion = AssemblyVersion;
    internal const string AssemblyInformationalVersion = "4.0.5+2ef63cc651";
    internal const string AssemblyName = "Ixdalin.Intrusion.Sdk.Integration";
    internal const string AssemblyTitle = "Ixdalin.Intrusion.Sdk.Integration";
    internal const string AssemblyVersion = "4.0.5.63022";
    internal static readonly DateTime GitCommitDate = new DateTime(637704844380000000, DateTimeKind.Utc);
    internal const string GitCommitId = "2ef63cc651c64d613fc9077187729b02ba7aedbe";
    internal const bool IsPrerelease = false;
    internal const bool IsPublicRelease = false;
    internal const string RootNamespace = "Ixdalin.Intrusion.Sdk.Integration";
}
