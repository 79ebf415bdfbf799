using System;
using System.Linq.Expressions;
using System.Reflection;

namespace FastDynamicPropertyAccessor
{
    /// <summary>
    /// Reads and writes a property of objects of one type through compiled delegates instead of reflection calls.
    /// </summary>
    public class PropertyAccessor
    {
        private readonly Type mTargetType;
        private readonly string mProperty;
        private readonly Func<object, object> mGetter;
        private readonly Action<object, object> mSetter;

        /// <summary>
        /// Creates the accessor of the property with the given name of the target type.
        /// </summary>
        public PropertyAccessor(Type targetType, string property)
        {
            mTargetType = targetType;
            mProperty = property;

            PropertyInfo propertyInfo = targetType.GetProperty(property, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (propertyInfo == null)
                throw new PropertyAccessorException(string.Format("Property \"{0}\" does not exist for type {1}.", property, targetType));

            ParameterExpression target = Expression.Parameter(typeof(object), "target");
            Expression typedTarget = Expression.Convert(target, targetType);

            MethodInfo getMethod = propertyInfo.GetGetMethod(true);
            if (getMethod != null)
            {
                Expression get = Expression.Convert(Expression.Property(typedTarget, propertyInfo), typeof(object));
                mGetter = Expression.Lambda<Func<object, object>>(get, target).Compile();
            }

            MethodInfo setMethod = propertyInfo.GetSetMethod(true);
            if (setMethod != null)
            {
                ParameterExpression value = Expression.Parameter(typeof(object), "value");
                Expression set = Expression.Call(typedTarget, setMethod, Expression.Convert(value, propertyInfo.PropertyType));
                mSetter = Expression.Lambda<Action<object, object>>(set, target, value).Compile();
            }
        }

        /// <summary>
        /// Gets the value of the property of the target object.
        /// </summary>
        public object Get(object target)
        {
            if (mGetter == null)
                throw new PropertyAccessorException(string.Format("Property \"{0}\" of type {1} does not have a get method.", mProperty, mTargetType));
            return mGetter(target);
        }

        /// <summary>
        /// Sets the value of the property of the target object.
        /// </summary>
        public void Set(object target, object value)
        {
            if (mSetter == null)
                throw new PropertyAccessorException(string.Format("Property \"{0}\" of type {1} does not have a set method.", mProperty, mTargetType));
            mSetter(target, value);
        }
    }
}
