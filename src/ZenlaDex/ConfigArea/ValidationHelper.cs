/*
 * Static helpers that turn validation outcomes into messages and event arguments. The string
 * checks share one convention: null means valid, an empty string means unchanged, and any other
 * text is a localized error, which FillEventArgs maps to Success, None and Fail respectively.
 */
using System;
using System.Collections;

using ZenlaDex;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.ConfigArea;

namespace ZenlaDex.ConfigArea
{
	/// <summary>
	/// Summary description for ValidationHelper.
	/// </summary>
	public class ValidationHelper
	{
		public static ValidationEventArgs FillEventArgs( System.Windows.Forms.Control control, string message  )
		{
			ValidationEventArgs validationEventArgs = new ValidationEventArgs();
			validationEventArgs.Control = control;
			if( message == null )
			{
				validationEventArgs.Result = ValidationResult.Success;
			}
			else if( message.Length == 0 )
			{
				validationEventArgs.Result = ValidationResult.None;
				validationEventArgs.Message = message;
			}
			else
			{
				validationEventArgs.Result = ValidationResult.Fail;                
				validationEventArgs.Message = message;
			}
			return validationEventArgs;
		}

		public static string ValidateRename( string newName, string lastValidName, Hashtable existingNames )
		{
			// Checks run in order and the first failure wins: empty, unchanged, duplicate, then
			// character and length rules; so renaming "A" back to "A" returns "" even when the
			// table contains "A".
			if( newName.Length ==0 )
			{
				return LR.GetString("LR_FIELD_MUST_NOT_BE_EMPTY");
			}
			if( newName == lastValidName )
			{
				return "";
			}
			if( existingNames.ContainsKey( newName ) )
			{
				return LR.GetString("LR_VALUE_ALREADY_EXISTS");
			}

			CNStringState cnApSignatureState;
			if( (cnApSignatureState = ConfigAreaHelper.CheckCNStringState(newName))!=CNStringState.Valid )
			{
				if( cnApSignatureState == CNStringState.InvalidCharacter )
				{
					return LR.GetString( "LR_TEXT_CONTAINS_INVALID_CHARACTER" );
				}
				else if( cnApSignatureState == CNStringState.InvalidLength )
				{
					// The 64 is only inserted into the message text; the InvalidLength state
					// itself comes from CheckCNStringState.
					return LR.GetString( "LR_FIELD_MAXIMUM", Convert.ToString( 64 ) ) ; 
				}
				else
				{
					return LR.GetString( "LR_INVALID_DATA" );
				}
			}			
            return null;
		}

        public static string ValidateOperations( OperationList list )
        {
            bool isAuthorized = false;
            // Valid as soon as any category contains an authorized leaf operation; an empty
            // category table yields the select-at-least-one message.
            foreach( Operation category in list.Categories.Values )
            {
                if( IsAuthorized( category ) )
                {
                    isAuthorized = true;
                    break;
                }
            }

            if( isAuthorized )
            {
                return null;
            }
            else
            {
                return LR.GetString( "LR_SELECT_AT_LEAST_ONE" );
            }
			
        }

        private static bool IsAuthorized( Operation operation )
        {
            foreach( Operation subitem in operation.Operations )
            {
                // A subitem with a non-null Operations list is judged only by its children, so its
                // own Authorized flag is ignored; a group with an empty list counts as
                // unauthorized.
                bool isAuthorized = ( subitem.Operations != null ) ? IsAuthorized( subitem ) : subitem.Authorized;
                if( isAuthorized )
                {
                    return true;
                }
            }
            return false;
        }


	}
}
