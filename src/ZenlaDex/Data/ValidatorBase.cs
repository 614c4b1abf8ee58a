/*
 * Abstract base whose protected constructor lets only derived classes create instances.
 */
using System.Diagnostics.CodeAnalysis;

namespace ZenlaDex.Data
{
    public abstract class ValidatorBase
    {
        protected ValidatorBase() {}
    }
}
