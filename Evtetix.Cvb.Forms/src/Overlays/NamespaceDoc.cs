namespace Evtetix.Cvb.Forms.Overlays
{
  /// <summary>
  /// <para>
  /// Contains classes dealing with displaying overlays over Evtetix.Cvb.gui.Display objects.
  /// </para>
  /// </summary>
  class NamespaceDoc
  {
  }
}
