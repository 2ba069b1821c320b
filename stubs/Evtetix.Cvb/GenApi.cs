// Stand-in for the GenApi node map of the maker's core .NET library (not available here): the node
// map belongs to a device. Handle points to a native block that the grid stand-in reads:
// { int count; int reserved; Entry* entries } with Entry { char* name; int visibility; int kind },
// kind 0 for an ordinary node, 1 for a category and 2 for a port.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Evtetix.Cvb.GenApi
{
  public enum Visibility
  {
    Beginner = 0,
    Expert = 1,
    Guru = 2,
    Invisible = 3
  }

  public class Node
  {
    public Node(string name, Visibility visibility)
    {
      Name = name;
      Visibility = visibility;
    }

    public string Name { get; }

    public Visibility Visibility { get; }

    internal virtual int Kind => 0;

    public override string ToString() => Name;
  }

  public class CategoryNode : Node
  {
    public CategoryNode(string name, Visibility visibility) : base(name, visibility) { }

    internal override int Kind => 1;
  }

  public class PortNode : Node
  {
    public PortNode(string name, Visibility visibility) : base(name, visibility) { }

    internal override int Kind => 2;
  }

  public class NodeMap : IDisposable
  {
    private readonly List<Node> nodes_;
    private IntPtr handle_;

    public NodeMap(IEnumerable<Node> nodes)
    {
      nodes_ = nodes.ToList();
      handle_ = Marshal.AllocHGlobal(16);
      var entries = Marshal.AllocHGlobal(Math.Max(1, nodes_.Count) * 16);
      Marshal.WriteInt32(handle_, 0, nodes_.Count);
      Marshal.WriteInt32(handle_, 4, 0);
      Marshal.WriteIntPtr(handle_, 8, entries);
      for (var i = 0; i < nodes_.Count; ++i)
      {
        Marshal.WriteIntPtr(entries, 16 * i, Marshal.StringToHGlobalAnsi(nodes_[i].Name));
        Marshal.WriteInt32(entries, 16 * i + 8, (int)nodes_[i].Visibility);
        Marshal.WriteInt32(entries, 16 * i + 12, nodes_[i].Kind);
      }
    }

    public Node this[string name]
    {
      get
      {
        var node = nodes_.FirstOrDefault(n => n.Name == name);
        if (node == null) throw new KeyNotFoundException(name);
        return node;
      }
    }

    public IntPtr Handle
    {
      get
      {
        if (IsDisposed) throw new ObjectDisposedException(nameof(NodeMap));
        return handle_;
      }
    }

    public bool IsDisposed => handle_ == IntPtr.Zero;

    public void Dispose()
    {
      if (IsDisposed) return;
      var entries = Marshal.ReadIntPtr(handle_, 8);
      for (var i = 0; i < nodes_.Count; ++i)
        Marshal.FreeHGlobal(Marshal.ReadIntPtr(entries, 16 * i));
      Marshal.FreeHGlobal(entries);
      Marshal.FreeHGlobal(handle_);
      handle_ = IntPtr.Zero;
    }
  }
}
