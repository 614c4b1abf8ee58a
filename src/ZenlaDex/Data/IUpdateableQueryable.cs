using System.Linq;
using System.Linq.Expressions;

namespace ZenlaDex.Data
{
  /// <summary>
  /// An ordered queryable collection that also supports adding, updating
  /// and deleting its elements.
  /// </summary>
  /// <typeparam name="T">The element type.</typeparam>
  public interface IUpdateableQueryable<T> : IOrderedQueryable<T>
  {
    /// <summary>
    /// Adds a new object.
    /// </summary>
    /// <param name="newObject">The new object.</param>
    /// <returns>The result of the add.</returns>
    string Add(T newObject);

    /// <summary>
    /// Adds a new object as a child of a parent object.
    /// </summary>
    /// <param name="newObject">The new object.</param>
    /// <param name="parentObject">The parent object.</param>
    /// <returns>The result of the add.</returns>
    string AddChild(T newObject, T parentObject);

    /// <summary>
    /// Updates a modified persistent object.
    /// </summary>
    /// <param name="pobj">The modified object.</param>
    /// <returns>Whether the update succeeded.</returns>
    bool Update(ILinqPersistentObject pobj);

    /// <summary>
    /// Deletes an existing object.
    /// </summary>
    /// <param name="existingObject">The object being deleted</param>
    void Delete(T existingObject);

    /// <summary>
    /// Recursively deletes an existing object.
    /// </summary>
    /// <param name="existingObject">The existing object.</param>
    void DeleteRecursive(T existingObject);
  }
}
