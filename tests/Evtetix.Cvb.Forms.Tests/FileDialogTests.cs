/*
 * These tests cover the file dialog helpers and the library's Clipboard wrapper. A Person object
 * answers each modal file dialog the way a user would: a Windows Forms timer polls for the dialog,
 * types the file name into it, and clicks Open or Save, or Cancel when the name is null. On the
 * way it records the dialog's title and its file-type entries, so the tests can check how title
 * and filter were passed on. Each test file goes into its own fresh temp directory.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Evtetix.Cvb.Forms.Tests
{
    public class FileDialogTests
    {
        /// <summary>Answers the next file dialog as a person would: types a file name and accepts, or cancels.</summary>
        private sealed class Person : IDisposable
        {
            /// <summary>
            /// A Windows Forms timer ticks through the UI message loop, so it still fires while the
            /// modal dialog's own loop is running.
            /// </summary>
            private readonly Timer timer_ = new Timer { Interval = 100 };
            public string Title;
            public string[] FileTypes;

            public Person(string fileName)
            {
                timer_.Tick += (s, e) =>
                {
                    // The last visible modal form is taken as the dialog. Ticks before it appears
                    // do nothing, and the timer stops at the first dialog it finds, so only one
                    // dialog gets an answer.
                    var dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
                    if (dialog == null) return;
                    timer_.Stop();
                    Title = dialog.Text;
                    var boxes = Controls(dialog).OfType<ComboBox>().ToList();
                    // The file-type list is the one plain ComboBox in DropDownList style;
                    // comparing the exact type leaves out subclasses. Single throws unless exactly
                    // one such box exists.
                    FileTypes = boxes.Single(b => b.DropDownStyle == ComboBoxStyle.DropDownList && b.GetType() == typeof(ComboBox)).Items.Cast<object>().Select(i => i.ToString()).ToArray();
                    var buttons = Controls(dialog).OfType<Button>().ToList();
                    if (fileName == null)
                    {
                        buttons.Single(b => b.Text.Contains("Cancel")).PerformClick();
                        return;
                    }
                    // The file name is typed into the editable DropDown combo box.
                    boxes.Single(b => b.DropDownStyle == ComboBoxStyle.DropDown && b.GetType() == typeof(ComboBox)).Text = fileName;
                    // Matching either "Open" or "Save" lets the same person answer both load and
                    // save dialogs.
                    buttons.Single(b => b.Text.Contains("Open") || b.Text.Contains("Save")).PerformClick();
                };
                timer_.Start();
            }

            /// <summary>
            /// Returns every descendant control depth-first, each parent before its children.
            /// </summary>
            private static IEnumerable<Control> Controls(Control parent) =>
                parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Controls(c)));

            public void Dispose() => timer_.Dispose();
        }

        private static string TempFile(string name)
        {
            // A new GUID-named directory for each call keeps runs apart; only the directory is
            // created, never the file.
            var dir = Path.Combine(Path.GetTempPath(), "dialogs-" + Guid.NewGuid());
            Directory.CreateDirectory(dir);
            return Path.Combine(dir, name);
        }

        [Fact]
        public void LoadByDialogReturnsWhatTheLoadFunctionMadeOfTheChosenFile()
        {
            Ui.Run(() =>
            {
                var file = TempFile("picture.bmp");
                using (var bmp = new Bitmap(7, 5))
                    bmp.Save(file);
                // The name is typed without its extension, yet the .bmp file is loaded, with "bmp"
                // passed as the default extension.
                using (var person = new Person(Path.ChangeExtension(file, null)))
                using (var image = FileDialogs.LoadByDialog(Image.FromFile, null, "Load it", "Bitmaps|*.bmp", "bmp", out var result))
                {
                    Assert.Equal(DialogResult.OK, result);
                    Assert.Equal(new Size(7, 5), image.Size);
                    Assert.Equal("Load it", person.Title);
                    // The filter "Bitmaps|*.bmp" shows as the single entry "Bitmaps".
                    Assert.Equal(new[] { "Bitmaps" }, person.FileTypes);
                }
                string loaded = null;
                using (var person = new Person(file))
                    Assert.Equal("x", FileDialogs.LoadByDialog(name => { loaded = name; return "x"; }, "Text|*.txt"));
                Assert.Equal(file, loaded);
            });
        }

        [Fact]
        public void CancelledLoadReturnsNullWithoutLoading()
        {
            Ui.Run(() =>
            {
                var called = false;
                using (var person = new Person(null))
                {
                    // On cancel, the result is null, the load function is never called, and the
                    // dialog has the default title.
                    Assert.Null(FileDialogs.LoadByDialog(name => { called = true; return "x"; }, out var result));
                    Assert.Equal(DialogResult.Cancel, result);
                    Assert.Equal("Select file to load/save", person.Title);
                }
                Assert.False(called);
            });
        }

        [Fact]
        public void SaveByDialogSavesUnderTheChosenNameAndCancelWritesNothing()
        {
            Ui.Run(() =>
            {
                var file = TempFile("saved.png");
                using (var image = new Image(6, 4))
                {
                    using (new Person(file))
                        FileDialogs.SaveByDialog(image, (i, name) => i.Save(name), "Save it", "PNG|*.png");
                    Assert.Equal(new Size(6, 4), System.Drawing.Image.FromFile(file).Size);

                    var other = TempFile("never.png");
                    using (new Person(null))
                        FileDialogs.SaveByDialog(image, (i, name) => i.Save(other), out var result);
                    Assert.False(File.Exists(other));
                }
            });
        }

        [Fact]
        public void ClipboardGivesBackTheSameImage()
        {
            Ui.Run(() =>
            {
                // Clipboard alone here names the library's wrapper, so the Windows Forms clipboard
                // has to be written out in full.
                System.Windows.Forms.Clipboard.Clear();
                Assert.False(Clipboard.ContainsImage());
                using (var image = new Image(5, 3, 3))
                {
                    // Two distinct values at two different places are read back from the copy,
                    // showing that the pixel data survives the round trip as well as the size and
                    // plane count.
                    image.SetPixel(0, 1, 2, 200);
                    image.SetPixel(2, 4, 0, 17);
                    Clipboard.SetImage(image);
                    Assert.True(Clipboard.ContainsImage());
                    using (var copy = Clipboard.GetImage())
                    {
                        Assert.Equal(image.Size, copy.Size);
                        Assert.Equal(3, copy.Planes);
                        Assert.Equal(200, copy.GetPixel(0, 1, 2));
                        Assert.Equal(17, copy.GetPixel(2, 4, 0));
                    }
                }
            });
        }

        [Fact]
        public void ClipboardRefusesNoImageAndADisposedOne()
        {
            Ui.Run(() =>
            {
                Assert.Throws<ArgumentNullException>(() => Clipboard.SetImage(null));
                var image = new Image(2, 2);
                image.Dispose();
                // Disposing an image makes it unusable for the clipboard, which reports
                // ObjectDisposedException rather than writing anything.
                Assert.Throws<ObjectDisposedException>(() => Clipboard.SetImage(image));
                System.Windows.Forms.Clipboard.SetText("text");
                Assert.False(Clipboard.ContainsImage());
                // With text on the clipboard, ContainsImage is false and GetImage throws
                // ExternalException.
                Assert.Throws<System.Runtime.InteropServices.ExternalException>(() => Clipboard.GetImage());
            });
        }
    }
}
