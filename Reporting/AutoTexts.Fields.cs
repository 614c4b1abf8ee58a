using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.Office.Interop.Word;

namespace Reporting
{
    /// <summary>
    /// The AutoText fields of the report document: listing them, filling them with the values the RIS
    /// generated, unlinking them and removing the unused ones.
    /// </summary>
    internal partial class AutoTexts
    {
        /// <summary>The names of the AutoTexts the document's AUTOTEXT fields use, each once, joined by the delimiter.</summary>
        public string GetAutoTexts(bool existingdocument, string delimiter)
        {
            List<string> names = new List<string>();
            foreach (Field field in GetAllFields())
            {
                string name = AutoTextName(field);
                if (name.Length > 0 && !names.Contains(name))
                {
                    names.Add(name);
                }
            }
            return string.Join(delimiter, names.ToArray());
        }

        /// <summary>
        /// Gives each AUTOTEXT field named in the list (names joined by ",") the value at the same place in
        /// the values (joined by "[/#]"); with unlinking, the static AutoTexts then become plain text.
        /// </summary>
        public bool UpdateAutotexts(string autoTextNames, string autoTexts, int numberOfAutoTexts, bool isUnlinkingNeeded)
        {
            try
            {
                string[] names = SplitAutoTexts(autoTextNames ?? string.Empty, ",");
                string[] values = SplitAutoTexts(autoTexts ?? string.Empty, "[/#]");
                int count = Math.Min(Math.Min(names.Length, values.Length), numberOfAutoTexts > 0 ? numberOfAutoTexts : names.Length);
                foreach (Field field in GetAllFields())
                {
                    string name = AutoTextName(field);
                    int index = Array.IndexOf(names, name);
                    if (index >= 0 && index < count)
                    {
                        field.Result.Text = values[index];
                        MyAutoTextCache[name] = values[index];
                    }
                    if (isUnlinkingNeeded)
                    {
                        UnlinkStaticAutotexts(field);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                log._logger.Error(ex, "Unable to update the autotexts");
                return false;
            }
        }

        /// <summary>
        /// Makes every field that may be unlinked plain text; the addressee and report status AutoTexts only
        /// when asked to.
        /// </summary>
        public void UnlinkAllFields(bool unlinkAddresseeFields)
        {
            foreach (Field field in GetAllFields())
            {
                if (!CanFieldBeUnlinked(field) || IsBatchCoverField(field))
                {
                    continue;
                }
                if (!unlinkAddresseeFields && CanAutotextBeUpdatedAfterValidation(field))
                {
                    continue;
                }
                field.Unlink();
            }
        }

        /// <summary>Deletes the AUTOTEXT fields (with their text) of the AutoTexts in the list (names joined by ";").</summary>
        public bool RemoveUnusedAutoTexts(string autotextsToRemove)
        {
            try
            {
                string[] names = SplitAutoTexts(autotextsToRemove ?? string.Empty, ";");
                foreach (Field field in GetAllFields())
                {
                    string name = AutoTextName(field);
                    if (name.Length > 0 && Array.IndexOf(names, name) >= 0)
                    {
                        field.Delete();
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                log._logger.Error(ex, "Unable to remove the unused autotexts");
                return false;
            }
        }

        /// <summary>The AutoText an AUTOTEXT field shows: the word after the field keyword ("" for other fields).</summary>
        private static string AutoTextName(Field field)
        {
            if (field.Type != WdFieldType.wdFieldAutoText && field.Type != WdFieldType.wdFieldAutoTextList)
            {
                return string.Empty;
            }
            string[] words = field.Code.Text.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            return words.Length > 1 ? words[1].Trim('"') : string.Empty;
        }
    }
}
