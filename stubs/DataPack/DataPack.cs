// Packer for the data folder: turns the readable sources in data/src into the bundle files the game reads.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using YamlDotNet.RepresentationModel;

/// <summary>
/// Writes the persistent folder's bundles from the data folder:
/// data/src/ClientProto/&lt;Name&gt;.yaml becomes bundles/ClientProto/&lt;Name&gt;.protodata (the layout
/// DataTable.LoadFromBytes reads), data/src/GUIXml/**/*.yaml becomes the one packed file bundles/GUIXml
/// (the layout PackedBundleLoader and SettingsNode.Load read), and every file under data/bundles is
/// copied as it is to bundles/.
/// </summary>
public static class DataPack
{
    /// <summary>
    /// Lays out persistentDir/bundles from dataDir (the repository's data folder). Existing files are
    /// overwritten; nothing else in persistentDir is touched.
    /// </summary>
    public static void Pack(string dataDir, string persistentDir)
    {
        string bundles = Path.Combine(persistentDir, "bundles");
        Directory.CreateDirectory(bundles);

        string protoSrc = Path.Combine(dataDir, "src", "ClientProto");
        if (Directory.Exists(protoSrc))
        {
            string protoOut = Path.Combine(bundles, "ClientProto");
            Directory.CreateDirectory(protoOut);
            foreach (string file in Directory.GetFiles(protoSrc, "*.yaml").OrderBy(f => f, StringComparer.Ordinal))
            {
                // ConfigManager's name; ResourceManager asks for it lowercased, and the engine
                // stand-in's bundles match names case-insensitively.
                string name = Path.GetFileNameWithoutExtension(file) + ".protodata";
                File.WriteAllBytes(Path.Combine(protoOut, name), PackTable(file));
            }
        }

        string guiSrc = Path.Combine(dataDir, "src", "GUIXml");
        if (Directory.Exists(guiSrc))
        {
            File.WriteAllBytes(Path.Combine(bundles, "GUIXml"), PackGuiXml(guiSrc));
        }

        string raw = Path.Combine(dataDir, "bundles");
        if (Directory.Exists(raw))
        {
            foreach (string file in Directory.GetFiles(raw, "*", SearchOption.AllDirectories))
            {
                string target = Path.Combine(bundles, Path.GetRelativePath(raw, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target, true);
            }
        }
    }

    /// <summary>
    /// Packs dataDir into the app's built-in archive, dataDir/StreamingAssets/bundles.rar (":builtin/bundles.rar",
    /// which ExtractBuiltins extracts into the persistent folder through x_native): a zip, which libarchive reads
    /// whatever the name, holding bundles/ as Pack lays it out, entries in path order with one fixed time, so the
    /// same data gives the same bytes. The file is written only when its bytes change (its time tells when
    /// they last did). Gives the archive's path.
    /// </summary>
    public static string PackBuiltin(string dataDir)
    {
        string staging = Path.Combine(Path.GetTempPath(), "datapack-" + Guid.NewGuid().ToString("N"));
        var zip = new MemoryStream();
        try
        {
            Pack(dataDir, staging);
            using (var archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
            {
                foreach (string file in Directory.GetFiles(staging, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
                {
                    ZipArchiveEntry entry = archive.CreateEntry(Path.GetRelativePath(staging, file).Replace('\\', '/'));
                    // Any fixed time: the zip's bytes then follow the data alone.
                    entry.LastWriteTime = new DateTimeOffset(2000, 1, 1, 0, 0, 0, TimeSpan.Zero);
                    using (Stream output = entry.Open())
                    {
                        output.Write(File.ReadAllBytes(file));
                    }
                }
            }
        }
        finally
        {
            Directory.Delete(staging, true);
        }
        string target = Path.Combine(dataDir, "StreamingAssets", "bundles.rar");
        byte[] bytes = zip.ToArray();
        if (!File.Exists(target) || !File.ReadAllBytes(target).AsSpan().SequenceEqual(bytes))
        {
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.WriteAllBytes(target, bytes);
        }
        return target;
    }

    // ---- ClientProto tables ----

    private class Field
    {
        public string Name;
        public int Number;
        public string Kind;
        public bool Repeated;
    }

    /// <summary>
    /// Table source: header (string), fields (name: [number, kind], kind int|uint|long|bool|string|duration|message,
    /// "[]" appended for a repeated field; a message value is a map of its field numbers to values), rows (a list of name: value maps). Output: header as
    /// BinaryWriter string, Int32 row count, then per row Int32 size and the record bytes. Each record
    /// carries every declared field in declaration order, as the record classes' own Serialize does;
    /// a field missing from a row gets its default ("" or 0), a repeated one is written once per item.
    /// </summary>
    private static byte[] PackTable(string file)
    {
        YamlMappingNode root = LoadRoot(file);
        string header = Scalar(root, "header") ?? Path.GetFileNameWithoutExtension(file);

        var fields = new List<Field>();
        if (Child(root, "fields") is YamlMappingNode fieldMap)
        {
            foreach (var pair in fieldMap.Children)
            {
                var spec = (YamlSequenceNode)pair.Value;
                string kind = ((YamlScalarNode)spec.Children[1]).Value;
                var field = new Field
                {
                    Name = ((YamlScalarNode)pair.Key).Value,
                    Number = int.Parse(((YamlScalarNode)spec.Children[0]).Value),
                    Repeated = kind.EndsWith("[]"),
                    Kind = kind.EndsWith("[]") ? kind.Substring(0, kind.Length - 2) : kind,
                };
                fields.Add(field);
            }
        }

        var rows = new List<YamlMappingNode>();
        if (Child(root, "rows") is YamlSequenceNode rowSeq)
        {
            foreach (YamlNode row in rowSeq.Children)
            {
                rows.Add((YamlMappingNode)row);
            }
        }

        var ms = new MemoryStream();
        var w = new BinaryWriter(ms, new UTF8Encoding(false));
        w.Write(header);
        w.Write(rows.Count);
        foreach (YamlMappingNode row in rows)
        {
            foreach (var pair in row.Children)
            {
                string key = ((YamlScalarNode)pair.Key).Value;
                if (!fields.Any(f => f.Name == key))
                {
                    throw new InvalidDataException(file + ": unknown field " + key);
                }
            }
            byte[] record = PackRecord(row, fields);
            w.Write(record.Length);
            w.Write(record);
        }
        w.Flush();
        return ms.ToArray();
    }

    private static byte[] PackRecord(YamlMappingNode row, List<Field> fields)
    {
        var ms = new MemoryStream();
        var w = new BinaryWriter(ms);
        foreach (Field field in fields)
        {
            YamlNode value = Child(row, field.Name);
            if (field.Kind == "message")
            {
                foreach (YamlNode item in field.Repeated && value is YamlSequenceNode list ? list.Children : new List<YamlNode> { value })
                {
                    if (item is YamlMappingNode nested) WriteMessage(w, field.Number, nested);
                }
                continue;
            }
            if (field.Repeated)
            {
                if (value is YamlSequenceNode items)
                {
                    foreach (YamlNode item in items.Children)
                    {
                        WriteField(w, field, ((YamlScalarNode)item).Value);
                    }
                }
                continue;
            }
            WriteField(w, field, (value as YamlScalarNode)?.Value);
        }
        w.Flush();
        return ms.ToArray();
    }

    private static void WriteField(BinaryWriter w, Field field, string value)
    {
        switch (field.Kind)
        {
            case "string":
                WriteVarint(w, (ulong)((field.Number << 3) | 2));
                byte[] bytes = Encoding.UTF8.GetBytes(value ?? "");
                WriteVarint(w, (ulong)bytes.Length);
                w.Write(bytes);
                break;
            case "int":
                // Sign-extended to 64 bits, as VarintCodec.WriteVarint32 writes it.
                WriteVarint(w, (ulong)(field.Number << 3));
                WriteVarint(w, (ulong)(long)int.Parse(string.IsNullOrEmpty(value) ? "0" : value));
                break;
            case "uint":
                WriteVarint(w, (ulong)(field.Number << 3));
                WriteVarint(w, uint.Parse(string.IsNullOrEmpty(value) ? "0" : value));
                break;
            case "long":
                WriteVarint(w, (ulong)(field.Number << 3));
                WriteVarint(w, (ulong)long.Parse(string.IsNullOrEmpty(value) ? "0" : value));
                break;
            case "bool":
                WriteVarint(w, (ulong)(field.Number << 3));
                w.Write((byte)(value == "true" || value == "1" ? 1 : 0));
                break;
            case "duration":
                // A nested DurationMessage (its field 1: milliseconds), the value given in seconds: 1.5 -> 1500.
                var inner = new MemoryStream();
                var iw = new BinaryWriter(inner);
                WriteVarint(iw, 8);
                WriteVarint(iw, (ulong)(long)Math.Round(double.Parse(string.IsNullOrEmpty(value) ? "0" : value, System.Globalization.CultureInfo.InvariantCulture) * 1000));
                iw.Flush();
                WriteVarint(w, (ulong)((field.Number << 3) | 2));
                WriteVarint(w, (ulong)inner.Length);
                w.Write(inner.ToArray());
                break;
            default:
                throw new InvalidDataException("unknown field kind: " + field.Kind);
        }
    }

    /// <summary>
    /// A nested record (kind "message", value a map of field number: value): an int value is written as a
    /// varint, any other as a string, the whole as a length-delimited field.
    /// </summary>
    private static void WriteMessage(BinaryWriter w, int number, YamlMappingNode nested)
    {
        var ms = new MemoryStream();
        var inner = new BinaryWriter(ms, new UTF8Encoding(false));
        foreach (var pair in nested.Children)
        {
            string value = ((YamlScalarNode)pair.Value).Value;
            WriteField(inner, new Field { Number = int.Parse(((YamlScalarNode)pair.Key).Value), Kind = int.TryParse(value, out _) ? "int" : "string" }, value);
        }
        inner.Flush();
        byte[] bytes = ms.ToArray();
        WriteVarint(w, (ulong)((number << 3) | 2));
        WriteVarint(w, (ulong)bytes.Length);
        w.Write(bytes);
    }

    private static void WriteVarint(BinaryWriter w, ulong value)
    {
        do
        {
            byte b = (byte)(value & 127);
            value >>= 7;
            if (value != 0)
            {
                b |= 128;
            }
            w.Write(b);
        }
        while (value != 0);
    }

    // ---- GUIXml ----

    /// <summary>
    /// Every *.yaml under dir is one markup tree in the compact form MarkupLoader.ParseNode reads:
    /// n (tag), p (attributes; "Owner.Prop" keys become owner entries), c (children). Its key is the
    /// lowercased path relative to dir without the extension ("login", "templates/dockbutton").
    /// Output: Int32 count, count x (Int32 length + UTF-8 key, Int32 absolute offset), then the nodes
    /// in SettingsNode.Save's layout.
    /// </summary>
    private static byte[] PackGuiXml(string dir)
    {
        var keys = new List<string>();
        var nodes = new List<byte[]>();
        foreach (string file in Directory.GetFiles(dir, "*.yaml", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
        {
            string rel = Path.GetRelativePath(dir, file).Replace('\\', '/');
            keys.Add(rel.Substring(0, rel.Length - ".yaml".Length).ToLowerInvariant());
            var ms = new MemoryStream();
            var w = new BinaryWriter(ms, new UTF8Encoding(false));
            WriteNode(w, LoadRoot(file), file);
            w.Flush();
            nodes.Add(ms.ToArray());
        }

        int offset = 4;
        foreach (string key in keys)
        {
            offset += 4 + Encoding.UTF8.GetByteCount(key) + 4;
        }

        var output = new MemoryStream();
        var writer = new BinaryWriter(output);
        writer.Write(keys.Count);
        for (int i = 0; i < keys.Count; i++)
        {
            byte[] key = Encoding.UTF8.GetBytes(keys[i]);
            writer.Write(key.Length);
            writer.Write(key);
            writer.Write(offset);
            offset += nodes[i].Length;
        }
        foreach (byte[] node in nodes)
        {
            writer.Write(node);
        }
        writer.Flush();
        return output.ToArray();
    }

    private static void WriteNode(BinaryWriter w, YamlMappingNode node, string file)
    {
        string name = Scalar(node, "n") ?? throw new InvalidDataException(file + ": node without n");
        var properties = new List<KeyValuePair<string, string>>();
        var entries = new List<string[]>();
        if (Child(node, "p") is YamlMappingNode props)
        {
            foreach (var pair in props.Children)
            {
                string key = ((YamlScalarNode)pair.Key).Value;
                string value = ((YamlScalarNode)pair.Value).Value;
                string[] parts = key.Split('.');
                if (parts.Length == 2)
                {
                    entries.Add(new[] { parts[0], parts[1], value });
                }
                else if (parts.Length == 1)
                {
                    properties.Add(new KeyValuePair<string, string>(key, value));
                }
                else
                {
                    throw new InvalidDataException(file + ": attribute with more than one dot: " + key);
                }
            }
        }

        w.Write(name);
        w.Write(properties.Count);
        foreach (var pair in properties)
        {
            w.Write(pair.Key);
            w.Write(pair.Value);
        }
        w.Write(entries.Count);
        foreach (string[] entry in entries)
        {
            w.Write(entry[0]);
            w.Write(entry[1]);
            w.Write(entry[2]);
        }
        var children = Child(node, "c") as YamlSequenceNode;
        w.Write(children == null ? 0 : children.Children.Count);
        if (children != null)
        {
            foreach (YamlNode child in children.Children)
            {
                WriteNode(w, (YamlMappingNode)child, file);
            }
        }
    }

    // ---- YAML helpers ----

    private static YamlMappingNode LoadRoot(string file)
    {
        var stream = new YamlStream();
        using (var reader = new StreamReader(file, Encoding.UTF8))
        {
            stream.Load(reader);
        }
        return (YamlMappingNode)stream.Documents[0].RootNode;
    }

    private static YamlNode Child(YamlMappingNode map, string key)
    {
        YamlNode value;
        return map.Children.TryGetValue(new YamlScalarNode(key), out value) ? value : null;
    }

    private static string Scalar(YamlMappingNode map, string key)
    {
        return (Child(map, key) as YamlScalarNode)?.Value;
    }
}
