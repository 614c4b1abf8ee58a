namespace ZenlaDex.Pacs.Application
{
  /// <summary>
  /// Class that holds information about a single workList's position in the DictationWorkList
  /// </summary>
  public class WorkListPriority
  {
    private long listRef;

    /// <summary>
    /// The unique reference id from the database for this worklist
    /// </summary>
    public long ListRef
    {
      get { return listRef; }
      set { listRef = value; }
    }

    /// <summary>
    /// Relative priority of this worklist among the others in the dictation worklist.
    /// </summary>
    private int numPriority;

    /// <summary>
    /// This integer holds this worklist's relative priority
    /// </summary>
    public int NumPriority
    {
      get { return numPriority; }
      set { numPriority = value; }
    }
  }
}
