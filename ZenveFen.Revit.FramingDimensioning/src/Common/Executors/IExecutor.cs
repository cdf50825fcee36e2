/*
 * Runs an action with the UIApplication and can report a boolean result to a callback.
 */
using System;
using Autodesk.Revit.UI;


namespace ZenveFen.Revit.FramingDimensioning.Common.Executors
{
  public interface IExecutor
  {
    void Execute(Action<UIApplication> action);
    void Execute(Action<UIApplication> action, Action<bool> callback);
  }
}
