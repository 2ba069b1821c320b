using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;
using Evtetix.Cvb.Forms.Properties;

namespace Evtetix.Cvb.Forms.Overlays
{
    /// <summary>
    /// Defines structured version information of overlay plugins.
    /// </summary>
    public readonly struct OverlayPluginInfo :
                                   // implementes basic comparison operations
                                   IComparable<OverlayPluginInfo>
    {
        /// <summary>
        /// Information about an overlay plugin that can never be installed causing the calling code
        /// to perform some reasonable error handling (emitting a warning, returning null instead of the
        /// requested overlay etc). Every field in this structure is set to its "empty" value.
        /// </summary>
        public static readonly OverlayPluginInfo Empty;

        /// <summary>
        /// Specifies how many vertices an overlay type uses for interaction.
        /// </summary>
        /// <remarks>
        /// If this value is smaller than <see cref="DefinitionVertices"/> the overlay's position and / or size
        /// can only be changed by using advanced clipping modes (see <see cref="DisplayObjectClipMode"/>). Otherwise,
        /// the overlay may also be involved in resizing, rotating or scaling operations.
        /// </remarks>
        public readonly int InteractionVertices;

        /// <summary>
        /// Specifies how many vertices define this overlay.
        /// </summary>
        /// <remarks>
        /// The overlay is likely to be instantiable if there are at least this number of vertices available.
        /// </remarks>
        public readonly int DefinitionVertices;

        /// <summary>
        /// Specifies the name of the overlay, consider Unicode translation.
        /// </summary>
        public readonly string Name;

        /// <summary>
        /// Specifies the internal GUID of the overlay.
        /// </summary>
        internal readonly Guid Guid;

        /// <summary>
        /// Creates an instance of the OverlayPluginInfo structure. This constructor
        /// expects that both name and GUID parameters are non-empty.
        /// </summary>
        /// <param name="name">Friendly name of the overlay.</param>
        /// <param name="guid">Internal GUID used for overlay instantiation.</param>
        /// <param name="numVertices">Maximum number of vertices required for instantiation of the overlay.</param>
        /// <param name="numVerticesUsed">Specifies how many of <paramref name="numVertices"/> can also be used
        /// for interaction like area changes.</param>
        internal OverlayPluginInfo(string name, Guid guid, int numVertices, int numVerticesUsed)
        {
            Name = name;
            Guid = guid;
            DefinitionVertices = numVertices;
            InteractionVertices = numVerticesUsed;
        }

        /// <summary>
        /// Performs basic comparison operations on overlay plugin infos.
        /// </summary>
        /// <param name="obj">Object to compare this object against.</param>
        /// <returns>0 if the objects match, !=0 if not.</returns>
        public int CompareTo(object obj)
        {
            // Casting to the struct throws InvalidCastException for other types and
            // NullReferenceException for null.
            return CompareTo((OverlayPluginInfo) obj);
        }

        /// <summary>
        /// Performs basic comparison operations on overlay plugin infos.
        /// </summary>
        /// <param name="other">OverlayPluginInfo structure to compare against.</param>
        /// <returns>Result of comparing the names of both plugin infos.</returns>
        public int CompareTo(OverlayPluginInfo other)
        {
            // Only names are compared, using culture-sensitive string comparison under the current
            // culture. Two infos with the same name but different GUIDs or vertex counts compare
            // as 0, and Contains relies on this for its value match.
            return Name.CompareTo(other.Name);
        }
    }

    /// <summary>
    /// Defines a dictionary filled with information about all overlays installed. As the definition
    /// of installed overlay is determined by registry key existence the keys of this dictionary
    /// is determined by the overlay's name as defined in the registry. As overlay names may potentially
    /// contain Unicode characters, this collection should be preferred over <see cref="OverlayCollection"/>.
    /// </summary>
    /// <remarks>
    /// As settings are made in the registry only at installation time, there's no reason to
    /// call any modifying method on this dictionary. Modifying any of this dictionary's values
    /// doesn't alter the list of the installed overlay plugins at all.
    /// </remarks>
    public sealed class OverlayDictionary : IDictionary<string, OverlayPluginInfo>
    {
        // lookup table of the installed overlay plugins
        private static Dictionary<string, OverlayPluginInfo> collection_;

        /// <summary>
        /// Loads overlay infos from Win32 registry store.
        /// </summary>
        static OverlayDictionary()
        {
            // A static constructor, so the registry is read once per AppDomain, on first use of
            // the type. Plugins registered afterwards are not seen while the AppDomain lives.
            BuildDictionaryFromRegistry();
        }

        /// <summary>
        /// Builds an extremely fast lookup table the first time it is used based 
        /// on information stored in the registry.
        /// </summary>
        private static void BuildDictionaryFromRegistry()
        {
            // clear information
            collection_ = new Dictionary<string, OverlayPluginInfo>();

            // find out paths to overlay plugin types
            RegistryKey rkBase;
            try
            {
                // HKLM is read through the process's registry view, so a 32-bit process on 64-bit
                // Windows is redirected to WOW6432Node. A missing key leaves the dictionary empty.
                rkBase = Registry.LocalMachine.OpenSubKey("Software\\Common Vision Blox\\Image Manager\\AvailableOverlayPlugIns");
                // that may mean that no overlay plugins are currently installed
                if (rkBase == null) return;
            }
            catch
            {
                // registry access failed — this basically means
                // that we don't have administrative privileges and
                // aren't able to enumerate overlay plugins
                return;
            }

            // now find out which .opi files are actually used
            Dictionary<string, string> Overlays = new Dictionary<string, string>();
            // Value names are plugin labels and value data holds their GUID strings. The unnamed
            // default value is listed with an empty name and is skipped, as are values that are
            // not strings.
            foreach (string name in rkBase.GetValueNames())
            {
                // skip invalid entries
                if (name == string.Empty || rkBase.GetValueKind(name) != RegistryValueKind.String) continue;

                // grab all overlay plugin globally unique indentifiers (GUID)
                // and store them in a temporary dictionary. They will be used
                // as an index into the actual plugin type definitions
                Overlays.Add(name, rkBase.GetValue(name) as string);
            }

            // read all installed plugin definitions
            foreach (string strGUID in Overlays.Values)
            {
                if (strGUID == null || strGUID == string.Empty) continue;

                // open plugin root definition and retrieve plugin name and guid
                try
                {
                    // The GUID string is also the name of the plugin's subkey under the same base
                    // key. The subkey is closed when this block is left, also by an exception.
                    using RegistryKey rkPlugin = rkBase.OpenSubKey(strGUID);
                    // A missing subkey becomes an exception so that the catch below skips it like
                    // any other malformed entry.
                    if (rkPlugin == null) throw new NullReferenceException();

                    // extract relevant settings
                    string name = rkPlugin.GetValue("DisplayName", String.Empty) as string;
                    // DWORD values arrive as int. Any other kind, for example a REG_SZ "4", gives
                    // null, and the cast then throws, which drops the entry. A missing value gives
                    // 0, which UpdateVertices treats as a variable vertex count.
                    int numVertices = (int) (rkPlugin.GetValue("NumVertices", 0) as int?), 
                        numVerticesUsed = (int) (rkPlugin.GetValue("NumVerticesUsed", 0) as int?);

                    // add information and GUID to dictionary
                    collection_.Add(name, new OverlayPluginInfo(name, new Guid(strGUID), numVertices, numVerticesUsed));
                }
                catch
                {
                    // Each failure drops only that plugin: a missing subkey, a wrong value type, a
                    // malformed GUID (FormatException), or a DisplayName already added
                    // (ArgumentException, so the first entry wins).
                    continue;
                }
            }
            rkBase.Close();
        }

        #region IDictionary<string, OverlayPluginInfo> Members
        /// <summary>
        /// Gets the number of <see cref="OverlayPluginInfo"/> values contained in this list.
        /// </summary>
        /// <seealso cref="OverlayPluginInfo"/>
        public int Count
        {
            get { return collection_.Count; }
        }

        /// <summary>
        /// Returns the plugin information at the specified zero-based index.
        /// </summary>
        /// <param name="index">Zero-based index to return the value at.</param>
        /// <returns>Plugin information at the requested index.</returns>
        /// <seealso cref="OverlayPluginInfo"/>
        public OverlayPluginInfo this[int index]
        {
            // ElementAt walks the dictionary on every call, so the cost is O(index). Dictionary
            // gives no order guarantee. The indices stay stable here only because the table is
            // never changed after the static constructor fills it.
            get { return collection_.ElementAt(index).Value; }
        }

        /// <summary>
        /// Returns the plugin information of the specified overlay plugin.
        /// </summary>
        /// <param name="key">Registry / friendly name of the overlay plugin.</param>
        /// <returns>Plugin information structure.</returns>
        /// <seealso cref="OverlayPluginInfo"/>
        public OverlayPluginInfo this[string key]
        {
            // A missing name throws KeyNotFoundException. Use TryGetValue or ContainsKey to probe.
            get { return collection_[key]; }
            set { throw new NotSupportedException(string.Format(Messages.ReadOnlyCollection, typeof(OverlayPluginInfo).Name)); }
        }

        /// <summary>
        /// Returns an enumerable object to go through all keys of the plugin collection.
        /// </summary>
        /// <seealso cref="OverlayPluginInfo"/>
        public ICollection<string> Keys
        {
            // This is the internal dictionary's live KeyCollection. Calling Add or Remove on it
            // throws NotSupportedException, so the read-only contract holds.
            get { return collection_.Keys; }
        }

        /// <summary>
        /// Returns an enumerable object to go through all values of the plugin collection.
        /// </summary>
        /// <seealso cref="OverlayPluginInfo"/>
        public ICollection<OverlayPluginInfo> Values
        {
            // This is a live ValueCollection, read-only in the same way as Keys.
            get { return collection_.Values; }
        }

        /// <summary>
        /// Unsupported.
        /// </summary>
        /// <exception cref="NotSupportedException"></exception>
        public void Add(string key, OverlayPluginInfo value)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Determines if a plugin information element exists with the specified key.
        /// </summary>
        /// <param name="key">Existing plugin's key.</param>
        public bool ContainsKey(string key)
        {
            return collection_.ContainsKey(key);
        }

        /// <summary>
        /// Unsupported.
        /// </summary>
        /// <exception cref="NotSupportedException"></exception>
        public bool Remove(string key)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Gets plugin information for the specified key.
        /// </summary>
        /// <param name="key">Key of the plugin to read information of.</param>
        /// <param name="value">Reference to a plugin information struct.</param>
        /// <returns>If the specified plugin could be found.</returns>
        public bool TryGetValue(string key, out OverlayPluginInfo value)
        {
            return collection_.TryGetValue(key, out value);
        }

        /// <summary>
        /// Gets a value determining if this dictionary is readonly. Returns true.
        /// </summary>
        public bool IsReadOnly
        {
            get { return true; }
        }
        #endregion

        #region ICollection<KeyValuePair<string, OverlayPluginInfo>> Members
        /// <summary>
        /// Unsupported.
        /// </summary>
        /// <exception cref="NotSupportedException"></exception>
        public bool Remove(KeyValuePair<string, OverlayPluginInfo> entry)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Copies the list of installed plugin definitions into a reference to an array of plugin definitions.
        /// </summary>
        /// <param name="entries">The array to hold the plugin definitions.</param>
        /// <param name="index">Zero-based index of the first entry in the OverlayCollection that should be passed to the destination array.</param>
        /// <seealso cref="OverlayPluginInfo"/>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="ArgumentOutOfRangeException"></exception>
        /// <exception cref="ArgumentException"></exception>
        public void CopyTo(KeyValuePair<string, OverlayPluginInfo>[] entries, int index)
        {
            if (entries == null) throw new ArgumentNullException();
            if (index < 0) throw new ArgumentOutOfRangeException();
            // For example, 5 plugins copied at index 2 need an array of at least length 7.
            if (index + Count > entries.Length) throw new ArgumentException();

            // fill array
            foreach (KeyValuePair<string, OverlayPluginInfo> entry in this)
                entries[index++] = entry;
        }

        /// <summary>
        /// Returns if the specified key-value pair is contained in the collection.
        /// </summary>
        /// <param name="entry">Key value pair to search for.</param>
        /// <returns>Search result.</returns>
        public bool Contains(KeyValuePair<string, OverlayPluginInfo> entry)
        {
            // try to find the key inside this collection
            foreach (KeyValuePair<string, OverlayPluginInfo> current in this)
                if (current.Key == entry.Key)
                    // information must also match
                    if (current.Value.CompareTo(entry.Value) == 0)
                        return true;
            // failure
            return false;
        }

        /// <summary>
        /// Unsupported.
        /// </summary>
        /// <exception cref="NotSupportedException"></exception>
        public void Clear()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Unsupported.
        /// </summary>
        /// <exception cref="NotSupportedException"></exception>
        public void Add(KeyValuePair<string, OverlayPluginInfo> entry)
        {
            throw new NotSupportedException();
        }
        #endregion

        #region IEnumerable<KeyValuePair<string, OverlayPluginInfo>> Members
        /// <summary>
        /// Gets an enumerator that can be used to iterate over this collection.
        /// </summary>
        /// <returns>Newly created enumerator instance.</returns>
        /// <seealso cref="OverlayPluginInfo"/>
        /// <seealso cref="IEnumerator"/>
        public IEnumerator<KeyValuePair<string, OverlayPluginInfo>> GetEnumerator()
        {
            return collection_.GetEnumerator();
        }
        #endregion

        #region IEnumerable Members
        /// <summary>
        /// Gets an enumerator that can be used to iterate over this collection.
        /// </summary>
        /// <returns>Newly created enumerator instance.</returns>
        /// <seealso cref="OverlayPluginInfo"/>
        /// <seealso cref="IEnumerator"/>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion
    }
}
