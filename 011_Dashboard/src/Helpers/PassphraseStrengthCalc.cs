/*
 * Scores a passphrase from 0 to 100 and maps the score to Weak, Acceptable or Strong.
 * CalculateStregnth first returns 0 for blank or short input and for single-word phrases that
 * contain a disallowed word. It then builds a Counters tally over the whitespace-stripped phrase.
 * Points are added for length, word count and character variety, and subtracted for repeats,
 * same-class runs and the sequences found by CheckSequentialCharacters. A complexity bonus is
 * added and the total is clamped. Length-based terms use the original phrase, whitespace included,
 * while the class counts come from the stripped copy.
 */
using Dashboard.Properties;
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace Dashboard.Helpers
{
    public class PassphraseStrengthCalc
    {
        private const int DEFAULT_MIN_PWD_LEN = 8;
        private const int PENALTY_CONSECUTIVE_CHAR_TYPE = 2;

        private const int PENALTY_MULT_SEQUENCE = 3;

        /// <summary>
        /// This multiplier is reused for word count, the letter-case terms, characters inside
        /// words, same-class runs and the complexity bonus.
        /// </summary>
        private const int GEN_STRENGTH_MULT = 2;
        private const int LEN_STRENGTH_MULT = 4;
        private const int MULT_NUMBERS_WORDS = 4;
        private const int MULT_SYMBOL = 6;

        /// <summary>
        /// Returns the same score as CalculateStregnth and discards the category.
        /// </summary>
        public static int CalculateStrength(string phrase, int minLength = DEFAULT_MIN_PWD_LEN)
        {
            //typical Renvenor password length minimum is 8 letters
            return CalculateStregnth(phrase, out eStrengthCategory _, minLength);
        }

        public static int CalculateStregnth(string phrase, out eStrengthCategory strengthCategory, int minLength = DEFAULT_MIN_PWD_LEN)
        {
            strengthCategory = eStrengthCategory.Weak;

            // A null, blank or too-short phrase returns 0 with the category left at Weak. The
            // length check counts whitespace, so "abc def" counts as 7 characters.
            if (string.IsNullOrWhiteSpace(phrase) || phrase.Length < minLength)
            {
                return 0;
            }

            string cleanPhrase = Regex.Replace(phrase, @"\s+", string.Empty);
            // Words are counted on the original phrase, because the stripped copy has no
            // whitespace left to separate them. "correct horse" gives 2.
            int wordCount = CountWords(phrase);

            Counters counts = new Counters(cleanPhrase);

            //early out if password based on words
            if (PassphraseBasedOnDisallowedWord(cleanPhrase, wordCount))
            {
                // This return happens before any scoring, so a matching single-word phrase scores
                // 0 and stays Weak however long or varied it is.
                return 0;
            }

            //sum points for size and variety of characters
            int startingScore = phrase.Length * LEN_STRENGTH_MULT;
            // Each extra word adds 2 points; a single word adds nothing.
            startingScore += (wordCount - 1) * GEN_STRENGTH_MULT;
            // Each case term rewards the characters outside that class, and only when the class is
            // present. For "Abcdefgh" (length 8, one upper, seven lower) the two terms add (8-1)*2
            // + (8-7)*2 = 16.
            startingScore += counts.UpperCaseChars > 0 ? (phrase.Length - counts.UpperCaseChars) * GEN_STRENGTH_MULT : 0;
            startingScore += counts.LowerCaseChars > 0 ? (phrase.Length - counts.LowerCaseChars) * GEN_STRENGTH_MULT : 0;
            startingScore += counts.Numbers * LEN_STRENGTH_MULT;
            startingScore += counts.Symbols * MULT_SYMBOL;
            startingScore += counts.NumbersOrSymbolsInWords * GEN_STRENGTH_MULT;

            // A letters-only phrase and a digits-only phrase each lose one point per character of
            // the original phrase.
            if (counts.LowerCaseChars + counts.UpperCaseChars == cleanPhrase.Length)
            {
                startingScore -= phrase.Length;
            }


            if (counts.Numbers == cleanPhrase.Length)
            {
                startingScore -= phrase.Length;
            }


            //subtract points for repeats and consecutives
            startingScore -= counts.RepeatCharDeduction;
            // Each adjacent pair in the same class costs 2 points. "ABC" holds two upper-case
            // pairs, so it costs 4.
            startingScore -= counts.ConsecutiveUpperCaseChars * GEN_STRENGTH_MULT;
            startingScore -= counts.ConsecutiveLowerCaseChars * GEN_STRENGTH_MULT;
            startingScore -= counts.ConsecutiveDigits * GEN_STRENGTH_MULT;
            // Each distinct three-character sequence found costs 3 points.
            startingScore -= CheckSequentialCharacters(phrase) * PENALTY_MULT_SEQUENCE;

            //bonus for mix of 3 or 4 character type
            startingScore += CalculateComplexityBonus(phrase, counts, minLength) * GEN_STRENGTH_MULT;
            // Example, assuming no disallowed word matches: "abcdefgh" gets 32 for length, minus 8
            // for being letters only, minus 14 for seven lower-case pairs, minus 18 for six
            // alphabet sequences, and no bonus. That gives -8, which is clamped to 0.
            startingScore = Math.Max(Math.Min(startingScore, 100), 0);

            // Below 40 is Weak, 40 to 59 is Acceptable, and 60 or more is Strong. The clamp above
            // makes sure one case always applies.
            switch (startingScore)
            {
                case var _ when startingScore < 40:
                    strengthCategory = eStrengthCategory.Weak;
                    break;
                case var _ when startingScore >= 40 && startingScore < 60:
                    strengthCategory = eStrengthCategory.Acceptable;
                    break;
                case var _ when startingScore >= 60:
                    strengthCategory = eStrengthCategory.Strong;
                    break;
            }
            return startingScore;
        }

        private static bool PassphraseBasedOnDisallowedWord(string cleanPhrase, int wordCount)
        {
            // Resources.DisallowedWords is read as one comma-separated string. Reversing the whole
            // string and then splitting reverses each word, so every listed word is checked in
            // both directions.
            string illegalWords = Resources.DisallowedWords;
            string reversedIllegalWords = Reverse(illegalWords);
            var reversedWords = reversedIllegalWords.Split(',');

            //build a string of all of the words to check
            var combinedWordToCheck = illegalWords.Split(',').Concat(reversedWords);

            foreach (string illegalWord in combinedWordToCheck)
            {
                // The match is a case-insensitive substring search on the stripped phrase. Only
                // single-word phrases can be rejected; with two or more words this returns false.
                if (cleanPhrase.IndexOf(illegalWord, StringComparison.OrdinalIgnoreCase) >= 0 && wordCount <= 1)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Bonuses do not apply to short passwords.
        /// For every criterion(Minimum of 1 uppercase symbol, 1 lowercase symbol, 1 number, 1 symbol)
        /// represented in the password, a point is assigned with a score exceeding
        /// 3 granting a bonus. For passwords of the minimum length the score must be at least 4.
        /// </summary>
        private static int CalculateComplexityBonus(string phrase, Counters counts, int minLength)
        {
            int bonusPoints = 0;
            int minComplexityRequirement = 3;

            // CalculateStregnth has already returned 0 for phrases shorter than minLength. From
            // that caller this point is therefore always earned, and the requirement below is
            // always 3.
            if (phrase.Length >= minLength)
            {
                bonusPoints += 1;
            }

            foreach (int value in new[] { counts.UpperCaseChars,
                                            counts.LowerCaseChars,
                                            counts.Numbers,
                                            counts.Symbols})
            {
                bonusPoints += value >= 1 ? 1 : 0;
            }

            minComplexityRequirement = phrase.Length >= minLength ? 3 : 4;

            // With the length point earned, two classes give 3 and no bonus, three classes give 4,
            // and all four give 5. The caller doubles this, adding 8 or 10 points.
            if (bonusPoints <= minComplexityRequirement)
            {
                return 0;
            }

            return bonusPoints;
        }

        /// <summary>
        /// Checks for sequential alpha string patterns and then the reverse
        /// Number of times pattern is found is return
        /// </summary>
        private static int CheckSequentialCharacters(string phrase)
        {
            int sequentialCount = 0;
            // The digit string ends with 0 again, so the window "890" is also tested.
            string[] sequencesToLook = {
                "abcdefghijklmnopqrstuvwxyz",
                "01234567890",
                ")!@#$%^&*()"
                                      };
            foreach (string seqeuenceToCheck in sequencesToLook)
            {
                // Every three-character window is tested. The alphabet yields 24 windows and each
                // of the other two strings yields 9.
                for (int i = 0; i <= seqeuenceToCheck.Length - 3; i++)
                {
                    string subsequenceToCheck = seqeuenceToCheck.Substring(i, 3);
                    string subsequenceToCheckReversed = Reverse(subsequenceToCheck);

                    // Each window counts at most once, whether it is found forward, reversed or
                    // several times; "abcabc" and "cba" each score 1. The original phrase is
                    // searched, so a space inside a run breaks the match.
                    if (phrase.IndexOf(subsequenceToCheck, StringComparison.OrdinalIgnoreCase) != -1 ||
                        phrase.IndexOf(subsequenceToCheckReversed, StringComparison.OrdinalIgnoreCase) != -1)
                    {
                        sequentialCount++;
                    }
                }
            }

            return sequentialCount;
        }

        private static string Reverse(string toReverse)
        {
            char[] array = toReverse.ToCharArray();
            Array.Reverse(array);
            return new string(array);
        }

        private static int CountWords(string phrase)
        {
            // Counts runs of non-whitespace, so leading, trailing or repeated spaces add no words.
            return Regex.Matches(phrase, @"\S+").Count;
        }

        /// <summary>
        /// A single constructor pass over the stripped phrase fills every tally. The properties are
        /// read-only after that.
        /// </summary>
        private class Counters
        {
            #region Public Properties
            public int UpperCaseChars { get; }

            public int LowerCaseChars { get; }

            public int Numbers { get; }
            public int Symbols { get; }

            /// <summary>
            /// Counts digits and symbols that are neither the first nor the last character.
            /// </summary>
            public int NumbersOrSymbolsInWords { get; }

            public int ConsecutiveUpperCaseChars { get; }

            public int ConsecutiveLowerCaseChars { get; }

            public int ConsecutiveDigits { get; }

            /// <summary>
            /// The accumulated deduction, truncated to an int.
            /// </summary>
            public int RepeatCharDeduction
            {
                get { return (int)RepeatCharDeductionWork; }
            }

            #endregion Public Properties

            #region Private Properties

            private double RepeatCharDeductionWork { get; }

            private int RepeatedChars { get; }

            #endregion Private Properties





            public Counters(string cleanPhrase)
            {
                int lastUpperChar = -1;
                int lastLowerChar = -1;
                int lastDigit = -1;


                char[] asCharArray = cleanPhrase.ToCharArray();

                for (int index = 0; index < asCharArray.Length; index++)
                {
                    bool repeatedChar = false;

                    char c = asCharArray[index];

                    if (char.IsUpper(c))
                    {
                        // A run is detected by comparing this index with the previous index of the
                        // same class. "ABC" adds 2, while "AbC" adds 0.
                        if (lastUpperChar >= 0 && lastUpperChar + 1 == index)
                        {
                            ConsecutiveUpperCaseChars++;
                        }

                        lastUpperChar = index;
                        UpperCaseChars++;
                    }
                    else if (char.IsLower(c))
                    {
                        if (lastLowerChar >= 0 && lastLowerChar + 1 == index)
                        {
                            ConsecutiveLowerCaseChars++;
                        }

                        lastLowerChar = index;
                        LowerCaseChars++;
                    }
                    else if (char.IsDigit(c))
                    {
                        // Only inner digits count here: in "1abc2" neither digit counts, while in
                        // "ab1c" the 1 does.
                        if (index > 0 && index < asCharArray.Length - 1)
                        {
                            NumbersOrSymbolsInWords++;
                        }

                        if (lastDigit >= 0 && lastDigit + 1 == index)
                        {
                            ConsecutiveDigits++;
                        }

                        lastDigit = index;
                        Numbers++;
                    }
                    else
                    {
                        char symbol = c;

                        // A character that is not a letter, digit, symbol or punctuation adds to
                        // no class count.
                        if (char.IsSymbol(symbol) || char.IsPunctuation(symbol))
                        {
                            if (index > 0 && index < asCharArray.Length - 1)
                            {
                                NumbersOrSymbolsInWords++;
                            }
                            Symbols++;
                        }
                    }

                    //check if the char in question has repeat chars
                    for (int repeatCounter = 0; repeatCounter < asCharArray.Length; repeatCounter++)
                    {
                        // Every other position holding the same character adds the phrase length
                        // divided by their distance, so close repeats cost more than distant ones.
                        if (index != repeatCounter)
                        {
                            if (asCharArray[index] == asCharArray[repeatCounter])
                            {
                                repeatedChar = true;
                                RepeatCharDeductionWork = RepeatCharDeductionWork +
                                    Math.Abs(asCharArray.Length / (double)(repeatCounter - index));
                            }
                        }
                    }

                    if (repeatedChar)
                    {
                        RepeatedChars++;
                        // Once a character is known to repeat, the running total is divided by the
                        // number of characters not yet flagged as repeated, then rounded up. For
                        // "aab": index 0 adds 3, and ceil(3/2) gives 2. Index 1 adds 3 to make 5,
                        // and ceil(5/1) gives 5. "b" adds nothing, so the deduction is 5. When
                        // every character so far repeats, the divisor would be 0, so the division
                        // is skipped.
                        if (asCharArray.Length - RepeatedChars > 0)
                        {
                            RepeatCharDeductionWork =
                                (int)Math.Ceiling(RepeatCharDeductionWork / (asCharArray.Length - RepeatedChars));
                        }
                    }
                }
            }
        }
    }
}
