namespace Teigha.EditorInput
{
using System;
using System.Diagnostics;

/// <summary>
/// Handles text typed at a selection prompt; the editor that runs the prompt raises it.
/// </summary>
public delegate void SelectionTextInputEventHandler(object sender, EventArgs e);

public sealed partial class PromptSelectionOptions
{
  /// <summary>
  /// Writes one trace line: the class's name and the arguments as given.
  /// </summary>
  void log(params object[] args)
  {
    Trace.WriteLine(string.Join(", ", args), GetType().Name);
  }
}
}
