/*
 * Exposes one parameterless RIS query that returns a bool.
 */
namespace ZenlaDex.Ris.Framework
{
	public interface IRisUtilities
	{
		bool QueryForDalmetroRis();
	}
}
