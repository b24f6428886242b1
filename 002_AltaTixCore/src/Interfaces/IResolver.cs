/*
 * Looks up registered services by generic type or by given type.
 */
using System;

namespace AltaTix.Core.Interfaces
{
    public interface IResolver
    {
        T Get<T>();

        T Get<T>(Type type);
    }
}
