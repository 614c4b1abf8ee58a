namespace ZenlaDex.Cache
{
	/// <summary>
	/// Abstract how references to memory mapped files are handled.
	/// It can be used internally for ref counting, or within an execute block.
	/// It assumes that the implementation is in another app domain.
	/// </summary>
	public interface IMmfReference 
    {
		/// <summary>
		/// Call this to increment ref count or not
		/// </summary>
		/// <param name="key">unique identifier for the resource</param>
		/// <returns>set of memory mapped files, which is just one now, but could be more in the future</returns>
		object AddReference(string key);

		/// <summary>
		/// Call this to dec the ref count or close the memory mapped files directly
		/// </summary>
		/// <param name="mmfs">set of mmfs</param>
		void RemoveReference(object mmfs);
	}
}
