// Stand-in setup step for the display renderer's overlay plugins, which belong to the renderer and
// are not available here. It registers one plugin for every name that the overlays ask for, in the
// registry key that OverlayDictionary reads; the key is read out of OverlayDictionary itself. Under
// Mono the registry lives in files below MONO_REGISTRY_PATH.
using System;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;
using Evtetix.Cvb.Forms.Overlays;

public static class OverlayPluginSetup
{
    // Plugin name and the number of vertices that the overlay's constructor passes.
    private static readonly (string Name, int Vertices)[] Plugins =
    {
        ("Arc", 3), ("Area", 3), ("Bitmap", 2), ("CVCImg", 2), ("Circle", 2), ("Crosshair", 2),
        ("FixBitmap", 1), ("FixCircle", 2), ("Line", 2), ("NamedCompass", 2), ("PixelList", 0),
        ("PolyLine", 0), ("Rectangle", 2), ("RotatedCrosshair", 2), ("RotatedRect", 1),
        ("SmartRectangle", 8), ("Target", 1), ("TextOut", 1)
    };

    private static int Main()
    {
        Register(Registry.LocalMachine);
        Console.WriteLine($"registered {Plugins.Length} overlay plugins");
        return 0;
    }

    /// <summary>Registers every plugin below <paramref name="root"/>, in the key that OverlayDictionary reads.</summary>
    public static void Register(RegistryKey root)
    {
        using (var key = root.CreateSubKey(KeyPathOfOverlayDictionary()))
        {
            foreach (var (name, vertices) in Plugins)
            {
                var guid = GuidOf(name).ToString("B");
                key.SetValue(name, guid, RegistryValueKind.String);
                using (var plugin = key.CreateSubKey(guid))
                {
                    plugin.SetValue("DisplayName", name, RegistryValueKind.String);
                    plugin.SetValue("NumVertices", vertices, RegistryValueKind.DWord);
                    plugin.SetValue("NumVerticesUsed", vertices, RegistryValueKind.DWord);
                }
            }
        }
    }

    /// <summary>The first string constant that OverlayDictionary's registry reader loads: the key it opens.</summary>
    public static string KeyPathOfOverlayDictionary()
    {
        var method = typeof(OverlayDictionary).GetMethod("BuildDictionaryFromRegistry", BindingFlags.NonPublic | BindingFlags.Static);
        var il = method.GetMethodBody().GetILAsByteArray();
        const byte ldstr = 0x72;
        for (var i = 0; i + 4 < il.Length; ++i)
            if (il[i] == ldstr && il[i + 4] == 0x70)
                return method.Module.ResolveString(BitConverter.ToInt32(il, i + 1));
        throw new InvalidOperationException("OverlayDictionary opens no registry key");
    }

    /// <summary>A GUID of this setup's own per plugin name, the same on every run.</summary>
    private static Guid GuidOf(string name)
    {
        using (var md5 = MD5.Create())
            return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes("overlay plugin " + name)));
    }
}
