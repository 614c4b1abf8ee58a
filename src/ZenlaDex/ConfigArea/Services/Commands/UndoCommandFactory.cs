using ZenlaDex.User.Model.Import;


namespace ZenlaDex.ConfigArea.Services.Commands
{
	public static class UndoCommandFactory
	{
		private static int id = 0;

		/// <summary>
		/// Provides a unique identifier for selection objects.
		/// Calling this property internally increments
		/// the id, and an internal reference is stored of the returned
		/// value, as the field "id".
		/// </summary>
		public static int Id
		{
			get
			{
				// Pre-increment means the first value handed out is 1, never 0; the counter has no
				// locking and can overflow after int.MaxValue calls.
				return ++id;
			}
		}

		/// <summary>
		/// Factory method for creating an import selection given import options.
		/// </summary>
		/// <param name="importOptions"></param>
		/// <returns></returns>
		public static ImportSelection CreateSelection(ImportOptions importOptions)
		{
			// This shares the same counter as Id, so selections and Id callers never receive the
			// same number from one run.
			ImportSelection selection = new ImportSelection() { Id = ++id, Options = importOptions };
			return selection;
		}
	}
}
