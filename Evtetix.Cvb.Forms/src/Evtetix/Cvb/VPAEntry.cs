/*
 * Pairs two native pointers, an X entry and a Y entry, in a mutable value type. ToString renders
 * them as [x;y] from their numeric values.
 */
namespace Evtetix.Cvb
{
  internal struct VPAEntry
  {
    private System.IntPtr xEntry_;
    private System.IntPtr yEntry_;

    public System.IntPtr XEntry
    {
      get { return xEntry_; }
      set { xEntry_ = value; }
    }

    public System.IntPtr YEntry
    {
      get { return yEntry_; }
      set { yEntry_ = value; }
    }

    public VPAEntry(System.IntPtr xEntry, System.IntPtr yEntry)
    {
      xEntry_ = xEntry;
      yEntry_ = yEntry;
    }

    public override string ToString()
    {
      return "[" + XEntry.ToString() + ";" + YEntry.ToString() + "]";
    }
  }
}
