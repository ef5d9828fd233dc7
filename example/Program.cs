/*
 * Sets up options for a distance, a point and a selection prompt, then prints flags read back from
 * each, including flags never set, so their defaults show. The selection's keywords are listed as
 * global and local names. A second SetKeywords call with text before the bracket is expected to be
 * refused with an ArgumentException, which is caught and printed.
 */
using System;
using System.Diagnostics;
using Teigha.EditorInput;
using Teigha.Geometry;

// Each option call writes a trace line; show them on the console.
Trace.Listeners.Add(new ConsoleTraceListener());

var distance = new PromptDistanceOptions("Specify offset distance [Through/Erase]", "Through Erase");
distance.AllowZero = false;
distance.AllowNegative = false;
distance.DefaultValue = 10;
distance.UseDefaultValue = true;
distance.BasePoint = new Point3d(1, 2, 0);
distance.UseBasePoint = true;
Console.WriteLine($"Distance: AllowNone={distance.AllowNone} AllowZero={distance.AllowZero} "
  + $"AllowNegative={distance.AllowNegative} UseDefaultValue={distance.UseDefaultValue}");

var point = new PromptPointOptions("Specify next point");
point.AllowNone = true;
point.UseDashedLine = true;
point.BasePoint = new Point3d(5, 5, 0);
point.UseBasePoint = true;
Console.WriteLine($"Point: AllowNone={point.AllowNone} UseDashedLine={point.UseDashedLine} "
  + $"LimitsChecked={point.LimitsChecked}");

var selection = new PromptSelectionOptions();
// Global names pair with the bracketed local names by position, here Add/Add and Remove/Remove.
selection.SetKeywords("[Add/Remove]", "Add Remove");
selection.SingleOnly = true;
foreach (Keyword keyword in selection.Keywords)
{
  Console.WriteLine($"Keyword: global {keyword.GlobalName}, local {keyword.LocalName}");
}
try
{
  selection.SetKeywords("Select objects [Add/Remove]", "Add Remove");
}
catch (ArgumentException e)
{
  Console.WriteLine($"Refused: {e.Message}");
}
