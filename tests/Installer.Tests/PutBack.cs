/*
 * Clears folders and registry keys for the length of a test and restores them on Dispose. Folder
 * renames an existing folder to a ".put-back" sibling, and Dispose deletes whatever now sits at
 * the path and renames the sibling back. Key snapshots a key's whole tree, then writes an empty
 * tree to clear it, and Dispose writes the snapshot back. Both return this, so calls can be
 * chained.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Win32;

/// <summary>
/// Clears folders and registry keys for a test and puts back what was there: a folder is moved
/// aside, a key's whole tree is remembered, emptied and written back.
/// </summary>
public sealed class PutBack : IDisposable
{
    private sealed class KeyTree
    {
        public Dictionary<string, object> Values = new Dictionary<string, object>();
        public Dictionary<string, KeyTree> Subkeys = new Dictionary<string, KeyTree>();
    }

    private readonly List<string> folders = new List<string>();
    private readonly List<Tuple<RegistryKey, KeyTree>> keys = new List<Tuple<RegistryKey, KeyTree>>();

    public PutBack Folder(string path)
    {
        folders.Add(path);
        if (Directory.Exists(path))
        {
            // A missing folder is still recorded, so Dispose deletes whatever the test creates
            // there.
            Directory.Move(path, path + ".put-back");
        }
        return this;
    }

    /// <summary>
    /// The key must be open for writing, because Write deletes and sets values and subkeys on it.
    /// </summary>
    public PutBack Key(RegistryKey key)
    {
        // The snapshot has to be taken before the clearing Write.
        keys.Add(Tuple.Create(key, Read(key)));
        Write(key, new KeyTree());
        return this;
    }

    public void Dispose()
    {
        foreach (string path in folders)
        {
            if (Directory.Exists(path))
            {
                Directory.Delete(path, true);
            }
            if (Directory.Exists(path + ".put-back"))
            {
                Directory.Move(path + ".put-back", path);
            }
        }
        foreach (Tuple<RegistryKey, KeyTree> key in keys)
        {
            Write(key.Item1, key.Item2);
        }
    }

    private static KeyTree Read(RegistryKey key)
    {
        KeyTree tree = new KeyTree();
        foreach (string name in key.GetValueNames())
        {
            tree.Values[name] = key.GetValue(name);
        }
        foreach (string name in key.GetSubKeyNames())
        {
            using (RegistryKey subkey = key.OpenSubKey(name))
            {
                tree.Subkeys[name] = Read(subkey);
            }
        }
        return tree;
    }

    private static void Write(RegistryKey key, KeyTree tree)
    {
        // Values absent from the tree are deleted first, so an empty tree clears the key.
        foreach (string name in key.GetValueNames().Except(tree.Values.Keys))
        {
            key.DeleteValue(name);
        }
        foreach (KeyValuePair<string, object> value in tree.Values)
        {
            key.SetValue(value.Key, value.Value);
        }
        // The comparison ignores case because registry subkey names do.
        foreach (string name in key.GetSubKeyNames().Except(tree.Subkeys.Keys, StringComparer.OrdinalIgnoreCase))
        {
            key.DeleteSubKeyTree(name);
        }
        foreach (KeyValuePair<string, KeyTree> subkey in tree.Subkeys)
        {
            // CreateSubKey opens a subkey that exists and creates one that is missing.
            using (RegistryKey written = key.CreateSubKey(subkey.Key))
            {
                Write(written, subkey.Value);
            }
        }
    }
}
