/*
 * Adds an entry, described by a descriptor string, to a teaching file.
 */
namespace ZenlaDex.Pacs.Framework
{
	public interface ITeachingFile
	{
		void AddToTeachingFile(string descriptor);
	}
}
