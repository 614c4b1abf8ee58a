/*
 * Represents a document title as a coding identifier plus two separate modifier lists, Modifiers
 * and SelectedModifiers. UniqueIdStr joins the coding identifier's key with the keys of the
 * selected modifiers, while GetHashCode and ToString look only at the coding identifier. After the
 * default constructor both lists are null, and SelectedModifiers stays null until the first
 * AddSelectedModifier or assignment.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using log4net;

namespace ZenlaDex.Clinical.Data
{
    [Serializable]
    public class DocumentTitle
    {

        private CodingId codingId;

        private List<CodingId> modifiers;

        private List<CodingId> selectedModifiers;

        #region Construtors   

        public DocumentTitle() 
        {
        }

        /// <summary>
        /// Only the Modifiers list is created here; SelectedModifiers stays null.
        /// </summary>
        public DocumentTitle(CodingId codingIdParam)
        {
            this.codingId = codingIdParam;
            this.modifiers = new List<CodingId>();
        }

        #endregion 

        #region Private Methods

        private string ConstructUniqueStr()
        {
            // A null CodingId makes UniqueIdStr throw ArgumentException rather than return an
            // empty key.
            if ( this.CodingId == null )
            {
                throw new ArgumentException("'codeValue' is null, can't construct unique identifing strg");
            }
            
            string uniqueStr = this.CodingId.UniqueIdStr;
            
            // Only SelectedModifiers feed the key, not Modifiers, and null entries are skipped.
            // Example: coding key A with selected modifiers B, null and C gives A:B:C.
            if ( this.SelectedModifiers != null )
            {
                foreach( CodingId mod in this.SelectedModifiers )
                {
                    if ( mod != null )
                    {
                        uniqueStr += ":";
                        uniqueStr += (mod.UniqueIdStr);
                    }
                }
            }
            return uniqueStr;
        }
                          
        #endregion 
       
        #region public methods

        public string UniqueIdStr
        {
            get { return ConstructUniqueStr(); }
        }

        public CodingId CodingId
        {
            get { return codingId; }
            set { codingId = value; }
        }        

        // has to be overriden to use efficiently use the object in
        // hash, see http://wiki.sun.com/display/developers/Hashing
        public override int GetHashCode()
        {
            // The hash depends only on the coding identifier, so titles that differ only in their
            // modifiers share a hash; a null CodingId throws here as well.
            if( codingId == null )
            {
                throw new ArgumentException("No valid CodingId object to construct the hash") ;
            }
            return codingId.GetHashCode() ;
        }
                       
        public List<CodingId> Modifiers
        {
            get { return modifiers; }
            set { modifiers = value; }
        }

        public void AddModifier( CodingId modifier )
        {
            if ( modifiers == null )
            {
                modifiers = new List<CodingId>();
            }
            
            // Null is ignored, and duplicates, as judged by List.Contains with CodingId's
            // equality, are not added twice.
            if ( modifier != null && !modifiers.Contains(modifier) ) 
            {
                modifiers.Add(modifier);                    
            }   
        }
        
        public void RemoveModifier( CodingId modifier )
        {
            if (modifiers != null)
            {
                // Removes at most the first matching entry; a modifier that is not in the list
                // changes nothing.
                modifiers.Remove( modifier );
            }
        }
        
        public override String ToString()
        {
            if (codingId == null)
                return "";

            // Shows the scheme, value and meaning separated by " : ", with no modifiers.
            return codingId.CodingScheme + " : " + codingId.CodeValue + " : " + codingId.CodeMeaning;
        }

        public List<CodingId> SelectedModifiers
        {
            get { return selectedModifiers; }
            set { selectedModifiers = value; }
        }

        public void AddSelectedModifier(CodingId modifier)
        {
            log.Debug("AddSelectedModifier: ");
            
            if (selectedModifiers == null)
            {
                selectedModifiers = new List<CodingId>();
            }

            // The same null and duplicate rules as AddModifier, applied to the separate selected
            // list.
            if (modifier != null && !selectedModifiers.Contains(modifier))
            {
                log.Debug("AddSelectedModifier: Adding the modifier. Code Value='" + modifier.CodeValue + "'");
                selectedModifiers.Add(modifier);
            }
        }

        public void RemoveSelectedModifier(CodingId modifier)
        {
            if (selectedModifiers != null)
            {
                selectedModifiers.Remove(modifier);
            }
        }
        #endregion 

        /// <summary>
        /// Shared static logger, used only by AddSelectedModifier in this class.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

    }
}
