using System;

namespace Evtetix.Cvb.Forms.VisualTools
{
  /// <summary>
  /// Event arguments for informing about results of visual tools.
  /// </summary>
  public class VisualToolEventArgs : EventArgs
  {
    private readonly object result_;

    internal VisualToolEventArgs(object result)
    {
      // Stored as object, so listeners must cast to the tool's TResult type.
      result_ = result;
    }

    /// <summary>
    /// Result of the visual tool.
    /// </summary>
    public object Result
    {
      get { return result_; }
    }
  }
}
