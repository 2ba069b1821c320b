/*
 * Font weights on the Win32 LOGFONT lfWeight scale, in steps of 100 from Thin (100) to Heavy
 * (900). DontCare is 0, and the values cross to native code unchanged.
 */
namespace Evtetix.Cvb.Forms.Overlays.PluginData;

internal enum FontWeight
{
    DontCare = 0,
    Thin = 100,
    ExtraLight = 200,
    Light = 300,
    Normal = 400,
    Medium = 500,
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "SemiBold", Justification = "Enum values reflect the values that the CVC specification dictates")]
    SemiBold = 600,
    Bold = 700,
    ExtraBold = 800,
    Heavy = 900
}
