/*
 * Extension methods that find members by name through runtime reflection. Every exception is
 * caught, so a missing member or a failing call gives null or does nothing instead of throwing.
 */
using System;
using System.Linq;
using System.Reflection;

namespace Syncfusion.ListView.XForms.WPF
{
    static class ReflectionHelper
    {
        internal static object InvokeMethod(this object instance, string methodName, object[] arguments = null)
        {
            try
            {
                // Takes the first method with a matching name whatever its parameters, so with
                // overloads the one chosen depends on reflection order.
                var methodInfo = instance.GetType().GetRuntimeMethods().FirstOrDefault(method =>
                {
                    return method.Name == methodName;
                });
                // When no method matches, the null methodInfo throws inside the try and null is
                // returned, the same result as a method that returns null.
                return methodInfo.Invoke(instance, arguments);
            }
            catch (Exception)
            {
                return null;
            }
        }

        internal static PropertyInfo GetProperty(this object instance, string propertyName)
        {
            try
            {
                return instance.GetType().GetRuntimeProperties().FirstOrDefault(p => p.Name == propertyName);
            }
            catch (Exception)
            {
                return null;
            }
        }

        internal static object GetPropertyValue(this object instance, string propertyName)
        {
            try
            {
                // A missing property gives null through the null-conditional call.
                return instance.GetProperty(propertyName)?.GetValue(instance);
            }
            catch (Exception)
            {
                return null;
            }
        }

        internal static void SetPropertyValue(this object instance, string propertyName, object value)
        {
            try
            {
                // A missing property or a failed set is ignored silently.
                instance.GetProperty(propertyName)?.SetValue(instance, value);
            }
            catch (Exception)
            {

            }
        }
    } 
}
