using System;
using System.Reflection;

namespace QUADATO.Harness.Common.Persistence
{
    public static class RemovedFieldsExtensions
    {
        /// <summary>
        /// Registers a field that older versions of <paramref name="target"/> persisted under <paramref name="fieldName"/>.
        /// When such a field is read, its value (of <paramref name="fieldType"/>) goes to <paramref name="handler"/>,
        /// and, when <paramref name="newFieldName"/> is given (the field was renamed), to the member of
        /// <paramref name="target"/> persisted under that name.
        /// </summary>
        public static void AddRemovedField(this IWithRemovedFields target, string fieldName, Type fieldType,
            Action<object> handler = null, string newFieldName = null)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            if (!(target.RemovedFieldHandler is RemovedFieldHandler removedFieldHandler))
            {
                throw new InvalidOperationException(
                    $"{target.GetType()} must create its {nameof(RemovedFieldHandler)} before it registers removed fields.");
            }

            if (newFieldName != null)
            {
                Action<object> assignRenamed = CreateAssignment(target, newFieldName);
                handler = handler == null ? assignRenamed : handler + assignRenamed;
            }

            removedFieldHandler.Add(fieldName, fieldType, handler);
        }

        private static Action<object> CreateAssignment(object target, string serializedName)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                foreach (MemberInfo member in type.GetMembers(flags))
                {
                    if (member.GetCustomAttribute<SerializedAttribute>()?.Name != serializedName)
                    {
                        continue;
                    }

                    switch (member)
                    {
                        case FieldInfo field:
                            return value => field.SetValue(target, value);
                        case PropertyInfo property:
                            return value => property.SetValue(target, value);
                    }
                }
            }

            throw new ArgumentException($"{target.GetType()} has no member persisted as '{serializedName}'.", nameof(serializedName));
        }
    }
}
