/*
 * Turns command-line words into a two-level Argument list: words starting with '/' become
 * top-level entries, and words starting with '-' attach to the most recent '/' entry. Other words
 * are ignored. The method returns false in every case, and its output is in results.
 */
using System.Collections.Generic;

namespace Dashboard.Helpers
{
    internal class CommandLineParser
    {
        internal bool ParseArgumentList(string[] args, List<Argument> results)
        {
            bool flag = false;
            if (args != null)
            {
                string[] array = args;
                foreach (string text in array)
                {
                    if (text.Length > 0)
                    {
                        char c = text[0];
                        if (c == '-' || c == '/')
                        {
                            // The name ends at the first ':', '+' or '-' after the prefix, so
                            // '/a-b' yields name a and value -b.
                            int num = text.IndexOfAny(new char[]
                            {
                                ':',
                                '+',
                                '-'
                            }, 1);
                            string name = text.Substring(1, (num == -1) ? (text.Length - 1) : (num - 1));
                            string text2;
                            // Worked cases: '/quiet' gives value null; '/mode:fast' gives name
                            // mode and value fast, with the colon dropped; '-v+' gives name v and
                            // value +, with the sign kept.
                            if (name.Length + 1 == text.Length)
                            {
                                text2 = null;
                            }
                            else if (text.Length > 1 + name.Length && text[1 + name.Length] == ':')
                            {
                                text2 = text.Substring(name.Length + 2);
                            }
                            else
                            {
                                text2 = text.Substring(name.Length + 1);
                            }
                            Argument item = new Argument
                            {
                                Name = name,
                                Value = text2
                            };
                            if (text[0] == '/')
                            {
                                results.Add(item);
                            }
                            // A '-' word seen before any '/' word is dropped.
                            if (text[0] == '-' && results.Count > 0)
                            {
                                results[results.Count - 1].SubArguments.Add(item);
                            }
                        }
                    }
                }
            }
            return flag;
        }
    }
}
