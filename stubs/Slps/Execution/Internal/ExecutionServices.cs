// Stand-in for Slps.Engine.Execution.Internal.ExecutionServices (the Slps protection engine): it runs the
// protected body of a method, named by hidden ids, only for a licensed product. The stand-in has no
// licence and no protected bodies, so it runs nothing.
using System;

namespace Slps.Engine.Execution.Internal
{
    public static class ExecutionServices
    {
        public static object ExecuteMethod(object instance, string methodId, string bodyId, object[] arguments, Type[] typeArguments, Type[] methodTypeArguments)
        {
            return null;
        }
    }
}
