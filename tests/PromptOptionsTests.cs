/*
 * Tests the seven flags shared through PromptEditorOptions by reading all of them back after each
 * change. It covers the defaults of new options, that each setter changes only its own flag, that
 * InitGetFlags replaces all seven at once, and that default values and base points reach the
 * trace.
 */
using System;
using System.Diagnostics;
using System.IO;
using Teigha.EditorInput;
using Teigha.Geometry;
using Xunit;

public class PromptOptionsTests
{
  // The seven flags in the order of their bits: none, zero, negative, limits, dashed, 2d, arbitrary.
  static bool[] Flags(PromptEditorOptions o) => new[]
  {
    o.AllowNone, o.AllowZero, o.AllowNegative, o.LimitsChecked, o.UseDashedLine, o.Only2d, o.AllowArbitraryInput
  };

  /// <summary>
  /// Listed in the same order as Flags, so Setters[i] writes the flag that Flags returns at index
  /// i.
  /// </summary>
  static readonly Action<PromptEditorOptions, bool>[] Setters =
  {
    (o, v) => o.AllowNone = v, (o, v) => o.AllowZero = v, (o, v) => o.AllowNegative = v,
    (o, v) => o.LimitsChecked = v, (o, v) => o.UseDashedLine = v, (o, v) => o.Only2d = v,
    (o, v) => o.AllowArbitraryInput = v
  };

  [Fact]
  public void EachOptionsClassSetsAndReadsBackItsFlags()
  {
    var scale = new PromptDoubleOptions("Enter scale [Full/Half]", "Full Half");
    scale.AllowNone = true;
    scale.AllowZero = false;
    scale.AllowNegative = false;
    scale.AllowArbitraryInput = true;
    Assert.True(scale.AllowNone && !scale.AllowZero && !scale.AllowNegative && scale.AllowArbitraryInput);

    var distance = new PromptDistanceOptions("Offset distance");
    distance.Only2d = true;
    distance.UseDashedLine = true;
    Assert.True(distance.Only2d && distance.UseDashedLine && distance.AllowZero);

    var corner = new PromptCornerOptions("Other corner", new Point3d(1, 2, 3));
    corner.AllowNone = true;
    corner.LimitsChecked = true;
    corner.UseDashedLine = true;
    corner.AllowArbitraryInput = true;
    Assert.True(corner.AllowNone && corner.LimitsChecked && corner.UseDashedLine && corner.AllowArbitraryInput);

    var point = new PromptPointOptions("Next point [Undo]", "Undo");
    point.LimitsChecked = true;
    // The defaults leave only AllowZero and AllowNegative true, and setting LimitsChecked turns
    // the fourth entry on as well.
    Assert.Equal(new[] { false, true, true, true, false, false, false }, Flags(point));
  }

  [Fact]
  public void NewOptionsRefuseOnlyEmptyInput()
  {
    foreach (PromptEditorOptions o in new PromptEditorOptions[]
      {
        new PromptDoubleOptions("Scale"), new PromptDistanceOptions("Distance", ""),
        new PromptCornerOptions("Corner", new Point3d(0, 0, 0)), new PromptPointOptions("Point")
      })
    {
      Assert.Equal(new[] { false, true, true, false, false, false, false }, Flags(o));
    }
  }

  [Fact]
  public void EachFlagSetsItsOwnBitAndLeavesTheOthers()
  {
    var o = new PromptDistanceOptions("Distance");
    // By the expectations in InitGetFlagsReplacesEveryFlag, a set bit turns the first three flags
    // off and the last four on. So 1 gives the defaults, and 0xFF gives AllowZero and
    // AllowNegative off with the last four on.
    foreach (int start in new[] { 1, 0xFF })
    {
      o.InitGetFlags = start;
      bool[] before = Flags(o);
      for (int i = 0; i < Setters.Length; i++)
      {
        // Cloning keeps before intact. The flag is flipped and checked, then set back, so the next
        // index starts from the same state.
        bool[] expected = (bool[])before.Clone();
        expected[i] = !before[i];
        Setters[i](o, expected[i]);
        Assert.Equal(expected, Flags(o));
        Setters[i](o, before[i]);
        Assert.Equal(before, Flags(o));
      }
    }
  }

  [Fact]
  public void InitGetFlagsReplacesEveryFlag()
  {
    var o = new PromptDoubleOptions("Scale");
    // A cleared bit lets the first three flags allow their input, so 0 reads as true, true, true,
    // then four false.
    o.InitGetFlags = 0;
    Assert.Equal(new[] { true, true, true, false, false, false, false }, Flags(o));
    o.InitGetFlags = 0xFF;
    Assert.Equal(new[] { false, false, false, true, true, true, true }, Flags(o));
  }

  [Fact]
  public void DefaultValuesAndBasePointsAreKeptAndLogged()
  {
    var lines = new StringWriter();
    // Trace.WriteLine with a category writes "category: message", and the expected strings use the
    // class name as category. The listener is removed in finally so later tests do not write into
    // this writer.
    var listener = new TextWriterTraceListener(lines);
    Trace.Listeners.Add(listener);
    try
    {
      var scale = new PromptDoubleOptions("Scale");
      scale.DefaultValue = 3;
      scale.UseDefaultValue = true;
      var distance = new PromptDistanceOptions("Distance");
      distance.DefaultValue = 7;
      distance.BasePoint = new Point3d(4, 5, 6);
      distance.UseBasePoint = true;
      var point = new PromptPointOptions("Point");
      point.BasePoint = new Point3d(1, 2, 3);
      point.UseBasePoint = true;

      Assert.True(scale.UseDefaultValue);
      // Only DefaultValue was set here, so UseDefaultValue is expected to stay false.
      Assert.False(distance.UseDefaultValue);
      // Flushes buffered trace text into the StringWriter before it is read.
      listener.Flush();
      string log = lines.ToString();
      Assert.Contains("PromptDoubleOptions: 3", log);
      Assert.Contains("PromptDistanceOptions: 7", log);
      Assert.Contains("PromptDistanceOptions: (4, 5, 6)", log);
      Assert.Contains("PromptPointOptions: (1, 2, 3)", log);
    }
    finally
    {
      Trace.Listeners.Remove(listener);
    }
  }
}
