using System.Drawing;
using System.Runtime.InteropServices;

namespace Evtetix.Cvb.Forms.Overlays.PluginData;

/// <summary>
/// Data block of the "TextOut" plugin: the text, the font as face name, height and weight, the
/// rotation in radians and whether the focus marker is shown.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
public struct TextOutPlugInData
{
    [MarshalAs(UnmanagedType.LPWStr)]
    private readonly string text_;
    [MarshalAs(UnmanagedType.LPWStr)]
    private readonly string fontName_;
    private readonly int fontHeight_;
    private readonly FontWeight fontWeight_;
    private readonly double rotation_;
    private readonly bool showFocus_;

    public TextOutPlugInData(string text, Font font, double rotation, bool showFocus)
    {
        text_ = text;
        fontName_ = font?.Name;
        fontHeight_ = font?.Height ?? 0;
        fontWeight_ = font != null && font.Bold ? FontWeight.Bold : FontWeight.Normal;
        rotation_ = rotation;
        showFocus_ = showFocus;
    }

    public string Text => text_;
}
