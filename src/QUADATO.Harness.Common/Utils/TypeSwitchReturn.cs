using System;
using System.Collections.Generic;

namespace QUADATO.Harness.Common.Utils
{
    /// <summary>
    /// Returns the result of the first case (in the order added) that matches the runtime type of the evaluated value,
    /// else the result of the default case, else the default of <typeparamref name="TResult"/>.
    /// </summary>
    public class TypeSwitchReturn<TResult>
    {
        private readonly List<(Func<object, bool> Matches, Func<object, TResult> Func)> _cases =
            new List<(Func<object, bool> Matches, Func<object, TResult> Func)>();

        private Func<object, TResult> _default;

        /// <summary>Matches values whose runtime type is exactly <typeparamref name="T"/>.</summary>
        public TypeSwitchReturn<TResult> Case<T>(Func<T, TResult> func)
        {
            _cases.Add((value => value != null && value.GetType() == typeof(T), value => func((T)value)));
            return this;
        }

        /// <summary>
        /// Matches values of type <typeparamref name="T"/> or of a type derived from it;
        /// with <paramref name="matchNull"/> a null value matches too (the function gets the default of T).
        /// </summary>
        public TypeSwitchReturn<TResult> CaseIs<T>(Func<T, TResult> func, bool matchNull = false)
        {
            _cases.Add((value => value is T || (matchNull && value == null), value => func(value is T typed ? typed : default)));
            return this;
        }

        public TypeSwitchReturn<TResult> Default(Func<object, TResult> func)
        {
            _default = func;
            return this;
        }

        public TResult Evaluate(object value)
        {
            foreach (var typeCase in _cases)
            {
                if (typeCase.Matches(value))
                {
                    return typeCase.Func(value);
                }
            }

            return _default != null ? _default(value) : default;
        }
    }
}
