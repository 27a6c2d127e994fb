/*
 * Rewrites a file-name template into a list of text pieces. The first $cc run, the first $rr run,
 * or the first macro key found in the text becomes a replacement token, and the text before and
 * after it is processed the same way by recursion. Pieces with none of these have each "$"
 * doubled. Callers join the Text of the returned blocks to get the rewritten template. The $g
 * entry takes whatever UpdateInsertNameRuleService.GG holds when a Block is created.
 */
namespace Elravo.UI.Wpf.Services
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    internal class Block
    {
        private const string cc = "$cc";
        private const string rr = "$rr";
        private const string startFlag = "$";
        /// <summary>
        /// Maps each macro key to the text it is rewritten to, most ending in a space, e.g. $time
        /// becomes "$HH $mm $ss ". Lookup is case-sensitive, so $hh and $HH are separate keys.
        /// </summary>
        private readonly Dictionary<string, string> MacroKeyValues = new Dictionary<string, string>
        {
            { "$date", "$yyyy $MM $dd " }, // $date
            { "$dddd", "$dddd " }, // $dddd
            { "$ddd", "$ddd " }, // $ddd
            { "$dd", "$dd " }, // $dd
            { "$d", "$d " }, // $d
            { "$MMMM", "$MMMM " }, // $MMMM
            { "$MMM", "$MMM " }, // $MMM
            { "$MM", "$MM " }, // $MM
            { "$M", "$M " }, // $M
            { "$yyyy", "$yyyy " }, // $yyyy
            { "$yy", "$yy " }, // $yy
            { "$g", UpdateInsertNameRuleService.GG }, // $g
            { "$hh", "$HH " }, // $hh
            { "$h", "$H " }, // $h
            { "$HH", "$HH " }, // $HH
            { "$H", "$H " }, // $H
            { "$mm", "$mm " }, // $mm
            { "$m", "$m " }, // $m
            { "$ss", "$ss " }, // $ss
            { "$s", "$s " }, // $s
            { "$time", "$HH $mm $ss " }, // $time
            { "$user", "$user " }, // $user
            { "$pc", "$pc " } // $pc
        };

        public string Text
        {
            get;
            set;
        }

        public Block(string text)
        {
            this.Text = text;
        }

        /// <summary>
        /// Returns the pieces in text order. Only the last branch changes this block's own Text;
        /// the others create new blocks.
        /// </summary>
        public IEnumerable<Block> Split()
        {
            var items = new List<Block>();

            // $cc is handled before any $rr or macro key in the same text; the surrounding text
            // still reaches those through the recursive calls.
            if (this.Text.Contains(cc))
            {
                var startIndex = this.Text.IndexOf(cc);
                var endIndex = startIndex + cc.Length - 1;

                // Extends the key over each '0' right after $cc. Example: "A$cc000B" gives
                // startIndex 1, endIndex grows from 3 to 6, key "$cc000", prev "A" and next "B".
                for (; endIndex + 1 < this.Text.Length; endIndex++)
                {
                    if (this.Text[endIndex + 1] != '0')
                    {
                        break;
                    }
                }

                var key = this.Text.Substring(startIndex, endIndex - startIndex + 1);
                var prev = new Block(this.Text.Substring(0, startIndex));
                var current = new Block(string.Empty);
                var next = new Block(this.Text.Substring(endIndex + 1, this.Text.Length - endIndex - 1));

                // A bare $cc with no zeros is kept as literal text by doubling its $, giving
                // "$$cc".
                if (key.Length == cc.Length)
                {
                    if (key.Contains("$"))
                    {
                        key = key.Replace("$", "$$");
                    }

                    current.Text = key;
                }
                else
                {
                    // Keys are capped at 12 characters, then a space is appended, so "A$cc000B"
                    // joins back as "A$cc000 B".
                    if (key.Length > 12)
                    {
                        key = key.Substring(0, 12);
                    }

                    key = key + " ";

                    current.Text = key;
                }

                // The prefix is split even when empty; an empty string matches nothing and returns
                // one empty block, which adds nothing when joined.
                if (prev.Text.Length >= 0)
                {
                    items.AddRange(prev.Split());
                }

                items.Add(current);

                if (next.Text.Length > 0)
                {
                    items.AddRange(next.Split());
                }
            }
            else if (this.Text.Contains(rr))
            {
                var startIndex = this.Text.IndexOf(rr);
                var endIndex = startIndex + rr.Length - 1;
                // Unlike $cc, any digit 0-9 extends the $rr key.
                for (; endIndex + 1 < this.Text.Length; endIndex++)
                {
                    var number = this.Text[endIndex + 1];
                    if (number < '0' || '9' < number)
                    {
                        break;
                    }
                }

                var key = this.Text.Substring(startIndex, endIndex - startIndex + 1);
                var prev = new Block(this.Text.Substring(0, startIndex));
                var current = new Block(string.Empty);
                var next = new Block(this.Text.Substring(endIndex + 1, this.Text.Length - endIndex - 1));

                if (key.Length == rr.Length)
                {
                    if (key.Contains("$"))
                    {
                        key = key.Replace("$", "$$");
                    }

                    current.Text = key;
                }
                else
                {
                    if (key.Length > 12)
                    {
                        key = key.Substring(0, 12);
                    }

                    // Keeps the key's width but replaces its digits with zeros ending in 1.
                    // Example: "$rr25" (length 5) becomes "$rr" + one '0' + "1" = "$rr01", plus a
                    // trailing space. The length here is at least 4, so the repeat count is not
                    // negative.
                    key = rr + new string(Enumerable.Repeat('0', key.Length - rr.Length - 1).ToArray()) + "1";

                    current.Text = key + " ";
                }

                if (prev.Text.Length >= 0)
                {
                    items.AddRange(prev.Split());
                }

                items.Add(current);

                if (next.Text.Length > 0)
                {
                    items.AddRange(next.Split());
                }
            }
            else
            {
                // Takes the first key in the dictionary's enumeration that occurs anywhere in the
                // text. Shorter keys are prefixes of longer ones ($d of $dd), so which key wins
                // depends on that enumeration.
                var findMacroKey = this.MacroKeyValues.Keys.FirstOrDefault(n => this.Text.Contains(n));
                if (!string.IsNullOrEmpty(findMacroKey))
                {
                    var startIndex = this.Text.IndexOf(findMacroKey);
                    var endIndex = startIndex + findMacroKey.Length - 1;
                    var key = this.Text.Substring(startIndex, endIndex - startIndex + 1);
                    var prev = new Block(this.Text.Substring(0, startIndex));
                    var next = new Block(this.Text.Substring(endIndex + 1, this.Text.Length - endIndex - 1));
                    var value = new Block(this.MacroKeyValues[key]);

                    if (prev.Text.Length >= 0)
                    {
                        items.AddRange(prev.Split());
                    }

                    // The replacement is added as is, not split again, so its $ signs are not
                    // doubled. Example: "a$timeb" yields "a", "$HH $mm $ss ", "b".
                    items.Add(value);

                    if (next.Text.Length > 0)
                    {
                        items.AddRange(next.Split());
                    }
                }
                else
                {
                    // Text with no recognised token keeps its dollar signs literal by doubling
                    // them, e.g. "x$y" becomes "x$$y".
                    if (this.Text.Contains("$"))
                    {
                        this.Text = this.Text.Replace("$", "$$");
                    }

                    items.Add(this);
                }
            }

            return items;
        }
    }
}
