// Stand-in for the device streams of the maker's core .NET library (not available here): a camera
// is a device and is not rebuilt. A stream pushes images to its observers from a thread of its own.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Evtetix.Cvb.Driver
{
  /// <summary>An image delivered by a stream.</summary>
  public class StreamImage : Image
  {
    public StreamImage(Image source) : base(source) { }
  }

  public abstract class Stream : IObservable<StreamImage>
  {
    /// <summary>Pause between two images.</summary>
    public TimeSpan FrameInterval { get; set; } = TimeSpan.FromMilliseconds(40);

    /// <summary>Returns the image at <paramref name="index"/>, or null after the last one.</summary>
    protected abstract StreamImage Acquire(int index);

    /// <summary>Where the stream goes on after its last image; -1 completes it.</summary>
    protected virtual int RestartIndex => -1;

    public IDisposable Subscribe(IObserver<StreamImage> observer)
    {
      var subscription = new Subscription();
      new Thread(() => Run(observer, subscription)) { IsBackground = true, Name = "stream" }.Start();
      return subscription;
    }

    private void Run(IObserver<StreamImage> observer, Subscription subscription)
    {
      var index = 0;
      while (!subscription.Stopped)
      {
        StreamImage image;
        try
        {
          image = Acquire(index++);
        }
        catch (Exception e)
        {
          Report(observer, e);
          continue;
        }
        if (image == null)
        {
          index = RestartIndex;
          if (index >= 0) continue;
          try { observer.OnCompleted(); } catch (Exception e) { System.Diagnostics.Trace.WriteLine(e); }
          return;
        }
        if (subscription.Stopped) return;
        try
        {
          observer.OnNext(image);
        }
        catch (Exception e)
        {
          // A failing observer is told about it and the stream goes on.
          Report(observer, e);
        }
        Thread.Sleep(FrameInterval);
      }
    }

    private static void Report(IObserver<StreamImage> observer, Exception error)
    {
      try { observer.OnError(error); } catch (Exception e) { System.Diagnostics.Trace.WriteLine(e); }
    }

    private sealed class Subscription : IDisposable
    {
      private volatile bool stopped_;

      public bool Stopped => stopped_;

      public void Dispose() => stopped_ = true;
    }
  }

  /// <summary>Plays a fixed list of image files in order.</summary>
  public class IndexedStream : Stream
  {
    private readonly List<string> files_;

    public IndexedStream(IEnumerable<string> files)
    {
      files_ = new List<string>(files);
    }

    /// <summary>With true the stream starts over after the last file, otherwise it completes.</summary>
    public bool LoopObservers { get; set; }

    protected override int RestartIndex => LoopObservers && files_.Count > 0 ? 0 : -1;

    protected override StreamImage Acquire(int index)
    {
      if (index >= files_.Count)
        return null;
      return new StreamImage(Image.FromFile(files_[index]));
    }
  }
}
