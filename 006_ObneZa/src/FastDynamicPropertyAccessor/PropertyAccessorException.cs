/*
 * Exception subclass whose only addition is a constructor passing a message to Exception.
 */
using System;

namespace FastDynamicPropertyAccessor
{
    public class PropertyAccessorException : Exception
    {
        public PropertyAccessorException(string message)
            : base(message)
        {
        }
    }
}
