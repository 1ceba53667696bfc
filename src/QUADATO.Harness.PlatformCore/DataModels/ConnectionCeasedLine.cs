/*
 * Adds source and target full names to a ceased line and persists them under their own keys. The
 * constructor does not set these names, so callers assign them through the properties. Everything
 * else behaves as in CeasedLine.
 */
using QUADATO.Harness.Common.Extensions;
using QUADATO.Harness.Common.Persistence;
using QUADATO.Harness.PlatformCore.Enums;
using QUADATO.Harness.PlatformCore.P8Objects;

namespace QUADATO.Harness.PlatformCore.DataModels
{
  [SerializedClass("ConnectionCeasedLine")]
  public class ConnectionCeasedLine : CeasedLine
  {
    [Serialized("srcfullname")] protected string _sourceFullName;
    [Serialized("trgfullname")] protected string _targetFullName;

    /// <summary>
    /// Stays null until set after construction. The value is serialized as srcfullname.
    /// </summary>
    public string SourceFullName
    {
      get { return _sourceFullName; }
      set { _sourceFullName = value; }
    }

    public string TargetFullName
    {
      get { return _targetFullName; }
      set { _targetFullName = value; }
    }
    public ConnectionCeasedLine()
    {
    }

    public ConnectionCeasedLine(BaseLine parentLine, string name, string variant, string harnessGuid, ImportType importType) : base(parentLine, name, variant, harnessGuid, importType)
    {
      _variant = variant;
      _name = name;
      _harnessGuid = harnessGuid;
      _importType = importType;
    }
  }
}
