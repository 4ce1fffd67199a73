/*
 * Holds option flags for JSON handling, most of them on by default.
 */
namespace NorvaDex.Json
{
    public sealed class JSONParameters
	{
		public bool UseOptimizedDatasetSchema = true;
		public bool UseFastGuid = true;
		public bool SerializeNullValues = true;
		public bool UseUTCDateTime = true;
		public bool ShowReadOnlyProperties;
		public bool UsingGlobalTypes = true;
		public bool IgnoreCaseOnDeserialize;
		public bool EnableAnonymousTypes;
		public bool UseExtensions = true;
		public bool UseEscapedUnicode = true;
        
		/// <summary>
		/// Turns UsingGlobalTypes off whenever UseExtensions is off; it never turns either flag on.
		/// </summary>
		public void FixValues()
		{
			if (this.UseExtensions == false)
			{
				this.UsingGlobalTypes = false;
			}
		}
    }
}
