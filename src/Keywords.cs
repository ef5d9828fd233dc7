namespace Teigha.EditorInput
{
using System;
using System.Collections.ObjectModel;

/// <summary>
/// A keyword of a prompt: its language-independent name and the name shown to the user.
/// </summary>
public sealed class Keyword
{
  internal Keyword(string globalName, string localName)
  {
    GlobalName = globalName;
    LocalName = localName;
  }

  public string GlobalName { get; }

  public string LocalName { get; }
}

/// <summary>
/// The keywords of one prompt, in order.
/// </summary>
public sealed class KeywordCollection : Collection<Keyword>
{
}

/// <summary>
/// Splits a prompt such as "Enter scale [Full/Half]" into its text and its keywords, pairing each
/// keyword of the bracketed list with the global name at the same place in globalKeywords.
/// </summary>
internal sealed class PromptParser
{
  public string Prompt { get; private set; }

  public KeywordCollection Keywords { get; private set; }

  public void Parse(string promptAndKeywords, string globalKeywords)
  {
    string prompt = promptAndKeywords;
    string[] localNames = new string[0];
    int open = promptAndKeywords.IndexOf('[');
    int close = open < 0 ? -1 : promptAndKeywords.IndexOf(']', open);
    if (close > open)
    {
      prompt = promptAndKeywords.Substring(0, open);
      localNames = promptAndKeywords.Substring(open + 1, close - open - 1)
        .Split('/', StringSplitOptions.TrimEntries | StringSplitOptions.RemoveEmptyEntries);
    }
    string[] globalNames = globalKeywords.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
    if (localNames.Length != globalNames.Length)
    {
      throw new ArgumentException("The prompt has " + localNames.Length + " keywords and the global keywords "
        + globalNames.Length);
    }

    KeywordCollection keywords = new KeywordCollection();
    for (int i = 0; i < localNames.Length; i++)
    {
      keywords.Add(new Keyword(globalNames[i], localNames[i]));
    }
    Prompt = prompt.Trim();
    Keywords = keywords;
  }
}
}
