/*
 * Returns an uppercase letter from A to Z whenever Letter is read, taking the entry that
 * GD.Weighter.PickOne returns from a fixed list of weighted letters. The list is built once in the
 * static constructor, before first use, and each read makes a fresh pick.
 */
using System.Collections.Generic;
using UnityEngine;

public static class RandomLetter
{
    /// <summary>
    /// Pairs a letter with its weight and exposes the weight through the Weight property that
    /// GD.IWeighted requires.
    /// </summary>
    private struct WeightedLetter : GD.IWeighted
    {
        public float weight;
        public char letter;

        public WeightedLetter(char letter, float weight)
        {
            this.weight = weight;
            this.letter = letter;
        }

        public float Weight => weight;
    }

    private static List<WeightedLetter> weightedLetters;

    /// <summary>
    /// Each read makes a new call, so two reads can return different letters.
    /// </summary>
    public static char Letter => GD.Weighter.PickOne(weightedLetters).letter;

    static RandomLetter()
    {
        // The list is filled in a local variable and assigned to the static field only once
        // complete.
        List<WeightedLetter> weightedLetters = new List<WeightedLetter>();
        weightedLetters.Add(new WeightedLetter('A', 8.167f));
        weightedLetters.Add(new WeightedLetter('B', 1.492f));
        weightedLetters.Add(new WeightedLetter('C', 2.782f));
        weightedLetters.Add(new WeightedLetter('D', 4.253f));
        weightedLetters.Add(new WeightedLetter('E', 12.702f));
        weightedLetters.Add(new WeightedLetter('F', 2.228f));
        weightedLetters.Add(new WeightedLetter('G', 2.015f));
        weightedLetters.Add(new WeightedLetter('H', 6.094f));
        weightedLetters.Add(new WeightedLetter('I', 6.966f));
        weightedLetters.Add(new WeightedLetter('J', 0.153f));
        weightedLetters.Add(new WeightedLetter('K', 0.772f));
        weightedLetters.Add(new WeightedLetter('L', 4.025f));
        weightedLetters.Add(new WeightedLetter('M', 2.406f));
        weightedLetters.Add(new WeightedLetter('N', 6.749f));
        weightedLetters.Add(new WeightedLetter('O', 7.507f));
        weightedLetters.Add(new WeightedLetter('P', 1.929f));
        weightedLetters.Add(new WeightedLetter('Q', 0.095f));
        weightedLetters.Add(new WeightedLetter('R', 5.987f));
        weightedLetters.Add(new WeightedLetter('S', 6.327f));
        weightedLetters.Add(new WeightedLetter('T', 9.056f));
        weightedLetters.Add(new WeightedLetter('U', 2.758f));
        weightedLetters.Add(new WeightedLetter('V', 0.978f));
        weightedLetters.Add(new WeightedLetter('W', 2.360f));
        weightedLetters.Add(new WeightedLetter('X', 0.150f));
        weightedLetters.Add(new WeightedLetter('Y', 1.974f));
        weightedLetters.Add(new WeightedLetter('Z', 0.074f));
        RandomLetter.weightedLetters = weightedLetters;
    }
}
