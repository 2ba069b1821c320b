using System;

namespace Evtetix.Cvb.Forms.VisualTools
{
  /// <summary>
  /// Event arguments for informing about errors in visual tools.
  /// </summary>
  public class VisualToolErrorEventArgs : EventArgs
  {
    private readonly Exception exception_;

    internal VisualToolErrorEventArgs(Exception e)
    {
      // Holds the exception caught during Execute, whether from the checks or from OnExecute.
      exception_ = e;
    }

    /// <summary>
    /// The error that occured.
    /// </summary>
    public Exception Exception
    {
      get { return exception_; }
    }
  }
}
