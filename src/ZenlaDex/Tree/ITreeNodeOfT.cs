namespace ZenlaDex.Tree
{
    /// <summary>
    /// A tree node wrapping a value of type T.
    /// </summary>
    public interface ITreeNode<T> : ITreeNode
    {
        T Value { get; }
    }
}
