namespace Teigha.EditorInput
{
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Teigha.Geometry;

/// <summary>
/// Base of the options for prompting input in editor: the message, its keywords and the default
/// value.
/// </summary>
public unsafe abstract class PromptOptions
{
  string m_message;
  KeywordCollection m_keywords;
  object m_defaultValue;
  bool m_useDefaultValue;
  bool m_readOnly;

  protected internal PromptOptions(string messageAndKeywords, string globalKeywords)
  {
    log(messageAndKeywords, globalKeywords);
    PromptParser parser = new PromptParser();
    parser.Parse(messageAndKeywords, globalKeywords);
    m_message = parser.Prompt;
    m_keywords = parser.Keywords;
  }

  protected internal PromptOptions(string message)
  {
    log(message);
    m_message = message;
  }

  /// <summary>
  /// For a prompt that already runs on the caller's side: the options are read-only.
  /// </summary>
  internal PromptOptions(char* promptString, char* pKeywords, object defVal)
    : this(promptString, pKeywords)
  {
    m_defaultValue = defVal;
  }

  internal PromptOptions(char* promptString, char* pKeywords)
  {
    m_message = new string(promptString);
    log(m_message, new string(pKeywords));
    m_readOnly = true;
  }

  /// <summary>
  /// Writes one trace line: the class's name and the arguments as given.
  /// </summary>
  private protected void log(params object[] args)
  {
    Trace.WriteLine(string.Join(", ", args), GetType().Name);
  }

  private protected void throwIfReadOnly()
  {
    if (m_readOnly)
    {
      throw new InvalidOperationException("The prompt options are read-only");
    }
  }

  private protected object DefaultValueWorker
  {
    set
    {
      throwIfReadOnly();
      m_defaultValue = value;
    }
  }

  /// <summary>
  /// Flag whether the DefaultValue member is returned if no input is detected.
  /// </summary>
  public bool UseDefaultValue
  {
    [return: MarshalAs(UnmanagedType.U1)]
    get
    {
      return m_useDefaultValue;
    }
    [param: MarshalAs(UnmanagedType.U1)]
    set
    {
      throwIfReadOnly();
      m_useDefaultValue = value;
    }
  }
}

/// <summary>
/// The bits of PromptEditorOptions' flags, as its getters read them.
/// </summary>
internal static class PromptEditorOptionsInternal
{
  public const int kGetNone = 1 << 0;
  public const int kGetZero = 1 << 1;
  public const int kGetNegative = 1 << 2;
  public const int kGetLimitedDist = 1 << 3;
  public const int kDashedLine = 1 << 5;
  public const int kGetOnly2d = 1 << 6;
  public const int kGetArbitrary = 1 << 7;
}

/// <summary>
/// Options for prompting input in editor.
/// </summary>
public unsafe abstract class PromptEditorOptions : PromptOptions
{
  /// <summary>
  /// Packed prompt flags. The getters read fixed bits: bit 0 disallows empty input, bit 1 disallows
  /// zero, bit 2 disallows negatives, bit 3 checks limits, bit 5 uses a dashed line, bit 6 limits
  /// to 2D and bit 7 allows arbitrary input. Each PromptEditorOptionsInternal constant used by a
  /// setter must be the same bit its getter shifts out, or a set followed by a get will not
  /// round-trip.
  /// </summary>
  int m_iFlags;
  protected internal PromptEditorOptions(string messageAndKeywords, string globalKeywords)
    : base(messageAndKeywords, globalKeywords)
  {
    log(messageAndKeywords, globalKeywords);
    // Only kGetNone is set. So empty input is rejected, while zero and negative values are accepted
    // and every other option is off.
    m_iFlags = PromptEditorOptionsInternal.kGetNone;
  }

  protected internal PromptEditorOptions(string message)
    : base(message)
  {
    log(message);
    m_iFlags = PromptEditorOptionsInternal.kGetNone;
  }

  internal PromptEditorOptions(char* promptString, int initGetFlags, char* pKeywords, object defVal)
    : base(promptString, pKeywords, defVal)
  {
    log(new string(promptString), initGetFlags, new string(pKeywords), defVal);
    // Raw flags from the caller are stored as given, with no masking. Any bit outside those read
    // here is kept.
    m_iFlags = initGetFlags;
  }
  internal PromptEditorOptions(char* promptString, int initGetFlags, char* pKeywords)
    : base(promptString, pKeywords)
  {
    log(new string(promptString), initGetFlags, new string(pKeywords));
    m_iFlags = initGetFlags;
  }

  /// <summary>
  /// Flag whether an arbitrary input is allowed.
  /// </summary>
  public bool AllowArbitraryInput
  {
    [return: MarshalAs(UnmanagedType.U1)]
    get
    {
      // Bit 7 is a positive flag: a set bit means arbitrary input is allowed.
      return (m_iFlags >> 7 & 0x1) != 0;
    }
    [param: MarshalAs(UnmanagedType.U1)]
    set
    {
      throwIfReadOnly();
      // The bit is cleared first and set again only when requested. Setting false therefore always
      // clears it, whatever its earlier state.
      m_iFlags &= ~PromptEditorOptionsInternal.kGetArbitrary;
      if (value)
      {
        m_iFlags |= PromptEditorOptionsInternal.kGetArbitrary;
      }
    }
  }

  /// <summary>
  /// Flag whether a negative value is allowed.
  /// </summary>
  public bool AllowNegative
  {
    [return: MarshalAs(UnmanagedType.U1)]
    get
    {
      // Bit 2 is inverted: a set bit forbids negatives. With flags 5 (bits 0 and 2 set), this
      // returns false.
      return ((~(m_iFlags >> 2)) & 0x1) != 0;
    }
    [param: MarshalAs(UnmanagedType.U1)]
    set
    {
      throwIfReadOnly();
      m_iFlags &= ~PromptEditorOptionsInternal.kGetNegative;
      // Inverted sense: the bit is set only when negatives are to be refused.
      if (!value)
      {
        m_iFlags |= PromptEditorOptionsInternal.kGetNegative;
      }
    }
  }

  /// <summary>
  /// Flag whether an empty input (with no value) is allowed.
  /// </summary>
  public bool AllowNone
  {
    [return: MarshalAs(UnmanagedType.U1)]
    get
    {
      // Bit 0 is inverted: a set bit forbids empty input. The default flags of 1 make this false.
      return (~m_iFlags & 0x1) != 0;
    }
    [param: MarshalAs(UnmanagedType.U1)]
    set
    {
      throwIfReadOnly();
      m_iFlags &= ~PromptEditorOptionsInternal.kGetNone;
      // Inverted sense: the bit is set only when empty input is refused.
      if (!value)
      {
        m_iFlags |= PromptEditorOptionsInternal.kGetNone;
      }
    }
  }

  /// <summary>
  /// Flag whether a zero value is allowed.
  /// </summary>
  public bool AllowZero
  {
    [return: MarshalAs(UnmanagedType.U1)]
    get
    {
      // Bit 1 is inverted: a set bit forbids zero. Flags 3 make both AllowZero and AllowNone
      // false.
      return ((~(m_iFlags >> 1)) & 0x1) != 0;
    }
    [param: MarshalAs(UnmanagedType.U1)]
    set
    {
      throwIfReadOnly();
      m_iFlags &= ~PromptEditorOptionsInternal.kGetZero;
      // Inverted sense: the bit is set only when zero is refused.
      if (!value)
      {
        m_iFlags |= PromptEditorOptionsInternal.kGetZero;
      }
    }
  }

  public bool LimitsChecked
  {
    [return: MarshalAs(UnmanagedType.U1)]
    get
    {
      // Bit 3 is a positive flag, set through kGetLimitedDist.
      return (m_iFlags >> 3 & 0x1) != 0;
    }
    [param: MarshalAs(UnmanagedType.U1)]
    set
    {
      throwIfReadOnly();
      m_iFlags &= ~PromptEditorOptionsInternal.kGetLimitedDist;
      if (value)
      {
        m_iFlags |= PromptEditorOptionsInternal.kGetLimitedDist;
      }
    }
  }

  public bool Only2d
  {
    [return: MarshalAs(UnmanagedType.U1)]
    get
    {
      // Bit 6 is a positive flag.
      return (m_iFlags >> 6 & 0x1) != 0;
    }
    [param: MarshalAs(UnmanagedType.U1)]
    set
    {
      throwIfReadOnly();
      m_iFlags &= ~PromptEditorOptionsInternal.kGetOnly2d;
      if (value)
      {
        m_iFlags |= PromptEditorOptionsInternal.kGetOnly2d;
      }
    }
  }

  /// <summary>
  /// Flag whether dash-line was be used for preview.
  /// </summary>
  public bool UseDashedLine
  {
    [return: MarshalAs(UnmanagedType.U1)]
    get
    {
      // Bit 5 is a positive flag.
      return (m_iFlags >> 5 & 0x1) != 0;
    }
    [param: MarshalAs(UnmanagedType.U1)]
    set
    {
      throwIfReadOnly();
      m_iFlags &= ~PromptEditorOptionsInternal.kDashedLine;
      if (value)
      {
        m_iFlags |= PromptEditorOptionsInternal.kDashedLine;
      }
    }
  }

  /// <summary>
  /// Gets/Sets the InitGetFlags acceptance criteria.
  /// </summary>
  public int InitGetFlags
  {
    // This replaces the whole flag word in one step, so every Allow and other flag above changes
    // at once. For example, 0 allows empty, zero and negative input and turns every positive flag
    // off.
    set
    {
      log(value);
      // The read-only check runs after logging and before the write, so a refused call still
      // leaves a log entry but no change.
      throwIfReadOnly();
      m_iFlags = value;
    }
  }
}

/// <summary>
/// Base class for mumerical options for prompting input in editor.
/// </summary>
public unsafe class PromptNumericalOptions : PromptEditorOptions
{
  private protected PromptNumericalOptions(char* promptString, int initGetFlags, char* pKeywords, object defVal)
    : base(promptString, initGetFlags, pKeywords, defVal)
  {
    log(new string(promptString), initGetFlags, new string(pKeywords), defVal);
  }
  private protected PromptNumericalOptions(char* promptString, int initGetFlags, char* pKeywords)
    : base(promptString, initGetFlags, pKeywords)
  {
    log(new string(promptString), initGetFlags, new string(pKeywords));
  }

  private protected PromptNumericalOptions(string messageAndKeywords, string globalKeywords)
    : base(messageAndKeywords, globalKeywords)
  {
    log(messageAndKeywords, globalKeywords);
  }

  private protected PromptNumericalOptions(string message)
    : base(message)
  {
    log(message);
  }

  /// <summary>
  /// Flag whether an arbitrary input is allowed.
  /// </summary>
  public new bool AllowArbitraryInput
  {
    [return: MarshalAs(UnmanagedType.U1)]
    get
    {
      return base.AllowArbitraryInput;
    }
    [param: MarshalAs(UnmanagedType.U1)]
    set
    {
      base.AllowArbitraryInput = value;
    }
  }
  /// <summary>
  /// Flag whether a negative value is allowed.
  /// </summary>
  public new bool AllowNegative
  {
    [return: MarshalAs(UnmanagedType.U1)]
    get
    {
      return base.AllowNegative;
    }
    [param: MarshalAs(UnmanagedType.U1)]
    set
    {
      base.AllowNegative = value;
    }
  }
  /// <summary>
  /// Flag whether an empty input (with no value) is allowed.
  /// </summary>
  public new bool AllowNone
  {
    [return: MarshalAs(UnmanagedType.U1)]
    get
    {
      return base.AllowNone;
    }
    [param: MarshalAs(UnmanagedType.U1)]
    set
    {
      base.AllowNone = value;
    }
  }
  /// <summary>
  /// Flag whether zero value is allowed.
  /// </summary>
  public new bool AllowZero
  {
    [return: MarshalAs(UnmanagedType.U1)]
    get
    {
      return base.AllowZero;
    }
    [param: MarshalAs(UnmanagedType.U1)]
    set
    {
      base.AllowZero = value;
    }
  }

  /// <summary>
  /// Flag whether the DefaultValue member is returned if no input is detected.
  /// </summary>
  public new bool UseDefaultValue
  {
    [return: MarshalAs(UnmanagedType.U1)]
    get
    {
      return base.UseDefaultValue;
    }
    [param: MarshalAs(UnmanagedType.U1)]
    set
    {
      base.UseDefaultValue = value;
    }
  }
}
/// <summary>
/// Numerical double options for prompting input in editor.
/// </summary>
public sealed unsafe class PromptDoubleOptions : PromptNumericalOptions
{
  /// <summary>
  /// Derived constructors log their arguments again after the base constructors have logged them.
  /// </summary>
  public PromptDoubleOptions(string messageAndKeywords, string globalKeywords) :
    base(messageAndKeywords, globalKeywords)
  {
    log(messageAndKeywords, globalKeywords);
  }

  public PromptDoubleOptions(string message)
    : base(message)
  {
    log(message);
  }

  /// <summary>
  /// Gets/Sets the default value.
  /// </summary>
  public double DefaultValue
  {
    set
    {
      log(value);
      // Unlike the distance variant, this setter calls no read-only check of its own here.
      DefaultValueWorker = value;
    }
  }

}

/// <summary>
/// Numerical double options for prompting input in editor.
/// </summary>
public sealed class PromptDistanceOptions : PromptNumericalOptions
{
  /// <summary>
  /// Held only on this object and set through BasePoint and UseBasePoint, which have no getters.
  /// </summary>
  Point3d m_basePoint;
  bool m_useBasePoint;

  public PromptDistanceOptions(string messageAndKeywords, string globalKeywords) :
    base(messageAndKeywords, globalKeywords)
  {
    log(messageAndKeywords, globalKeywords);
  }

  public PromptDistanceOptions(string message) :
    base(message)
  {
    log(message);
  }

  public Point3d BasePoint
  {
    set
    {
      log(value);
      throwIfReadOnly();
      m_basePoint = value;
    }
  }

  /// <summary>
  /// Gets/Sets the default value.
  /// </summary>
  public double DefaultValue
  {
    set
    {
      log(value);
      throwIfReadOnly();
      // The read-only check comes before the stored default changes.
      DefaultValueWorker = value;
    }
  }

  /// <summary>
  /// Flag wether base point is to be used or not.
  /// </summary>
  public bool UseBasePoint
  {
    [param: MarshalAs(UnmanagedType.U1)]
    set
    {
      log(value);
      throwIfReadOnly();
      m_useBasePoint = value;
    }
  }

  public new bool Only2d
  {
    [return: MarshalAs(UnmanagedType.U1)]
    get
    {
      return base.Only2d;
    }
    [param: MarshalAs(UnmanagedType.U1)]
    set
    {
      base.Only2d = value;
    }
  }

  /// <summary>
  /// Flag whether dash-line was be used for preview.
  /// </summary>
  public new bool UseDashedLine
  {
    [return: MarshalAs(UnmanagedType.U1)]
    get
    {
      return base.UseDashedLine;
    }
    [param: MarshalAs(UnmanagedType.U1)]
    set
    {
      base.UseDashedLine = value;
    }
  }
}

/// <summary>
/// Base class for corner (point) options for prompting input in editor.
/// </summary>
public class PromptCornerOptions : PromptEditorOptions
{
  /// <summary>
  /// The point passed to the constructor is kept until BasePoint replaces it.
  /// </summary>
  Point3d m_basePoint;
  public PromptCornerOptions(string messageAndKeywords, string globalKeywords, Point3d basePoint) :
    base(messageAndKeywords, globalKeywords)
  {
    log(messageAndKeywords, globalKeywords, basePoint);
    m_basePoint = basePoint;
  }

  public PromptCornerOptions(string message, Point3d basePoint) :
    base(message)
  {
    log(message, basePoint);
    m_basePoint = basePoint;
  }

  /// <summary>
  /// Flag whether an arbitrary input is allowed.
  /// </summary>
  public new bool AllowArbitraryInput
  {
    [return: MarshalAs(UnmanagedType.U1)]
    get
    {
      return base.AllowArbitraryInput;
    }
    [param: MarshalAs(UnmanagedType.U1)]
    set
    {
      base.AllowArbitraryInput = value;
    }
  }
  /// <summary>
  /// Flag whether an empty input (with no value) is allowed.
  /// </summary>
  public new bool AllowNone
  {
    [return: MarshalAs(UnmanagedType.U1)]
    get
    {
      return base.AllowNone;
    }
    [param: MarshalAs(UnmanagedType.U1)]
    set
    {
      base.AllowNone = value;
    }
  }

  /// <summary>
  /// Write-only: the base point can be replaced but not read back through this type.
  /// </summary>
  public Point3d BasePoint
  {
    set
    {
      log(value);
      throwIfReadOnly();
      m_basePoint = value;
    }
  }

  public new bool LimitsChecked
  {
    [return: MarshalAs(UnmanagedType.U1)]
    get
    {
      return base.LimitsChecked;
    }
    [param: MarshalAs(UnmanagedType.U1)]
    set
    {
      base.LimitsChecked = value;
    }
  }

  /// <summary>
  /// Flag whether dash-line was be used for preview.
  /// </summary>
  public new bool UseDashedLine
  {
    [return: MarshalAs(UnmanagedType.U1)]
    get
    {
      return base.UseDashedLine;
    }
    [param: MarshalAs(UnmanagedType.U1)]
    set
    {
      base.UseDashedLine = value;
    }
  }
}

/// <summary>
/// Point options for prompting input in editor.
/// </summary>
public class PromptPointOptions : PromptCornerOptions
{
  public PromptPointOptions(string messageAndKeywords, string globalKeywords) :
    base(messageAndKeywords, globalKeywords, new Point3d(0, 0, 0))
  {
    log(messageAndKeywords, globalKeywords);
  }

  public PromptPointOptions(string message) :
    base(message, new Point3d(0, 0, 0))
  {
    log(message);
  }

  /// <summary>
  /// Write-only. This field is separate from PromptDistanceOptions' flag of the same name.
  /// </summary>
  public bool UseBasePoint
  {
    [param: MarshalAs(UnmanagedType.U1)]
    set
    {
      log(value);
      throwIfReadOnly();
      m_useBasePoint = value;
    }
  }

  // no get method, private
  bool m_useBasePoint;
}

/// <summary>
/// Selection input options for prompting input in editor.
/// </summary>
public sealed partial class PromptSelectionOptions
{
  bool m_allowDuplicates;
  bool m_allowSubSelections;
  bool m_everythingInAperture;
  bool m_forceSubSelections;
  KeywordCollection m_keywords;
  string m_msgAdding;
  string m_msgRemoval;
  bool m_prepareOptionalDetails;
  bool m_rejectObjectInNonCurrentSpace;
  bool m_rejectObjectsOnLockedLayers;
  bool m_rejectPaperspaceViewport;
  bool m_singleOnly;
  bool m_singlePickInSpace;

  SelectionTextInputEventHandler m_keywordInputEvent;
  SelectionTextInputEventHandler m_unknownInputEvent;

  /// <summary>
  /// Starts with an empty keyword collection, so Keywords is never null unless SetKeywords assigns
  /// a null result. All flags start false and both messages start null.
  /// </summary>
  public PromptSelectionOptions()
  {
    log();
    m_keywords = new KeywordCollection();
  }

  /// <summary>
  /// Parses the keyword text with the same parser used for prompts. Any prompt text found in it is
  /// rejected, because these options carry keywords only.
  /// </summary>
  public void SetKeywords(string keywords, string globalKeywords)
  {
    log(keywords, globalKeywords);
    PromptParser parser = new PromptParser();
    parser.Parse(keywords, globalKeywords);

    if (parser.Prompt.Length > 0)
    {
      // Throwing before the assignment leaves the previous keyword collection in place.
      throw new ArgumentException("Cannot set a prompt in PromptSelectionOptions");
    }
    // The parsed collection replaces the old one; it is not merged with it. Any reference taken
    // earlier from Keywords still points to the old collection.
    m_keywords = parser.Keywords;
  }

  public bool AllowDuplicates
  {
    [return: MarshalAs(UnmanagedType.U1)]
    get
    {
      return m_allowDuplicates;
    }
    [param: MarshalAs(UnmanagedType.U1)]
    set
    {
      this.m_allowDuplicates = value;
    }
  }

  /// <summary>
  /// Flag whether sub entities allow.
  /// </summary>
  public bool AllowSubSelections
  {
    [return: MarshalAs(UnmanagedType.U1)]
    get
    {
      return m_allowSubSelections;
    }
    [param: MarshalAs(UnmanagedType.U1)]
    set
    {
      this.m_allowSubSelections = value;
    }
  }

  public bool ForceSubSelections
  {
    [return: MarshalAs(UnmanagedType.U1)]
    get
    {
      return m_forceSubSelections;
    }
    [param: MarshalAs(UnmanagedType.U1)]
    set
    {
      this.m_forceSubSelections = value;
    }
  }

  /// <summary>
  /// Keyword collection for input.
  /// </summary>
  public KeywordCollection Keywords
  {
    get
    {
      // Returns the stored collection itself, not a copy, so changes made through it alter these
      // options.
      return m_keywords;
    }
  }

  public event SelectionTextInputEventHandler KeywordInput
  {
    add
    {
      log(value);
      // Handlers are combined into a multicast delegate. Adding the same handler twice makes it
      // run twice, and each removal takes off one instance.
      this.m_keywordInputEvent += value;
    }
    remove
    {
      log(value);
      this.m_keywordInputEvent -= value;
    }
  }

  /// <summary>
  /// Both messages start null, and no value is checked when set.
  /// </summary>
  public string MessageForAdding
  {
    get
    {
      return m_msgAdding;
    }
    set
    {
      m_msgAdding = value;
    }
  }

  public string MessageForRemoval
  {
    get
    {
      return m_msgRemoval;
    }
    set
    {
      m_msgRemoval = value;
    }
  }

  public bool PrepareOptionalDetails
  {
    [return: MarshalAs(UnmanagedType.U1)]
    get
    {
      return m_prepareOptionalDetails;
    }
    [param: MarshalAs(UnmanagedType.U1)]
    set
    {
      m_prepareOptionalDetails = value;
    }
  }

  public bool RejectObjectsFromNonCurrentSpace
  {
    [return: MarshalAs(UnmanagedType.U1)]
    get
    {
      return m_rejectObjectInNonCurrentSpace;
    }
    [param: MarshalAs(UnmanagedType.U1)]
    set
    {
      this.m_rejectObjectInNonCurrentSpace = value;
    }
  }

  public bool RejectObjectsOnLockedLayers
  {
    [return: MarshalAs(UnmanagedType.U1)]
    get
    {
      return m_rejectObjectsOnLockedLayers;
    }
    [param: MarshalAs(UnmanagedType.U1)]
    set
    {
      m_rejectObjectsOnLockedLayers = value;
    }
  }

  public bool RejectPaperspaceViewport
  {
    [return: MarshalAs(UnmanagedType.U1)]
    get
    {
      return m_rejectPaperspaceViewport;
    }
    [param: MarshalAs(UnmanagedType.U1)]
    set
    {
      m_rejectPaperspaceViewport = value;
    }
  }

  public bool SelectEverythingInAperture
  {
    [return: MarshalAs(UnmanagedType.U1)]
    get
    {
      return m_everythingInAperture;
    }
    [param: MarshalAs(UnmanagedType.U1)]
    set
    {
      this.m_everythingInAperture = value;
    }
  }

  public bool SingleOnly
  {
    [return: MarshalAs(UnmanagedType.U1)]
    get
    {
      return m_singleOnly;
    }
    [param: MarshalAs(UnmanagedType.U1)]
    set
    {
      this.m_singleOnly = value;
    }
  }

  public bool SinglePickInSpace
  {
    [return: MarshalAs(UnmanagedType.U1)]
    get
    {
      return m_singlePickInSpace;
    }
    [param: MarshalAs(UnmanagedType.U1)]
    set
    {
      m_singlePickInSpace = value;
    }
  }

  public event SelectionTextInputEventHandler UnknownInput
  {
    add
    {
      log(value);
      // Same multicast rules as KeywordInput. Removing a handler that was never added leaves the
      // list unchanged.
      this.m_unknownInputEvent += value;
    }
    remove
    {
      log(value);
      this.m_unknownInputEvent -= value;
    }
  }
}
}
