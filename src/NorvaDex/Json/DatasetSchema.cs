/*
 * Holds a name and a list of info strings as two settable properties.
 */
using System.Collections.Generic;

namespace NorvaDex.Json
{
    public sealed class DatasetSchema
    {
        public List<string> Info
		{
			get;
			set;
		}
		public string Name
		{
			get;
			set;
		}
    }
}
