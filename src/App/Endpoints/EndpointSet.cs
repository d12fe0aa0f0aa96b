/*
 * Holds one primary server entry and an ordered list of fallback entries, each entry made of six
 * string fields.
 */
using System.Collections.Generic;
using UnityEngine;

namespace App.Endpoints
{
	public class EndpointSet
	{
		public EndpointSet.ServerEntry Primary;

		public List<EndpointSet.ServerEntry> Fallbacks;

		public class ServerEntry
		{
			public string Host;

			public string Port;

			public string Region;

			public string Label;

			public string Path;

			public string Protocol;
		}
	}
}
