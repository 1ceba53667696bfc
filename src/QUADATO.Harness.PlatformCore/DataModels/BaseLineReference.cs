/*
 * Stores persisted references to lines by id and defines the ceased line, which stands in for a
 * line that no longer exists. A ceased line keeps its name, variant, harness guid and import type.
 * It has no data object and matches another ceased line only through that guid.
 */
using System.Collections.Generic;
using QUADATO.Harness.Common.Extensions;
using QUADATO.Harness.Common.Persistence;
using QUADATO.Harness.PlatformCore.P8Objects;

namespace QUADATO.Harness.PlatformCore.DataModels
{
  public abstract class BaseLineReference<T> : SerializableReference<T>
    where T: BaseLine
  {
    protected BaseLineReference() : base()
    {
    }

    /// <summary>
    /// A line that is not a T reaches the base constructor as null.
    /// </summary>
    protected BaseLineReference(BaseLine baseLine) : base(baseLine as T)
    {
    }

    /// <summary>
    /// Re-links a loaded reference by looking up its stored ReferenceId in the map. If the id is
    /// null or not found, the reference is left unchanged. A found line of the wrong type is passed
    /// on as null.
    /// </summary>
    public void SetMatchingReference(Dictionary<string, BaseLine> references, bool updateId = false)
    {
      if (ReferenceId != null)
      {
        if (references.TryGetValue(ReferenceId, out var line))
        {
          SetReference(line as T, updateId);
        }
      }
    }
  }
  
  [SerializedClass("CeasedLine")]
  public class CeasedLine : BaseLine
  {
    [Serialized("harnessGuid")] protected string _harnessGuid;
    [Serialized("name")] protected string _name;
    [Serialized("variant")] protected string _variant;
    [Serialized("impType")] protected Enums.ImportType _importType;
    public string HarnessGuid => _harnessGuid;
    
    public override Enums.ImportType ImportType => _importType;

    public CeasedLine()
    {
    }

    public CeasedLine(BaseLine parentLine, string name, string variant, string harnessGuid, Enums.ImportType importType) : base(parentLine)
    {
      _name = name;
      _variant = variant;
      _harnessGuid = harnessGuid;
      _importType = importType;
    }
    
    public override string GetName()
    {
      return _name;
    }

    public override string GetPartVariant()
    {
      return _variant;
    }

    public override P8Datum GetDataObject() => null;

    /// <summary>
    /// A ceased line is already its own ceased form, so the arguments are ignored.
    /// </summary>
    public override CeasedLine GetCeasedLine(string harnessGuid, BaseLine parentLine) => this;

    public override bool Match(BaseLine other) => Match(other as CeasedLine);
    /// <summary>
    /// Two lines with blank or null guids never match, even each other, so lines without a guid
    /// cannot be paired by this check.
    /// </summary>
    public bool Match(CeasedLine other) =>
      other != null && !HarnessGuid.IsNullOrWhiteSpace() && HarnessGuid == other.HarnessGuid;
  }
  
  [SerializedClass("CeasedLineReference")]
  public class CeasedLineReference : BaseLineReference<CeasedLine>
  {
    public CeasedLineReference()
    {
    }

    public CeasedLineReference(CeasedLine line) : base(line)
    {
    }

    /// <summary>
    /// This implicit conversion lets CeasedLineReferenceList.Add take a CeasedLine directly,
    /// wrapping it in a new reference each time.
    /// </summary>
    public static implicit operator CeasedLineReference(CeasedLine line) => new CeasedLineReference(line);
  }
  
  [SerializedClass("CeasedLineReferenceList")]
  public class CeasedLineReferenceList : List<CeasedLineReference>
  {
    public CeasedLineReferenceList()
    {
    }
    
    public CeasedLineReferenceList(int capacity) : base(capacity)
    {
    }
    
    public CeasedLineReferenceList(IEnumerable<CeasedLineReference> lineReferences) : base(lineReferences)
    {
    }

    public void Add(CeasedLine line)
    {
      base.Add(line);
    }
  }
  
}
