using System;
using System.Collections.Generic;

namespace QUADATO.Harness.Common.Utils
{
    /// <summary>
    /// Runs the action of the first case (in the order added) that matches the runtime type of the evaluated value.
    /// </summary>
    public class TypeSwitch
    {
        private readonly List<(Func<object, bool> Matches, Action<object> Action)> _cases =
            new List<(Func<object, bool> Matches, Action<object> Action)>();

        /// <summary>Matches values whose runtime type is exactly <typeparamref name="T"/>.</summary>
        public TypeSwitch Case<T>(Action<T> action)
        {
            _cases.Add((value => value != null && value.GetType() == typeof(T), value => action((T)value)));
            return this;
        }

        /// <summary>
        /// Matches values of type <typeparamref name="T"/> or of a type derived from it;
        /// with <paramref name="matchNull"/> a null value matches too (the action gets the default of T).
        /// </summary>
        public TypeSwitch CaseIs<T>(Action<T> action, bool matchNull = false)
        {
            _cases.Add((value => value is T || (matchNull && value == null), value => action(value is T typed ? typed : default)));
            return this;
        }

        public void Evaluate(object value)
        {
            foreach (var typeCase in _cases)
            {
                if (typeCase.Matches(value))
                {
                    typeCase.Action(value);
                    return;
                }
            }
        }
    }
}
