/*
 * Tests how selection, double and point options turn a prompt into keywords: pairing in order,
 * keeping old keywords after a refused call, and refusing mismatched counts or text outside
 * brackets.
 */
using System;
using System.Linq;
using Teigha.EditorInput;
using Xunit;

public class KeywordsTests
{
  /// <summary>
  /// Flattens each keyword to "global/local" so collections compare as string arrays.
  /// </summary>
  static string[] Pairs(KeywordCollection keywords) =>
    keywords.Select(k => k.GlobalName + "/" + k.LocalName).ToArray();

  [Fact]
  public void SetKeywordsParsesAndRefusesPromptText()
  {
    var options = new PromptSelectionOptions();
    Assert.Empty(options.Keywords);

    options.SetKeywords("[Add/Remove]", "Add Remove");
    Assert.Equal(new[] { "Add/Add", "Remove/Remove" }, Pairs(options.Keywords));

    Assert.Throws<ArgumentException>(() => options.SetKeywords("Pick [Add/Remove]", "Add Remove"));
    Assert.Equal(new[] { "Add/Add", "Remove/Remove" }, Pairs(options.Keywords));

    options.SetKeywords("[Undo]", "Undo");
    Assert.Equal(new[] { "Undo/Undo" }, Pairs(options.Keywords));
  }

  [Fact]
  public void ParseSplitsThePromptTrimsAndPairsInOrder()
  {
    var options = new PromptSelectionOptions();
    // Spaces inside the brackets are trimmed, and the double space yields no empty entry, so
    // Ajouter pairs with Add.
    options.SetKeywords("  [ Ajouter /Retirer ]", "Add  Remove");
    Assert.Equal(new[] { "Add/Ajouter", "Remove/Retirer" }, Pairs(options.Keywords));

    Assert.Throws<ArgumentException>(() => options.SetKeywords("Pick", ""));
    Assert.Throws<ArgumentException>(() => new PromptDoubleOptions("Enter scale [Full/Half]", "Full"));
    Assert.Throws<ArgumentException>(() => new PromptPointOptions("Next point", "Undo"));
  }
}
