/*
 * Contract for turning a source of type T into a name, with its own Name and Guid.
 */
using System;

namespace ZenveFen.CncUtils.Model.FileNamimg.Providers
{
  public interface INameProvider<T>
  {
    string Name { get; set; }
    
    string Guid { get; set; }
    
    string Provide(T source);
  }
}
