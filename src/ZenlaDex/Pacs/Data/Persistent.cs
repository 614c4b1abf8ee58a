/*
 * Gives subclasses value equality and matching hash codes by reflecting over their public instance
 * properties and skipping any marked XmlIgnore. Null and empty collections count as the same
 * value. Properties whose type implements ICollection<> are compared after both sides are ordered
 * by the subclass's Sort, so stored element order does not matter. Equals and GetHashCode walk the
 * properties in the same way, so equal objects hash alike.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace ZenlaDex.Pacs.Data
{
    public abstract class Persistent : IEquatable<Persistent>
    {
        public override int GetHashCode()
        {
            // Each property multiplies the hash by 23 and adds its value's hash, wrapping on
            // overflow in the default unchecked context; an empty property adds nothing. One
            // property with hash 5 gives 17*23+5 = 396, or 391 if empty.
            int hash = 17;
            foreach (var property in GetRelevantProperties())
            {
                var value = property.GetValue(this, null);
                if (IsNullOrEmpty(value))
                {
                    hash *= 23;
                }
                else if (IsGenericCollection(property.PropertyType))
                {
                    // Elements are hashed in Sort order, so the same items in any order give the
                    // same hash.
                    foreach (var entity in GetOrdered(value))
                    {
                        hash = hash * 23 + entity.GetHashCode();
                    }
                }
                else
                {
                    hash = hash * 23 + value.GetHashCode();
                }
            }
            return hash;
        }

        public override bool Equals(object obj)
        {
            if (object.ReferenceEquals(obj, null)) return false;
            // Runtime types must match exactly, so a subclass instance never equals a base-class
            // instance.
            if (obj.GetType() != GetType()) return false;
            return Equals((Persistent) obj);
        }

        public bool Equals(Persistent other)
        {
            if (object.ReferenceEquals(this, other)) return true;
            if (object.ReferenceEquals(other, null)) return false;
            if (other.GetType() != GetType()) return false;
            foreach (var property in GetRelevantProperties())
            {
                var value1 = property.GetValue(this, null);
                var value2 = property.GetValue(other, null);
                var empty1 = IsNullOrEmpty(value1);
                var empty2 = IsNullOrEmpty(value2);
                // Null and an empty collection count as equal, while one empty side against a
                // non-empty side is unequal.
                if (empty1 && empty2) continue;
                if (empty1 || empty2) return false;
                if (IsGenericCollection(property.PropertyType))
                {
                    if (!GetOrdered(value1).SequenceEqual(GetOrdered(value2))) return false;
                }
                else if (!value1.Equals(value2))
                {
                    return false;
                }
            }
            return true;
        }

        private static bool IsNullOrEmpty(object o)
        {
            if (o == null) return true;
            // Only ICollection<> types can count as empty, so an empty string is not empty and
            // differs from null.
            if (IsGenericCollection(o.GetType()))
            {
                var list = ((System.Collections.IEnumerable) o).Cast<object>();
                bool empty = !list.Any();
                if (empty) return true;
            }
            return false;
        }

        public static int CompareDateTimes(DateTime? dt1, DateTime? dt2)
        {
            // Missing values sort first: (null, null) gives 0, (null, value) gives -1 and (value,
            // null) gives 1; two values use DateTime.CompareTo.
            if (!dt1.HasValue && !dt2.HasValue)
                return 0;
            if (!dt1.HasValue && dt2.HasValue)
                return -1;
            if (dt1.HasValue && !dt2.HasValue)
                return 1;
            return dt1.Value.CompareTo(dt2.Value);
        }

        private static IOrderedEnumerable<Persistent> GetOrdered(object o)
        {
            IEnumerable<Persistent> list = ((System.Collections.IEnumerable) o).Cast<Persistent>();
            bool empty = !list.Any();
            // The first element's Sort orders the whole list, so every element must be a
            // Persistent, or Cast throws InvalidCastException when the sequence is enumerated; an
            // empty input yields an empty ordered sequence.
            return empty ? new List<Persistent>().OrderBy(e => e) : list.First().Sort(list);
        }

        protected abstract IOrderedEnumerable<Persistent> Sort(IEnumerable<Persistent> entities);

        private IEnumerable<System.Reflection.PropertyInfo> GetRelevantProperties()
        {
            var properties = GetType().GetProperties(System.Reflection.BindingFlags.Instance |
                System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.GetProperty);
            foreach (var property in properties)
            {
                object[] attributes = property.GetCustomAttributes(typeof(XmlIgnoreAttribute), true);
                if (attributes.Length > 0) continue;
                yield return property;
            }
        }

        private static bool IsGenericCollection(Type type)
        {
            foreach (Type item in type.GetInterfaces())
            {
                if (item.IsGenericType && item.GetGenericTypeDefinition() == typeof (ICollection<>))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
