// We just need the doc comment for the namespace but are warned if the file is empty.
// ReSharper disable ClassNeverInstantiated.Global

namespace Evtetix.Cvb.Forms.Controls
{
    /// <summary>
    /// <para>
    /// Provides access to the Windows Forms controls. 
    /// </para>
    /// </summary>
    /// <remarks>
    /// <para>
    /// Note that this documentation is intended to be a reference. For conceptual information and instructions on using CVB Forms,
    /// see the "CVB Forms Manual".
    /// </para>
    /// </remarks>
    class NamespaceDoc
    {
    }
}
