/*
 * Converts between fingerprint engine version strings and FingerPrintXPO.EType values in both
 * directions. GetEType parses a string, and ToFPEngineVersion is an extension method that formats
 * a value back.
 */
using System;

namespace TallaRen.Timex2.Shared.XPO
{
    public static class ETypeExt
    {
        public static FingerPrintXPO.EType GetEType(string version)
        {
            switch (version)
            {
                // An empty version string gives ZK9, the same as "9". ToFPEngineVersion(ZK9)
                // always returns "9", so the empty string does not come back from a round trip.
                case "": case "9":
                    return FingerPrintXPO.EType.ZK9;
                case "10":
                    return FingerPrintXPO.EType.ZK10;
                // Any other text, including null, ends up here and throws ArgumentException.
                default:
                    throw new ArgumentException(String.Format("Value {0} out of FingerPrintXPO.EType", version));                 
            }
        }

        public static String ToFPEngineVersion(this FingerPrintXPO.EType eType )
        {
            switch (eType)
            {
                case FingerPrintXPO.EType.ZK9:
                    return "9";
                case FingerPrintXPO.EType.ZK10:
                    return "10";
                // Reached only for an EType value outside the two handled members, such as an
                // integer cast to EType.
                default:
                    throw new ArgumentException(String.Format("Value {0} out of FingerPrintXPO.EType", eType));                 
            }
        }
    }
}
