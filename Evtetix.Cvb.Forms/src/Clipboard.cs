using System;
using System.Runtime.InteropServices;
using System.Linq;
using Evtetix.Cvb.Aux;
using Evtetix.Cvb.Forms.Properties;

namespace Evtetix.Cvb.Forms
{
  /// <summary>
  /// Mimics the System.Windows.Forms.Clipboard class for clipboard-related image api's.
  /// </summary>
  public static class Clipboard
  {
    /// <summary>   
    /// Adds the specified image to the Clipboard.
    /// </summary>
    /// <param name="image">Image to add to the Clipboard.</param>
    public static void SetImage(Image image)
    {
      if (image == null)
        throw new ArgumentNullException("image");
      if (image.IsDisposed)
        throw new ObjectDisposedException(
            string.Format(Messages.GenericObjectDisposed, image.GetType().Name));

      // The native call reports failure as false, and that is surfaced as ExternalException.
      if (!ImgLib.CopyImageClipboard(image.Handle, IntPtr.Zero))
        throw new ExternalException();
    }

    /// <summary>   
    /// Retrieves an image from the Clipboard.
    /// </summary>
    /// <returns>   
    /// If successful, it returns an Image; otherwise, it returns a null reference
    /// (Nothing in Visual Basic).
    /// </returns>
    /// <exception cref="System.Runtime.InteropServices.ExternalException">
    /// Unsopported Clipboard image format.</exception>
    public static Image GetImage()
    {
      IntPtr handle;
      // The return value is ignored; only a zero handle is treated as failure.
      ImgLib.PasteClipboardImage(IntPtr.Zero, out handle);
      if (handle == IntPtr.Zero)
        throw new ExternalException();

      return Image.FromHandle(handle, Runtime.InteropServices.ShareObject.Always);
    }

    /// <summary>   
    /// Determines if the Clipboard contains data in a format that is an image or
    /// can be converted to an image. 
    /// </summary>
    /// <returns>False, if Clipboard contains no image data.</returns>
    public static bool ContainsImage()
    {
      var data = System.Windows.Forms.Clipboard.GetDataObject();
      var fmts = data?.GetFormats();
      if (fmts == null || fmts.Length == 0)
        return false;
      // DeviceIndependentBitmap is accepted only as the first listed format, while "cf_MIO" is
      // accepted at any position.
      if (fmts[0] == "DeviceIndependentBitmap")
        return true;
      if (fmts.Contains("cf_MIO"))
        return true;
      return false;

    }
  }
}
