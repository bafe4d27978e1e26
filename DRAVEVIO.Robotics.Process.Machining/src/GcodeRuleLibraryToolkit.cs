/*
 * Matches parsed G-code lines against a GcodeRuleLibrary and applies the matched rule to machine
 * state. A line is a CCArrayList of StructKeyword entries, each compared by its Key character and,
 * for numbered rules, its Decimal value. SearchRule and searchNextRule walk library._rules in list
 * order and stop at the first rule that CheckValidation accepts. CheckValidation combines checkKey
 * and checkAtts according to the rule's _acceptType. ApplyRule then feeds the matching entries
 * into GCStateData and, when any update succeeds, removes them from the caller's list and records
 * their source ranges.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DRAVEVIO.Robotics.Process.Machining
{
    public static class GcodeRuleLibraryToolkit
    {
        /// <summary>
        /// Applies one rule to a parsed line and updates gcMach. Keywords that were applied are
        /// removed from keyworkList, and their source ranges are recorded in indexRangeCollection;
        /// keywords that failed are added to failedKeywords. Returns true if at least one update
        /// succeeded.
        /// </summary>
        public static bool ApplyRule(ref CCArrayList<StructKeyword> keyworkList, GcodeRule rule, ref GCStateData gcMach, ref IndexRangeCollection indexRangeCollection,ref List<StructKeyword> failedKeywords)
        {
            bool bApply = false;
            List<int> arrIndex = new List<int>();
            //search key word
            int keyIndex = -1;
            // A _keynumber of -1 means the rule matches any number after its letter. Otherwise
            // both the letter and the number must match. A rule without a keyword is applied
            // through its attributes alone.
            if (rule._keyWord.Length == 0)
                keyIndex = -1;
            else if (rule._keynumber != -1)
                keyIndex = searchKeyword(keyworkList, rule._keyWord[0], rule._keynumber);
            else
                keyIndex = searchKeyword(keyworkList, rule._keyWord[0]);
            bool isOK;
            
            // The keyword's index joins arrIndex even when its update fails, so it is still
            // removed if any other update in this call succeeds. For G1 X5 with G1 rejected and X
            // accepted, both entries leave the list, and G1 also lands in failedKeywords.
            if (keyIndex != -1)
            {
                //update GcodeBehavior
                isOK = gcMach.UpdateGBehavior(keyworkList[keyIndex], rule._behavior);
                
                if (!isOK)
                    failedKeywords.Add(keyworkList[keyIndex]);
                
                bApply = isOK ? true : bApply;
                
                arrIndex.Add(keyIndex);
            }
            
            foreach (GcodeAtt att in rule._atts)
            {
                GcodeAtt theKew = att;
                // Attributes match on their first letter only, and only the first entry with that
                // letter is used: in X1 X2 just X1 is applied and removed, leaving X2 in the list.
                int attIndex = theKew._keyWord.Length > 0 ? searchKeyword(keyworkList, theKew._keyWord[0]) : -1;
                
                if (attIndex != -1)
                {
                    // A UDE attribute with a non-empty name goes to UpdataUDE. Every other
                    // attribute, including a UDE with an empty name, goes to UpdateGBehavior with
                    // its own behavior.
                    if (theKew._behavior == e_CNCBehavior.UDE && theKew._UDEbehavior != String.Empty)
                    {
                        isOK = gcMach.UpdataUDE(keyworkList[attIndex], theKew._UDEbehavior);
                        
                        if (!isOK)
                            failedKeywords.Add(keyworkList[attIndex]);
                        
                        bApply = isOK ? true : bApply;
                    }
                    else
                    {
                        //update GcodeBehavior
                        isOK = gcMach.UpdateGBehavior(keyworkList[attIndex], theKew._behavior);
                        
                        if (!isOK)
                            failedKeywords.Add(keyworkList[attIndex]);
                        
                        bApply = isOK ? true : bApply;
                    }
                    arrIndex.Add(attIndex);
                }
            }

            // _UDEatts can be null for rules that never assign it, hence the check before the
            // loop.
            if (rule._UDEatts != null && rule._UDEatts.Count > 0)
            {
                
                //update Atts
                foreach (GcodeAtt att in rule._UDEatts)
                {
                    GcodeAtt theKew = att;
                    int attIndex = theKew._keyWord.Length > 0 ? searchKeyword(keyworkList, theKew._keyWord[0]) : -1;
                    if (attIndex != -1)
                    {

                        if (theKew._behavior == e_CNCBehavior.UDE && theKew._UDEbehavior != String.Empty)
                        {
                            isOK = gcMach.UpdataUDE(keyworkList[attIndex], theKew._UDEbehavior);
                            
                            if (!isOK)
                                failedKeywords.Add(keyworkList[attIndex]);
                            
                            bApply = isOK ? true : bApply;
                        }
                        // Runs for every matched _UDEatts entry and does not count toward bApply.
                        // An entry that is not a named UDE is therefore removed only when some
                        // other update in this call succeeded.
                        gcMach.UpdateUDEAtt(keyworkList[attIndex], theKew._UDEbehavior);

                        arrIndex.Add(attIndex);
                    }
                }
            }

            //delete the data has been applied from keyworkList
            if (bApply && arrIndex.Count > 0)
            {
                // Indices are removed once each, from highest to lowest, so earlier removals do not
                // shift the positions still waiting to be removed. For example, removing {1, 3} as 3
                // then 1 leaves the right items gone.
                arrIndex = arrIndex.Distinct().ToList();
                arrIndex.Sort();
                arrIndex.Reverse();
                foreach (int index in arrIndex)
                {
                    // The range is read before RemoveAt, while index still points at this entry.
                    indexRangeCollection.Add(keyworkList[index].IndexRange); ;
                    keyworkList.RemoveAt(index);
                }
            }

            // False means keyworkList and indexRangeCollection are untouched even if matching
            // entries were found, though failedKeywords may still have grown.
            return bApply;
        }

        /// <summary>
        /// status records what matched regardless of _acceptType. It can read Attribute while the
        /// result is false, as for a KeyWord rule on a line holding only attribute letters. Any
        /// _acceptType other than the three handled values gives false.
        /// </summary>
        public static bool CheckValidation(CCArrayList<StructKeyword> keywordList, GcodeRule rule, out RuleStatus status)
        {
            bool bIsValid = false;
            status = RuleStatus.None;
            bool isKeyWord = checkKey(keywordList, rule);
            bool isAtt = checkAtts(keywordList, rule);
            if (isKeyWord && isAtt)
                status = RuleStatus.KeyWordsAndAttributes;
            else if (isAtt)
                status = RuleStatus.Attribute;
            else if (isKeyWord)
                status = RuleStatus.KeyWords;

            switch (rule._acceptType)
            {
                case e_acceptType.KeyWord:
                    if (isKeyWord)
                        bIsValid = true;
                    break;
                case e_acceptType.KeyWordAndAtts:
                    if (isKeyWord && isAtt)
                        bIsValid = true;
                    break;
                case e_acceptType.KeyWordOrAtts:
                    if (isAtt || isKeyWord)
                        bIsValid = true;
                    break;
                default:
                    break;
            }
            return bIsValid;
        }

        /// <summary>
        /// Equivalent to searchNextRule starting at rule 0.
        /// </summary>
        public static int SearchRule(CCArrayList<StructKeyword> line, GcodeRuleLibrary library, out RuleStatus status)
        {
            int nRetIndex = -1;
            nRetIndex = searchNextRule(line, library, 0, out status);
            return nRetIndex;
        }

        /// <summary>
        /// Returns -1 when nothing accepts. status comes from the last rule examined, so on no
        /// match it holds the final rule's partial result, which can be non-None. It stays None
        /// only when startIndex is at or past the end of the list.
        /// </summary>
        public static int searchNextRule(CCArrayList<StructKeyword> line, GcodeRuleLibrary library, int startIndex, out RuleStatus status)
        {
            int nRetIndex = -1;
            status = RuleStatus.None;

            for (int i = startIndex; i < library._rules.Count; i++)
            {
                if (GcodeRuleLibraryToolkit.CheckValidation(line, library._rules[i], out status))
                {
                    nRetIndex = i;
                    break;
                }
            }
            return nRetIndex;
        }

        /// <summary>
        /// Letter and number must both match. The number compares as a decimal, so 1 equals 1.0,
        /// while letters compare case-sensitively, so 'g' does not match 'G'.
        /// </summary>
        private static int searchKeyword(CCArrayList<StructKeyword> line, char chKeyword, decimal numKeyword)
        {
            int nRetlIndex = -1;
         
            for(int i = 0; i < line.Count; i++)
            {
                StructKeyword ckey = line[i];
                if (chKeyword == ckey.Key &&  numKeyword == ckey.Decimal)
                {
                    nRetlIndex = i;
                    break;
                }
            }
            return nRetlIndex;
        }

        /// <summary>
        /// Returns the first entry with the letter whatever its number, or -1.
        /// </summary>
        private static int searchKeyword(CCArrayList<StructKeyword> line, char chKeyword)
        {
            int nRetlIndex = -1;

            for (int i = 0; i < line.Count; i++)
            {
                StructKeyword ckey = line[i];
                if (chKeyword == ckey.Key)
                {
                    nRetlIndex = i;
                    break;
                }
            }
            return nRetlIndex;
        }

        /// <summary>
        /// With an empty _keyWord the space character is searched, so the keyword counts as present
        /// only if some entry has Key ' '. A _keynumber of -1 accepts any number after the letter.
        /// </summary>
        private static bool checkKey(CCArrayList<StructKeyword> line, GcodeRule rule)
        {

            bool bRet = false;
            char ch = ' ';
            if (rule._keyWord.Length > 0)
                ch = rule._keyWord[0];
            if (rule._keynumber != -1)
            {
                
                if (-1 != searchKeyword(line, ch, rule._keynumber))
                    bRet = true;
            }
            else
            {
                if (-1 != searchKeyword(line, ch))
                    bRet = true;
            }
            return bRet;
        }

        /// <summary>
        /// True as soon as one attribute letter appears on the line. An empty _atts, as in every
        /// STATE rule of the built-in library, always gives false, and _UDEatts is never consulted.
        /// </summary>
        private static bool checkAtts(CCArrayList<StructKeyword> line, GcodeRule rule)
        {
            bool bRet = false;
            foreach(GcodeAtt att in rule._atts)
            {
                String strch = att._keyWord;
                char ch;
                if (strch.Length > 0)
                {
                    ch = strch[0];
                    if (-1 != searchKeyword(line, ch))
                    {
                        bRet = true;
                        break;
                    }
                }
            }
            return bRet;

        }
    }
}
