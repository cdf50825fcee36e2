/*
 * Settings object that satisfies IConfiguration through Name and keeps the identifier and name of
 * the last used configuration.
 */
using System;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Config;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Application
{
  public class AppSettings : IConfiguration
  {
    public string Name { get; set; }

    public Guid LastUsedConfiguration { get; set; }

    public string LastUsedConfigurationName { get; set; }
  }
}
