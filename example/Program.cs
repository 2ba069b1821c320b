// Example: a display fed by a stream of image files, with overlays, a visual tool, a feature grid
// and menu commands for the file dialogs and the clipboard. Usage: Example.exe [image files...]
using System;
using System.Drawing;
using System.Windows.Forms;
using Evtetix.Cvb;
using Evtetix.Cvb.Driver;
using Evtetix.Cvb.Forms;
using Evtetix.Cvb.Forms.Components;
using Evtetix.Cvb.Forms.Controls;
using Evtetix.Cvb.Forms.Overlays;
using Evtetix.Cvb.Forms.VisualTools;
using Evtetix.Cvb.GenApi;
using Clipboard = Evtetix.Cvb.Forms.Clipboard;
using Image = Evtetix.Cvb.Image;

internal class RectTool : VisualRectToolBase<Rect>
{
    public RectTool() : base("tool", true, false, new Rect(20, 20, 80, 60), Color.Yellow, Color.Red) { }

    /// <summary>
    /// Returns the rectangle as it stands, so each Execute reports the tool's current position
    /// after drags.
    /// </summary>
    protected override Rect OnExecute() => Rect;
}

internal class MainForm : Form
{
    private readonly Display display_ = new Display { Dock = DockStyle.Fill, ShowImageSize = true, ShowZoomFactor = true, ShowCursorPosition = true, StatusLine = StatusLineStyle.Show };
    private readonly GenApiGrid grid_ = new GenApiGrid { Dock = DockStyle.Right, Width = 200 };
    private readonly StreamHandler streamHandler_ = new StreamHandler();
    private readonly RectTool tool_ = new RectTool();

    public MainForm(string[] files)
    {
        Text = "Evtetix.Cvb.Forms example";
        ClientSize = new Size(720, 480);
        // The display is added before the right-docked grid, so docking lays out the grid first
        // and the display fills what is left; swapping these two lets the display cover the grid.
        Controls.Add(display_);
        Controls.Add(grid_);
        Menu = new MainMenu(new[]
        {
            new MenuItem("&File", new[] { new MenuItem("&Open...", (s, e) => Show(FileDialogs.LoadByDialog(Image.FromFile, "Images|*.bmp;*.png;*.jpg"))),
                                          new MenuItem("&Save...", (s, e) => { if (display_.Image != null) FileDialogs.SaveByDialog(display_.Image, (i, f) => i.Save(f), "PNG|*.png"); }) }),
            new MenuItem("&Edit", new[] { new MenuItem("&Copy", (s, e) => { if (display_.Image != null) Clipboard.SetImage(display_.Image); }),
                                          new MenuItem("&Paste", (s, e) => { if (Clipboard.ContainsImage()) Show(Clipboard.GetImage()); }) }),
        });

        grid_.NodeMap = new NodeMap(new Node[]
        {
            new CategoryNode("ImageFormatControl", Visibility.Beginner),
            new Node("Width", Visibility.Beginner), new Node("Height", Visibility.Beginner),
            new Node("PixelFormat", Visibility.Beginner), new Node("ExposureTime", Visibility.Beginner),
            new Node("Gain", Visibility.Expert),
        });

        display_.Overlays.Add(new DisplayLabel("example", true, Color.Lime, new Point(5, 5)));
        display_.Overlays.Add(new LineOverlay("line", true, Color.Cyan, false, new Point(10, 100), new Point(100, 10), null));
        // The result handler writes to the status line, and every drag of a user overlay re-runs
        // the tool, so the text follows the rectangle while it moves.
        tool_.ResultUpdated += (s, e) => display_.StatusLineText = "tool " + e.Result;
        display_.UserOverlayDragged += (s, e) => tool_.Execute();
        display_.Overlays.Add(tool_);

        // Without file arguments no stream is set and the handler is never started, so images then
        // come only from Open and Paste.
        if (files.Length > 0)
        {
            streamHandler_.Stream = new IndexedStream(files);
            streamHandler_.NewImage += (s, e) => Show(e.Image);
            streamHandler_.Error += (s, e) => display_.StatusLineText = e.Error.Message;
            // Starting on Load, after the NewImage and Error handlers above are attached, keeps
            // the first images from arriving with no handler.
            Load += (s, e) => streamHandler_.Start();
        }
        FormClosing += (s, e) => streamHandler_.Dispose();
    }

    private void Show(Image image)
    {
        if (image == null) return;
        // The previous image is disposed only after the display holds the new one, so the display
        // never shows a disposed image; null input leaves everything unchanged.
        var old = display_.Image;
        display_.Image = image;
        old?.Dispose();
        // Re-runs the tool so its result matches the new image.
        tool_.Execute();
    }
}

internal static class Program
{
    /// <summary>
    /// Windows Forms, the clipboard and the file dialogs need a single-threaded apartment.
    /// </summary>
    [STAThread]
    private static void Main(string[] args)
    {
        Application.EnableVisualStyles();
        Application.Run(new MainForm(args));
    }
}
