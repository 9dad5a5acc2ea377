/*
 * Answers questions about the app's package identity and version through Package.Current.
 * IsAppPackaged treats the InvalidOperationException thrown without identity as unpackaged, and
 * GetVersion uses it to choose between the package version and the executing assembly's version.
 * The three IsFrom checks compare the current family name with one of the public fields and return
 * false on any exception, so an unpackaged run gets false from all three.
 */
using System;
using System.Reflection;
using Windows.ApplicationModel;
using Package = Windows.ApplicationModel.Package;

namespace Pelbenor.ai.Core.Helpers;

public static class PackageHelper
{
    /// <summary>
    /// Public and writable, so reassigning one changes what the matching IsFrom check compares
    /// against.
    /// </summary>
    public static string FamilyName_Beta = "DORMETRO.DORMETROVocalAssistant_ekmfr2hb1zbsc";
    public static string FamilyName_Desktop = "DORMETRO.DORMETROVocalAssistant_5yxbjpy2ww6c0";
    public static string FamilyName_Store = "DORMETRO.DORMETROVocalAssistant_gdsbnj3p4xm4e";


    public static bool IsAppPackaged()
    {
        try
        {
            // Reading Id.Version forces Package.Current to resolve; the value itself is discarded.
            var version = Package.Current.Id.Version;
            return true;
        }
        catch (InvalidOperationException)
        {
            return false;
        }
    }

    public static PackageVersion GetVersion()
    {
        if (IsAppPackaged())
        {
            return Package.Current.Id.Version;
        }
        else
        {
            // Unpackaged: each int component of the assembly version is narrowed to ushort, the
            // width PackageVersion fields use.
            var version = Assembly.GetExecutingAssembly().GetName().Version;
            if (version is not null)
            {
                return new PackageVersion()
                {
                    Major = (ushort)version.Major,
                    Minor = (ushort)version.Minor,
                    Build = (ushort)version.Build,
                    Revision = (ushort)version.Revision
                };
            }
            else
            {
                // With no assembly version, all four fields are zero.
                return new();
            }
        }
    }

    public static bool IsFromMsStore()
    {

        try
        {
            // string.Equals here is ordinal and case-sensitive, so the family name must match
            // exactly.
            if (Package.Current.Id.FamilyName.Equals(FamilyName_Store))
            {
                return true;
            }
            return false;
        }
        catch (Exception)
        {
            return false;
        }
    }

    public static bool IsFromWebSideLoading()
    {
        try
        {
            if (Package.Current.Id.FamilyName.Equals(FamilyName_Desktop))
            {
                return true;
            }
            return false;
        }
        catch (Exception)
        {
            return false;
        }
    }

    public static bool IsFromBeta()
    {
        try
        {
            if (Package.Current.Id.FamilyName.Equals(FamilyName_Beta))
            {
                return true;
            }
            return false;
        }
        catch (Exception)
        {
            return false;
        }
    }
}
