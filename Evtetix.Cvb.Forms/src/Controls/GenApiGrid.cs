using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Evtetix.Cvb.GenApi;

namespace Evtetix.Cvb.Forms.Controls
{
    /// <summary>
    /// A Windows Forms control grid that shows a <see cref="NodeMap"/> in a tree-view,
    /// allowing modification of a Driver's features.
    /// </summary>
    public class GenApiGrid : UserControl
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly NativeGenApiGrid _nativeGrid;
        private System.ComponentModel.IContainer components;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly List<Node> _items = new List<Node>();

        /// <summary>
        /// Creates a new GenApi grid controller.
        /// </summary>
        public GenApiGrid()
        {
            // The native grid subscribes to this control's handle events, so it must exist before
            // the handle is created.
            _nativeGrid = new NativeGenApiGrid(this);
            _nativeGrid.SelectionChanged += (s, e) => OnSelectionChanged();
            InitializeComponent();
            Load += GenApiGrid_Load;
        }

        private void GenApiGrid_Load(object sender, EventArgs e)
        {
            // Deferred with BeginInvoke so the splitter is placed after layout, when ClientSize
            // holds its final height.
            BeginInvoke(new Action(() =>
            {
                // Reserves four text lines for the description pane; a 13 px line height gives 52,
                // so the splitter sits at ClientSize.Height - 52.
                var size = 4 * TextRenderer.MeasureText("Mq", Font).Height;
                try
                {
                    // Any failure from the native splitter call is ignored, leaving the splitter
                    // where it was.
                    _nativeGrid.DescriptionSplitterPos = ClientSize.Height - size;
                }
                catch
                { }
            }));
        }

        private void GenApiGrid_Resize(object sender, EventArgs e)
        {
            _nativeGrid.Size = ClientSize;
        }

        /// <summary>
        /// The maximum complexity of features to show, defaults to <see cref="MaxVisibility.Beginner"/>.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(MaxVisibility.Beginner)]
        [Description("The maximum complexity of features to show.")]
        public MaxVisibility MaxVisibility
        {
            get
            {
                return _nativeGrid.MaxVisibility;
            }
            set
            {
                _nativeGrid.MaxVisibility = value;
            }
        }

        /// <summary>Map containing all Nodes.</summary>
        [Browsable(false)]
        public NodeMap NodeMap
        {
            get
            {
                return _nativeGrid.NodeMap;
            }
            set
            {
                _nativeGrid.NodeMap = value;
            }
        }

        /// <summary>
        /// Nodes currently shown by grid, based on <see cref="MaxVisibility"/>.
        /// Lists action <see cref="CommandNode"/>, but not 
        /// <see cref="CategoryNode"/>s and <see cref="PortNode"/>s.
        /// </summary>
        [Category("Data")]
        [ReadOnly(true)]
        [Description("All currently visible items (Nodes).")]
        public System.Collections.ObjectModel.ReadOnlyCollection<Node> VisibleItems
        {
            get
            {
                // The shared list is rebuilt on every read, so a collection returned earlier
                // changes with it, and each read costs one native call per visible node.
                _items.Clear();
                _items.AddRange(_nativeGrid.GetVisibleNodeNames().Select(name => NodeMap[name]));
                return _items.AsReadOnly();
            }
        }

        /// <summary>
        /// Retrieves the index of the selected <see cref="Node"/>,
        /// or -1 of nothing is currently selected.
        /// </summary>
        [Browsable(false)]
        public int SelectedIndex
        {
            get
            {
                return _nativeGrid.SelectedIndex;
            }
            set
            {
                _nativeGrid.SelectedIndex = value;
            }
        }

        /// <summary>
        /// Retrieves the selected <see cref="Node"/>, or null if nothing is selected.
        /// </summary>
        [Browsable(false)]
        public Node SelectedItem
        {
            get
            {
                // The index refers to VisibleItems and is only meaningful against the current
                // visibility setting.
                var index = SelectedIndex;
                if (index < 0)
                {
                    return null;
                }
                return VisibleItems[index];
            }
            set
            {
                if (value == null)
                {
                    // Null clears the selection.
                    SelectedIndex = -1;
                }
                else
                {
                    // Only a node that is currently visible can be selected; others throw.
                    var index = VisibleItems.IndexOf(value);
                    if (index < 0)
                    {
                        throw new ArgumentOutOfRangeException($"Node '{value.Name}' currently not visible");
                    }
                    SelectedIndex = index;
                }
            }
        }

        /// <summary>
        /// Occurs when the <see cref="SelectedIndex"/> value changes.
        /// </summary>
        [Category("Behavior")]
        [Description("The SelectedIndex did change.")]
        public event EventHandler SelectionChanged;

        /// <summary>
        /// Raises the <see cref="SelectionChanged"/> event.
        /// </summary>
        protected virtual void OnSelectionChanged()
        {
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Enables automatic feature polling for pollable features, enabled by default.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(true)]
        [Description("Enables automatic feature polling for pollable features.")]
        public bool PollingEnabled
        {
            get
            {
                return _nativeGrid.PollingEnabled;
            }
            set
            {
                _nativeGrid.PollingEnabled = value;
            }
        }

        /// <summary>
        /// Releases resources used by this control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The native grid is not in components; its native handle is released when the
            // control's handle is destroyed.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // GenApiGrid
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "GenApiGrid";
            this.Resize += GenApiGrid_Resize;
            this.ResumeLayout(false);

        }

        #endregion
    }
}
