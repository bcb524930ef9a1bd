// Stand-in for the runtime of the code protector that hid these method bodies behind numeric ids.
// The bodies are hidden code: nothing is decoded and nothing readable comes back; every call throws, naming its id.
using System;
using System.Reflection;

public static class CallDispatcher
{
    public static object Invoke(int id, MethodBase method, object instance, object[] args)
    {
        throw new NotSupportedException("Hidden code: body " + id + " is not available.");
    }
}
