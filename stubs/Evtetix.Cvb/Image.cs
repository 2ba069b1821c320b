// Stand-in for the image, pixel-list and clipboard parts of the maker's core .NET library (not
// available here). An image owns real pixel memory in a native block whose header the C stand-ins
// read: { int width; int height; int planes; int references; byte* pixels } with the planes one
// after the other, 8 bits per pixel. The block is freed (with free, as AllocHGlobal allocates with
// malloc here) when its last reference goes: the image's own, or the display renderer's.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using Evtetix.Cvb.Runtime.InteropServices;

namespace Evtetix.Cvb
{
  public class RectEventArgs : EventArgs
  {
    public RectEventArgs(Rect rect) { Rect = rect; }

    public Rect Rect { get; }
  }

  public class Image : IDisposable
  {
    private const int HeaderSize = 24;
    private IntPtr handle_;

    public Image(int width, int height, int planes = 1)
    {
      if (width <= 0 || height <= 0 || planes <= 0)
        throw new ArgumentOutOfRangeException(nameof(width), "width, height and planes must be positive");
      handle_ = Allocate(width, height, planes);
    }

    protected Image(Image source)
    {
      handle_ = source.handle_;
      source.handle_ = IntPtr.Zero;
    }

    private Image(IntPtr handle) { handle_ = handle; }

    internal static IntPtr Allocate(int width, int height, int planes)
    {
      var block = Marshal.AllocHGlobal(HeaderSize);
      var pixels = Marshal.AllocHGlobal(width * height * planes);
      Marshal.WriteInt32(block, 0, width);
      Marshal.WriteInt32(block, 4, height);
      Marshal.WriteInt32(block, 8, planes);
      Marshal.WriteInt32(block, 12, 1);
      Marshal.WriteIntPtr(block, 16, pixels);
      for (var i = 0; i < width * height * planes; ++i)
        Marshal.WriteByte(pixels, i, 0);
      return block;
    }

    /// <summary>Wraps a native image block, which this image owns from then on.</summary>
    public static Image FromHandle(IntPtr handle, ShareObject share)
    {
      if (handle == IntPtr.Zero)
        throw new ArgumentNullException(nameof(handle));
      return new Image(handle);
    }

    public static Image FromFile(string fileName)
    {
      using (var bmp = new Bitmap(fileName))
      {
        var image = new Image(bmp.Width, bmp.Height, 3);
        for (var y = 0; y < bmp.Height; ++y)
          for (var x = 0; x < bmp.Width; ++x)
          {
            var c = bmp.GetPixel(x, y);
            image.SetPixel(0, x, y, c.R);
            image.SetPixel(1, x, y, c.G);
            image.SetPixel(2, x, y, c.B);
          }
        return image;
      }
    }

    /// <summary>Saves the image in the format that the file name's extension names.</summary>
    public void Save(string fileName)
    {
      using (var bmp = new Bitmap(Width, Height, PixelFormat.Format24bppRgb))
      {
        var planes = Planes;
        for (var y = 0; y < Height; ++y)
          for (var x = 0; x < Width; ++x)
          {
            int r = GetPixel(0, x, y), g = GetPixel(Math.Min(1, planes - 1), x, y), b = GetPixel(Math.Min(2, planes - 1), x, y);
            bmp.SetPixel(x, y, Color.FromArgb(r, g, b));
          }
        var ext = System.IO.Path.GetExtension(fileName).ToLowerInvariant();
        var format = ext == ".png" ? ImageFormat.Png : ext == ".jpg" || ext == ".jpeg" ? ImageFormat.Jpeg : ImageFormat.Bmp;
        bmp.Save(fileName, format);
      }
    }

    public IntPtr Handle
    {
      get
      {
        if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
        return handle_;
      }
    }

    public bool IsDisposed => handle_ == IntPtr.Zero;

    public int Width => Marshal.ReadInt32(Handle, 0);
    public int Height => Marshal.ReadInt32(Handle, 4);
    public int Planes => Marshal.ReadInt32(Handle, 8);
    public Size Size => new Size(Width, Height);
    public Rect Bounds => new Rect(Point2D.Empty, Size);

    /// <summary>Images of this library carry no overlay mask.</summary>
    public bool HasOverlayMask => false;

    public byte GetPixel(int plane, int x, int y) => Marshal.ReadByte(Pixels, PixelOffset(plane, x, y));

    public void SetPixel(int plane, int x, int y, byte value) => Marshal.WriteByte(Pixels, PixelOffset(plane, x, y), value);

    private IntPtr Pixels => Marshal.ReadIntPtr(Handle, 16);

    private int PixelOffset(int plane, int x, int y)
    {
      if (plane < 0 || plane >= Planes || x < 0 || x >= Width || y < 0 || y >= Height)
        throw new ArgumentOutOfRangeException(nameof(plane));
      return (plane * Height + y) * Width + x;
    }

    /// <summary>An image without a coordinate system maps pixel and image coordinates one to one.</summary>
    public Area2D PixelToImageCoordinates(Area2D area) => area;

    public Area2D ImageToPixelCoordinates(Area2D area) => area;

    public event EventHandler<RectEventArgs> PixelContentChanged;

    /// <summary>Tells the image's users that its pixels have changed.</summary>
    public void NotifyPixelContentChanged() => PixelContentChanged?.Invoke(this, new RectEventArgs(Bounds));

    public void Dispose()
    {
      if (IsDisposed) return;
      var references = Marshal.ReadInt32(handle_, 12) - 1;
      Marshal.WriteInt32(handle_, 12, references);
      if (references == 0)
      {
        Marshal.FreeHGlobal(Marshal.ReadIntPtr(handle_, 16));
        Marshal.FreeHGlobal(handle_);
      }
      handle_ = IntPtr.Zero;
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>Pixel lists in native memory ({ int dimension; int count; int capacity; int reserved; double* data }) and the image clipboard.</summary>
  public static class ImgLib
  {
    private const string ClipboardFormat = "cf_MIO";
    private static readonly System.Collections.Generic.HashSet<IntPtr> pixelLists_ = new System.Collections.Generic.HashSet<IntPtr>();

    public static IntPtr CreatePixelList(int dimension)
    {
      var list = Marshal.AllocHGlobal(24);
      Marshal.WriteInt32(list, 0, dimension);
      Marshal.WriteInt32(list, 4, 0);
      Marshal.WriteInt32(list, 8, 0);
      Marshal.WriteIntPtr(list, 16, IntPtr.Zero);
      lock (pixelLists_) pixelLists_.Add(list);
      return list;
    }

    public static int PixelListCount(IntPtr list) => list == IntPtr.Zero ? 0 : Marshal.ReadInt32(list, 4);

    public static bool AddPixel(IntPtr list, double[] pixel)
    {
      int dim = Marshal.ReadInt32(list, 0), count = Marshal.ReadInt32(list, 4), capacity = Marshal.ReadInt32(list, 8);
      if (count == capacity)
      {
        capacity = Math.Max(8, capacity * 2);
        var data = Marshal.ReadIntPtr(list, 16);
        data = data == IntPtr.Zero ? Marshal.AllocHGlobal(capacity * dim * 8) : Marshal.ReAllocHGlobal(data, (IntPtr)(capacity * dim * 8));
        Marshal.WriteIntPtr(list, 16, data);
        Marshal.WriteInt32(list, 8, capacity);
      }
      Marshal.WriteInt32(list, 4, count + 1);
      return ModifyListPixel(list, count, pixel);
    }

    public static bool ModifyListPixel(IntPtr list, int index, double[] pixel)
    {
      int dim = Marshal.ReadInt32(list, 0);
      if (index < 0 || index >= PixelListCount(list) || pixel.Length < dim)
        return false;
      Marshal.Copy(pixel, 0, Marshal.ReadIntPtr(list, 16) + index * dim * 8, dim);
      return true;
    }

    /// <summary>The points of a live pixel list; null for anything else.</summary>
    internal static System.Drawing.Point[] PixelListPoints(IntPtr list)
    {
      lock (pixelLists_)
        if (!pixelLists_.Contains(list)) return null;
      int dim = Marshal.ReadInt32(list, 0), count = PixelListCount(list);
      var values = new double[count * dim];
      if (count > 0) Marshal.Copy(Marshal.ReadIntPtr(list, 16), values, 0, values.Length);
      var points = new System.Drawing.Point[count];
      for (var i = 0; i < count; ++i)
        points[i] = new System.Drawing.Point((int)values[i * dim], (int)values[i * dim + 1]);
      return points;
    }

    public static bool RemoveAllPixels(IntPtr list)
    {
      Marshal.WriteInt32(list, 4, 0);
      return true;
    }

    public static bool ReleaseObject(ref IntPtr obj)
    {
      lock (pixelLists_)
        if (!pixelLists_.Remove(obj)) return false;
      var data = Marshal.ReadIntPtr(obj, 16);
      if (data != IntPtr.Zero) Marshal.FreeHGlobal(data);
      Marshal.FreeHGlobal(obj);
      obj = IntPtr.Zero;
      return true;
    }

    /// <summary>Puts a copy of the image's size and pixels on the clipboard under the format cf_MIO.</summary>
    public static bool CopyImageClipboard(IntPtr image, IntPtr window)
    {
      if (image == IntPtr.Zero) return false;
      int width = Marshal.ReadInt32(image, 0), height = Marshal.ReadInt32(image, 4), planes = Marshal.ReadInt32(image, 8);
      var bytes = new byte[12 + width * height * planes];
      Buffer.BlockCopy(new[] { width, height, planes }, 0, bytes, 0, 12);
      Marshal.Copy(Marshal.ReadIntPtr(image, 16), bytes, 12, width * height * planes);
      var data = new System.Windows.Forms.DataObject();
      data.SetData(ClipboardFormat, Convert.ToBase64String(bytes));
      System.Windows.Forms.Clipboard.SetDataObject(data, true);
      return true;
    }

    /// <summary>Makes a new native image from the clipboard's cf_MIO data; zero when there is none.</summary>
    public static bool PasteClipboardImage(IntPtr window, out IntPtr image)
    {
      image = IntPtr.Zero;
      if (!(System.Windows.Forms.Clipboard.GetData(ClipboardFormat) is string text))
        return false;
      var bytes = Convert.FromBase64String(text);
      var header = new int[3];
      Buffer.BlockCopy(bytes, 0, header, 0, 12);
      image = Image.Allocate(header[0], header[1], header[2]);
      Marshal.Copy(bytes, 12, Marshal.ReadIntPtr(image, 16), bytes.Length - 12);
      return true;
    }
  }
}

namespace Evtetix.Cvb.Runtime.InteropServices
{
  public enum ShareObject
  {
    Always
  }

  public delegate int OutFunction<T>(out T value);

  /// <summary>Turns the status code of a native call into an exception.</summary>
  public static class Processing
  {
    public static void StandardProcessing(Func<int> call)
    {
      Check(call());
    }

    public static T StandardProcessing<T>(OutFunction<T> call)
    {
      Check(call(out var value));
      return value;
    }

    private static void Check(int status)
    {
      if (status < 0)
        throw new ExternalException("native call failed with status " + status, status);
    }
  }

  /// <summary>
  /// Owns an object of the native stand-ins; each such object starts with a pointer to its own
  /// release function, which is called when the handle is released.
  /// </summary>
  public class SafeCvbObjectHandle : SafeHandle
  {
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    private delegate void ReleaseFunction(IntPtr obj);

    public SafeCvbObjectHandle(IntPtr handle) : base(IntPtr.Zero, true)
    {
      SetHandle(handle);
    }

    public IntPtr NativeHandle => handle;

    public override bool IsInvalid => handle == IntPtr.Zero;

    protected override bool ReleaseHandle()
    {
      Marshal.GetDelegateForFunctionPointer<ReleaseFunction>(Marshal.ReadIntPtr(handle))(handle);
      // A released handle reads as invalid, so its owner stops using it.
      handle = IntPtr.Zero;
      return true;
    }
  }
}

namespace Evtetix.Cvb.Utilities
{
  public delegate T LoadConstructor<T>(string fileName);

  public delegate void SaveFunction<T>(T obj, string fileName);
}
