using ZenlaDex.Clinical.Data;
using ZenlaDex.LanguageResources;
using PossibleNameTypes = ZenlaDex.TextArea.TaskData.PossibleNameTypes;


namespace ZenlaDex.TextArea.FormViewer.Controls
{
    /// <summary>
    /// This class is for representing an item in the drop down combo box.
    /// It converts from other data formats to text.
    /// </summary>
    public class PerformingPhysicianDropDownItem : DropDownComboItem
    {

		private readonly PersonType performingPhysicianPerson;

        /// <summary>
        /// Returns the string representation of the name based on the cjk
        /// representation and language.
        /// </summary>
        public override string DisplayValue
        {
            get 
            {
                // If there is no data value ( the item is empty), return the 'any' selection. 
                if (this.dataValue == null)
                {
                    return LR.GetString("LR_ANY");
                }
                else
                {
                    // An unknown DisplayNameType leaves this empty NameType as the name shown. A
                    // data value that is not a PersonType makes the cases throw, because the cast
                    // below gave null.
                    NameType cjkName= new NameType();
                    switch (this.DisplayNameType)
                    {
                        case PossibleNameTypes.SingleByte:
                            cjkName = performingPhysicianPerson.Name.SingleByteName;
                            break;
                        case PossibleNameTypes.Ideographic:
                            cjkName = performingPhysicianPerson.Name.IdeographicName;
                            break;
                        case PossibleNameTypes.Phonetic:
                            cjkName = performingPhysicianPerson.Name.PhoneticName;
                            break;
                        default:
                            break;
                    }                    
                    return PersonControl.AssembleNameDisplayString(cjkName);
                }
            }
        }

        /// <summary>
        /// Defaults to single-byte. The control sets it on items it adds for unmatched physicians.
        /// </summary>
        public PossibleNameTypes DisplayNameType = PossibleNameTypes.SingleByte;
        
        /// <summary>
        ///  Constructor
        /// </summary>
        public PerformingPhysicianDropDownItem(object dataValue) : base(dataValue)
        {
            performingPhysicianPerson = dataValue as PersonType;
        }
    }
}
