namespace Evtetix.Cvb.Forms.Controls;

/// <summary>
/// Treatment of images with more than 8 bits per pixel; the values are those of the native
/// display.
/// </summary>
public enum HighBitScaleMode
{
    AutoScale = 0,
    Clip = 1
}
