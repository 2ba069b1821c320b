/*
 * Hosts a natively created GenApi grid window inside a GenApiGrid parent and keeps it in step with
 * that parent's window handle. When the parent's handle is created, the native grid is built at
 * the parent's client size, its window is attached to this NativeWindow, and the cached settings
 * are pushed to it. When the parent's handle is destroyed, the window is released and the grid
 * object disposed. Property setters store values in fields and forward them only while the grid is
 * ready, so values set earlier are applied later by ApplySettings.
 */
namespace Evtetix.Cvb.Forms.Controls
{
    using System;
    using System.Diagnostics;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using Evtetix.Cvb.Runtime.InteropServices;
    using static Evtetix.Cvb.Runtime.InteropServices.Processing;
    using Evtetix.Cvb.GenApi;

    /// <summary>
    /// Grants access to the PNF NativeWindow for dealing with changes in parent's window handle.
    /// </summary>
    internal class NativeGenApiGrid : NativeWindow
    {
        /// <summary>
        /// Splitter identifier passed to SetSplitterPos when positioning the description pane.
        /// </summary>
        private const int DescriptionSplitter = 1;

        public readonly GenApiGrid Parent;
        /// <summary>
        /// Null until the parent's handle is created and native creation succeeds; closed once the
        /// parent's handle is destroyed.
        /// </summary>
        private SafeCvbObjectHandle _gridHandle;
        private MaxVisibility _maxVisibility;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private NodeMap _nodeMap;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly GenApiGridLib.SelectionChangedCallback OnSelectionChanged;
        private bool _pollingEnabled = true;
        private Size _size;

        public NativeGenApiGrid(GenApiGrid parent)
        {
            Parent = parent ?? throw new ArgumentNullException(nameof(parent));
            parent.HandleCreated += Parent_HandleCreated;
            parent.HandleDestroyed += Parent_HandleDestroyed;
            // The callback ignores both native arguments and raises SelectionChanged with empty
            // args; GenApiGrid forwards it as its own event.
            OnSelectionChanged = (index, _) => SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        private void Parent_HandleCreated(object sender, EventArgs e)
        {
            var size = Parent.ClientSize;
            // A zero client dimension gets a fallback: a 0x0 parent yields an 80x160 grid, and a
            // 300x0 parent yields 300x160.
            if (size.Width == 0) size.Width = 80;
            if (size.Height == 0) size.Height = 160;
            var handle = GenApiGridLib.CreateFromParent(Parent.Handle, 0, 0, size.Width, size.Height);
            // If creation returns zero, nothing is stored, IsReady stays false, and setters only
            // cache their values.
            if (handle != IntPtr.Zero)
            {
                _gridHandle = new SafeCvbObjectHandle(handle);
                // After AssignHandle, this NativeWindow's Handle is the grid's window, which
                // SetSize resizes.
                AssignHandle(StandardProcessing<IntPtr>((out IntPtr hwnd) => GenApiGridLib.GetHwnd(handle, out hwnd)));
                // Must run after _gridHandle is set, because every Set call reads GridHandle.
                ApplySettings();
            }
        }

        private void ApplySettings()
        {
            // Registration runs each time a native grid is created, since each new grid starts
            // without the callback.
            StandardProcessing(() => GenApiGridLib.RegisterSelectionChanged(GridHandle, OnSelectionChanged, IntPtr.Zero, out var ignore));
            SetPollingEnabled(_pollingEnabled);
            SetMaxVisibility(_maxVisibility);
            SetNodeMap(_nodeMap);
            SetSize(_size);
        }

        private void Parent_HandleDestroyed(object sender, EventArgs e)
        {
            // The window is detached before the grid object is closed; afterwards IsDisposed is
            // true and IsReady false.
            ReleaseHandle();
            _gridHandle?.Dispose();
        }

        /// <summary>
        /// True only when a grid existed and has been closed; before creation, both IsDisposed and
        /// IsReady are false.
        /// </summary>
        public bool IsDisposed => _gridHandle != null && _gridHandle.IsClosed;

        private bool IsReady => _gridHandle != null && !_gridHandle.IsClosed;

        public int DescriptionSplitterPos
        {
            set
            {
                // Before the grid is ready the value is dropped rather than cached.
                if (IsReady)
                    StandardProcessing(() => GenApiGridLib.SetSplitterPos(GridHandle, DescriptionSplitter, value));
            }
        }

        public string[] GetVisibleNodeNames()
        {
            // The count is read once; when the grid is not ready it is 0, so an empty array is
            // returned.
            var nodes = new string[VisibleNodeCount];
            for (var i = 0; i < nodes.Length; ++i)
                nodes[i] = StandardProcessing<string>((out string name) => GenApiGridLib.GetNodeNameForIndex(GridHandle, i, out name));
            return nodes;
        }

        private int VisibleNodeCount
        {
            get
            {
                if (!IsReady)
                    return 0;
                return StandardProcessing<int>((out int count) => GenApiGridLib.GetNumNodes(GridHandle, out count));
            }
        }

        /// <summary>
        /// IntPtr.Zero when no grid has been created.
        /// </summary>
        public IntPtr GridHandle => _gridHandle?.NativeHandle ?? IntPtr.Zero;

        public MaxVisibility MaxVisibility
        {
            get
            {
                return _maxVisibility;
            }
            set
            {
                // An unchanged value skips the native call.
                if (value != _maxVisibility)
                {
                    _maxVisibility = value;
                    if (IsReady)
                    {
                        SetMaxVisibility(value);
                    }
                }
            }
        }

        private void SetMaxVisibility(MaxVisibility visibility)
        {
            StandardProcessing(() => GenApiGridLib.SetMaxVisibility(GridHandle, (int)visibility));
        }

        public NodeMap NodeMap
        {
            get
            {
                return _nodeMap;
            }
            set
            {
                // A disposed grid or a disposed map is rejected, while null is accepted and clears
                // the map.
                if (IsDisposed)
                {
                    throw new ObjectDisposedException(typeof(NativeGenApiGrid).Name);
                }
                if (value != null && value.IsDisposed)
                {
                    throw new ObjectDisposedException(value.GetType().Name);
                }
                // Reference comparison, so assigning the same map instance again does nothing.
                if (!ReferenceEquals(value, _nodeMap))
                {
                    _nodeMap = value;
                    if (IsReady)
                    {
                        SetNodeMap(value);
                    }
                }
            }
        }

        private void SetNodeMap(NodeMap nodeMap)
        {
            // A null map is passed to native code as IntPtr.Zero.
            StandardProcessing(() => GenApiGridLib.SetNodeMap(GridHandle, nodeMap?.Handle ?? IntPtr.Zero));
        }

        public bool PollingEnabled
        {
            get
            {
                return _pollingEnabled;
            }
            set
            {
                if (value != _pollingEnabled)
                {
                    _pollingEnabled = value;
                    if (IsReady)
                    {
                        SetPollingEnabled(value);
                    }
                }
            }
        }

        private void SetPollingEnabled(bool enable)
        {
            StandardProcessing(() => GenApiGridLib.SetPollingEnabled(GridHandle, enable));
        }

        public int SelectedIndex
        {
            get
            {
                // -1 doubles as "nothing selected" and "grid not ready".
                if (!IsReady)
                    return -1;
                return StandardProcessing<int>((out int index) => GenApiGridLib.GetSelectedNode(GridHandle, out index));
            }
            set
            {
                // Setting the current index does nothing. This includes -1 while the grid is not
                // ready. Any other value throws unless the grid is ready.
                if (SelectedIndex != value)
                {
                    if (!IsReady)
                        throw new InvalidOperationException("GenApiGrid is not realized yet");
                    StandardProcessing(() => GenApiGridLib.SetSelectedNode(GridHandle, value));
                }
            }
        }

        public event EventHandler SelectionChanged;

        public Size Size
        {
            get
            {
                return _size;
            }
            set
            {
                // Throws after disposal, but before creation the size is only cached for
                // ApplySettings.
                if (IsDisposed)
                    throw new ObjectDisposedException(typeof(NativeGenApiGrid).Name);
                if (_size != value)
                {
                    _size = value;
                    if (IsReady)
                    {
                        SetSize(value);
                    }
                }
            }
        }

        private void SetSize(Size size)
        {
            // The flags keep the position and Z order, so only the width and height change; on
            // failure the last Win32 error code is wrapped in a Win32Exception.
            if (!GenApiGridLib.SetWindowPos(Handle, IntPtr.Zero, 0, 0, size.Width, size.Height, SetWindowPosFlags.NoMove | SetWindowPosFlags.NoZOrder))
            {
                throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());
            }
        }
    }
}
