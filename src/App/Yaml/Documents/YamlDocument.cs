/*
 * Turns YAML text into a tree of mapping, sequence and scalar nodes, and writes such a tree back
 * out as text, using YamlDotNet's Parser and Emitter. Parse steps through stream, then document,
 * then __analyze, which recurses into mappings and sequences. Each helper leaves the parser on the
 * event just after the part it consumed, and the caller depends on that. Only the first document
 * of a stream is kept.
 */
using System;
using YamlDotNet.Core;
using YamlDotNet.Core.Events;
using System.IO;
using App.Yaml;
using App.Yaml.Mappings;
using App.Yaml.Sequences;
using App.Yaml.Scalars;

namespace App.Yaml.Documents
{
	public class YamlDocument:AbstractModels.ModelBase
	{
		private App.Yaml.YamlNode root;
		public YamlDocument(App.Yaml.YamlNode dr) 
		{
			this.root = dr;
		}
		
		public App.Yaml.YamlNode GetRoot () {
			return root;
		}
		public static YamlDocument Parse(String str)
		{
			StringReader stringReader = new StringReader(str);
			Parser parser = new Parser (stringReader);
			// Before the first MoveNext, Current holds no event.
			parser.MoveNext ();
			return __fromDocuments (parser);
		}
		private static YamlDocument __fromDocuments (Parser parser)
		{
			while(!(parser.Current is StreamStart)) {
				if (!parser.MoveNext ()) 
				{
					break;
				}
			}
			parser.MoveNext ();
			YamlDocument dm = __fromDocument (parser);
			// Events after the first document are skipped up to StreamEnd, so any later documents
			// are discarded.
			while (!(parser.Current is StreamEnd)) {
				if (!parser.MoveNext ()) 
				{
					break;
				}
			}
			parser.MoveNext ();
			return dm;
		}
		private static YamlDocument __fromDocument (Parser parser)
		{
			while(!(parser.Current is DocumentStart)) {
				if (!parser.MoveNext ()) 
				{
					// With no DocumentStart, the result has a null root, which ToYamlString turns
					// into "".
					return new YamlDocument (null);
				}
			}
			parser.MoveNext ();
			App.Yaml.YamlNode dr = __analyze (parser);
			while (!(parser.Current is DocumentEnd)) {
				if (!parser.MoveNext ()) 
				{
					break;
				}
			}
			parser.MoveNext ();
			return new YamlDocument (dr);
		}
		private static void __analyzeMapping (Parser parser, YamlMapping map) {
			for(;;) {
				if (parser.Current is MappingEnd) {
					parser.MoveNext ();
					break;
				}
				App.Yaml.YamlNode key = __analyze (parser);
				App.Yaml.YamlNode val = __analyze (parser);
				// The key subtree has already been consumed before this check, and any non-scalar
				// key throws. A duplicate key also throws, from Dictionary.Add.
				if (!(key is YamlScalar)) {
					throw new Exception ("key is not a string, it is a " + key.GetType());
				}
				map.Add (key.ToString(), val);
			}
		}
		private static void __analyzeSequence (Parser parser, YamlSequence seq) {
			for(;;) {
				if (parser.Current is SequenceEnd) {
					parser.MoveNext ();
					break;
				}
				App.Yaml.YamlNode val = __analyze (parser);
				seq.AddItem (val);
			}
		}
		private static App.Yaml.YamlNode __analyze (Parser parser) 
		{
			App.Yaml.YamlNode dr = null;

			
			// Only mapping, sequence and scalar events build nodes; any other event throws
			// NotSupportedException.
			if (parser.Current is NodeEvent) {
				if (parser.Current is MappingStart) {
					parser.MoveNext ();
					dr = new App.Yaml.Mappings.YamlMapping ();
					__analyzeMapping (parser, dr as App.Yaml.Mappings.YamlMapping);
				}
				else if (parser.Current is SequenceStart) {
					parser.MoveNext ();
					dr = new App.Yaml.Sequences.YamlSequence ();
					__analyzeSequence (parser, dr as App.Yaml.Sequences.YamlSequence);
				}
				else if (parser.Current is Scalar) {
					// Every scalar is kept as plain text, so numbers and booleans come back as
					// strings.
					dr =  new YamlScalar ((parser.Current as Scalar).Value);
					parser.MoveNext ();
				}
				else {
					throw new NotSupportedException ();
				}
			}
			else {
				throw new NotSupportedException ();
			}
			return dr;
			
		}
		public static String Serialize(App.Yaml.YamlNode dr)
		{
			YamlDocument mir = new YamlDocument(dr);
			return mir.ToYamlString ();
		}
		public String ToYamlString()
		{
			if (GetRoot () == null) {
				return "";
			}
			
			var stringWriter = new StringWriter ();
			Emitter emitter = new Emitter (stringWriter, 2);
			emitter.Emit (new StreamStart ());
			emitter.Emit (new DocumentStart ());
			GetRoot().EmitTo(emitter);
			// An explicit document end makes the emitter write the "..." end marker. The marker is
			// cut below after trailing whitespace is trimmed.
			emitter.Emit (new DocumentEnd (false));
			emitter.Emit (new StreamEnd ());
			String str = stringWriter.ToString ().TrimEnd ();
			if (str.EndsWith ("...")) {
				str = str.Substring (0, str.Length - 3);
			}
			return str;
		}
	}
}
