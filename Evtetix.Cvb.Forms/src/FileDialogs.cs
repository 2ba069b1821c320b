/*
 * Shows a standard open or save dialog and hands the chosen path to a caller-supplied load or save
 * delegate. Every overload funnels into the fullest LoadByDialog or SaveByDialog, filling a
 * missing owner, title, filter or default extension with null. Both of those share
 * ConfigureAndShowDialog for setup. A non-OK dialog result skips the delegate: Load then returns
 * null and Save does nothing, and overloads with an out parameter report the result.
 */
using System;
using System.Windows.Forms;
using Evtetix.Cvb.Forms.Properties;
using Evtetix.Cvb.Utilities;

namespace Evtetix.Cvb.Forms
{
  /// <summary>   
  /// File dialogs for load and save functions, with error handling.
  /// </summary>
  public static class FileDialogs
  {
    /// <summary>
    /// A null defaultExtension or filter leaves the dialog's own value in place. A null or empty
    /// title falls back to the fixed prompt, so a title of "" becomes "Select file to load/save".
    /// </summary>
    private static DialogResult ConfigureAndShowDialog(IWin32Window owner,
        FileDialog dlg, string title, string filter, string defaultExtension)
    {

      if (defaultExtension != null)
        dlg.DefaultExt = defaultExtension;
      if (filter != null)
        dlg.Filter = filter;
      if (title == string.Empty)
        title = null;

      dlg.Title = (title ?? "Select file to load/save");

      // Without an owner, ShowDialog uses the currently active window as owner; with one, the
      // dialog is modal to that window.
      return (owner == null) ? dlg.ShowDialog() : dlg.ShowDialog(owner);

    }

    /// <summary>   
    /// Constructs an instance of an object of the specified type from a file selected
    /// via a <see cref="System.Windows.Forms.OpenFileDialog"/>.
    /// </summary>
    /// <typeparam name="TObject">The type of the object to construct.</typeparam>
    /// <param name="f">The static load function of type TObject.</param>
    /// <returns>The newly created object, null if the dialog was cancelled.</returns>
    /// <example>   
    /// The following code shows usage passing the LoadConstructor Object type constructor
    /// function as the f parameter.
    /// <code>
    ///   String2Float s2f = FileDialogs.LoadByDialog(Arithmetics.LoadString2Float,
    ///     "Select String2Float file to load");
    /// </code>
    /// </example>
    public static TObject LoadByDialog<TObject>(LoadConstructor<TObject> f,
        IWin32Window owner, string title, string filter, string defaultExtension,
        out DialogResult dlgRes) where TObject : class
    {
      var dlg = new OpenFileDialog();
      dlgRes = ConfigureAndShowDialog(owner, dlg, title, filter, defaultExtension);

      // Any result other than OK, such as Cancel, returns null before f runs, which is why TObject
      // is limited to reference types.
      if (dlgRes != DialogResult.OK)
        return null;

      // f receives the full selected path; whatever it throws reaches the caller, since nothing
      // here catches.
      return f(dlg.FileName);

    }

    public static TObject LoadByDialog<TObject>(LoadConstructor<TObject> f,
        IWin32Window owner, string title, string filter, out DialogResult dlgRes)
        where TObject : class
    {
      return LoadByDialog(f, owner, title, filter, null, out dlgRes);
    }

    public static TObject LoadByDialog<TObject>(LoadConstructor<TObject> f, 
      string title, string filter, out DialogResult dlgRes) where TObject : class
    {
      return LoadByDialog(f, null, title, filter, out dlgRes);
    }

    public static TObject LoadByDialog<TObject>(LoadConstructor<TObject> f,
      string filter, out DialogResult dlgRes) where TObject : class
    {
      // The null binds to title, not owner, because (f, title, filter, out) is the only
      // four-parameter overload whose last parameter is out.
      return LoadByDialog(f, null, filter, out dlgRes);
    }

    public static TObject LoadByDialog<TObject>(LoadConstructor<TObject> f, out DialogResult dlgRes) 
      where TObject : class
    {
      // Here null is the filter, so the dialog keeps its default filter and gets the default
      // title.
      return LoadByDialog(f, null, out dlgRes);
    }

    public static TObject LoadByDialog<TObject>(LoadConstructor<TObject> f,
        IWin32Window owner, string title, string filter) where TObject : class
    {
      DialogResult dlgRes;
      return LoadByDialog(f, owner, title, filter, null, out dlgRes);
    }

    public static TObject LoadByDialog<TObject>(LoadConstructor<TObject> f,
      string title, string filter) where TObject : class
    {
      // Without out, this four-argument call binds to (f, owner, title, filter), so null is the
      // owner.
      return LoadByDialog(f, null, title, filter);
    }

    public static TObject LoadByDialog<TObject>(LoadConstructor<TObject> f,
      string filter) where TObject : class
    {
      // The null fills title, which ConfigureAndShowDialog then replaces with the default prompt.
      return LoadByDialog(f, null, filter);
    }

    public static TObject LoadByDialog<TObject>(LoadConstructor<TObject> f) where TObject : class
    {
      return LoadByDialog(f, null);
    }

    /// <summary>
    /// TObject is unconstrained here because nothing is returned; obj is passed to f as given.
    /// </summary>
    public static void SaveByDialog<TObject>(TObject obj, SaveFunction<TObject> f, 
        IWin32Window owner, string title, string filter, string defaultExtension,
        out DialogResult dlgRes)
    {
      var dlg = new SaveFileDialog();
      dlgRes = ConfigureAndShowDialog(owner, dlg, title, filter, defaultExtension);
      if (dlgRes != DialogResult.OK)
        return;

      // Only an OK result reaches this call; exceptions from f propagate to the caller.
      f(obj, dlg.FileName);
    }

    public static void SaveByDialog<TObject>(TObject obj, SaveFunction<TObject> f, 
        IWin32Window owner, string title, string filter, out DialogResult dlgRes)
    {
      SaveByDialog(obj, f, owner, title, filter, null, out dlgRes);
    }

    public static void SaveByDialog<TObject>(TObject obj, SaveFunction<TObject> f, 
      string title, string filter, out DialogResult dlgRes)
    {
      SaveByDialog(obj, f, null, title, filter, out dlgRes);
    }

    public static void SaveByDialog<TObject>(TObject obj, SaveFunction<TObject> f, 
      string filter, out DialogResult dlgRes)
    {
      // The null here is the title: the call resolves to (obj, f, title, filter, out), the only
      // five-parameter overload ending in out.
      SaveByDialog(obj, f, null, filter, out dlgRes);
    }

    public static void SaveByDialog<TObject>(TObject obj, SaveFunction<TObject> f, out DialogResult dlgRes)
    {
      SaveByDialog(obj, f, null, out dlgRes);
    }

    public static void SaveByDialog<TObject>(TObject obj, SaveFunction<TObject> f,
      IWin32Window owner, string title, string filter)
    {
      DialogResult dlgRes;
      SaveByDialog(obj, f, owner, title, filter, null, out dlgRes);
    }

    public static void SaveByDialog<TObject>(TObject obj, SaveFunction<TObject> f,
      string title, string filter)
    {
      SaveByDialog(obj, f, null, title, filter);
    }

    public static void SaveByDialog<TObject>(TObject obj, SaveFunction<TObject> f,
      string filter)
    {
      SaveByDialog(obj, f, null, filter);
    }

    public static void SaveByDialog<TObject>(TObject obj, SaveFunction<TObject> f)
    {
      // The shortest overload ends the chain with owner, title, filter and default extension all
      // null.
      SaveByDialog(obj, f, null);
    }
  }
}
